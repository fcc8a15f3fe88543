/*
 * Base class for headers that carry a name/value parameter list next to their main value.
 * Subclasses write the main value in encodeBody and usually append parameters.encode() after it.
 * Each setter first looks up an existing entry by name and changes it in place, adding a new
 * NameValue only when none exists, so a name appears at most once through these paths. The typed
 * getters accept either a parsed string or a boxed value stored by the protected overloads. They
 * fall back to -1, false or null instead of throwing in most failure cases.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    using System.Collections;
    using Daltatia.SipAPI.Sip.Address;
    using Daltatia.SipAPI.Util;
    public abstract class ParametersHeader : SIPHeader
    {
        /// <summary>
        /// Shared directly with subclasses and replaceable through setParameters or
        /// removeParameters. Within this class, hasParameters is the only member that checks it for
        /// null.
        /// </summary>
        protected internal Daltatia.SipAPI.Util.NameValueList parameters;
        /// <summary>
        /// Redeclared abstract so that every concrete header must supply its own body encoding,
        /// even though SIPHeader already declares it.
        /// </summary>
        protected internal abstract override string encodeBody();
        protected ParametersHeader()
        {
            // Both constructors create an empty list, so a new header can take setParameter calls
            // without further setup.
            parameters = new Daltatia.SipAPI.Util.NameValueList();
        }
        protected ParametersHeader(string hdrName)
            : base(hdrName)
        {
            parameters = new Daltatia.SipAPI.Util.NameValueList();
        }
        public string getParameter(string name)
        {
            return parameters.getParameter(name);
        }
        public object getParameterValue(string name)
        {
            return parameters.getValue(name);
        }
        public System.Collections.IEnumerator getParameterNames()
        {
            return parameters.getNames();
        }
        public bool hasParameters()
        {
            return parameters != null && !parameters.isEmpty();
        }
        public void removeParameter(string name)
        {
            parameters.delete(name);
        }
        /// <summary>
        /// Stores the text as a string; numeric getters later parse it, so setParameter("expires",
        /// "60") read through getParameterAsInt yields 60.
        /// </summary>
        public virtual void setParameter(string name, string val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue(val);
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, (object)val);
                parameters.set(nameValue);
            }
        }
        /// <summary>
        /// On an existing entry, the value is replaced and then marked quoted. An entry that was
        /// unquoted becomes quoted from this call on.
        /// </summary>
        public void setQuotedParameter(string name, string val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue(val);
                nameValue.setQuotedValue();
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, (object)val);
                nameValue.setQuotedValue();
                parameters.set(nameValue);
            }
        }
        /// <summary>
        /// The protected typed overloads store a boxed value rather than text, so the matching
        /// getter takes its cast branch instead of parsing.
        /// </summary>
        protected void setParameter(string name, int val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue((object)val);
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, (object)val);
                parameters.set(nameValue);
            }
        }
        protected void setParameter(string name, bool val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue((object)val);
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, (object)val);
                parameters.set(nameValue);
            }
        }
        protected void setParameter(string name, float val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue((object)val);
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, (object)val);
                parameters.set(nameValue);
            }
        }
        protected void setParameter(string name, object val)
        {
            Daltatia.SipAPI.Util.NameValue nameValue = parameters.getNameValue(name);
            if (nameValue != null)
            {
                nameValue.setValue(val);
            }
            else
            {
                nameValue = new Daltatia.SipAPI.Util.NameValue(name, val);
                parameters.set(nameValue);
            }
        }
        public bool hasParameter(string parameterName)
        {
            return parameters.hasNameValue(parameterName);
        }
        /// <summary>
        /// Swaps in a new empty list rather than clearing the old one, so a list taken earlier from
        /// getParameters keeps its old entries.
        /// </summary>
        public void removeParameters()
        {
            parameters = new Daltatia.SipAPI.Util.NameValueList();
        }
        public Daltatia.SipAPI.Util.NameValueList getParameters()
        {
            return parameters;
        }
        public void setParameter(Daltatia.SipAPI.Util.NameValue nameValue)
        {
            parameters.set(nameValue);
        }
        /// <summary>
        /// Keeps the caller's list object itself, so later changes made through either reference
        /// are seen by the other.
        /// </summary>
        public void setParameters(Daltatia.SipAPI.Util.NameValueList parameters)
        {
            this.parameters = parameters;
        }
        /// <summary>
        /// -1 means both "missing" and "unparsable", so a stored -1 can't be told apart from
        /// failure. For example, "42" parses to 42, while "4x" throws a FormatException that is
        /// caught and becomes -1.
        /// </summary>
        protected int getParameterAsInt(string parameterName)
        {
            if (getParameterValue(parameterName) != null)
            {
                try
                {
                    if (getParameterValue(parameterName) is string)
                    {
                        return int.Parse(getParameter(parameterName));
                    }
                    else
                    {
                        return ((int)getParameterValue(parameterName));
                    }
                }
                catch (System.Exception)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// String values are read as base 16: "1f" gives 31 and "ff" gives 255. Values that are not
        /// strings are unboxed as they are, without reinterpretation.
        /// </summary>
        protected int getParameterAsHexInt(string parameterName)
        {
            if (getParameterValue(parameterName) != null)
            {
                try
                {
                    if (getParameterValue(parameterName) is string)
                    {
                        return System.Convert.ToInt32(getParameter(parameterName), 16);
                    }
                    else
                    {
                        return ((int)getParameterValue(parameterName));
                    }
                }
                catch (System.Exception)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Parsing uses the invariant culture, so "0.5" reads as 0.5 even when the thread culture
        /// uses a comma as the decimal separator.
        /// </summary>
        protected float getParameterAsFloat(string parameterName)
        {
            if (getParameterValue(parameterName) != null)
            {
                try
                {
                    if (getParameterValue(parameterName) is string)
                    {
                        return float.Parse(getParameter(parameterName), System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        return ((float)getParameterValue(parameterName));
                    }
                }
                catch (System.Exception)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Follows the same rules as getParameterAsInt, but with long.Parse, so values beyond int
        /// range such as "3000000000" survive.
        /// </summary>
        protected long getParameterAsLong(string parameterName)
        {
            if (getParameterValue(parameterName) != null)
            {
                try
                {
                    if (getParameterValue(parameterName) is string)
                    {
                        return long.Parse(getParameter(parameterName));
                    }
                    else
                    {
                        return ((long)getParameterValue(parameterName));
                    }
                }
                catch (System.Exception)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// A value already stored as a GenericURI is returned as the same object. Anything else is
        /// cast to string and parsed into a new URI, and only a ParseException is turned into null.
        /// </summary>
        protected Daltatia.SipAPI.Sip.Address.GenericURI getParameterAsURI(string parameterName)
        {
            object obj = getParameterValue(parameterName);
            if (obj is Daltatia.SipAPI.Sip.Address.GenericURI)
            {
                return (Daltatia.SipAPI.Sip.Address.GenericURI)obj;
            }
            try
            {
                return new Daltatia.SipAPI.Sip.Address.GenericURI((string)obj);
            }
            catch (Daltatia.SipAPI.Util.ParseException)
            {
                return null;
            }
        }
        /// <summary>
        /// Gives false when the parameter is missing or is neither bool nor string. A string goes
        /// through bool.Parse, which accepts "true" and "false" in any letter case and throws
        /// FormatException on other text, which is not caught here.
        /// </summary>
        protected bool getParameterAsBoolean(string parameterName)
        {
            object val = getParameterValue(parameterName);
            if (val == null)
            {
                return false;
            }
            else
            {
                if (val is bool)
                {
                    return (bool)val;
                }
                else
                {
                    return val is string && bool.Parse((string)val);
                }
            }
        }
        public Daltatia.SipAPI.Util.NameValue getNameValue(string parameterName)
        {
            return parameters.getNameValue(parameterName);
        }
    }
}
