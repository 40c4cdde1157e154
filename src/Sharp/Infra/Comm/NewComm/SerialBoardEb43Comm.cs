/*
 * Runs the board protocol over a serial port whose device wraps each exchange in a one-byte
 * handshake: before every message the host sends 0x41 and waits for a reply starting with 0x61.
 * Each answer arrives with a leading 0x41, which ReadMessage strips.
 */
using System;
using Sharp.Infra.Comm.NewComm.BoardComm;
using Sharp.Infra.Comm.NewComm.Device.Serial;
using System.IO.Ports;
using Sharp.Infra.Comm.NewComm.Device.Usb;

namespace Sharp.Infra.Comm.NewComm
{
	public class SerialBoardEb43Comm : BoardEb43Comm
	{

		public SerialBoardEb43Comm()
			: base(new BoardSerialDevice())
		{
		}

		protected class BoardSerialDevice : SerialDeviceComm
		{
			public BoardSerialDevice() : this(null)
			{
			}

			protected BoardSerialDevice(SerialPort serial)
				: base(serial)
			{
			}

			protected bool FindComm()
			{
				// Probe settings are 19200 baud with 1 s read and write timeouts; the port is
				// stored only when FindPortName accepts a reply of at least 3 bytes starting with
				// 0x61.
				SerialPort _port = new SerialPort() { BaudRate = 19200, ReadTimeout = 1000, WriteTimeout = 1000 };
				byte[] _data = new byte[] { 0x41 };

				Func<byte[], bool> _func =

					(recData) =>
					{
						return (recData.Length >= 3 & (recData[0] == 0x61));
					};

				bool result = SerialDeviceComm.FindPortName(_port, _data, 3, _func);


				if (result)
				{
					Port = _port;
				}

				return result;

			}

			override public bool Connect(IntPtr pHostWin)
			{
				// Once a port is found it is kept, so later calls connect to it again without
				// probing.
				if (Port == null)
				{
					var _res = FindComm();
					if (_res)
					{
						_res = base.Connect(pHostWin);
					}
					return _res;
				}

				return base.Connect(pHostWin);

			}

			override public bool SendMessage(byte[] message)
			{
				const int _RETRIES = 10;


				// Each attempt clears both buffers so stale bytes cannot pass as the handshake
				// reply; after 10 failed handshakes it returns false without sending message.
				for (int ret = 0; ret < _RETRIES; ret++)
				{
					Port.DiscardInBuffer();
					Port.DiscardOutBuffer();


					base.SendMessage(new byte[] { 0x41 });

					byte[] _recMessage = new byte[3];

					if ((base.ReadMessage(_recMessage)) && (_recMessage[0] == 0x61))
					{



						return base.SendMessage(message);
					}
				}

				return false;
			}

			override public bool ReadMessage(byte[] message)
			{
				// Reads one byte more than asked for; that first byte must be 0x41 and is dropped,
				// e.g. a 64-byte request reads 65.
				var MsgAux = new byte[message.Length + 1];
				if (base.ReadMessage(MsgAux) & (MsgAux[0] == 0x41))
					Array.Copy(MsgAux, 1, message, 0, message.Length);
				else
					return false;

				return true;
			}
		}


	}
}
