/*
 * Gives debug-only warnings that carry their caller's file and line. Because the methods are
 * marked Conditional("DEBUG"), calls to them are dropped from builds without DEBUG.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Debug-build notes: each marked call site is reported once to the debug output.
    /// </summary>
    public static class DebugWarning
    {
        /// <summary>
        /// Each file-and-line pair is stored once.
        /// </summary>
        static HashSet<(string, int)> reported = new HashSet<(string, int)>();

        [Conditional("DEBUG")]
        public static void CheckThisCode([CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
        {
            Report(file, line, "code marked to be checked");
        }

        [Conditional("DEBUG")]
        public static void IsNull(object o, [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
        {
            if (o == null) Report(file, line, "unexpected null");
        }

        static void Report(string file, int line, string what)
        {
            // HashSet.Add returns false for a pair already stored, so a repeated call site prints
            // nothing.
            if (reported.Add((file, line)))
            {
                Debug.WriteLine("DebugWarning: " + what + " at " + file + ":" + line);
            }
        }
    } // end class
}
