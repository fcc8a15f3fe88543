using System;
using System.Diagnostics;

namespace Daltatia.SipAPI.Util {
    /** 
     * A simple internal error handling class.
     */
    public class InternalErrorHandler {
        /** report and log an exception.
         * 
         * @param ex is the exception to handle.
         * 
         * @since v1.0
         */
        public static void handleException(Exception ex) {
            String text = ex.ToString();
            String trace = ex.StackTrace;
            try {
                // The exception is rethrown so it can be caught. The stack trace printed
                // afterwards is the one recorded before the rethrow.
                throw ex;
            } catch (Exception e) {
                Console.Error.WriteLine("!" + text);
                Console.Error.WriteLine("ERROR! please email support@sipparser.example: " + ex.Message);
                Console.Error.WriteLine("STACK: ");
                Console.Error.WriteLine(trace);
                // Every platform except Windows CE exits the process with code 1. Callers that
                // check for a null return only reach that code on Windows CE.
                if (Environment.OSVersion.Platform != PlatformID.WinCE)
                    Environment.Exit(1);
            }

        }

        /**
         * Use this to handle an exception when no exception is available.
         * @param emsg message to report
         */
        public static void handleException(String emsg) {
            try {
                // A new exception is thrown only to get a stack trace for the message. The message
                // itself is printed before the stack trace.
                throw new Exception(emsg);
            } catch (Exception e) {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(e.StackTrace);
                if (Environment.OSVersion.Platform != PlatformID.WinCE)
                    Environment.Exit(1);
            }

        }
    }
}
