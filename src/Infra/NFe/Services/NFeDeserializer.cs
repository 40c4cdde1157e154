/*
 * Turns an XML string into a TNFe by parsing it into an XmlDocument, writing it to a memory stream
 * and deserializing that stream with XmlSerializer.
 */
using Infra.NFe.Types.NFe;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Infra.NFe.Services
{
    public static class NFeDeserializer
    {
        public static TNFe Deserialize(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            MemoryStream xmlStream = new MemoryStream();
            doc.Save(xmlStream);
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            // With no resolver set, the reader does not fetch external DTDs or entities.
            reader.XmlResolver = null;

            XmlSerializer serializer = new XmlSerializer(typeof(TNFe));
            return (TNFe)serializer.Deserialize(reader);
        }
    }
}
