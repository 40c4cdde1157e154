/*
 * Parses an XML string into a TNfeProc by loading an XmlDocument, saving it to a memory stream and
 * deserializing from there.
 */
using nfe400;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Infra.NFe.Services
{
    public static class ProcNFeDeserializer
    {
        public static TNfeProc Deserialize(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            MemoryStream xmlStream = new MemoryStream();
            doc.Save(xmlStream);
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            // A null resolver stops the reader from loading external resources named in the XML.
            reader.XmlResolver = null;

            XmlSerializer serializer = new XmlSerializer(typeof(TNfeProc));
            return (TNfeProc)serializer.Deserialize(reader);
        }
    }
}
