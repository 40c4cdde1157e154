/*
 * Contract for a USB board link: connect, then read or write three memory areas through byte
 * buffers the caller supplies, read versions, and report sent and received data through
 * Action<int> callbacks.
 */
using System;

namespace Sharp.Infra.Comm
{
    public interface IUsbBoardBase
    {
        int Progress { get; }

        bool Connect();

        void ReadI2cEeprom(int endereco, byte[] data);

        void ReadIntEeprom(int endereco, byte[] data);

        void ReadRam(int endereco, byte[] data);

        byte[] ReadVersions();

        void WriteI2cEeprom(int endereco, byte[] data);

        void WriteIntEeprom(int endereco, byte[] data);

        void WriteRam(int endereco, byte[] data);

        /// <summary>
        /// A settable property, so assigning it replaces any handler already set rather than adding
        /// to it.
        /// </summary>
        Action<int> OnDataSent { get; set; }

        Action<int> OnDataReceived { get; set; }

        bool LogEnable { get; set; }

        void Dispose();
    }
}
