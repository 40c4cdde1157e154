/*
 * Parity tests; IsOdd uses != 0 because % yields -1 for negative odd values.
 */
namespace Infra.TypeExtension
{
    public static class IntExtension
    {
        public static bool IsEven(this int value)
        {
            return (value % 2) == 0;
        }

        public static bool IsOdd(this int value)
        {
            return (value % 2) != 0;
        }
    }
}
