/*
 * Runs one theory against both message layers, Comm when i is 1 and NewComm.Transport when i is 0,
 * and checks that their factories build, read and match packets alike. Msg wraps a message of
 * either layer so the same assertions serve both, and each de overload binds Valida to that
 * layer's IsAnswerValid. Because Comm packets start with the report id, i is also the byte offset
 * used to write answers and to read MessageData back.
 */
using System;
using System.Linq;
using Xunit;
using Antigo = Sharp.Infra.Comm;
using Novo = Sharp.Infra.Comm.NewComm.Transport;

namespace Tests
{
    // The same rules in Comm and in NewComm.Transport; Comm packets carry the report id at [0], so
    // their fields sit one byte later.
    public class PacketTests
    {
        // A message of either layer: command, address and count, its bytes, its payload, and its
        // IsAnswerValid.
        class Msg
        {
            public long[] Campos;
            public byte[] Dados, Payload;
            /// <summary>
            /// Valida casts the answer's M to the asking layer's type, so a request and its answer
            /// must come from the same layer.
            /// </summary>
            public Func<Msg, bool> Valida;
            public object M;
        }

        static Msg de(Antigo.EbProtocolMessageBase m) => new Msg
        {
            Campos = new[] { m.Command, m.Address, m.PayloadCount }, Dados = m.MessageData, Payload = m.Payload.ToArray(),
            Valida = r => m.IsAnswerValid((Antigo.EbProtocolMessageBase)r.M), M = m
        };

        static Msg de(Novo.EbProtocolMessageBase m) => new Msg
        {
            Campos = new[] { m.Command, m.Address, m.PayloadCount }, Dados = m.MessageData, Payload = m.Payload.ToArray(),
            Valida = r => m.IsAnswerValid((Novo.EbProtocolMessageBase)r.M), M = m
        };

        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void FabricaMontaLeEValidaPacotes(int i)
        {
            // Only p[1..3] is passed as the payload segment, so { 9, 8, 7, 6 } sends 8, 7, 6.
            Func<byte, byte[], Msg> cria = (c, p) => i == 1
                ? de(p == null ? Antigo.EbProtocolMessageFactory.Create(c, 0x1234, 3) : Antigo.EbProtocolMessageFactory.Create(c, 0x1234, 3, new ArraySegment<byte>(p, 1, 3)))
                : de(p == null ? Novo.EbProtocolMessageFactory.Create(c, 0x1234, 3) : Novo.EbProtocolMessageFactory.Create(c, 0x1234, 3, new ArraySegment<byte>(p, 1, 3)));
            // The board's answer to command at 0x1234 with n bytes, payload starting with 5.
            Func<byte, byte, Msg> resposta = (c, n) =>
            {
                // The rest of the buffer stays zero, so for Comm byte 0 is a zero report id and
                // the payload bytes after the 5 are zeros.
                var p = new byte[64 + i];
                new byte[] { c, 0x34, 0x12, n, 5 }.CopyTo(p, i);
                return i == 1 ? de(Antigo.EbProtocolMessageFactory.Create(p)) : de(Novo.EbProtocolMessageFactory.Create(p));
            };

            var escrita = cria(2, new byte[] { 9, 8, 7, 6 });
            // Address 0x1234 goes out low byte first as 0x34, 0x12, followed by count 3, the three
            // payload bytes and a zero byte.
            Assert.Equal(new byte[] { 2, 0x34, 0x12, 3, 8, 7, 6, 0 }, escrita.Dados.Skip(i).Take(8));
            var leitura = cria(3, null);
            var lida = resposta(13, 3);
            Assert.Equal(new long[] { 3, 0x1234, 3, 13, 0x1234, 3 }, leitura.Campos.Concat(lida.Campos));
            Assert.Equal(new byte[] { 5, 0, 0 }, lida.Payload);
            // Here read 3 is answered by 13 and write 2 by 12; a wrong command or a count of 4
            // instead of 3 fails.
            Assert.True(leitura.Valida(lida));
            Assert.True(escrita.Valida(resposta(12, 3)));
            Assert.False(leitura.Valida(resposta(12, 3)));
            Assert.False(leitura.Valida(resposta(13, 4)));

            // Command 0xF0 ignores the address and count it is given and builds address 0 and
            // count 5, with or without a payload; its answer's payload is the five bytes after the
            // command, address and count included.
            var info = cria(0xF0, null);
            var infoLida = resposta(0xF0, 3);
            Assert.Equal(new long[] { 0xF0, 0, 5 }, info.Campos);
            Assert.Equal(new byte[] { 0x34, 0x12, 3, 5, 0 }, infoLida.Payload);
            Assert.True(info.Valida(infoLida));
            Assert.False(info.Valida(lida));
            Assert.Equal(new long[] { 0xF0, 0, 5 }, cria(0xF0, new byte[4]).Campos);
        }
    }
}
