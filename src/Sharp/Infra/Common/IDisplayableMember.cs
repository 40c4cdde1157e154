/*
 * An item with display text that can be asked to refresh it.
 */
namespace Sharp.Infra.Common
{
    public interface IDisplayableMember
    {
        string DisplayMember { get; }

        void RefreshDisplay();
    }
}
