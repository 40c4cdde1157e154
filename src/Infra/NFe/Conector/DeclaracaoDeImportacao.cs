/*
 * Every field, amounts and dates included, is a plain string, so any arithmetic or date comparison
 * needs parsing by the caller. The nested adi and II classes give the shape of each entry of
 * Adicoes and of the tax block.
 */
using System.Collections.Generic;

namespace Infra.NFe.Conector
{
    /// <summary>
    /// Declaração de Importação lida por DeclaracaoDeImportacaoDeserializer, com as suas adições
    /// e o bloco do Imposto de Importação.
    /// </summary>
    public class DeclaracaoDeImportacao
    {
        public string nDI { get; set; }
        public string dDI { get; set; }
        public string xLocDesemb { get; set; }
        public string UFDesemb { get; set; }
        public string dDesemb { get; set; }
        public string tpViaTransp { get; set; }
        public string vAFRMM { get; set; }
        public string tpIntermedio { get; set; }
        public string CNPJ { get; set; }
        public string UFTerceiro { get; set; }
        public string cExportador { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned, not empty.
        /// </summary>
        public List<adi> Adicoes { get; set; }
        /// <summary>
        /// Also null until assigned, so readers of Imposto.vII must check it first.
        /// </summary>
        public II Imposto { get; set; }

        /// <summary>
        /// One entry of Adicoes, whose five fields are all strings.
        /// </summary>
        public class adi
        {
            public string nAdicao { get; set; }
            public string nSeqAdic { get; set; }
            public string cFabricante { get; set; }
            public string vDescDI { get; set; }
            public string nDraw { get; set; }
        }

        public class II
        {
            public string vBC { get; set; }
            public string vDespAdu { get; set; }
            public string vII { get; set; }
            public string vIOF { get; set; }
        }
    }
}
