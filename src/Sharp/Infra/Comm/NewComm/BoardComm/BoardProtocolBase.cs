/*
 * Turns board memory operations (RAM, internal EEPROM, I2C EEPROM and a version query) into
 * blocking calls on a TransportProtocol built around the given device. Each operation hands
 * BeginComm a function code, an address, the caller's buffer and two byte counts, then spins on
 * DoComm until it returns true. Event subscriptions, Connect, Progress, LogEnable,
 * IsDeviceConnected and Dispose are forwarded straight to that transport, so this class keeps no
 * state of its own beyond it.
 */
using System;
using static Sharp.Infra.Comm.NewComm.Device.DeviceCommBase;
using Sharp.Infra.Comm.NewComm.Transport;
using Sharp.Infra.Comm.NewComm.Device;

namespace Sharp.Infra.Comm.NewComm.BoardComm;

public class BoardProtocolBase : IBoardCommBase
{
    /// <summary>
    /// Created once in the constructor; every member of this class delegates to this one instance.
    /// </summary>
    private TransportProtocol _comm;
    private const byte FCode__GET_VERSION = 0xf0;
    private const byte FCode__WRITE_RAM = 2;
    private const byte FCode__READ_RAM = 3;
    private const byte FCode__WRITE_EEPROM = 4;
    private const byte FCode__READ_EEPROM = 5;
    private const byte FCode__WRITE_I2C_EEPROM = 8;
    private const byte FCode__READ_I2C_EEPROM = 9;

    protected BoardProtocolBase(DeviceCommBase device)
    {
        _comm = new(device);
    }

    #region Commprotocolo Adapter
    /// <summary>
    /// Handlers are added to and removed from the transport's event, so subscriptions live on the
    /// transport and no handler list is kept here.
    /// </summary>
    public event Action<int> OnDataSent
    {
        add
        {
            _comm.OnDataSent += value;
        }
        remove
        {
            _comm.OnDataSent -= value;
        }
    }

    public event Action<int> OnDataReceived
    {
        add
        {
            _comm.OnDataReceived += value;
        }
        remove
        {
            _comm.OnDataReceived -= value;
        }
    }

    public event ConnectedDelegate OnConnected
    {
        add
        {
            _comm.OnConnected += value;
        }
        remove
        {
            _comm.OnConnected -= value;
        }
    }

    public event DisConnectedDelegate OnDisconnected
    {
        add
        {
            // The public OnDisconnected name maps onto the transport's OnDisConnected event.
            _comm.OnDisConnected += value;
        }
        remove
        {
            _comm.OnDisConnected -= value;
        }
    }
    #endregion

    public virtual bool Connect(IntPtr pHostWin)
    {
        return _comm.Connect(pHostWin);
    }

    public virtual void ReadRam(int endereco, byte[] data)
    {
        // Reads pass 0 and then data.Length as the two counts, where the write methods pass them
        // the other way round. The empty loop busy-waits with no timeout or yield, so the caller
        // is blocked until DoComm reports completion.
        _comm.BeginComm(FCode__READ_RAM, endereco, data, 0, data.Length);

        while (!_comm.DoComm());
    }

    public virtual void WriteRam(int endereco, byte[] data)
    {
        // Mirror of ReadRam: the full buffer length comes first and 0 second.
        _comm.BeginComm(FCode__WRITE_RAM, endereco, data, data.Length, 0);

        while (!_comm.DoComm()) ;
    }

    public virtual void ReadIntEeprom(int endereco, byte[] data)
    {
        _comm.BeginComm(FCode__READ_EEPROM, endereco, data, 0, data.Length);

        while (!_comm.DoComm()) ;
    }

    public virtual void WriteIntEeprom(int endereco, byte[] data)
    {
        _comm.BeginComm(FCode__WRITE_EEPROM, endereco, data, data.Length, 0);

        while (!_comm.DoComm()) ;
    }

    public virtual void ReadI2cEeprom(int endereco, byte[] data)
    {
        _comm.BeginComm(FCode__READ_I2C_EEPROM, endereco, data, 0, data.Length);

        while (!_comm.DoComm()) ;
    }

    public virtual void WriteI2cEeprom(int endereco, byte[] data)
    {
        _comm.BeginComm(FCode__WRITE_I2C_EEPROM, endereco, data, data.Length, 0);

        while (!_comm.DoComm()) ;
    }

    public virtual byte[] ReadVersions()
    {
        byte[] _data = new byte[5];
        // The version query uses a fixed 5-byte buffer and address 0, and the same buffer is
        // returned once the loop ends.
        _comm.BeginComm(FCode__GET_VERSION, 0L, _data, 0, 5);

        while (!_comm.DoComm()) ;

        return _data;
    }

    public virtual int Progress => _comm.Progress;


    public virtual bool LogEnable
    {
        get { return _comm.LogEnable; }
        set { _comm.LogEnable = value; }
    }

    public virtual void Dispose()
    {
        _comm.Dispose();
    }

    public virtual bool IsDeviceConnected => _comm.IsDeviceConnected;
}
