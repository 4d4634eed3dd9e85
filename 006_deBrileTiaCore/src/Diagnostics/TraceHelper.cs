/*
 * Writes indented, timestamped trace lines through System.Diagnostics.Trace for method entry,
 * method exit and free-form messages. Every public method carries Conditional("TRACE"), so calls
 * disappear from callers compiled without that symbol, and caller attributes supply member name,
 * file and line. Enter and EnterArg raise a per-thread indent level and the Exit methods lower it,
 * so each Enter should be paired with one Exit on the same thread. All paths end in
 * InternalWriteTrace, which applies the global Filter, builds the line and sends it to the
 * matching Trace method.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;

namespace de.BrileTia.Core.Diagnostics {
    #region obsolete

    /// <summary>
    /// Obsolete, do not use it anymore.
    /// </summary>
    [Obsolete]
    public static class TraceHelper {

        /// <summary>
        /// ThreadStatic gives each thread its own depth, so interleaved threads do not shift each
        /// other's indentation; threads other than the first simply start at the default 0.
        /// </summary>
        [ThreadStatic]
        private static int indentLevel = 0;

        /// <summary>
        /// Bit flags checked against each message kind; one plain static shared by all threads.
        /// </summary>
        public static TraceFilterOptions Filter { get; set; } = TraceFilterOptions.All;

        /// <summary>
        /// The compiler fills the caller arguments only when they are omitted; passing them
        /// explicitly overrides them.
        /// </summary>
        [Conditional("TRACE")]
        public static void Enter(
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// The EnterArg overloads differ only in arity, up to ten arguments; each value is wrapped
        /// by ToArg so InternalEnter receives one uniform argument list.
        /// </summary>
        [Conditional("TRACE")]
        public static void EnterArg<P0>(
                P0 p0,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1>(
                P0 p0,
                P1 p1,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2>(
                P0 p0,
                P1 p1,
                P2 p2,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                P5 p5,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                P5 p5,
                P6 p6,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                P5 p5,
                P6 p6,
                P7 p7,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7, P8>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                P5 p5,
                P6 p6,
                P7 p7,
                P8 p8,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7), ToArg(p8));
        }

        [Conditional("TRACE")]
        public static void EnterArg<P0, P1, P2, P3, P4, P5, P6, P7, P8, P9>(
                P0 p0,
                P1 p1,
                P2 p2,
                P3 p3,
                P4 p4,
                P5 p5,
                P6 p6,
                P7 p7,
                P8 p8,
                P9 p9,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalEnter(callerMemberName, callerFilePath, callerLineNumber, ToArg(p0), ToArg(p1), ToArg(p2), ToArg(p3), ToArg(p4), ToArg(p5), ToArg(p6), ToArg(p7), ToArg(p8), ToArg(p9));
        }

        /// <summary>
        /// Must follow an Enter on the same thread or the indent drifts; surplus Exit calls are
        /// clamped at zero.
        /// </summary>
        [Conditional("TRACE")]
        public static void Exit(
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalExit(null, null, callerMemberName, callerFilePath, callerLineNumber);
        }

        [Conditional("TRACE")]
        public static void ExitMessage(
                string message,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalExit(null, message, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// message defaults to null, so only the return value is printed unless one is given.
        /// </summary>
        [Conditional("TRACE")]
        public static void ExitReturn<R>(
                R returnValue,
                string message = null,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalExit(ToArg(returnValue), message, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// The four message methods differ only in the filter kind they pass, and none of them
        /// changes the indent level.
        /// </summary>
        [Conditional("TRACE")]
        public static void TraceError(
                string message,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalWriteTrace(message, TraceFilterOptions.Error, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Default);
        }

        [Conditional("TRACE")]
        public static void TraceInformation(
                string message,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalWriteTrace(message, TraceFilterOptions.Information, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Default);
        }

        [Conditional("TRACE")]
        public static void TraceWarning(
                string message,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalWriteTrace(message, TraceFilterOptions.Warning, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Default);
        }

        [Conditional("TRACE")]
        public static void WriteLine(
                string message,
                [CallerMemberName] string callerMemberName = null,
                [CallerFilePath] string callerFilePath = null,
                [CallerLineNumber] int callerLineNumber = 0) {
            InternalWriteTrace(message, TraceFilterOptions.Normal, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Default);
        }

        internal static EnterExitTraceArgument<P> ToArg<P>(P val) {
            return new EnterExitTraceArgument<P>(val);
        }

        /// <summary>
        /// The Information check comes before the increment and InternalExit uses the same check,
        /// so with Information filtered out neither side moves the indent; changing Filter between
        /// an Enter and its Exit leaves the level off by one.
        /// </summary>
        private static void InternalEnter(
                string callerMemberName,
                string callerFilePath,
                int callerLineNumber,
                params IEnterExitTraceArgument[] args) {
            if ((Filter & TraceFilterOptions.Information) != TraceFilterOptions.Information) {
                return;
            }

            indentLevel++;

            // The builder starts with the member name, so the message reads Name(arg, ...);
            // capacity assumes about 100 characters per argument. callerMemberName must be
            // non-null or reading Length throws.
            StringBuilder buffer = new StringBuilder(callerMemberName, callerMemberName.Length + args.Length * 100);

            buffer.Append('(');
            buffer.Join(", ", args);
            buffer.Append(')');

            // The increment happens before writing, so a top-level Enter line already has 4
            // spaces, as do messages inside that method, while the matching Exit line, written
            // after the decrement, has none.
            InternalWriteTrace(buffer.ToString(), TraceFilterOptions.Information, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Enter);
        }

        /// <summary>
        /// Selects the marker written after the bracketed header: ==&gt; for entry, &lt;== for
        /// exit, - otherwise.
        /// </summary>
        private enum PrefixType {
            Default,
            Enter,
            Exit,
        }

        private static void InternalExit(
                IEnterExitTraceArgument ret,
                string message,
                string callerMemberName,
                string callerFilePath,
                int callerLineNumber) {
            if ((Filter & TraceFilterOptions.Information) != TraceFilterOptions.Information) {
                return;
            }

            // Clamping keeps the level from going negative when Exit calls outnumber Enter calls;
            // a negative repeat count in Append would throw.
            indentLevel--;
            if (indentLevel < 0) {
                indentLevel = 0;
            }

            // Example: ExitReturn(42, "done") yields ": ", the wrapped value's ToString, then "
            // info: done"; plain Exit yields an empty message.
            StringBuilder buffer = new StringBuilder(128);

            if (ret != null) {
                buffer.Append(": ");
                buffer.Append(ret.ToString());
            }

            if (message != null) {
                buffer.Append(" info: ");
                buffer.Append(message);
            }

            InternalWriteTrace(buffer.ToString(), TraceFilterOptions.Information, callerMemberName, callerFilePath, callerLineNumber, PrefixType.Exit);
        }

        private static void InternalWriteTrace(
                string message,
                TraceFilterOptions type,
                string callerMemberName,
                string callerFilePath,
                int callerLineNumber,
                PrefixType prefix) {
            // A kind is written only when every one of its bits is also set in Filter.
            if ((type & Filter) != type) {
                return;
            }

            StringBuilder buffer = new StringBuilder(128);

            // Line layout: indentLevel times 4 spaces, then "[" with local time to the millisecond
            // and the member name, the marker, and the message.
            buffer.Append(' ', indentLevel * 4);

            buffer.Append('[');
            buffer.Append(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff"));
            buffer.Append(' ');
            buffer.Append(callerMemberName);

            switch (prefix) {
                case PrefixType.Enter:
                    buffer.Append("] ==> ");
                    break;
                case PrefixType.Exit:
                    buffer.Append("] <== ");
                    break;
                default:
                    buffer.Append("]   - ");
                    break;
            }

            buffer.Append(message);

            // Only kinds other than Normal and Information, such as Warning and Error, get the
            // location appended, and only when a file path is known; the line number is added only
            // when positive.
            if (type != TraceFilterOptions.Normal && type != TraceFilterOptions.Information && !string.IsNullOrEmpty(callerFilePath)) {
                if (callerLineNumber > 0) {
                    buffer.Append(" line: ");
                    buffer.Append(callerLineNumber);
                }

                buffer.Append(" in: ");
                buffer.Append(callerFilePath);
            }

            // Normal goes to Trace.WriteLine and the other three to the Trace method of the same
            // severity; any other kind matches no case and writes nothing.
            switch (type) {
                case TraceFilterOptions.Normal:
                    Trace.WriteLine(buffer.ToString());
                    break;
                case TraceFilterOptions.Information:
                case TraceFilterOptions.Warning:
                case TraceFilterOptions.Error:
                    switch (type) {
                        case TraceFilterOptions.Information:
                            Trace.TraceInformation(buffer.ToString());
                            break;
                        case TraceFilterOptions.Warning:
                            Trace.TraceWarning(buffer.ToString());
                            break;
                        case TraceFilterOptions.Error:
                            Trace.TraceError(buffer.ToString());
                            break;
                    }
                    break;
            }
        }
    }

    #endregion
}
