/*
 * A view model that exposes its model and settable display text.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public interface IItemViewModel
    {
        object Model { get; }

        string DisplayMember { get; set; }
    }
}
