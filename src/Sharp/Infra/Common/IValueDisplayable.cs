/*
 * A displayable item that also carries an underlying value.
 */
namespace Sharp.Infra.Common
{
    public interface IValueDisplayable : IDisplayableMember
    {
        object Value { get; }
    }
}
