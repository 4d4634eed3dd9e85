using System;

namespace de.BrileTia.Core
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type, message and stack trace of the exception and of all its inner exceptions.
        /// </summary>
        public static string ToDetailedString(this Exception ex) => ex?.ToString();
    }
}
