/*
 * Turns an XML string into a resEvento, passing it through an XmlDocument and a memory stream that
 * XmlSerializer then reads.
 */
using Infra.NFe.DFe.resEvento;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Infra.NFe.Services
{
    public static class ResEventoDeserializer
    {
        public static resEvento Deserialize(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed XML makes LoadXml throw here rather than inside the serializer.
            doc.LoadXml(xmlString);

            MemoryStream xmlStream = new MemoryStream();
            doc.Save(xmlStream);
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            reader.XmlResolver = null;

            XmlSerializer serializer = new XmlSerializer(typeof(resEvento));
            return (resEvento)serializer.Deserialize(reader);
        }
    }
}
