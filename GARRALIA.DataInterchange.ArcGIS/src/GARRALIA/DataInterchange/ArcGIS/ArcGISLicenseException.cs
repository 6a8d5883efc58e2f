/*
 * Plain Exception subclass with no members of its own; both constructors pass straight through to
 * Exception.
 */
using System;

namespace GARRALIA.DataInterchange.ArcGIS
{
    public class ArcGISLicenseException : Exception
    {
        public ArcGISLicenseException() : base()
        {
        }

        public ArcGISLicenseException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
