/*
 * A value item view model that also carries a category.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public interface ICategoricalValueItemVm : IValueItemVm
    {
        string Category { get; set; }
    }
}
