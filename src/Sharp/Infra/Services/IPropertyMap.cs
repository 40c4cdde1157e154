/*
 * A property name paired with an index and a count.
 */
namespace Sharp.Infra.Services
{
    public interface IPropertyMap
    {
        string Property { get; }

        int Index { get; }

        int Count { get; }
    }
}
