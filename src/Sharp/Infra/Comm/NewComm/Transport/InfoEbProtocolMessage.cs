/*
 * Info message holding only a command byte: its address reads as 0 and its payload count as 5, the
 * setters of both do nothing, and the payload is packet bytes 1 to 5. An answer matches when its
 * command equals the request's.
 */
using System;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	internal class InfoEbProtocolMessage : EbProtocolMessageBase
	{
		private byte[] _packet;

		public override byte[] MessageData
		{
			get { return _packet; }
		}

		public override byte Command
		{
			get
			{
				return _packet[CommandIndex];
			}
			protected set
			{
				_packet[CommandIndex] = value;

			}
		}

		public override long Address
		{
			get
			{
				return 0x00;
			}
			set
			{
				
			}
		}

		public override byte PayloadCount
		{
			get
			{
				return 5;
			}
			protected set
			{
				
			}
		}

		public override ArraySegment<byte> Payload
		{
			get
			{
				// The payload starts at byte 1, right after the command, not at the 4-byte header
				// offset used by memory messages.
				return new ArraySegment<byte>(_packet, 1, PayloadCount);
			}
			protected set
			{
				if (PayloadCount < 1)
				{
					throw new ArgumentOutOfRangeException("value", "Paramater needs to be at least 1 byte long");
				}

				if (PayloadCount > _MAX_PACKET_DATA)
				{
					throw new ArgumentOutOfRangeException("value", "Paramater canot be longer than 63 bytes");
				}

				Array.Copy(value.Array, value.Offset, _packet, 1, PayloadCount);


			}
		}


		/// <summary>
		/// Address, count and payload are ignored; only the command goes into a fresh 64-byte
		/// packet.
		/// </summary>
		public InfoEbProtocolMessage(byte command, long address, byte payloadcount, ArraySegment<byte> payload)
		{
			_packet = new byte[BufferOutSize];

			Command = command;
		
		}

		public InfoEbProtocolMessage(byte command)
		{
			_packet = new byte[BufferOutSize];

			Command = command;
		}

		public InfoEbProtocolMessage(byte[] packet)
		{

			_packet = packet;
		}

		public override bool IsAnswerValid(EbProtocolMessageBase ans)
		{
			if (ans.Command != (this.Command))
				return false;

			return true;
		}
	}
}
