/*
 * Binds the shared USB board base to this board's fixed constructor arguments.
 */
namespace Sharp.Infra.Comm
{
    public class UsbBoardEb43 : UsbBoardBase
    {
        public UsbBoardEb43(IUsbCommEvents e) : base(6017, 2000, e)
        {
        }
    }
}
