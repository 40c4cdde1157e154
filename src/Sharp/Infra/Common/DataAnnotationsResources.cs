/*
 * Constant texts for range checks. RangeAttribute_ValidationError takes the field name at the {0}
 * placeholder of composite formatting.
 */
namespace Sharp.Infra.Common
{
    /// <summary>
    /// Messages of the range attributes.
    /// </summary>
    internal static class DataAnnotationsResources
    {
        internal const string RangeAttribute_Must_Set_Operand_Type = "The operand type must be Boolean, Byte, UInt16 or Int32.";

        internal const string RangeAttribute_ValidationError = "The field {0} is outside its allowed range.";
    }
}
