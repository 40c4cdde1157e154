/*
 * Builds the board protocol over a HID device with vendor 6017, product 2000 and 64-byte reports
 * in both directions.
 */
using Sharp.Infra.Comm.NewComm.BoardComm;
using Sharp.Infra.Comm.NewComm.Device.Serial;
using System.IO.Ports;
using Sharp.Infra.Comm.NewComm.Device.Usb;

namespace Sharp.Infra.Comm.NewComm
{
	public class UsbBoardEb43Comm : BoardEb43Comm
	{
		public UsbBoardEb43Comm() : base(new MightyHIDDevice
											(
											vid: 6017,
											pid: 2000,
											inBufferSize: 64,
											outBufferSize: 64
										)
								)

		{
		}
	}
}
