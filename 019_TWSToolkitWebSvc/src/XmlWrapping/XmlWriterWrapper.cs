/*
 * Passes every XmlWriter call through to an inner writer while changing two behaviours: each
 * element is started with an empty namespace, and each element close is written as a full end tag.
 * Wrapping the writer handed to a serializer therefore removes element namespaces throughout the
 * output tree, not just at the root. The wrapper holds no state of its own, and its WriteState
 * simply reports the inner writer's state.
 */
using System.Xml;

namespace XmlWrapping
{
    class XmlWriterWrapper : XmlWriter
    {
        /// <summary>
        /// All output goes through this writer, and Close closes it as well.
        /// </summary>
        private XmlWriter innerWriter;

        public XmlWriterWrapper(XmlWriter writer)
        {
            innerWriter = writer;
        }

        public override void Close()
        {
            innerWriter.Close();
        }

        public override void Flush()
        {
            innerWriter.Flush();
        }

        public override string LookupPrefix(string ns)
        {
            return innerWriter.LookupPrefix(ns);
        }

        public override void WriteBase64(byte[] buffer, int index, int count)
        {
            innerWriter.WriteBase64(buffer, index, count);
        }

        public override void WriteCData(string text)
        {
            innerWriter.WriteCData(text);
        }

        public override void WriteCharEntity(char ch)
        {
            innerWriter.WriteCharEntity(ch);
        }

        public override void WriteChars(char[] buffer, int index, int count)
        {
            innerWriter.WriteChars(buffer, index, count);
        }

        public override void WriteComment(string text)
        {
            innerWriter.WriteComment(text);
        }

        public override void WriteDocType(string name, string pubid, string sysid, string subset)
        {
            innerWriter.WriteDocType(name, pubid, sysid, subset);
        }

        public override void WriteEndAttribute()
        {
            innerWriter.WriteEndAttribute();
        }

        public override void WriteEndDocument()
        {
            innerWriter.WriteEndDocument();
        }

        /// <summary>
        /// Closing through WriteFullEndElement means an element with no content comes out as
        /// &lt;a&gt;&lt;/a&gt; rather than &lt;a/&gt;, exactly as the WriteFullEndElement override
        /// below produces.
        /// </summary>
        public override void WriteEndElement()
        {
            innerWriter.WriteFullEndElement();
        }

        public override void WriteEntityRef(string name)
        {
            innerWriter.WriteEntityRef(name);
        }

        public override void WriteFullEndElement()
        {
            innerWriter.WriteFullEndElement();
        }

        public override void WriteProcessingInstruction(string name, string text)
        {
            innerWriter.WriteProcessingInstruction(name, text);
        }

        public override void WriteRaw(string data)
        {
            innerWriter.WriteRaw(data);
        }

        public override void WriteRaw(char[] buffer, int index, int count)
        {
            innerWriter.WriteRaw(buffer, index, count);
        }

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            innerWriter.WriteStartAttribute(prefix, localName, ns);
        }

        public override void WriteStartDocument(bool standalone)
        {
            innerWriter.WriteStartDocument(standalone);
        }

        public override void WriteStartDocument()
        {
            innerWriter.WriteStartDocument();
        }

        /// <summary>
        /// Whatever namespace the caller passes is discarded, while the prefix and local name go
        /// through unchanged, so an element that a serializer starts in any namespace reaches the
        /// inner writer with namespace "".
        /// </summary>
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            ns = "";//nettoie le namescape dans les noeuds xml
                    //NO namespace= à partir de la deuxième utilisation d'un nudud serializé, ex sommet > noeud1> noeud2 = nettoyage généralisé sur toute l'arborescence
            innerWriter.WriteStartElement(prefix, localName, ns);
        }

        /// <summary>
        /// Reporting the inner writer's state lets callers see the real state of the output.
        /// </summary>
        public override System.Xml.WriteState WriteState
        {
            get { return innerWriter.WriteState; }
        }

        public override void WriteString(string text)
        {
            innerWriter.WriteString(text);
        }

        public override void WriteSurrogateCharEntity(char lowChar, char highChar)
        {
            innerWriter.WriteSurrogateCharEntity(lowChar, highChar);
        }

        public override void WriteWhitespace(string ws)
        {
            innerWriter.WriteWhitespace(ws);
        }
    }

}
