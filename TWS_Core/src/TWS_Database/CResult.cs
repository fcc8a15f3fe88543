using System;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// The outcome of an operation: Ok while ErrorMessage is empty; ErrorMessage names the error (often an
    /// EError member). Setting Ok to false without a message sets a generic one.
    /// </summary>
    public class CResult
    {
        public bool Ok
        {
            get { return string.IsNullOrEmpty(ErrorMessage); }
            set
            {
                if (value)
                    ErrorMessage = null;
                else if (Ok)
                    ErrorMessage = EError.BASE_EXCEPTION.ToString();
            }
        }

        public string ErrorMessage { get; set; }
        public string InfoMessage { get; set; }
        public bool WasNew { get; set; }
        public int AffectedDocuments { get; set; }
    }

    public class CResult<T> : CResult
    {
        public T Result { get; set; }

        public void ThrowIfError()
        {
            if (!Ok)
                throw new CTwsException(ErrorMessage);
        }
    }

    public class CTwsException : Exception
    {
        public CTwsException(string message) : base(message) { }
    }

    public class CAdminAuthenticationException : Exception
    {
        public CAdminAuthenticationException(string message) : base(message) { }
    }
}
