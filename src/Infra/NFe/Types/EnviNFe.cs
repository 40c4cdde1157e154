using System.Xml.Serialization;

namespace Infra.NFe.Types.EnviNFe
{
    /// <summary>
    /// Lote enviNFe: o número do lote e a versão que o identificam.
    /// </summary>
    [XmlRoot("enviNFe", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TEnviNFe
    {
        public string idLote { get; set; }

        [XmlAttribute]
        public string versao { get; set; }
    }
}
