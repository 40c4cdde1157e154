/*
 * Moves a block of bytes to or from board memory as a series of request and answer packets of at
 * most 60 data bytes. BeginComm stores the transfer, then each DoComm call does one synchronous
 * exchange through the device: all sends come before any receives, and counters advance only when
 * the answer matches the request. An abort flag, set by Abort or a failed Connect, makes the next
 * exchange disconnect and throw TransportProtocolAbortedException.
 */
using System;
using System.Linq;
using UsbHid;
using UsbHid.USB.Classes.Messaging;
using Sharp.Infra.Comm.NewComm.Device;
using Sharp.Infra.Comm.NewComm.Device.Usb;
using Sharp.Infra.Services;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	internal class TransportProtocol
	{
		#region Protocol constants
		private const int BufferInSize = 64;
		private const int BufferOutSize = 64;
		#endregion

		#region Private fields
		/// <summary>
		/// Last answer parsed by SendGetUSB; Receive copies its payload.
		/// </summary>
		private EbProtocolMessageBase _inMsg;
		protected DeviceCommBase Device;
		

		private const int MAX_PACKET_DATA = 60;

		private const int Bytes_ProtocoloK = 4;
		private const int WAIT_RCV_MS = 2000;
		protected bool _isAborted;

		private byte mFCode;
		private long mAddressMem;
		private byte[] mData;

		private int mSendNumOfBytes, mRecvNumBytes;

		private int mBytesSent, mBytesRecvd;

		private bool mUSBReceivedFl;


		private Loggger mLog;

		private bool mLogEnable;
		#endregion

		#region Private eventos
		public event Action<int> OnDataReceived;
		public event Action<int> OnDataSent;
		protected event DeviceCommBase.DataReceivedDelegate DeviceDataReceived
		{
			add { Device.DataReceived += value; }
			remove { Device.DataReceived -= value; }
		}
		#endregion

		#region Public events
		/// <summary>
		/// These events attach handlers straight to the device's events, so the device raises them.
		/// </summary>
		public event DeviceCommBase.ConnectedDelegate OnConnected
		{
			add { Device.OnConnected += value; }
			remove { Device.OnConnected -= value; }
		}

		public event DeviceCommBase.DisConnectedDelegate OnDisConnected
		{
			add { Device.OnDisConnected += value; }
			remove { Device.OnDisConnected -= value; }
		}
		#endregion

		#region Ctor
		public TransportProtocol(DeviceCommBase device)
		{
			Device = device;
			mLog = new Loggger("", "logUsb");

			LogEnable = true;

		}
		#endregion

		#region Public methods
		/// <summary>
		/// Only sets the flag; an exchange already running completes, and the next SendGetUSB
		/// throws.
		/// </summary>
		public void Abort()
		{
			_isAborted = true;
		}

		protected void AbortComm(string message)
		{
			mLog.RegistraEvento(message);
			Device.Disconnect();
			throw new TransportProtocolAbortedException(message);
		}

		#region UsbEvents sub

		protected void OnDisconnected()
		{
			_isAborted = true;
		}


		#endregion

		/// <summary>
		/// A failed connect leaves the abort flag set, so exchanges throw until a later Connect
		/// succeeds.
		/// </summary>
		public bool Connect(IntPtr pHostWin)
		{
			_isAborted = !Device.Connect(pHostWin);
			return !_isAborted;
		}


		/// <summary>
		/// Data is both the send source and the receive destination, so it must hold at least as
		/// many bytes as either count.
		/// </summary>
		public void BeginComm(byte FCode, long AddressMem, byte[] Data,
				int SendNumOfBytes, int RecvNumBytes)
		{


			mFCode = FCode;
			mAddressMem = AddressMem;
			mData = Data;
			mSendNumOfBytes = SendNumOfBytes;
			mRecvNumBytes = RecvNumBytes;

			mBytesSent = 0;
			mBytesRecvd = 0;

		}

		public void EndComm()
		{

			Device.Disconnect();

		}

		public bool LogEnable
		{
			get { return mLogEnable; }
			set { mLogEnable = value; mLog.Enable = value; }
		}

		/// <summary>
		/// Percent of both counts done, e.g. 120 of 150 bytes sent gives 80.
		/// </summary>
		public int Progress
		{
			get
			{
				return (mBytesSent + mBytesRecvd) * 100 /
						(mSendNumOfBytes + mRecvNumBytes);
			}
		}

		/// <summary>
		/// The results of Send and Receive are ignored; a mismatched answer leaves the counters
		/// unchanged, so the next call repeats the same chunk.
		/// </summary>
		public bool DoComm()
		{
			if (mLogEnable)
			{
				mLog.ArmazenaEvento("(W1)");
			}

			if (mSendNumOfBytes > mBytesSent)
			{
				Send();
				return false;
			}

			if (mRecvNumBytes > mBytesRecvd)
			{
				Receive();
				if (mLogEnable)
				{
					mLog.ArmazenaEvento("(W5)");
				}
				return false;
			}

			mLog.RegistraEvento("(F)");
			return true;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Sends the next chunk at the matching address offset, e.g. 150 bytes go as 60, 60 and 30
		/// at AddressMem, +60 and +120.
		/// </summary>
		private int Send()
		{
			int NumBytes = mSendNumOfBytes - mBytesSent;

			if (NumBytes > MAX_PACKET_DATA)
				NumBytes = MAX_PACKET_DATA;

			EbProtocolMessageBase outMsg = EbProtocolMessageFactory.Create(mFCode, mAddressMem + mBytesSent, (byte)NumBytes, new ArraySegment<byte>(mData, mBytesSent, NumBytes));

			int result = SendGetUSB(outMsg);

			if (result == 1)
			{
				mBytesSent += NumBytes;

				var e = OnDataSent;

				if (e == null) 
					return result;

				e(NumBytes);
				
			}
			return result;
		}

		/// <summary>
		/// Requests the next chunk and copies the answer's payload into mData at the received
		/// offset, using the answer's own count.
		/// </summary>
		private int Receive()//FUNÇÃO DE RECEBIMENTO.
		{
			int NumBytes = mRecvNumBytes - mBytesRecvd;

			if (NumBytes > MAX_PACKET_DATA)
				NumBytes = MAX_PACKET_DATA;
			// Lê memoria //
			EbProtocolMessageBase outMsg = EbProtocolMessageFactory.Create(mFCode, mAddressMem + mBytesRecvd, (byte)NumBytes);

			if (mLogEnable)
			{
				mLog.ArmazenaEvento("(W2)");
			}

			int result = SendGetUSB(outMsg);// envio mensagem e espero resposta

			if (result == 1)
			{
				mLog.ArmazenaEvento("(W4)");

				Array.Copy(_inMsg.Payload.Array, _inMsg.Payload.Offset, mData, mBytesRecvd, _inMsg.PayloadCount);
				
				if (OnDataReceived != null)
					OnDataReceived(NumBytes);

				mBytesRecvd += NumBytes;
			}
			
			return result;
		}

		/// <summary>
		/// Returns 1 when the answer matches the request and 0 otherwise; errors from the device,
		/// such as timeouts, pass to the caller.
		/// </summary>
		public int SendGetUSB(EbProtocolMessageBase outMsg)
		{
			mUSBReceivedFl = false;
			_inMsg = null;


			if (_isAborted)
			{
				AbortComm("Comunicação abortada previamente");
			}

			Device.SendMessage(outMsg.MessageData);

			LogSentData(outMsg.MessageData);

			byte[] _data = new byte[BufferInSize];
			Device.ReadMessage(_data);

			_inMsg = EbProtocolMessageFactory.Create(_data);

			LogProcessRData();

			if (outMsg.IsAnswerValid(_inMsg))
			{
				return 1;
			}

			return 0;
		}

		private void LogSentData(byte[] data)
		{
			if (mLogEnable)
				mLog.ArmazenaEvento("(W) " + string.Join<byte>(",", data));

		}

		private void LogRcvdData(byte[] data)
		{
			if (mLogEnable)
				mLog.ArmazenaEvento("(R) " + string.Join<byte>(",", data));

		}

		private void LogProcessRData()
		{
			if (mLogEnable)
				mLog.ArmazenaEvento("(P)");

		}

		public void Dispose()
		{
			Device.Dispose();
		}
		#endregion

		public bool IsDeviceConnected
		{
			get { return Device.IsConnected; }
		}
	}
}
