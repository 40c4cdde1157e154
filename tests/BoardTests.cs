/*
 * Exercises UsbBoardEb43Comm over the simulated EB43 board: connecting and its events, 150-byte
 * round trips through three memories, versions, per-piece byte counts and progress, and failures
 * with the board absent or pulled mid-use. Eb43Board.Plug switches the shared board out and in,
 * and each test that unplugs it plugs it back in a finally block so later tests still find it.
 */
using System;
using System.Linq;
using Mighty.HID;
using Sharp.Infra.Comm.NewComm;
using Sharp.Infra.Comm.NewComm.Transport;
using Xunit;

namespace Tests
{
    // The simulated board is shared by the process and keeps its memories: every board test lives in
    // this class, so none runs alongside another, and each uses its own addresses.
    public class BoardTests
    {
        /// <summary>
        /// Test data: n bytes valued (seed + k) * 7 cut to a byte, so bytes(3, 1) is {7, 14, 21}
        /// and each seed gives its own pattern.
        /// </summary>
        static byte[] bytes(int n, int seed) => Enumerable.Range(seed, n).Select(i => (byte)(i * 7)).ToArray();

        /// <summary>
        /// Asserts Connect succeeded, so a missing board fails the test here and not at the first
        /// transfer.
        /// </summary>
        static UsbBoardEb43Comm conectada()
        {
            var placa = new UsbBoardEb43Comm();
            Assert.True(placa.Connect(IntPtr.Zero));
            return placa;
        }

        [Fact]
        public void ConnectAchaAPlacaEAvisaAConexaoEDisposeADesconexao()
        {
            var placa = new UsbBoardEb43Comm();
            int conectou = 0, desconectou = 0;
            placa.OnConnected += () => conectou++;
            Assert.True(placa.Connect(IntPtr.Zero));
            // A second Connect on a connected instance still returns true but raises OnConnected
            // no more, as the count of 1 shows.
            Assert.True(placa.Connect(IntPtr.Zero));
            Assert.Equal(1, conectou);
            Assert.True(placa.IsDeviceConnected);
            // Subscribed only now, so the count covers just the disconnection raised by Dispose.
            placa.OnDisconnected += () => desconectou++;
            placa.Dispose();
            Assert.Equal(1, desconectou);
        }

        [Fact]
        public void CadaMemoriaDevolveOs150BytesEscritosTambemAOutraConexao()
        {
            const int endereco = 0x1234;
            var ram = bytes(150, 1);
            var eeprom = bytes(150, 2);
            var i2c = bytes(150, 3);
            var placa = conectada();
            placa.WriteRam(endereco, ram);
            placa.WriteIntEeprom(endereco, eeprom);
            placa.WriteI2cEeprom(endereco, i2c);

            // A second instance reads what the first wrote, so the contents live on the board; one
            // address holding three patterns in three memories shows they are kept apart.
            var outra = conectada();
            var lido = new byte[150];
            outra.ReadRam(endereco, lido);
            Assert.Equal(ram, lido);
            outra.ReadIntEeprom(endereco, lido);
            Assert.Equal(eeprom, lido);
            outra.ReadI2cEeprom(endereco, lido);
            Assert.Equal(i2c, lido);
            placa.Dispose();
            outra.Dispose();
        }

        [Fact]
        public void ReadVersionsDecodificaFirmwareReleaseEInterface()
        {
            var placa = conectada();
            Assert.Equal(new byte[] { Eb43Board.Firmware, Eb43Board.Release, Eb43Board.Interface }, placa.ReadVersions());
            placa.Dispose();
        }

        [Fact]
        public void EventosContamOsBytesEProgressChegaA100()
        {
            var placa = conectada();
            var enviados = new System.Collections.Generic.List<int>();
            var recebidos = new System.Collections.Generic.List<int>();
            placa.OnDataSent += enviados.Add;
            placa.OnDataReceived += recebidos.Add;

            placa.WriteRam(0x2000, bytes(150, 4));
            Assert.Equal(100, placa.Progress);
            placa.ReadRam(0x2000, new byte[150]);
            Assert.Equal(100, placa.Progress);

            // 150 bytes travel in pieces of at most 60, so 60, 60, 30; each list heard both the
            // write and the read yet holds only these three counts.
            Assert.Equal(new[] { 60, 60, 30 }, enviados);
            Assert.Equal(new[] { 60, 60, 30 }, recebidos);
            placa.Dispose();
        }

        [Fact]
        public void SemPlacaOuSemConnectATransferenciaFalha()
        {
            var semConnect = new UsbBoardEb43Comm();
            Assert.Throws<InvalidOperationException>(() => semConnect.WriteRam(0x3000, new byte[4]));

            var placa = new UsbBoardEb43Comm();
            Eb43Board.Plug(false);
            try
            {
                // After a failed Connect a transfer throws TransportProtocolAbortedException, not
                // the InvalidOperationException of an instance that never called Connect.
                Assert.False(placa.Connect(IntPtr.Zero));
                Assert.False(placa.IsDeviceConnected);
                Assert.Throws<TransportProtocolAbortedException>(() => placa.ReadRam(0x3000, new byte[4]));
            }
            finally
            {
                Eb43Board.Plug(true);
            }

            // Unplugged during a transfer: Dispose must still return.
            placa = conectada();
            Eb43Board.Plug(false);
            try
            {
                Assert.ThrowsAny<Exception>(() => placa.WriteRam(0x3000, new byte[4]));
            }
            finally
            {
                Eb43Board.Plug(true);
            }
            // Dispose runs on the pool with a 5000 ms wait, so a hang fails the test instead of
            // stalling the run; the HID stub's ReadAsync with nothing queued ends only on
            // cancellation.
            Assert.True(System.Threading.Tasks.Task.Run(() => placa.Dispose()).Wait(5000));

            // Unplugged and seen so, then plugged back: Connect opens the board again.
            placa = conectada();
            Eb43Board.Plug(false);
            Assert.False(placa.IsDeviceConnected);
            Eb43Board.Plug(true);
            Assert.True(placa.Connect(IntPtr.Zero));
            placa.WriteRam(0x3000, new byte[4]);
            placa.Dispose();
        }
    }
}
