/*
 * The library's exceptions and the codes they are logged with.
 */
using System;
using System.Diagnostics;

namespace Dorrevio.Net.DataAccessException
{
    public enum ERROR_CODE
    {
        MACHINE_AGENT_REMOTE_DATA_ACCESS_UNAUTHORIZED
    }

    public enum ERROR_SEVERITY
    {
        ERROR
    }

    public class DorrevioException : Exception
    {
        public DorrevioException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Writes the error to Trace and returns it for the caller to throw.
        /// </summary>
        public static DorrevioException LogException(string source, string action, ERROR_CODE code, ERROR_SEVERITY severity, DorrevioException exception)
        {
            Trace.WriteLine(String.Format("{0} {1}: {2} {3}: {4}", severity, code, source, action, exception.Message));
            return exception;
        }
    }

    public class DorrevioDirectObjectReferenceException : DorrevioException
    {
        public DorrevioDirectObjectReferenceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
