/*
 * Runs a device channel over a System.IO.Ports.SerialPort. Connect opens the port, and Disconnect
 * closes it. SendMessage writes a whole buffer, and ReadMessage fills a fixed-length buffer
 * through ReadPacket, turning a read timeout into false. FindPortName is a static probe that tries
 * each system port name on a caller-supplied SerialPort: it sends a packet and checks the reply
 * with a validator. IsConnected only checks that the port name is still listed by the system, not
 * that the port is open.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Ports;
using System;
using System.Linq;

namespace Sharp.Infra.Comm.NewComm.Device.Serial;

public class SerialDeviceComm : DeviceCommBase
{
    private SerialPort _serial;
    public SerialDeviceComm(SerialPort serial)
    {
        _serial = serial;
    }

    protected SerialPort Port
    {
        get { return _serial; }
        set { _serial = value; }
    }

    /// <summary>
    /// Waits until the whole packet is buffered so that the single Read below fills it completely,
    /// since Read alone may return fewer bytes. ReadTimeout is compared in milliseconds; with the
    /// default InfiniteTimeout this waits until the data is there.
    /// </summary>
    protected static void ReadPacket(SerialPort serial, byte[] receivedPacket)
    {
        Stopwatch stw = new Stopwatch();
        stw.Start();
        while (serial.BytesToRead < receivedPacket.Length)
        {
            // Example: with ReadTimeout 500, the wait throws once more than 500 ms pass while
            // fewer than receivedPacket.Length bytes are buffered. The loop polls without
            // sleeping.
            if (serial.ReadTimeout != SerialPort.InfiniteTimeout && stw.ElapsedMilliseconds > serial.ReadTimeout)
                throw new System.TimeoutException();
        }
        serial.Read(receivedPacket, 0, receivedPacket.Length);
    }

    public static bool FindPortName(SerialPort serial, byte[] sendPacket, int rcvPacketLenght, Func<byte[], bool> validateFunc)
    {
        // The same SerialPort object is reused for every candidate, and ports it reports as
        // already open are skipped without probing. On a true result, PortName is left at the
        // matching name, which is how the caller learns the port.
        foreach (var port in SerialPort.GetPortNames())
        {
            serial.PortName = port;
            byte[] receivedPacket = new byte[rcvPacketLenght];
            if (!serial.IsOpen)
            {
                try
                {
                    serial.Open();
                }
                catch (Exception e)
                {
                    // Open failures of these kinds mean this name cannot be used, so the probe
                    // moves on to the next one. Any other exception ends the search.
                    if (e is UnauthorizedAccessException || e is ArgumentOutOfRangeException || e is ArgumentException || e is System.IO.IOException)
                        continue;
                    throw e;
                }

                try
                {
                    serial.Write(sendPacket, 0, sendPacket.Length);
                }
                catch (Exception e)
                {
                    // The port is closed before continuing so the shared object can be opened
                    // again under the next name.
                    if (e is InvalidOperationException || e is System.TimeoutException)
                    {
                        serial.Close();
                        continue;
                    }
                    throw e;
                }
                try
                {
                    ReadPacket(serial, receivedPacket);
                }
                catch (System.TimeoutException)
                {
                    serial.Close();
                    continue;
                }
                // The port is closed before validating, so the probe leaves it closed whether or
                // not the reply matches.
                serial.Close();
                if (validateFunc(receivedPacket)) return true;
            }
        }
        return false;
    }
    public override bool Connect(IntPtr pHostWin)
    {
        // The connected event is raised only when this call actually opened the port. A repeat
        // call on an open port returns true without raising it again.
        if (!_serial.IsOpen)
        {
            _serial.Open();
            RaiseOnConnected();
        }
        return _serial.IsOpen;
    }

    public override bool IsConnected => SerialPort.GetPortNames().Any(x => x == _serial.PortName);

    public override void Disconnect()
    {
        if (_serial.IsOpen)
        {
            _serial.Close();
            RaiseOnDisConnected();
        }
    }

    public override bool SendMessage(byte[] message)
    {
        _serial.Write(message, 0, message.Length);
        // Always reports true. Write errors surface as exceptions instead.
        return true;
    }
    public override bool ReadMessage(byte[] message)
    {
        try
        {
            ReadPacket(_serial, message);
        }
        catch (System.TimeoutException)
        {
            // On timeout, Read is never reached, so message keeps its previous contents.
            return false;
        }
        return true;
    }

    #region IDisposable Support
    private bool disposedValue = false;

    /// <summary>
    /// disposedValue makes repeated Dispose calls do nothing. Unlike Disconnect, disposing closes
    /// the port without raising the disconnected event.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                _serial?.Close();
            }
            disposedValue = true;
        }
    }

    public override void Dispose()
    {
        Dispose(true);
    }
    #endregion
}
