/*
 * Picks the message type from bit 7 of the command: clear gives a memory message carrying address,
 * count and payload; set, as in 0xF0, gives an info message that keeps only the command.
 */
using System;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	public static class EbProtocolMessageFactory
	{
		public static EbProtocolMessageBase Create(byte command, long address, byte payloadcount, ArraySegment<byte> payload)
		{
			if ((command & 0x80) == 0)
			{
				return new MemEbProtocolMessage(command, address, payloadcount, payload);
			}
			else
			{
				return new InfoEbProtocolMessage(command);
			}
		}

		public static EbProtocolMessageBase Create(byte command, long address, byte payloadcount)
		{
			if ((command & 0x80) == 0)
			{
				return new MemEbProtocolMessage(command, address, payloadcount);
			}
			else
			{
				return new InfoEbProtocolMessage(command);
			}

		}


		/// <summary>
		/// Parses an answer by its first byte; the message keeps this array itself rather than a
		/// copy.
		/// </summary>
		public static EbProtocolMessageBase Create(byte[] packet)
		{
			if ((packet[0] & 0x80) == 0)
			{
				return new MemEbProtocolMessage(packet);
			}
			else
			{
				return new InfoEbProtocolMessage(packet);
			}

		}

	}
}
