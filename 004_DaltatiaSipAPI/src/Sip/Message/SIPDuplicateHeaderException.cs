using System;

namespace Daltatia.SipAPI.Sip.Message
{
    /// <summary>
    /// A header that may appear only once was given twice.
    /// </summary>
    public class SIPDuplicateHeaderException : Exception
    {
        public SIPDuplicateHeaderException(string message) : base(message)
        {
        }
    }
}
