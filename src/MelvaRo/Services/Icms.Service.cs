/*
 * Computes how far the second base exceeds the first, as a percentage.
 */
using MelvaRo.Conector;

namespace MelvaRo.Services
{
    public class IcmsService
    {
        public decimal CalculaPercentualDeMargemDeValorAgregado(decimal valorBcIcms, decimal valorBcIcmsSt)
        {
            if (valorBcIcms == 0)
                return valorBcIcmsSt > 0 ? 100 : 0;

            // For 100 and 140 this gives 40.00; decimal.Round uses banker's rounding.
            return decimal.Round(((valorBcIcmsSt - valorBcIcms) / valorBcIcms) * 100, 2);
        }
    }
}
