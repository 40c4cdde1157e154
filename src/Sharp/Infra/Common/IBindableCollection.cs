namespace Sharp.Infra.Common
{
    /// <summary>
    /// Marks a collection that notifies bound views of its changes.
    /// </summary>
    public interface IBindableCollection<T>
    {
    }
}
