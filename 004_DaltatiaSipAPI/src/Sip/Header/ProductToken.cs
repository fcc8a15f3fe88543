/*
 * Product name with an optional version, encoded as the name alone or as name, separator string
 * and version.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class ProductToken : SIPObject
    {
        protected string name;
        protected string version;
        public override string encode()
        {
            // Only a null version leaves out the separator; an empty version still writes the
            // separator after the name.
            if (version != null)
            {
                return name + oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(148) + version;
            }
            else
            {
                return name;
            }
        }
        public string getName()
        {
            return name;
        }
        public string getVersion()
        {
            return version;
        }
        public void setName(string n)
        {
            this.name = n;
        }
        public void setVersion(string v)
        {
            this.version = v;
        }
    }
}
