/*
 * Holds two mutable integers, set through the constructor or later through their setters.
 */
namespace Infra.Type
{
    public class IntegersPair
    {
        public int Value1 { get; set; }
        public int Value2 { get; set; }

        public IntegersPair()
        {

        }

        public IntegersPair(int value1, int value2)
        {
            this.Value1 = value1;
            this.Value2 = value2;
        }
    }
}
