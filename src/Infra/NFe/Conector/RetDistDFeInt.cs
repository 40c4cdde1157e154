/*
 * Turns an XML reply string into typed properties. It first reads the header fields from the
 * document element through FindNode. Then, unless the status is 137 or the reason text holds a
 * rejection word, it builds Lote with one DocZip per child of loteDistDFeInt, carrying that
 * child's NSU, schema and decompressed text. On those early-return cases Lote stays null, so
 * callers must check CStat or IsRejeicao before reading it.
 */
using Infra.Service;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Infra.NFe.Conector
{
    public class RetDistDFeInt
    {
        public int TpAmb { get; set; }
        public string VerAplic { get; set; }
        public int CStat { get; set; }
        public string XMotivo { get; set; }
        public DateTime DhResp { get; set; }
        public int UltNsu { get; set; }
        public int MaxNsu { get; set; }
        public LoteDistDFeInt Lote { get; set; }

        /// <summary>
        /// Matches the word with or without the accent, and the check is case-sensitive.
        /// </summary>
        public bool IsRejeicao => this.XMotivo != null && (this.XMotivo.Contains("Rejeição") || this.XMotivo.Contains("Rejeicao"));

        public RetDistDFeInt(string xmlString)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);
            XmlElement root = xml.DocumentElement;

            this.TpAmb = root.FindNode("tpAmb").InnerText.ToInt();
            this.VerAplic = root.FindNode("verAplic").InnerText;
            this.CStat = root.FindNode("cStat").InnerText.ToInt();
            this.XMotivo = root.FindNode("xMotivo").InnerText;

            // The conversion result is nullable, so a dhResp text that does not fit the format
            // makes .Value throw here.
            this.DhResp = root.FindNode("dhResp").InnerText.ToDateTime("yyyy-MM-ddTHH:mm:ss").Value;

            // When FindNode gives null, the ?. makes the test true and the value 0. Otherwise the
            // node is looked up a second time and converted.
            this.UltNsu = root.FindNode("ultNSU")?.InnerText == null ? 0 : root.FindNode("ultNSU").InnerText.ToInt();
            this.MaxNsu = root.FindNode("maxNsu")?.InnerText == null ? 0 : root.FindNode("maxNsu").InnerText.ToInt();

            // Returning here skips the lote parse, so Lote remains null.
            if (this.CStat == 137 || XMotivo.Contains("Rejeição") || XMotivo.Contains("Rejeicao"))
                return;

            this.Lote = new LoteDistDFeInt();
            this.Lote.DocsZip = new List<DocZip>();
            var loteDistDFeInt = root.FindNode("loteDistDFeInt");

            foreach (XmlNode doc in loteDistDFeInt.ChildNodes)
            {
                DocZip file = new DocZip
                {
                    Nsu = doc.Attributes["NSU"]?.Value,
                    Schema = doc.Attributes["schema"].Value,
                    Documento = ZipUtility.DecompressUTF8(doc.InnerText),
                };

                this.Lote.DocsZip.Add(file);
            }
        }

        public class LoteDistDFeInt
        {
            public List<DocZip> DocsZip { get; set; }
        }

        public class DocZip
        {
            public string Nsu { get; set; }
            public string Schema { get; set; }
            public string Documento { get; set; }
        }
    }
}
