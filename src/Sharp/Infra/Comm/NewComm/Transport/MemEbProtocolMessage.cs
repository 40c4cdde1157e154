/*
 * Memory message for reads and writes at a 16-bit address; every field lives in the 64-byte
 * packet, so the getters read back what the setters or a received packet put there.
 */
using System;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	internal class MemEbProtocolMessage : EbProtocolMessageBase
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
				// Returns 0 to 65535; only the low 16 bits survive the setter, e.g. 0x12345 is
				// stored as 0x45, 0x23 and reads back as 0x2345.
				return (_packet[AddrHBIndex] << 8) + _packet[AddrLBIndex];
			}
			set
			{
				_packet[AddrLBIndex] = (byte)(value & 0xFF); //byte menos significante
				_packet[AddrHBIndex] = (byte)(value >> 8);  //byte mais significante
			}
		}

		public override byte PayloadCount
		{
			get
			{
				return _packet[PayloadCountIndex];
			}
			protected set
			{
				_packet[PayloadCountIndex] = value;
			}
		}

		public override ArraySegment<byte> Payload
		{
			get
			{
				return new ArraySegment<byte>(_packet, _Bytes_ProtocoloK, PayloadCount);
			}
			// The checks use the PayloadCount already in the packet, not value, so the count must
			// be set first, as the first constructor does; count bytes are copied from value's
			// offset to byte 4.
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

				Array.Copy(value.Array, value.Offset, _packet, _Bytes_ProtocoloK, PayloadCount);


			}
		}


		public MemEbProtocolMessage(byte command, long address, byte payloadcount, ArraySegment<byte> payload)
		{
			_packet = new byte[BufferOutSize];

			Command = command;
			Address = address;
			PayloadCount = payloadcount;
			Payload = payload;

		}

		public MemEbProtocolMessage(byte command, long address, byte payloadcount)
		{
			_packet = new byte[BufferOutSize];

			Command = command;
			Address = address;
			PayloadCount = payloadcount;
		}

		public MemEbProtocolMessage(byte[] packet)
		{

			_packet = packet;
		}

		/// <summary>
		/// A valid answer has the request's command plus 10, e.g. 3 gives 13, and the same address
		/// and count.
		/// </summary>
		public override bool IsAnswerValid(EbProtocolMessageBase ans)
		{

			if (ans.Command != (this.Command + 10))
				return false;

			if (ans.Address != this.Address)
				return false;

			if (ans.PayloadCount != this.PayloadCount)
				return false;

			return true;
		}


	}
}
