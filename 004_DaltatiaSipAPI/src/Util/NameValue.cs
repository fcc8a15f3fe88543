/*
 * Holds one parameter and encodes it as the bare name, or as name=value with the value in double
 * quotes once setQuotedValue is called.
 */
namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// One parameter: name=value, "name" alone for a flag, the value in quotes when it was quoted.
    /// </summary>
    public class NameValue : GenericObject {
        protected string name;

        protected object value;

        protected bool isFlagParameter;

        /// <summary>
        /// Empty until setQuotedValue is called, so values are written without quotes by default.
        /// </summary>
        protected string quotes = "";

        public NameValue(string name, object value) {
            this.name = name;
            this.value = value;
        }

        public NameValue(string name, object value, bool isFlag) : this(name, value) {
            isFlagParameter = isFlag;
        }

        public void setQuotedValue() {
            quotes = "\"";
        }

        public string getName() {
            return name;
        }

        public object getValue() {
            return value;
        }

        public void setValue(object value) {
            this.value = value;
        }

        public override string encode() {
            // A flag or a null value encodes as the bare name; for example, a flag named lr gives
            // just lr.
            if (isFlagParameter || value == null) {
                return name;
            }
            // An object value is written through its own encode; after setQuotedValue, a realm
            // with value x gives realm="x".
            string v = value is GenericObject ? ((GenericObject)value).encode() : value.ToString();
            return name + EQUALS + quotes + v + quotes;
        }
    }
}
