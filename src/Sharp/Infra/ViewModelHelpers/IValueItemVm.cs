/*
 * An item view model whose value is held as text.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public interface IValueItemVm : IItemViewModel
    {
        string Value { get; set; }
    }
}
