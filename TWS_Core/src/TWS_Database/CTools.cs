using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TWS_Database
{
    public static class CTools
    {
        /// <summary>
        /// The object as UTF-8 XML.
        /// </summary>
        public static string XmlSerialize<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    serializer.Serialize(writer, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
