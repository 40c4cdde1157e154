/*
 * Anything with a selection flag that can be read and set.
 */
namespace Sharp.Infra.Common
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
