using System;
using System.Text;

namespace GARRALIA.Util
{
    public static class ExceptionFormatter
    {
        /// <summary>
        /// Text for a message box: the messages of the exception and of each inner exception, one
        /// per line. Exceptions marked InternalException carry messages written for the user;
        /// any other exception is prefixed with its type name.
        /// </summary>
        public static string Format(Exception exception)
        {
            var text = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (text.Length > 0)
                    text.AppendLine();
                text.Append(e is InternalException ? e.Message : e.GetType().Name + ": " + e.Message);
            }
            return text.ToString();
        }
    }
}
