/*
 * Builds protocol messages, choosing the memory kind when bit 7 of the command byte is clear and
 * the info kind when it is set, so 0x01 gives a memory message and 0x81 an info message.
 */
namespace Sharp.Infra.Comm
{
    public static class  EbProtocolMessageFactory
    {
        public static EbProtocolMessageBase Create(byte command, long address, byte payloadcount, System.ArraySegment<byte> payload)
        {
            if ((command & 0x80) == 0)
                return new MemEbProtocolMessage(command, address, payloadcount, payload);
            else
                return new InfoEbProtocolMessage(command);

        }

        public static EbProtocolMessageBase Create(byte command, long address, byte payloadcount)
        {
            if ((command & 0x80) == 0)
                return new MemEbProtocolMessage(command, address, payloadcount);
            else
                return new InfoEbProtocolMessage(command);
        }

        public static EbProtocolMessageBase Create(byte[] packet)
        {
            // A raw packet carries its command at index 1, so the same bit test is applied to
            // packet[1].
            if ((packet[1] & 0x80) == 0)
                return new Sharp.Infra.Comm.MemEbProtocolMessage(packet);
            else
                return new Sharp.Infra.Comm.InfoEbProtocolMessage(packet);
        }
    }
}
