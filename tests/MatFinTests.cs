/*
 * Checks MatFin's interest rate conversions and the Price instalment; rates are compared to 7
 * decimal places.
 */
using Infra.MatematicaFinanceira;
using Xunit;

namespace Tests
{
    public class MatFinTests
    {
        [Fact]
        public void TaxaPorDias_ZeroSemTaxaOuSemDias()
        {
            // 12% a year over 30 days is 1.12^(30/365) - 1 = 0.0093582, a 365-day year; Mensal
            // below is 1.12^(1/12) - 1 = 0.0094888.
            Assert.Equal(0.0093582, MatFin.TaxaDeJuros(12m, 30), 7);
            Assert.Equal(0, MatFin.TaxaDeJuros(null, 30));
            Assert.Equal(0, MatFin.TaxaDeJuros(12m, 0));
        }

        [Theory]
        [InlineData("Anual", 0.12)]
        [InlineData("Semestral", 0.0583005)]
        [InlineData("Trimestral", 0.0287373)]
        [InlineData("Bimestral", 0.0190676)]
        [InlineData("Mensal", 0.0094888)]
        public void TaxaPorFrequencia(string frequencia, double esperada)
        {
            Assert.Equal(esperada, MatFin.TaxaDeJuros(12m, frequencia), 7);
        }

        [Fact]
        public void PrestacaoPrice()
        {
            // Price: 1000 × 0.01 / (1 - 1.01^-12) = 88.85; with the rate from a null annual rate
            // the instalment is 1000 / 12 = 83.33.
            Assert.Equal(88.85m, MatFin.ValorDaPrestacaoSistemaPrice(1000m, 12, 0.01));
            Assert.Equal(0m, MatFin.ValorDaPrestacaoSistemaPrice(0m, 12, 0.01));
            Assert.Equal(83.33m, MatFin.ValorDaPrestacaoSistemaPrice(1000m, 12, MatFin.TaxaDeJuros(null, "Mensal")));
        }
    }
}
