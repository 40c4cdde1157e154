/*
 * Internal range contract: bounds, a validity test, and coercion of a value.
 */
namespace Sharp.Infra.Common
{
    internal interface ICustomRange
    {
        object Maximum { get; }

        object Minimum { get; }

        object Fix(object value);

        bool IsValid(object value);
    }
}
