/*
 * Turns an exception into text: GetMessage returns only the innermost exception's message, and
 * GetMessages joins every message along the inner-exception chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS
{
    internal static class AggregateExceptionExtension
    {
        public static string GetMessage(this Exception ex)
        {
            ex = ex.GetMostInnerException();

            return ex.Message;
        }

        public static string GetMessages(this Exception ex)
        {
            var result = new List<string>();

            // The do-while reads ex.Message before any null check, so ex must not be null; the
            // outermost message comes first, one per line.
            do
            {
                result.Add(ex.Message);
                ex = ex.InnerException;
            }
            while (ex != null);

            return string.Join(Environment.NewLine, result);
        }
    }
}
