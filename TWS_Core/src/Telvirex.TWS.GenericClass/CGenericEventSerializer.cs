using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The XML of a CGenericEvent (XmlSerializer): no declaration, no indentation, CR written as an entity,
    /// so the text never holds a CR LF.
    /// </summary>
    public class CGenericEventSerializer
    {
        static readonly Lazy<XmlSerializer> s_serializer = new Lazy<XmlSerializer>(() => new XmlSerializer(typeof(CGenericEvent)));

        static readonly XmlWriterSettings s_writerSettings = new XmlWriterSettings
        {
            OmitXmlDeclaration = true,
            Indent = false,
            NewLineHandling = NewLineHandling.Entitize,
            Encoding = new UTF8Encoding(false)
        };

        /// <summary>
        /// The event of the XML; null (logged) when the XML is not a CGenericEvent.
        /// </summary>
        public CGenericEvent deserializeXmlToGenericEvent(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            try
            {
                using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    return (CGenericEvent)s_serializer.Value.Deserialize(reader);
            }
            catch (InvalidOperationException ex)
            {
                CLogger.Error("CGenericEventSerializer: not a CGenericEvent ({0}).", (ex.InnerException ?? ex).Message);
                return null;
            }
        }

        /// <summary>
        /// The XML of the event; null (logged) when it cannot be written.
        /// </summary>
        public string serializeGenericEventToXml(CGenericEvent evt)
        {
            if (evt == null)
                return null;
            try
            {
                var text = new StringBuilder();
                using (var writer = XmlWriter.Create(text, s_writerSettings))
                    s_serializer.Value.Serialize(writer, evt, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
                return text.ToString();
            }
            catch (InvalidOperationException ex)
            {
                CLogger.Error("CGenericEventSerializer: event not written ({0}).", (ex.InnerException ?? ex).Message);
                return null;
            }
        }
    }
}
