/*
 * Maps each nfe310 Torig member from Item0 to Item8 onto its digit as text, so Item5 gives "5";
 * the Torig type's namespace decides which of the three extension classes applies.
 */
using nfe310;

namespace Infra.NFe
{
    public static class NFe310TorigExtension
    {
        public static string ConvertToString(this Torig value)
        {
            switch (value)
            {

                case Torig.Item0:
                    return "0";

                case Torig.Item1:
                    return "1";

                case Torig.Item2:
                    return "2";

                case Torig.Item3:
                    return "3";

                case Torig.Item4:
                    return "4";

                case Torig.Item5:
                    return "5";

                case Torig.Item6:
                    return "6";

                case Torig.Item7:
                    return "7";

                case Torig.Item8:
                    return "8";
            }

            // Any value outside the nine cases, such as an integer cast to Torig, returns null
            // instead of text.
            return null;
        }
    }
}
