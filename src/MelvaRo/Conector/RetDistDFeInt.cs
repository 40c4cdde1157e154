/*
 * Parses an XML distribution response into a typed object, all within the constructor. It reads
 * status fields from the root element and throws when the status marks a rejection. It then
 * decompresses each child of loteDistDFeInt into a DocZip holding its NSU, schema and UTF-8 text.
 * Any instance that exists therefore came from a response that passed the status check.
 */
using Infra.Service;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MelvaRo.Conector
{
    public class RetDistDFeInt
    {
        public int TpAmb { get; set; }
        public string VerAplic { get; set; }
        public int CStat { get; set; }
        public  string XMotivo { get; set; }
        public DateTime DhResp { get; set; }
        public int UltNsu { get; set; }
        public int MaxNsu { get; set; }
        public LoteDistDFeInt Lote { get; set; }
        /// <summary>
        /// The constructor throws on these same motive texts, so this is false for a freshly built
        /// instance unless XMotivo is reassigned later.
        /// </summary>
        public bool IsRejeicao
        {
            get
            {
                return XMotivo != null && (XMotivo.Contains("Rejeição") || XMotivo.Contains("Rejeicao"));
            }
        }
        public RetDistDFeInt(string xmlString)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);

            var rootElement = doc.DocumentElement;
            this.TpAmb = rootElement.FindNode("tpAmb").InnerText.ToInt();
            this.VerAplic = rootElement.FindNode("verAplic").InnerText;
            this.CStat = rootElement.FindNode("cStat").InnerText.ToInt();
            this.XMotivo = rootElement.FindNode("xMotivo").InnerText;
            // Status 137, or a motive containing rejection text with or without the accent, aborts
            // with an exception whose message is code and motive.
            if (this.CStat == 137 || XMotivo.Contains("Rejeição") || XMotivo.Contains("Rejeicao"))
            {
                throw new Exception($"{this.CStat} - {this.XMotivo}");
            }
            this.DhResp = rootElement.FindNode("dhResp").InnerText.ToDateTime("yyyy-MM-ddTHH:mm:ss").Value;

            // A missing ultNSU or maxNsu element yields 0 instead of failing.
            this.UltNsu = rootElement.FindNode("ultNSU")?.InnerText == null ? 0 : rootElement.FindNode("ultNSU").InnerText.ToInt();
            this.MaxNsu = rootElement.FindNode("maxNsu")?.InnerText == null ? 0 : rootElement.FindNode("maxNsu").InnerText.ToInt();

            this.Lote = new LoteDistDFeInt()
            {
                DocsZip = new List<DocZip>()
            };

            // Each child node becomes one DocZip, and the NSU attribute is optional, giving null
            // when absent.
            foreach(XmlNode xmlNodeDoc in rootElement.FindNode("loteDistDFeInt").ChildNodes)
            {
                DocZip docZip = new DocZip()
                {
                    Nsu = xmlNodeDoc.Attributes["NSU"] == null ? null : xmlNodeDoc.Attributes["NSU"].Value,
                    Schema = xmlNodeDoc.Attributes["schema"].Value,
                    Documento = ZipUtility.DecompressUTF8(xmlNodeDoc.InnerText)
                };

                this.Lote.DocsZip.Add(docZip);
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
