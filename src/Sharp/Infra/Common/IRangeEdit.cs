/*
 * A value editor that also exposes its lower and upper bounds.
 */
namespace Sharp.Infra.Common
{
    public interface IRangeEdit : IValEdit
    {
        object Min { get; }

        object Max { get; }
    }
}
