/*
 * Strips installment and due-date text from an accounting history string by deleting everything
 * from a keyword to the end of its line.
 */
using System;
using System.Text.RegularExpressions;

namespace Infra.Service
{
    public class HistoricoContabilParser
    {
        public string RemoveParcela(string historico)
        {
            var regex = new Regex("PARCELA(.*)");
            var regex1 = new Regex("PARC\\.(.*)");
            var regex2 = new Regex("PARC (.*)");
            // Matching is case-sensitive and '.' does not cross newlines, so 'PAGTO NF 10 PARCELA
            // 2/5' becomes 'PAGTO NF 10 ' with the trailing space kept.
            historico = regex.Replace(historico, string.Empty);
            historico = regex1.Replace(historico, string.Empty);
            historico = regex2.Replace(historico, string.Empty);

            return historico;
        }

        public string RemoveVencimento(string historico)
        {
            var regex = new Regex("VENCIMENTO(.*)");
            var regex1 = new Regex("VENC\\.(.*)");
            var regex2 = new Regex("VENCTO(.*)");
            historico = regex.Replace(historico, string.Empty);
            historico = regex1.Replace(historico, string.Empty);
            historico = regex2.Replace(historico, string.Empty);

            return historico;
        }
    }
}
