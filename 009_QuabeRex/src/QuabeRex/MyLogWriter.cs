/*
 * Sends pjsip's log entries and the application's own strings to the NLog logger named "Sip".
 * Everything is written at Info level, whatever the entry's level.
 */
using NLog;

namespace QuabeRex
{
    public class MyLogWriter : pjsip.LogWriter
    {
        private NLog.ILogger logger;

        public MyLogWriter(string logPath)
        {
            logger = LogManager.GetLogger("Sip");
        }

        public override void write(pjsip.LogEntry entry)
        {
            logger.Info(entry.msg);
        }

        public void write(string msg)
        {
            pjsip.LogEntry entry = new pjsip.LogEntry();
            entry.level = 1;
            entry.msg = msg;
            
            write(entry);
        }

        ~MyLogWriter()
        {
            // Clears the SWIG ownership flag, so this wrapper does not free the native log writer
            // when it is collected.
            swigCMemOwn = false;
        }
    }
}
