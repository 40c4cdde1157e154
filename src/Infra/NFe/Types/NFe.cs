using System.Xml.Serialization;

namespace Infra.NFe.Types.NFe
{
    /// <summary>
    /// Documento NFe: a chave (Id) e a versão do seu infNFe.
    /// </summary>
    [XmlRoot("NFe", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TNFe
    {
        public TNFeInfNFe infNFe { get; set; }
    }

    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TNFeInfNFe
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string versao { get; set; }
    }
}
