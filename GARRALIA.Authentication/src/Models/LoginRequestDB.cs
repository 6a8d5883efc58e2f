/*
 * Stored form of a login attempt, identified in the context's model by UserName and
 * RequestTimestamp together.
 */
using System;

namespace GARRALIA.Authentication.Models
{
    public class LoginRequestDB
    {
        public string UserName { get; set; }
        public DateTime RequestTimestamp { get; set; }
        /// <summary>
        /// Y or N
        /// </summary>
        public string Successful { get; set; }
    }
}
