/*
 * Models an info message, a packet whose command sits at index 1 and whose payload is a fixed five
 * bytes at indices 2 to 6, with no address. It is either built fresh in a 65-byte buffer or wraps
 * a received packet array directly, and its answer check needs only a matching command.
 */
using System;
using UsbHid.USB.Classes.Messaging;

namespace Sharp.Infra.Comm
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
            get { return _packet[1]; }
            protected set { _packet[1] = value; }
        }

        public override long Address
        {
            get { return 0; }
            // Setting an address has no effect, and reads always give 0.
            set {}
        }

        public override byte PayloadCount
        {
            get { return 5; }
            protected set {}
        }

        public override ArraySegment<byte> Payload
        {
            get { return new ArraySegment<byte>(_packet, 2, PayloadCount); }
            protected set
            {
                if (PayloadCount < 1)
                    throw new ArgumentOutOfRangeException("value", "Paramater needs to be at least 1 byte long");
                if (PayloadCount > _MAX_PACKET_DATA)
                    throw new ArgumentOutOfRangeException("value", "Paramater canot be longer than 63 bytes");
                // The setter copies PayloadCount bytes, which is always 5 here, from the segment's
                // own offset into the packet from index 2 on.
                Array.Copy(value.Array, value.Offset, _packet, 2, PayloadCount);
            }
        }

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
            // The caller's array is kept as it is, so later changes to it show through every
            // property.
            _packet = packet;
        }

        public override bool IsAnswerValid(EbProtocolMessageBase ans)
        {
            if (ans.Command != Command)
                return false;

            return true;
        }
    }
}
