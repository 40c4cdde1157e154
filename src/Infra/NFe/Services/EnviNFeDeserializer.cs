/*
 * Turns an XML string into a TEnviNFe: the text is parsed into an XmlDocument, saved to a memory
 * stream and read back through XmlSerializer.
 */
using Infra.NFe.Types.EnviNFe;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Infra.NFe.Services
{
    public static class EnviNFeDeserializer
    {
        public static TEnviNFe Deserialize(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            MemoryStream xmlStream = new MemoryStream();
            doc.Save(xmlStream);
            // Save leaves the stream at its end, so it is rewound before reading.
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            reader.XmlResolver = null;

            XmlSerializer serializer = new XmlSerializer(typeof(TEnviNFe));
            return (TEnviNFe)serializer.Deserialize(reader);
        }
    }
}
