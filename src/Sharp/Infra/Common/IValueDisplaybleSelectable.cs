namespace Sharp.Infra.Common
{
    /// <summary>
    /// An option with a value, its display text and a selection flag.
    /// </summary>
    public interface IValueDisplaybleSelectable : IValueDisplayable, ISelectable
    {
    }
}
