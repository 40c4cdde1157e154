/*
 * Exposes board memory operations as blocking calls: each one sets up a transfer on UsbComm with
 * its function code, then calls DoComm until it returns true. Reads pass data as the destination
 * with a receive count, writes pass it as the source with a send count.
 */
using System;

namespace Sharp.Infra.Comm
{
    public class UsbBoardBase : IUsbBoardBase
    {
        UsbComm _comm;
		
        /// <summary>
        /// 0xF0 has bit 7 set, so the factory builds an info message for it; the other codes build
        /// memory messages.
        /// </summary>
        const byte FCode__GET_VERSION = 0xF0, FCode__WRITE_RAM = 0x02, FCode__READ_RAM = 3 ;
			const byte FCode__WRITE_EEPROM = 4, FCode__READ_EEPROM = 5;
		const byte FCode__WRITE_I2C_EEPROM = 8, FCode__READ_I2C_EEPROM = 9;

        protected UsbBoardBase(int vid, int pid, IUsbCommEvents evt)
        {
            _comm = new UsbComm(vid, pid, evt);
        }

        public bool Connect()
        {
            return _comm.Connect();
        }

        public void ReadRam(int endereco, byte[] data)
        {
            // The loop ends only when the transfer completes; a timeout or abort ends it by an
            // exception from UsbComm.
            _comm.BeginComm(FCode__READ_RAM, endereco, data, 0, data.Length);

            while (!_comm.DoComm()) ;

        }

        public void WriteRam(int endereco, byte[] data)
        {
            _comm.BeginComm(FCode__WRITE_RAM, endereco, data, data.Length, 0);
            while (!_comm.DoComm());
        }

        public void ReadIntEeprom(int endereco, byte[] data)
        {
            _comm.BeginComm(FCode__READ_EEPROM, endereco, data, 0, data.Length);
            while (!_comm.DoComm()) ;

        }

        public void WriteIntEeprom(int endereco, byte[] data)
        {
            _comm.BeginComm(FCode__WRITE_EEPROM, endereco, data, data.Length, 0);
            while (!_comm.DoComm());
        }

        public void ReadI2cEeprom(int endereco, byte[] data)
        {
            _comm.BeginComm(FCode__READ_I2C_EEPROM, endereco, data, 0, data.Length);
            while (!_comm.DoComm()) ;

        }

        public void WriteI2cEeprom(int endereco, byte[] data)
        {
            _comm.BeginComm(FCode__WRITE_I2C_EEPROM, endereco, data, data.Length, 0);
            while (!_comm.DoComm());
        }

        public byte[] ReadVersions()
        {
            // Five bytes, matching the fixed payload count of info messages; the address is not
            // sent.
            byte[] _data = new byte[5];
			_comm.BeginComm(FCode__GET_VERSION, 0L, _data, 0, 5);
            while (!_comm.DoComm()) ;
			return _data;
        }

		#region IIUsbBoardBaseData members

		/// <summary>
		/// Reads and replaces UsbComm's delegate fields directly, so assigning here replaces any
		/// handler set before.
		/// </summary>
		public Action<int> OnDataSent {
			get { return _comm.OnDataSent; }
			set { _comm.OnDataSent = value; }
		}

		public Action<int> OnDataReceived {
			get { return _comm.OnDataReceived; }
			set {_comm.OnDataReceived = value;}
		}

		public int Progress {
			get { return _comm.Progress; }
		}

		public bool LogEnable {
			get { return _comm.LogEnable; }
			set { _comm.LogEnable = value; }
		}

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            _comm.Dispose();
        }

        #endregion
    }
}
