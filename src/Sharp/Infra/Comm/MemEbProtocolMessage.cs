/*
 * Models a memory message laid out in one packet array: the command at index 1, a 16-bit address
 * with its low byte first at indices 2 and 3, the payload length at index 4 and the payload from
 * index 5. Every property reads and writes that array directly, so the constructors set command,
 * address and count before any payload is copied.
 */
using System;
using UsbHid.USB.Classes.Messaging;

namespace Sharp.Infra.Comm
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
            get { return _packet[1]; }
            protected set { _packet[1] = value; }
        }

        public override long Address
        {
            // Example: 0x1234 is stored as 0x34 at index 2 and 0x12 at index 3 and reads back as
            // 0x1234; only the low 16 bits of a larger value are kept.
            get { return (_packet[3] << 8) + _packet[2]; }
            set
            {
                _packet[2] = (byte)(value & 0xFF);
                _packet[3] = (byte)(value >> 8);
            }
        }

        public override byte PayloadCount
        {
            get { return _packet[4]; }
            protected set { _packet[4] = value; }
        }

        public override ArraySegment<byte> Payload
        {
            get { return new ArraySegment<byte>(_packet, 5,PayloadCount); }
            protected set
            {
                // The count must already be set, because it is both the value checked against 1 to
                // _MAX_PACKET_DATA and the number of bytes copied; 60 bytes from index 5 end at
                // the last index, 64.
                if (PayloadCount < 1)
                    throw new ArgumentOutOfRangeException("value", "Paramater needs to be at least 1 byte long");
                if (PayloadCount > _MAX_PACKET_DATA)
                    throw new ArgumentOutOfRangeException("value", "Paramater canot be longer than 63 bytes");
                Array.Copy(value.Array, value.Offset, _packet, 5, PayloadCount);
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

        public override bool IsAnswerValid(EbProtocolMessageBase ans)
        {
            // An answer matches when its command is the request's plus 0x0A, so a request with
            // command 0x01 expects 0x0B, and its address and count are equal.
            if (ans.Command != Command + (0x0A))
                return false;
            if (ans.Address != Address)
                return false;
            if (ans.PayloadCount != PayloadCount)
                return false;

            return true;
        }
    }
}
