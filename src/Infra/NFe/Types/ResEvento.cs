using System.Xml.Serialization;

namespace Infra.NFe.DFe.resEvento
{
    /// <summary>
    /// Resumo de evento (resEvento): a chave da NF-e e o tipo do evento.
    /// </summary>
    [XmlRoot("resEvento", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class resEvento
    {
        public string chNFe { get; set; }

        public string tpEvento { get; set; }
    }
}
