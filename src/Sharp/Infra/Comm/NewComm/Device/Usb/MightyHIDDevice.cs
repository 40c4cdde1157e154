using Mighty.HID;
using Microsoft.Win32.SafeHandles;
using System;
using System.Linq;
using System.Threading;

namespace Sharp.Infra.Comm.NewComm.Device.Usb
{
	/// <summary>
	/// HID device accessed through Mighty.HID. It is not thread safe, so calls must not overlap.
	/// Each send and each read blocks for up to its timeout.
	/// </summary>
	internal class MightyHIDDevice : DeviceCommBase
	{
		#region Protected Fields
		protected bool _isConnected;
		#endregion

		#region Private fields
		private readonly object _lock = new object();

		private bool _disposed;

		private enum State
		{
			Idle, Comumnicating, Disposing
		}

		private volatile State _state;

		Mighty.HID.HIDDev _dev;
		#endregion

		#region Protected Fields
		protected int _vid;
		protected int _pid;
		/// <summary>
		/// How long to wait for a SendMessage() to complete in ms
		/// </summary>
		public int SendMessageTimeout { get; set; } = 3000;
		/// <summary>
		/// How long to wait for a ReadMessage() to complete in ms
		/// </summary>
		public int ReadMessageTimeout { get; set; } = 3000; 
        #endregion

        #region Private fields
        private SafeFileHandle handle = new SafeFileHandle(IntPtr.Zero, true);
		private readonly int _inBufferSize, _outBufferSize;
		protected CancellationTokenSource _conectionTokenSrc;
		protected CancellationTokenSource _commTokenSrc;
		/// <summary>
		/// Static counters shared by all instances and not synchronized.
		/// </summary>
		static int instance_new_counter = 0, instance_dispose_counter = 0;
		int instance_id;
		#endregion
		
		#region Constructor
		/// <summary>
		/// 
		/// </summary>
		/// <param name="vid">Vendor ID</param>
		/// <param name="pid">Product ID</param>
		/// <param name="inBufferSize">Buffer size in bytes that will be used to read messages, if device sends more 
		/// data than the buffer size the data will be truncated </param>
		/// <param name="outBufferSize">Buffer size that will be used to send messages, if message size is less 
		/// than the output buffer an exception will be thrown </param>
		public MightyHIDDevice(int vid, 
			int pid,
			int inBufferSize, int outBufferSize)
            

        {
			_vid = vid;
			_pid = pid;
			_inBufferSize  = inBufferSize;
			_outBufferSize = outBufferSize;
			//Just to have a track of how many instances are created/disposed
			//to look for handle/memory leakage
			instance_id = instance_new_counter;
			instance_new_counter++;

			_commTokenSrc = new CancellationTokenSource();
		} 
        #endregion

        #region Connect/IsConnected/Disconnect
		/// <summary>
		/// 
		/// </summary>
		/// <param name="pHostWin">Nao usado no método</param>
		/// <returns></returns>
		public override bool Connect(IntPtr pHostWin)
		{
			// pHostWin is unused. An existing connection is kept; otherwise the first matching
			// device is opened.
			if (!_isConnected)
			{
				if (FindHID())
				{
					_isConnected = true;
					RaiseOnConnected();

				}
			}

			return _isConnected;
		}

		public override bool IsConnected
		{
			get
			{
				// Re-enumerates HID devices on every read and may open the device as a side
				// effect.
				_isConnected = FindHID();
				return _isConnected;
			}

		}

		public override void Disconnect()
		{
			try
			{
				// Close errors are ignored so that disconnect always completes. The event fires
				// only if the device was connected.
				_dev?.Close();
			}
			catch (Exception)
			{
			}

			if (_isConnected)
			{
				_dev = null;
				_isConnected = false;
				RaiseOnDisConnected();
			}

		}

		protected bool FindHID()
		{
			foreach (HIDInfo hidInfo in HIDBrowse.Browse())
			{
				if (hidInfo.Pid == _pid & hidInfo.Vid == _vid)
				{
					// An already open handle is kept, so repeated calls do not open the device
					// again.
					if (_dev == null)
					{
						_dev = new HIDDev();
						_dev.Open(hidInfo);
					}
					return true;
				}
			}
			// The device is gone, so a handle kept from before is dead: it is closed, and the
			// device is opened again when it is found.
			_dev?.Close();
			_dev = null;
			return false;
		}
		#endregion

