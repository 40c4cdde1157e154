/*
 * Callbacks for the transport protocol's connect and disconnect transitions.
 */
namespace Sharp.Infra.Comm.NewComm.Transport
{
    public interface ITransportProtocolEvents
    {
        void OnConnected();

        void OnDisconnected();
    }
}
