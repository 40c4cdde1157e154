/*
 * Converts an annual interest rate in percent into an equivalent compound rate, either for a
 * number of days or for a payment frequency. It also computes the fixed installment of the Price
 * amortization system from such a rate. Public static methods forward to private instance methods.
 * Rates are returned and consumed as fractions, not percents.
 */
using System;

namespace Infra.MatematicaFinanceira {
    public class MatFin {
        public static double TaxaDeJuros(decimal? taxaAnualDeJuros, int numeroDeDias) {
            return new MatFin().taxaDeJuros(taxaAnualDeJuros, numeroDeDias);
        }

        public static double TaxaDeJuros(decimal? taxaAnualDeJuros, string frequenciaAmortizacoes) {
            return new MatFin().taxaDeJuros(taxaAnualDeJuros, frequenciaAmortizacoes);
        }

        public static decimal ValorDaPrestacaoSistemaPrice(decimal valorPresente, int numeroDeParcelas, double taxaDeJuros) {
            return new MatFin().valorDaPrestacaoSistemaPrice(valorPresente, numeroDeParcelas, taxaDeJuros);
        }

        double taxaDeJuros(decimal? taxaAnualDeJuros, int numeroDeDias) {
            if (!taxaAnualDeJuros.HasValue)
                return 0;

            // Zero or negative day counts give 0, as does a null rate above.
            if (!(numeroDeDias > 0))
                return 0;

            double fatorDeCrescimento = (double)(1 + taxaAnualDeJuros.Value / 100);
            double expoente = (double)numeroDeDias / 365;
            // Compound conversion: 12% over 30 days gives 1.12^(30/365) - 1 ≈ 0.00936.
            return Math.Pow(fatorDeCrescimento, expoente) - 1;
        }

        double taxaDeJuros(decimal? taxaAnualDeJuros, string frequenciaAmortizacoes) {
            double fracaoDoAno() {
                switch(frequenciaAmortizacoes) {
                    case "Anual":
                        return 1;
                    case "Semestral":
                        return 0.5;
                    case "Trimestral":
                        return 0.25;
                    case "Bimestral":
                        return 2.0 / 12.0;
                    // Any unmatched value, null included, is treated as monthly, one twelfth of a
                    // year.
                    default:
                        return 1.0 / 12.0;
                }
            }

            if (!taxaAnualDeJuros.HasValue)
                return 0;

            double fatorDeCrescimento = (double)(1 + taxaAnualDeJuros.Value / 100);
            double expoente = fracaoDoAno();
            // For 10% with "Semestral": 1.1^0.5 - 1 ≈ 0.0488.
            return Math.Pow(fatorDeCrescimento, expoente) - 1;
        }

        decimal valorDaPrestacaoSistemaPrice(decimal valorPresente, int numeroDeParcelas, double taxaDeJuros) {
            // Returns 0 for a zero amount or zero count; a zero rate, where the ratio would be 0/0,
            // splits the amount evenly.
            if (valorPresente == 0 || numeroDeParcelas == 0)
                return 0;
            if (taxaDeJuros == 0)
                return Math.Round(valorPresente / numeroDeParcelas, 2);
            double taxa = taxaDeJuros;
            int prazo = numeroDeParcelas;
            // Price formula PV·i(1+i)^n / ((1+i)^n - 1). For 1000 over 12 installments at i =
            // 0.01, the ratio is ≈ 0.08885 and the installment is 88.85.
            double resultadoDaExpressao = Math.Pow(1 + taxa, prazo) * taxa;
            double denominador = Math.Pow(1 + taxa, prazo) - 1;
            double razao = resultadoDaExpressao / denominador;
            double valorDaPrestacao = ((double)valorPresente) * razao;
            // Math.Round on decimal rounds midpoints to even by default.
            return Math.Round((decimal)valorDaPrestacao, 2);
        }
    }
}
