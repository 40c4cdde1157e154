/*
 * XmlSerializer maps TProcEvento to the root element, evento and infEvento to nested elements, and
 * versao and Id to attributes. Reading evento.infEvento.Id needs both elements present, since a
 * missing element leaves its property null.
 */
using System.Xml.Serialization;

namespace Infra.NFe.EventoGenerico.procEventoNFe
{
    /// <summary>
    /// procEventoNFe: a versão e o Id do evento que ele guarda.
    /// </summary>
    [XmlRoot("procEventoNFe", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TProcEvento
    {
        public TEvento evento { get; set; }

        [XmlAttribute]
        public string versao { get; set; }
    }

    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TEvento
    {
        public TEventoInfEvento infEvento { get; set; }
    }

    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TEventoInfEvento
    {
        [XmlAttribute]
        public string Id { get; set; }
    }
}
