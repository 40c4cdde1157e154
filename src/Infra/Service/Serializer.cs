/*
 * Converts objects to and from XML strings with XmlSerializer. The three ToXmlString overloads
 * share compact settings with no declaration and differ only in how the serializer is built: by
 * type alone, with a default namespace, or with a replacement root element. ToXmlStringUTF8 writes
 * through a byte stream instead, and FromXmlString reads text back into an instance of T.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Infra.Service
{
    public class Serializer
    {
        public string ToXmlString<T>(T value)
        {
            // A new serializer is built on every call, and the element names come from T.
            var xmlSerializer = new XmlSerializer(typeof(T));

            // Encoding has no effect when the writer targets a StringWriter, whose text is UTF-16
            // in memory; with the declaration omitted, nothing in the output names an encoding.
            var xmlSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                Encoding = Encoding.UTF8,
                Indent = false,
                OmitXmlDeclaration = true
            };

            var stringWriter = new StringWriter();
            var xmlWriter = XmlWriter.Create(stringWriter, xmlSettings);
            xmlSerializer.Serialize(xmlWriter, value);
            return stringWriter.ToString();
        }
        
        public string ToXmlString<T>(T value, string defaultNamespace)
        {
            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            // defaultNamespace applies to the elements of T that declare no namespace of their
            // own.
            var xmlSerializer = new XmlSerializer(typeof(T), defaultNamespace);

            var xmlSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                Encoding = Encoding.UTF8,
                Indent = false,
                OmitXmlDeclaration = true
            };

            var stringWriter = new StringWriter();
            var xmlWriter = XmlWriter.Create(stringWriter, xmlSettings);
            xmlSerializer.Serialize(xmlWriter, value, xmlSerializerNamespaces);
            return stringWriter.ToString();
        }

        public string ToXmlString<T>(T value, XmlRootAttribute rootAttribute)
        {
            // rootAttribute replaces the root element name and namespace that T would otherwise
            // get.
            var xmlSerializer = new XmlSerializer(typeof(T), rootAttribute);

            var xmlSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                Encoding = Encoding.UTF8,
                Indent = false,
                OmitXmlDeclaration = true
            };

            var stringWriter = new StringWriter();
            var xmlWriter = XmlWriter.Create(stringWriter, xmlSettings);
            xmlSerializer.Serialize(xmlWriter, value);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Unlike the other overloads, this one writes the XML declaration (utf-8, without a
        /// byte-order mark, so the string reads back).
        /// </summary>
        public string ToXmlStringUTF8<T>(T value)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));

            var xmlWriterSettings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = false,
                OmitXmlDeclaration = false
            };

            using (var memoryStream = new MemoryStream())
            {
                using (var xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
                {
                    xmlSerializer.Serialize(xmlWriter, value);

                    // XmlWriter buffers its output; without Flush the MemoryStream could lack the
                    // last bytes when ToArray reads it inside the using block.
                    xmlWriter.Flush();
                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
        }

        public T FromXmlString<T>(string value)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));

            var stringReader = new StringReader(value);
            // XmlSerializer reports malformed XML, or a root that does not match T, as
            // InvalidOperationException.
            return (T)xmlSerializer.Deserialize(stringReader);
        }
    }
}
