/*
 * Same shape as the nfe200 and nfe310 types under its own C# namespace, so all three TNfeProc
 * classes can be loaded together. XmlSerializer fills only the declared versao and Id attributes.
 */
using System.Xml.Serialization;

namespace nfe400
{
    /// <summary>
    /// nfeProc da NF-e versão 4.00: só os elementos que o código lê.
    /// </summary>
    [XmlRoot("nfeProc", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TNfeProc
    {
        public TNFe NFe { get; set; }

        [XmlAttribute]
        public string versao { get; set; }
    }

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

    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public enum Torig
    {
        /// <summary>
        /// XmlEnum ties "0" to Item0 through "8" to Item8, and any other text makes deserialization
        /// throw.
        /// </summary>
        [XmlEnum("0")] Item0,
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3,
        [XmlEnum("4")] Item4,
        [XmlEnum("5")] Item5,
        [XmlEnum("6")] Item6,
        [XmlEnum("7")] Item7,
        [XmlEnum("8")] Item8
    }
}
