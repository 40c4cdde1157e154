using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// A range on an integer that holds a decimal number scaled by 10^DecPlaces: with DecPlaces 2
    /// the value 1234 means 12.34.
    /// </summary>
    public class RangeIntAsDecimalAttribute : CustomRangeAttribute
    {
        public RangeIntAsDecimalAttribute(Type type, object minimum, object maximum, int decPlaces) : base(type, minimum, maximum)
        {
            DecPlaces = decPlaces;
        }

        public int DecPlaces { get; }

        public string GetValue(int value)
        {
            return Services.Services.IntAsDecimal.ToString(value, DecPlaces);
        }
    }
}
