using System.Linq;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// The characters an LCD string may hold, by the classes of LcdCharMask (blank, digits 0-9,
    /// letters A-Z, a-z, and the other printable ASCII symbols), and its length.
    /// </summary>
    public class StringLcdValidator
    {
        public StringLcdValidator(int minlengh, int maxlengh, LcdCharsMask mask)
        {
            Minlengh = minlengh;
            Maxlengh = maxlengh;
            LcdCharMask = mask;
        }

        public LcdCharsMask LcdCharMask { get; }

        public int Minlengh { get; }

        public int Maxlengh { get; }

        public bool IsValidChar(char c)
        {
            var charClass = ClassOf(c);
            return charClass != 0 && LcdCharMask.HasFlag(charClass);
        }

        private static LcdCharsMask ClassOf(char c)
        {
            if (c == ' ') return LcdCharsMask.Blank;
            if (c >= '0' && c <= '9') return LcdCharsMask.Digs;
            if (c >= 'A' && c <= 'Z') return LcdCharsMask.UCase;
            if (c >= 'a' && c <= 'z') return LcdCharsMask.LCase;
            if (c > ' ' && c < 0x7f) return LcdCharsMask.Symbol;
            return 0;
        }

        /// <summary>
        /// Turns letters to the one case allowed when only one is, drops the characters still
        /// invalid, cuts to Maxlengh and pads with blanks to Minlengh: "ab-1" with digits and
        /// upper case only, lengths 4 to 6, gives "AB1 ".
        /// </summary>
        public string Fix(string value)
        {
            var upper = LcdCharMask.HasFlag(LcdCharsMask.UCase);
            if (upper != LcdCharMask.HasFlag(LcdCharsMask.LCase))
                value = upper ? value.ToUpperInvariant() : value.ToLowerInvariant();
            value = new string(value.Where(IsValidChar).ToArray());
            if (value.Length > Maxlengh)
                value = value.Substring(0, Maxlengh);
            return value.PadRight(Minlengh);
        }
    }
}
