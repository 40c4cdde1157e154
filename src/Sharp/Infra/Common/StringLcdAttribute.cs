using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// A string shown on an LCD: its length and the classes of characters it may hold.
    /// </summary>
    public class StringLcdAttribute : Attribute
    {
        public StringLcdAttribute(int minlengh, int maxlengh, LcdCharsMask mask)
        {
            Validator = new StringLcdValidator(minlengh, maxlengh, mask);
        }

        public StringLcdValidator Validator { get; }

        public string Fix(string value)
        {
            return Validator.Fix(value);
        }
    }
}
