using System;
using System.Diagnostics;

namespace Velnedor.Controls
{
    /// <summary>
    /// Debug logging class
    /// </summary>
    internal class Debugging
    {
        /// <summary>
        /// Get the name of the caller (don't count this as a stack level)
        /// </summary>
        /// <returns>Name</returns>
        private static string GetCaller(int extras)
        {
            // Skipping one frame leaves out GetCaller itself. Frames of Debugging are then skipped
            // by type, so callers need not count how deep inside this class they are.
            StackTrace st = new StackTrace(1);

            for (int i = 0; i < st.FrameCount; i++)
            {
                StackFrame sf = st.GetFrame(i);

                // Type names are compared case-sensitively. Any frame whose method is declared in
                // Debugging is passed over and never counts toward extras.
                if (String.Compare(sf.GetMethod().DeclaringType.FullName, typeof(Debugging).FullName, false) != 0)
                {
                    // extras counts outside frames still to skip. With 0 the first outside frame
                    // is returned; with 1 it is that frame's caller.
                    if (extras-- <= 0)
                        return sf.GetMethod().Name;
                }
            }

            // Reached when the stack holds fewer outside frames than extras + 1.
            return "<unknown>";

        }

        /// <summary>
        /// Severity and verbosity values share one enum and overlap numerically: NoVerbose equals
        /// Always (0), and Verbose, VVerbose and VVVerbose equal Critical, Major and Minor (1 to
        /// 3). Tests compare only the numbers, so either group can be passed where the other is
        /// expected.
        /// </summary>
        public enum Level
        {
            Always = 0,
            Critical,
            Major,
            Minor,
            Warning,
            Info,
            Debug,

            NoVerbose = 0,
            Verbose,
            VVerbose,
            VVVerbose,

        };

        /// <summary>
        /// Defaults to Warning (4), so Always through Warning pass and Info and Debug are filtered
        /// out unless overridden.
        /// </summary>
        private static Level _level = Level.Warning;
        /// <summary>
        /// Always is 0, the same value as NoVerbose, so by default only verbosity 0 passes and
        /// Verbose (1) and higher are filtered out.
        /// </summary>
        private static Level _verbose = Level.Always;

        private static bool showTime = true;
        private static bool showThread = true;

        private static string pfx = "[CONTROLS]  ";

        private static bool TestLevel(Level required)
        {
            Level test = _level;

            // The variable is read on every call, so a change to it in this process takes effect
            // on the next test without a restart.
            string cdEnv = System.Environment.GetEnvironmentVariable("CONTROLS_DEBUG");
            if (!String.IsNullOrEmpty(cdEnv))
            {
                try
                {
                    // Any integer is accepted, even outside the enum's range. For example, 99 lets
                    // every level through, and -1 fails even Always (0).
                    test = (Level)Convert.ToInt32(cdEnv);
                }
                catch
                {
                }
            }

            // Passes when the configured threshold is at least the required level; a higher value
            // means more output.
            return (test >= required);

        }

        private static bool TestVerbose(Level required)
        {
            Level test = _verbose;

            string cvEnv = System.Environment.GetEnvironmentVariable("CONTROLS_VERBOSE");
            if (!String.IsNullOrEmpty(cvEnv))
            {
                try
                {
                    // Text that is not a number, or that overflows Int32, throws here. The
                    // exception is swallowed and the field default stays in force.
                    test = (Level)Convert.ToInt32(cvEnv);
                }
                catch
                {
                }
            }

            return (test >= required);

        }

        /// <summary>
        /// Output an exception
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void Output(Exception ex, string message, params object[] p)
        {
            // String.Format throws a FormatException when the message refers to more items than p
            // holds, for example "{1}" with one argument.
            string s = String.Format(message, p);
        }

        /// <summary>
        /// Output an exception and generate a break
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void OutputHalt(Exception ex, string message, params object[] p)
        {
            // The output is written before the break so the message is already visible when the
            // debugger stops.
            Output(ex, message, p);

            // With no debugger attached, Debugger.Break on .NET Framework may prompt the user to
            // attach one.
            Debugger.Break();
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void WriteLineHalt(string message, params object[] p)
        {
            // Written before breaking so the line is visible at the stop. Because of
            // [Conditional("DEBUG")], calls are removed from builds without DEBUG, together with
            // the evaluation of their arguments.
            WriteLine(message, p);

            Debugger.Break();
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string message)
        {
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void WriteCallerLine(int callerIdx, string message)
        {
        }

        /// <summary>
        /// Write a line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool cond, string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool cond, string message)
        {
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void Write(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a line to output regardless
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void Write(string message)
        {
        }

        /// <summary>
        /// Write a line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void WriteIf(bool cond, string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a debug line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void DebugLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a debug line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void DebugLine(string message)
        {
            // Routing the text through "{0}" passes it as an argument, not a format string, so
            // braces in a message are printed as they are and cannot raise a FormatException.
            DebugLine("{0}", message);
        }

        /// <summary>
        /// Write a info line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Params</param>
        [Conditional("DEBUG")]
        public static void InfoLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a info line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void InfoLine(string message)
        {
            InfoLine("{0}", message);
        }

        /// <summary>
        /// Write a warning line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Params</param>
        [Conditional("DEBUG")]
        public static void WarningLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a warning line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void WarningLine(string message)
        {
            WarningLine("{0}", message);
        }

        /// <summary>
        /// Write a minor alarmline to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Params</param>
        [Conditional("DEBUG")]
        public static void MinorLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a minor alarm line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void MinorLine(string message)
        {
            MinorLine("{0}", message);
        }

        /// <summary>
        /// Write a major alarm line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Params</param>
        [Conditional("DEBUG")]
        public static void MajorLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a major alarm line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void MajorLine(string message)
        {
            MajorLine("{0}", message);
        }

        /// <summary>
        /// Write a critical alarm line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Params</param>
        [Conditional("DEBUG")]
        public static void CriticalLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a critical alarm line to output
        /// </summary>
        /// <param name="message">Message</param>
        [Conditional("DEBUG")]
        public static void CriticalLine(string message)
        {
            CriticalLine("{0}", message);
        }

        /// <summary>
        /// Write a verbose line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void VerboseLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a very verbose line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void VVerboseLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a VVVERY verbose line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void VVVerboseLine(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a trace on entry line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void Enter(string message, params object[] p)
        {
        }

        /// <summary>
        /// Write a trace on exit line to output
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="p">Parameters</param>
        [Conditional("DEBUG")]
        public static void Exit(string message, params object[] p)
        {
        }
    }

}
