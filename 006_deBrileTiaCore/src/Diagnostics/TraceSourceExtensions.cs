/*
 * Extension methods on TraceSource that log method entry and exit at Verbose level, plus one-line
 * wrappers that trace a message at a chosen severity. The entry and exit helpers get the caller's
 * member name, file path and line number from the compiler, wrap each argument or return value
 * with ToArg, and pass into InternalEnter or InternalExit, which check the source's switch before
 * building the text. Being conditional on TRACE, their calls and argument evaluation are dropped
 * from callers compiled without that symbol.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

namespace de.BrileTia.Core.Diagnostics
{
    public static class TraceSourceExtensions
    {
        /// <summary>
        /// Callers normally leave the three caller-info parameters unset so the compiler fills them
        /// in; passing values overrides what is logged.
        /// </summary>
        [Conditional("TRACE")]
        public static void Enter(this TraceSource source, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber);
        /// <summary>
        /// Each EnterArg overload, from one to ten arguments, wraps its arguments with ToArg in
        /// call order, so the logged list follows the parameter order.
        /// </summary>
        [Conditional("TRACE")]
        public static void EnterArg<P0>(this TraceSource source, P0 p0, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1>(this TraceSource source, P0 p0, P1 p1, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2>(this TraceSource source, P0 p0, P1 p1, P2 p2, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7, P8>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7, P8 p8, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7), ToArg(p8));
        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7, P8, P9>(this TraceSource source, P0 p0, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7, P8 p8, P9 p9, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalEnter(source, callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7), ToArg(p8), ToArg(p9));
        /// <summary>
        /// Exit passes null for both return value and message; appending a null object adds
        /// nothing, so only the name and ": " start the text.
        /// </summary>
        [Conditional("TRACE")]
        public static void Exit(this TraceSource source, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalExit(source, null, null, callerMemberName, callerFilePath, callerLineNumber);
        /// <summary>
        /// With no return value the text reads the name, ": ", then " info: " and the message.
        /// </summary>
        [Conditional("TRACE")]
        public static void ExitMessage(this TraceSource source, string message, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalExit(source, null, message, callerMemberName, callerFilePath, callerLineNumber);
        /// <summary>
        /// The message is optional; left null, the info part is omitted.
        /// </summary>
        [Conditional("TRACE")]
        public static void ExitReturn<R>(this TraceSource source, R returnValue, string message = null, [CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0) => InternalExit(source, ToArg(returnValue), message, callerMemberName, callerFilePath, callerLineNumber);
        /// <summary>
        /// These wrappers are not conditional, so they stay in every build and always use event id
        /// 0.
        /// </summary>
        public static void Trace(this TraceSource source, TraceEventType eventType, string message) => source.TraceEvent(eventType, 0, message);
        public static void TraceCritical(this TraceSource source, string message) => Trace(source, TraceEventType.Critical, message);
        public static void TraceError(this TraceSource source, string message) => Trace(source, TraceEventType.Error, message);
        public static void TraceVerbose(this TraceSource source, string message) => Trace(source, TraceEventType.Verbose, message);
        public static void TraceWarning(this TraceSource source, string message) => Trace(source, TraceEventType.Warning, message);
        /// <summary>
        /// A generic factory lets the argument's type be inferred at each call.
        /// </summary>
        internal static EnterExitTraceArgument<P> ToArg<P>(P val) => new EnterExitTraceArgument<P>(val);

        private static void InternalEnter(TraceSource source, string callerMemberName, string callerFilePath, int callerLineNumber, params IEnterExitTraceArgument[] args)
        {
            // Testing the switch first skips all string building when Verbose is off; InternalExit
            // makes the same test.
            if (!source.Switch.ShouldTrace(TraceEventType.Verbose))
            {
                return;
            }

            // Capacity reserves about 100 characters per argument beyond the name as a starting
            // size only; the member name is read for its Length, so it must not be null.
            var sb = new StringBuilder(callerMemberName, callerMemberName.Length + args.Length * 100);
            sb.Append('(');

            // The Join helper gets the separator and the wrapped arguments; from Enter the array
            // is empty.
            sb.Join(", ", args);
            sb.Append(");");

            // A line number of 0 means none was supplied; line and file are each added on their
            // own tab-indented line only when present.
            if (callerLineNumber != 0)
            {
                sb.AppendLine();
                sb.Append("\tLine: ");
                sb.Append(callerLineNumber);
            }

            if (!string.IsNullOrEmpty(callerFilePath))
            {
                sb.AppendLine();
                sb.Append("\tFile: ");
                sb.Append(callerFilePath);
            }

            source.TraceEvent(TraceEventType.Verbose, 0, sb.ToString());
        }

        private static void InternalExit(TraceSource source, IEnterExitTraceArgument ret, string message, string callerMemberName, string callerFilePath, int callerLineNumber)
        {
            if (!source.Switch.ShouldTrace(TraceEventType.Verbose))
            {
                return;
            }

            // Exit text is the name, ": ", then whatever the wrapped return value's ToString
            // produces, if there is one.
            var sb = new StringBuilder(callerMemberName, callerMemberName.Length + 100);
            sb.Append(": ");
            sb.Append(ret);

            // Null skips the info part, while an empty string still adds " info: ".
            if (message != null)
            {
                sb.Append(" info: ");
                sb.Append(message);
            }

            // Same optional line and file suffix as entry messages.
            if (callerLineNumber != 0)
            {
                sb.AppendLine();
                sb.Append("\tLine: ");
                sb.Append(callerLineNumber);
            }

            if (!string.IsNullOrEmpty(callerFilePath))
            {
                sb.AppendLine();
                sb.Append("\tFile: ");
                sb.Append(callerFilePath);
            }

            source.TraceEvent(TraceEventType.Verbose, 0, sb.ToString());
        }
    }
}
