namespace Sharp.Infra.ViewModelHelpers
{
    /// <summary>
    /// Marks a view model that offers edit settings for its properties.
    /// </summary>
    public interface IEditableViewModel
    {
    }
}
