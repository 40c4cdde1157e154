/*
 * Adapts the generic board version read to this board's layout: two little-endian bytes hold a
 * combined firmware number that is split by ten, and byte 4 holds the interface version.
 */
using System;
using Sharp.Infra.Comm.NewComm.BoardComm;
using Sharp.Infra.Comm.NewComm.Device.Serial;
using System.IO.Ports;
using Sharp.Infra.Comm.NewComm.Device.Usb;
using Sharp.Infra.Comm.NewComm.Device;

namespace Sharp.Infra.Comm.NewComm
{
	public class BoardEb43Comm : BoardProtocolBase
	{

		public BoardEb43Comm(DeviceCommBase device)
			: base(device)
		{

		}

		public override byte[] ReadVersions()
		{
			byte[] result = new byte[3];

			byte[] data = base.ReadVersions();


			// Separa byte do aplicativo firmware
			result[0] = data[0];
			result[1] = data[1];

			// E.g. data[0]=123 and data[1]=0 give 123, so firmware is 12 and release is 3.
			UInt16 _value = (UInt16)(data[0] + data[1] * 256);

			result[0] = (byte)(_value / 10); //ATR_VERSAO_FIRMWARE
			result[1] = (byte)(_value % 10); //ATR_VERSAO_RELEASE

			result[2] = data[4]; //ATR_VERSAO_INTERFACE

			return result;
		}
	}
}
