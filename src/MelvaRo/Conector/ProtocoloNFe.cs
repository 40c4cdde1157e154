/*
 * A plain data holder of five mutable strings, with no validation or behavior.
 */
namespace MelvaRo.Conector
{
    public class ProtocoloNFe
    {
        public string ChaveDeAcesso { get; set; }
        public string NumeroProtocolo { get; set; }
        public string CodigoSituacao { get; set; }
        public string Motivo { get; set; }
        public string ArquivoXml { get; set; }
    }
}
