/*
 * Parses the reply to an event submission into RetEnvEvento and a nested InfEvento. It first
 * locates the reply element, either as the first child of a root nfeRecepcaoEventoNFResult element
 * or through a fixed positional path. It then switches on each child's name to fill the header
 * properties. The retEvento child's first child is walked the same way into InfEvento. Element
 * names not listed are ignored, and absent ones leave defaults such as 0, null or
 * DateTime.MinValue.
 */
using Infra.TypeExtension;
using System;
using System.Xml;

namespace Infra.NFe.Conector
{
    public class RetEnvEvento
    {
        public int IdLote { get; set; }
        public int TpAmb { get; set; }
        public string VerAplic { get; set; }
        public int COrgao { get; set; }
        public int CStat { get; set; }
        public string XMotivo { get; set; }
        public RetEvento Evento { get; set; }

        public RetEnvEvento(string xmlString)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xml.NameTable);
            nsmgr.AddNamespace("a", "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4");
            nsmgr.AddNamespace("b", "http://www.portalfiscal.inf.br/nfe");
            // The XPath is absolute, so it matches only when nfeRecepcaoEventoNFResult is the
            // document element.
            var node = xml.SelectSingleNode("/a:nfeRecepcaoEventoNFResult", nsmgr);
            // The fallback takes the second child of the document element, then its first child
            // and that child's first child, so it depends on element order. XmlDocument drops
            // whitespace-only nodes by default, so indentation does not shift these positions.
            var retEnvEvento = node == null ? xml.DocumentElement.ChildNodes[1].FirstChild.FirstChild : node.FirstChild;
            foreach (XmlNode child in retEnvEvento.ChildNodes)
            {
                // Name is the qualified name, so a child written with a namespace prefix matches
                // no case and is skipped.
                switch (child.Name)
                {
                    case "idLote":
                        this.IdLote = child.InnerText.ToInt();
                        break;
                    case "tpAmb":
                        this.TpAmb = child.InnerText.ToInt();
                        break;
                    case "verAplic":
                        this.VerAplic = child.InnerText;
                        break;
                    case "cOrgao":
                        this.COrgao = child.InnerText.ToInt();
                        break;
                    case "cStat":
                        this.CStat = child.InnerText.ToInt();
                        break;
                    case "xMotivo":
                        this.XMotivo = child.InnerText;
                        break;
                    case "retEvento":
                        // A fresh RetEvento is made per retEvento element, so if several appear
                        // only the last one is kept.
                        this.Evento = new RetEvento();
                        this.Evento.InfEvento = new InfEvento();
                        // Only the children of retEvento's first child are read; any further
                        // children of retEvento are not visited.
                        foreach (XmlNode child2 in child.FirstChild.ChildNodes)
                        {
                            switch (child2.Name)
                            {
                                case "tpAmb":
                                    this.Evento.InfEvento.TpAmb = child2.InnerText.ToInt();
                                    break;
                                case "verAplic":
                                    this.Evento.InfEvento.VerAplic = child2.InnerText;
                                    break;
                                case "cOrgao":
                                    this.Evento.InfEvento.COrgao = child2.InnerText.ToInt();
                                    break;
                                case "cStat":
                                    this.Evento.InfEvento.CStat = child2.InnerText.ToInt();
                                    break;
                                case "xMotivo":
                                    this.Evento.InfEvento.XMotivo = child2.InnerText;
                                    break;
                                case "chNFe":
                                    this.Evento.InfEvento.ChNFe = child2.InnerText;
                                    break;
                                case "tpEvento":
                                    this.Evento.InfEvento.TpEvento = child2.InnerText;
                                    break;
                                case "xEvento":
                                    this.Evento.InfEvento.XEvento = child2.InnerText;
                                    break;
                                case "nSeqEvento":
                                    this.Evento.InfEvento.NSeqEvento = child2.InnerText.ToInt();
                                    break;
                                case "dhRegEvento":
                                    // The nullable conversion result is unwrapped, so a
                                    // dhRegEvento in another format throws here.
                                    this.Evento.InfEvento.DhRegEvento = child2.InnerText.ToDateTime("yyyy-MM-ddTHH:mm:ss").Value;
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Holds the single event result read from retEvento.
        /// </summary>
        public class RetEvento
        {
            public InfEvento InfEvento { get; set; }
        }

        /// <summary>
        /// Fields copied from the event result's child elements, plus flags derived from XMotivo.
        /// </summary>
        public class InfEvento
        {
            public int TpAmb { get; set; }
            public string VerAplic { get; set; }
            public int COrgao { get; set; }
            public int CStat { get; set; }
            public string XMotivo { get; set; }
            public string ChNFe { get; set; }
            public string TpEvento { get; set; }
            public string XEvento { get; set; }
            public int NSeqEvento { get; set; }
            public DateTime DhRegEvento { get; set; }
            /// <summary>
            /// Uses the same accent-tolerant, case-sensitive test as RetDistDFeInt.IsRejeicao.
            /// </summary>
            public bool IsRejeicao => this.XMotivo != null && (this.XMotivo.Contains("Rejeição") || this.XMotivo.Contains("Rejeicao"));
            /// <summary>
            /// Both words must appear. For example, "Rejeição: Duplicidade de evento" gives true,
            /// while "Duplicidade de evento" alone gives false because IsRejeicao fails.
            /// </summary>
            public bool IsRejeicaoPorDuplicidade => this.XMotivo != null && IsRejeicao && this.XMotivo.Contains("Duplicidade");
        }
    }
}
