/*
 * Turns each log call into one timestamped line carrying the thread id and level, appends it to a
 * per-day file and may echo it to the console. Every entry point, including ClTraceEvt and
 * ClTrace, goes through Write, and Write holds one static lock while it writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using TWS_Context;

namespace TWS_Logger
{
    /// <summary>
    /// The log of the back end: one file a day under DataPath/logs, and the console when one is attached.
    /// </summary>
    public static class CLogger
    {
        static readonly object m_lock = new object();

        /// <summary>
        /// With no format, the line is the caller's name taken from the stack by CallerName.
        /// </summary>
        public static void Info(string format = null, params object[] args) => Write("INFO", format ?? CallerName(), args);

        /// <summary>
        /// An information line of the given detail (the log keeps every detail).
        /// </summary>
        public static void Info(int detail, string format, params object[] args) => Write("INFO", format, args);

        public static void Debug(string format, params object[] args) => Write("DEBUG", format, args);

        public static void Warn(string format, params object[] args) => Write("WARN", format, args);

        public static void Trace(string format, params object[] args) => Write("TRACE", format, args);

        public static void Error(string format, params object[] args) => Write("ERROR", format, args);

        public static void Error(Exception ex, bool withStackTrace = false)
        {
            // args is null, so Format returns the text untouched, and braces in an exception
            // message are never read as placeholders. A null ex still writes a line, with ": " as
            // its text.
            Write("ERROR", withStackTrace ? ex?.ToString() : ex?.GetType().Name + ": " + ex?.Message, null);
        }

        public static void Error(Exception ex, string format, params object[] args)
        {
            // The caller's format is filled first and the exception appended; null args then keep
            // Write from formatting it a second time.
            Write("ERROR", Format(format, args) + " " + ex?.GetType().Name + ": " + ex?.Message, null);
        }

        public static void ErrorLog(string context, Exception ex, string format = null, bool withStackTrace = false, params object[] args)
        {
            // Without a format, the exception's message is the text. A format replaces that
            // message entirely, and the exception appears only when withStackTrace is set.
            string message = format == null ? ex?.Message : Format(format, args);
            Write("ERROR", context + " " + message + (withStackTrace ? Environment.NewLine + ex : ""), null);
        }

        static string CallerName()
        {
            // Frame 2 skips CallerName itself and the Info that called it, landing on Info's
            // caller.
            var method = new StackFrame(2).GetMethod();
            return method == null ? "" : method.DeclaringType?.Name + "." + method.Name;
        }

        static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
                return format;
            // If the args don't fit the format, the raw format is kept with the args joined after
            // it; for example, Format("{1}", ["a"]) gives "{1} a".
            try { return string.Format(format, args); }
            catch (FormatException) { return format + " " + string.Join(" ", args); }
        }

        internal static void Write(string level, string format, object[] args)
        {
            // The line is built before the lock is taken. The timestamp is local time, in the
            // shape "yyyy-MM-dd HH:mm:ss.fff [thread] LEVEL text".
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, level, Format(format, args));
            lock (m_lock)
            {
                // Any failure to write the file is swallowed, so logging never throws into the
                // caller, and the console echo still runs.
                try
                {
                    string folder = Path.Combine(CContext.DataPath, "logs");
                    Directory.CreateDirectory(folder);
                    // The local date is read again here, so a line stamped just before midnight
                    // may land in the next day's file.
                    File.AppendAllText(Path.Combine(folder, "TWS_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
                }
                catch (Exception) { }
                if (Environment.UserInteractive || !Console.IsOutputRedirected)
                    Console.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// Entries meant for the system's event log, written to the log of the back end.
    /// </summary>
    public static class ClTraceEvt
    {
        /// <summary>
        /// The entry type's name, upper-cased, becomes the level; for example, Warning gives
        /// "WARNING".
        /// </summary>
        public static void WriteEvt(string format, System.Diagnostics.EventLogEntryType type, params object[] args)
            => CLogger.Write(type.ToString().ToUpper(), format, args);
    }

    /// <summary>
    /// Trace lines of the call layers, written to the same log.
    /// </summary>
    public static class ClTrace
    {
        public static void WriteLine(string format, params object[] args) => CLogger.Write("TRACE", format, args);
    }
}
