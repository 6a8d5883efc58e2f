using System;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// UnexpectedException should be thrown when a part of the code that is
    /// not supposed to be executed is executed.
    /// </summary>
    public class UnexpectedException : Exception, InternalException
    {
        public UnexpectedException()
            : base()
        {
        }

        public UnexpectedException(string Message)
            : base(Message)
        {
        }

        public UnexpectedException(string Message, Exception ex)
            : base(Message, ex)
        {
        }
    }

    /// <summary>
    /// FusionHelper needs to be a MarshalByRefObject to allow it to be passed between
    /// appDomains.
    /// </summary>
    class FusionHelper : MarshalByRefObject
    {
        /// <summary>
        /// LoadFrom loads the assembly into the domain this object lives in. Only the name string
        /// goes back to a caller in another domain.
        /// </summary>
        internal string FullAssemblyName(string assemblyfile)
        {
            System.Reflection.Assembly assembly =
                System.Reflection.Assembly.LoadFrom(assemblyfile);
            return assembly.FullName;
        }
    }
}
