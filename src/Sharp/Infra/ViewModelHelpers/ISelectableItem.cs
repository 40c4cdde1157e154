namespace Sharp.Infra.ViewModelHelpers
{
    /// <summary>
    /// A list item that can be selected.
    /// </summary>
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }
    }
}
