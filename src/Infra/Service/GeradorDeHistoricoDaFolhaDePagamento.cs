/*
 * Builds the description text of a payroll entry. With no pattern it uses a fixed default of
 * month, year and employee name; otherwise it fills the pattern's bracketed placeholders, with
 * null values becoming empty.
 */
using System;

namespace Infra.Service
{
    public class GeradorDeHistoricoDaFolhaDePagamento
    {
        public string GeraHistorico(string padrao, string categoria, string nomeDoFuncionario, string matriculaCei, DateTime dataDeReferencia)
        {
            if (string.IsNullOrEmpty(padrao))
                return string.Format("FOLHA DE PAGAMENTO {0:00}/{1:0000} {2}", dataDeReferencia.Month, dataDeReferencia.Year, nomeDoFuncionario);

            // The pattern is upper-cased first so placeholders typed in any case match the
            // upper-case tokens, and the final ToUpper also upper-cases the substituted values.
            // Month 3 becomes 03, and the year keeps all its digits despite the 00 format.
            var historico = padrao.Trim().ToUpper();
            historico = historico.Replace("[CATEGORIA]", categoria ?? string.Empty);
            historico = historico.Replace("[FUNCIONARIO]", nomeDoFuncionario ?? string.Empty);
            historico = historico.Replace("[CEI]", matriculaCei ?? string.Empty);
            historico = historico.Replace("[MES]", dataDeReferencia.Month.ToString("00"));
            historico = historico.Replace("[ANO]", dataDeReferencia.Year.ToString("00"));

            return historico.ToUpper();
        }
    }
}
