/*
 * Callbacks an implementer receives when the USB link connects or disconnects.
 */
namespace Sharp.Infra.Comm
{
    public interface IUsbCommEvents
    {
        void OnConnected();

        void OnDisconnected();
    }
}
