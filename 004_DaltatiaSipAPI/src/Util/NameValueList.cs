using System;
using System.Collections;

namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// Parameters of a header or URI, in the order they were set, looked up by name without regard
    /// to case; encodes as name=value pairs joined by ';'.
    /// </summary>
    [Serializable]
    public class NameValueList : GenericObjectList {
        public NameValueList() {
            separator = SEMICOLON;
        }

        // By index: GenericObject.Equals holds for any two objects, so IndexOf and Remove would
        // find the first element whatever is asked.
        private int indexOfName(string name) {
            for (int i = 0; i < Count; i++) {
                if (string.Equals(((NameValue)this[i]).getName(), name, StringComparison.OrdinalIgnoreCase)) {
                    return i;
                }
            }
            return -1;
        }

        public NameValue getNameValue(string name) {
            int i = indexOfName(name);
            return i >= 0 ? (NameValue)this[i] : null;
        }

        public bool hasNameValue(string name) {
            return getNameValue(name) != null;
        }

        /// <summary>
        /// Replaces the parameter of the same name in its place, else appends.
        /// </summary>
        public void set(NameValue nameValue) {
            int i = indexOfName(nameValue.getName());
            if (i >= 0) {
                this[i] = nameValue;
            } else {
                Add(nameValue);
            }
        }

        public void set(string name, object value) {
            set(new NameValue(name, value));
        }

        public object getValue(string name) {
            NameValue nv = getNameValue(name);
            return nv != null ? nv.getValue() : null;
        }

        /// <summary>
        /// The value as text (an object value encoded), or null when absent.
        /// </summary>
        public string getParameter(string name) {
            object val = getValue(name);
            if (val == null) {
                return null;
            }
            return val is GenericObject ? ((GenericObject)val).encode() : val.ToString();
        }

        public IEnumerator getNames() {
            ArrayList names = new ArrayList();
            foreach (NameValue nv in this) {
                names.Add(nv.getName());
            }
            return names.GetEnumerator();
        }

        public bool delete(string name) {
            int i = indexOfName(name);
            if (i < 0) {
                return false;
            }
            RemoveAt(i);
            return true;
        }
    }
}
