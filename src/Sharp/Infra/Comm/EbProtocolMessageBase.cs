using UsbHid.USB.Classes.Messaging;

namespace Sharp.Infra.Comm
{
    public abstract class EbProtocolMessageBase : IMessage
    {
        protected const int _MAX_PACKET_DATA = 60;
        protected const int _Bytes_ProtocoloK = 4;

        /// <summary>
        /// The out buffer has one extra byte, so the data starts at index 1.
        /// </summary>
        protected const int BufferInSize = 64;
        protected const int BufferOutSize = BufferInSize + 1;

        //!!! A Ordem dos membros abstratos deve ser mantida em conformidade com o Bus Communicator da placa do Arduino
        public abstract byte Command { get; protected set; } // deve ser byte para ser compativel com arduino

        public abstract long Address { get; set; }

        public abstract byte PayloadCount { get; protected set; }

        public abstract System.ArraySegment<byte> Payload { get; protected set; } // deve ser byte para ser compativel com arduino

        public abstract bool IsAnswerValid(EbProtocolMessageBase ans);

        public abstract byte[] MessageData { get; }

    }
}
