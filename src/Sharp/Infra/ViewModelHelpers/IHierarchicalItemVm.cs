/*
 * A value item view model with a settable nesting level.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public interface IHierarchicalItemVm : IValueItemVm
    {
        int Level { get; set; }
    }
}
