// Stand-in for the IMessage interface of the UsbHid library (UsbHid.USB.Classes.Messaging), which the
// EB43 message classes implement; nothing is called through it.
namespace UsbHid.USB.Classes.Messaging
{
    public interface IMessage
    {
    }
}
