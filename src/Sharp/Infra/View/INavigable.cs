/*
 * View content with flags that enable backward and forward navigation.
 */
namespace Sharp.Infra.View
{
    public interface INavigable
    {
        object Content { get; set; }

        bool PrevEnable { get; set; }

        bool NextEnable { get; set; }
    }
}
