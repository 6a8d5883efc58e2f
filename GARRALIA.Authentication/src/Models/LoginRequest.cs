/*
 * Domain record of one login attempt, with the outcome held as a bool.
 */
using System;

namespace GARRALIA.Authentication.Models
{
    public class LoginRequest
    {
        public string UserName { get; set; }
        public DateTime RequestTimestamp { get; set; }
        public bool Successful { get; set; }
    }
}
