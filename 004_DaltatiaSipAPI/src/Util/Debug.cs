/*
 * Holds two compile-time debug switches, both off, and logging methods whose bodies discard their
 * input.
 */
using System;

namespace Daltatia.SipAPI.Util {
    public class Debug {
        public const bool debug = false;
        public const bool parserDebug = false;
        
        public static void println(string s) { }
        
        public static void printStackTrace(Exception ex) { }
    }
}
