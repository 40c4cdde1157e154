/*
 * Reads an NFe processing XML, picks the schema from the root element's versao attribute, and
 * deserializes it into the matching nfe200, nfe310 or nfe400 TNfeProc, returning only its infNFe
 * as object. Both overloads run the same steps and differ only in whether the XML comes from a
 * path or a stream. The returned types are the ones VerificadorDeVersaoDeNFe accepts, so callers
 * can check the result's type before casting it.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace Infra.NFe
{
    public class NFeDeserializer
    {
        /// <summary>
        /// Descerializar XML da NFe
        /// </summary>
        public object Deserialize(String fileName)
        {

            //carregar xml da nfe
            XmlDocument xml = new XmlDocument();
            // If the root element has no versao attribute, the attribute lookup gives null and
            // reading Value throws NullReferenceException before any deserialization.
            xml.Load(fileName);

            //pegar versão da nfe
            string versao = xml.DocumentElement.Attributes["versao"].Value;

            //skip do primeiro element
            MemoryStream xmlStream = new MemoryStream();
            xml.Save(xmlStream);
            // Save leaves the stream positioned at its end; rewinding to zero lets the reader
            // start at the beginning of the XML, otherwise it would find no content.
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            // With no resolver, the reader does not fetch external DTDs or entities referenced by
            // the document.
            reader.XmlResolver = null;

            //descerializar XML

            switch (versao)
            {
                // Versions match as exact strings, so "4.0" or "4.00 " falls to the default case
                // and throws.
                case "2.00":
                    XmlSerializer serializer = new XmlSerializer(typeof(nfe200.TNfeProc));
                    nfe200.TNfeProc nfeProc = (nfe200.TNfeProc)serializer.Deserialize(reader);
                    return nfeProc.NFe.infNFe;

                case "3.10":
                    XmlSerializer serializer2 = new XmlSerializer(typeof(nfe310.TNfeProc));
                    nfe310.TNfeProc nfeProc2 = (nfe310.TNfeProc)serializer2.Deserialize(reader);
                    return nfeProc2.NFe.infNFe;

                case "4.00":
                    XmlSerializer serializer3 = new XmlSerializer(typeof(nfe400.TNfeProc));
                    nfe400.TNfeProc nfeProc3 = (nfe400.TNfeProc)serializer3.Deserialize(reader);
                    return nfeProc3.NFe.infNFe;


                // Unsupported versions raise a plain Exception whose message includes the version
                // text read.
                default:
                    throw new Exception("XML versão " + versao + " não suportada!");

            }

        }


        /// <summary>
        /// Descerializar XML da NFe
        /// </summary>
        public object Deserialize(Stream file)
        {

            //carregar xml da nfe
            XmlDocument xml = new XmlDocument();
            xml.Load(file);

            //pegar versão da nfe
            string versao = xml.DocumentElement.Attributes["versao"].Value;

            //skip do primeiro element
            MemoryStream xmlStream = new MemoryStream();
            xml.Save(xmlStream);
            xmlStream.Position = 0;

            XmlTextReader reader = new XmlTextReader(xmlStream);
            reader.XmlResolver = null;

            //descerializar XML

            switch (versao)
            {
                case "2.00":
                    XmlSerializer serializer = new XmlSerializer(typeof(nfe200.TNfeProc));
                    nfe200.TNfeProc nfeProc = (nfe200.TNfeProc)serializer.Deserialize(reader);
                    return nfeProc.NFe.infNFe;

                case "3.10":
                    XmlSerializer serializer2 = new XmlSerializer(typeof(nfe310.TNfeProc));
                    nfe310.TNfeProc nfeProc2 = (nfe310.TNfeProc)serializer2.Deserialize(reader);
                    return nfeProc2.NFe.infNFe;

                case "4.00":
                    XmlSerializer serializer3 = new XmlSerializer(typeof(nfe400.TNfeProc));
                    nfe400.TNfeProc nfeProc3 = (nfe400.TNfeProc)serializer3.Deserialize(reader);
                    return nfeProc3.NFe.infNFe;

                default:
                    throw new Exception("XML versão " + versao + " não suportada!");

            }

        }


    }
}
