/*
 * Common shape of protocol packets: 64 bytes with the command at byte 0, a little-endian address
 * at bytes 1 and 2, the payload count at byte 3 and data from byte 4.
 */
using System;
using UsbHid.USB.Classes.Messaging;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	public abstract class EbProtocolMessageBase : IMessage
	{
		#region Const

		//Enviado pelo App e recebido pelo equipamento
		public const int CommandIndex = 0;
		public const int AddrLBIndex = 1;
		public const int AddrHBIndex = 2;
		public const int PayloadCountIndex = 3;

		/// <summary>
		/// 60 data bytes is the 64-byte buffer minus the 4 header bytes.
		/// </summary>
		protected const int _MAX_PACKET_DATA = 60;

		protected const int _Bytes_ProtocoloK = 4;

		protected const int BufferInSize = 64;
		protected const int BufferOutSize = 64;

		#endregion

		#region Properties abstract

		public abstract long Address { get; set; }
		public abstract byte Command { get; protected set; }


		public abstract byte[] MessageData { get; }
		public abstract ArraySegment<byte> Payload { get; protected set; }
		public abstract byte PayloadCount { get; protected set; }

		#endregion

		public abstract bool IsAnswerValid(EbProtocolMessageBase ans);
	}

}
