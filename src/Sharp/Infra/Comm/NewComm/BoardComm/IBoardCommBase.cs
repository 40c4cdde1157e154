/*
 * A board contract like the USB one, except that Connect takes a host window handle, connection
 * state can be queried, and transfer notifications are events, so several handlers can subscribe.
 */
using System;

namespace Sharp.Infra.Comm.NewComm.BoardComm
{
    public interface IBoardCommBase
    {
        int Progress { get; }

        bool Connect(IntPtr pHostWin);

        bool IsDeviceConnected { get; }

        void ReadI2cEeprom(int endereco, byte[] data);

        void ReadIntEeprom(int endereco, byte[] data);

        void ReadRam(int endereco, byte[] data);

        byte[] ReadVersions();

        void WriteI2cEeprom(int endereco, byte[] data);

        void WriteIntEeprom(int endereco, byte[] data);

        void WriteRam(int endereco, byte[] data);

        event Action<int> OnDataSent;

        event Action<int> OnDataReceived;

        bool LogEnable { get; set; }

        void Dispose();
    }
}
