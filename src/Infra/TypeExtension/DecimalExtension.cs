/*
 * Rounds a decimal to the nearest whole or half by banding its fractional part.
 */
namespace Infra.TypeExtension
{
    public static class DecimalExtension
    {
        public static decimal RoundToHalfPoint(this decimal value)
        {
            var inteiro = decimal.Truncate(value);
            var decimais = value - inteiro;

            // Fractions up to 0.25 drop, those up to 0.75 become .50, and larger ones round up:
            // 3.3 gives 3.5 and 3.8 gives 4. A negative fraction, as in -2.7, always lands here,
            // giving -2.
            if (decimais <= 0.25m)
                return inteiro;
            
            if (decimais > 0.25m && decimais <= 0.50m)
                return inteiro + 0.50m;
            
            if (decimais > 0.50m && decimais <= 0.75m)
                return inteiro + 0.50m;

            if (decimais > 0.75m)
                return inteiro + 1.00m;

            return value;
        }
    }
}