		#region IDisposable support

		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				// If state is communicating we signal the device that we want to stop
				if (_state == State.Comumnicating)
				{
					// Cancels the running transfer, then spins until SendMessage or ReadMessage
					// sets the state back to Idle.
					_commTokenSrc.Cancel();
					while (this._state != State.Idle) { }; //wait for the device to stop the communication
				}

				handle.Dispose();
				instance_dispose_counter++;
				_dev?.Dispose();
				if(_isConnected)
					Disconnect(); //Disconnect the device
			}
			_disposed = true;
		}

		~MightyHIDDevice()
		{
			// The finalizer passes false, so managed resources are left alone.
			Dispose(false);
		}

		#endregion

		#region DeviceCommBase implementation
		/// <summary>
		/// Device Communication is not thread safe, this software module must not be called from multiple threads at the same time.
		/// </summary>
		/// <param name="message">Byte array with the data to be sent</param>
		public override bool SendMessage(byte[] message)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException("Object is already disposed");
			}

			if (!_isConnected)
			{
				throw new System.InvalidOperationException("USB DEVICE: Tentativa de enviar dados para dispositivo não conectado.");
			}

			if (message == null)
			{
				throw new System.ArgumentNullException("USB DEVICE: O buffer passado ao dispositivo usb é nulo.");
			}

			// Shorter buffers are rejected, and longer ones are sent in full.
			if (message.Length < _outBufferSize)
			{
				throw new System.ArgumentOutOfRangeException(
					$"USB DEVICE: Quantidade de dados ({message.Length}) com tamanho diferente do necessário ({_outBufferSize}).");
			}
			
			// The extra leading byte is the HID report ID slot and stays at its default value. 64
			// data bytes become a 65-byte report.
			byte[] outputReport = new byte[message.Length + 1];
			Array.Copy(message, 0, outputReport, 1, message.Length);

			_state = State.Comumnicating;
			// A new token source is used for each transfer so that an earlier cancellation cannot
			// cancel this one.
			_commTokenSrc = new CancellationTokenSource();
			bool result_done;
			// Set back to Idle however the transfer ends (a failed transfer throws from Wait), so
			// a Dispose that is waiting can proceed.
			try { result_done = _dev.WriteAsync(outputReport, _commTokenSrc.Token).Wait(TimeSpan.FromMilliseconds(SendMessageTimeout)); }
			finally { _state = State.Idle; }

			// Wait returns false on timeout; the pending write is then cancelled and
			// TimeoutException is thrown.
			if (!result_done)
			{
				_commTokenSrc.Cancel();
				throw new TimeoutException("USB DEVICE: timeout ao enviar dados");
			}
			return true;
		}


		public override bool ReadMessage(byte[] message)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException("Object is already disposed");
			}

			if (!_isConnected)
			{
				throw new System.InvalidOperationException("USB DEVICE: Tentativa de receber dados de dispositivo não conectado.");
			}

			if (message == null)
			{
				throw new System.ArgumentNullException("USB DEVICE: O buffer passado ao dispositivo usb é nulo.");
			}

			//message.Length must be at least InputByteLength
			if (message.Length < _inBufferSize)
			{
				throw new System.ArgumentOutOfRangeException(
					$"USB DEVICE: Quantidade de dados ({message.Length}) com tamanho diferente do necessário ({_inBufferSize}).");
			}
			
			byte[] _inputReport = new byte[message.Length + 1];
			_state = State.Comumnicating;
			_commTokenSrc = new CancellationTokenSource();
			bool result_done;
			try { result_done = _dev.ReadAsync(_inputReport, _commTokenSrc.Token).Wait(TimeSpan.FromMilliseconds(ReadMessageTimeout)); }
			finally { _state = State.Idle; }

			if (!result_done)
			{
				_commTokenSrc.Cancel();
				throw new TimeoutException("USB DEVICE: timeout ao receber dados");
			}
			// Drops the report ID byte and copies message.Length bytes.
			Array.Copy(_inputReport, 1, message, 0, message.Length);
			return true;
		}
		#endregion
    }
}
