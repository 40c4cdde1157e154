/*
 * Runs the same chunked request and answer transfer as TransportProtocol, but answers arrive
 * through the device's DataReceived event: DeviceDataReceived parses and stores the answer and
 * sets a flag, while SendGetUSB polls that flag for up to 20 s. Connection events go straight to
 * the IUsbCommEvents handlers given to the constructor, and a timeout or abort disconnects and
 * throws UsbCommAbortedException.
 */
using System;
using System.Linq;
using Sharp.Infra.Services;
using UsbHid;

namespace Sharp.Infra.Comm
{
	internal class UsbComm
	{	
		/// <summary>
		/// Called with the length of each raw report received and with the payload count of each
		/// request sent.
		/// </summary>
		public Action<int> OnDataReceived;
		public Action<int> OnDataSent;

		private const int BufferInSize = 64;
		private const int BufferOutSize = 64;

		private EbProtocolMessageBase _inMsg;


		public UsbHidDevice Device;

		private const int MAX_PACKET_DATA = 60;

		private const int Bytes_ProtocoloK = 4;
		private const int WAIT_RCV_MS = 20*1000;
		protected bool _isAborted;

		private byte mFCode;
		private long mAddressMem;
		private byte[] mData;

		private int mSendNumOfBytes, mRecvNumBytes;
	
		private int mBytesSent, mBytesRecvd;
	
		/// <summary>
		/// Set by DeviceDataReceived and polled by SendGetUSB; cleared before each request.
		/// </summary>
		private bool mUSBReceivedFl;
		

		private Loggger mLog;
	
		private bool mLogEnable;

		private IUsbCommEvents _evts;

		/// <summary>
		/// evt is dereferenced here, so it must not be null.
		/// </summary>
		public UsbComm(int vid, int pid, IUsbCommEvents evt)
		{
			Device = new UsbHidDevice(vid, pid);
			_evts = evt;
			Device.OnConnected += _evts.OnConnected;
			Device.OnDisConnected += _evts.OnDisconnected;
			Device.DataReceived += DeviceDataReceived;


			mLog = new Loggger("","logUsb");
		
			LogEnable = true;
	
		}

		public void Abort()
		{
			_isAborted = true;
		}

		protected void AbortComm(string message)
		{
			mLog.RegistraEvento(message);
			Device.Disconnect();
			throw new UsbCommAbortedException(message);
		}

		#region UsbEvents sub

		protected void OnDisconnected()
		{
			_isAborted = true;
		}


		#endregion

		/// <summary>
		/// A failed connect sets the abort flag, so the next exchange throws.
		/// </summary>
		public bool Connect()
		{
			_isAborted = !Device.Connect();
			return !_isAborted;
		}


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

		public int Progress
		{
			get
			{
				return (mBytesSent + mBytesRecvd) * 100 /
						(mSendNumOfBytes + mRecvNumBytes);
			} 
		}

		/// <summary>
		/// One exchange per call, with sends before receives; returns true only when both counts
		/// are reached.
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

		/// <summary>
		/// Unlike TransportProtocol, OnDataSent is not raised here; SendGetUSB raises it for each
		/// request, repeats included.
		/// </summary>
		private int Send()
		{
			int NumBytes = mSendNumOfBytes - mBytesSent;

			if (NumBytes > MAX_PACKET_DATA)
				NumBytes = MAX_PACKET_DATA;

			EbProtocolMessageBase outMsg = EbProtocolMessageFactory.Create(mFCode, mAddressMem + mBytesSent, (byte)NumBytes, new ArraySegment<byte>(mData, mBytesSent, NumBytes));

			int result = SendGetUSB(outMsg);

			// Only a matching answer counts the chunk, so after a mismatch it is sent again.
			if (result == 1)
				mBytesSent += NumBytes;
			return result;
		}

		/// <summary>
		/// Copies the answer's payload into mData at the current offset, using the answer's count,
		/// which IsAnswerValid has checked equals the request's for memory answers.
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
			
				mBytesRecvd += NumBytes;
			}

			return result;
		}

		/// <summary>
		/// The answer is stored before the flag is set, so a waiting SendGetUSB reads the new
		/// answer.
		/// </summary>
		private void DeviceDataReceived(byte[] data)
		{
			_inMsg = EbProtocolMessageFactory.Create(data);
			LogRcvdData(_inMsg.MessageData);
			mUSBReceivedFl = true;
			OnDataReceived?.Invoke(data.Length);
		}

		/// <summary>
		/// Clearing the flag and the last answer first keeps an older answer from being taken for
		/// this request; returns 1 on a matching answer and 0 otherwise.
		/// </summary>
		public int SendGetUSB(EbProtocolMessageBase outMsg)
		{
			mUSBReceivedFl = false;
			_inMsg = null;


			if (_isAborted)
			{
				AbortComm("Comunicação abortada previamente");
			}

			Device.SendMessage(outMsg);
			OnDataSent?.Invoke(outMsg.PayloadCount);

			LogSentData(outMsg.MessageData);

			// Busy-waits until the answer flag is set, throwing once 20000 ms pass or when the
			// abort flag is set.
			DateTime _dtime = DateTime.Now;
			while (!mUSBReceivedFl)
			{
				if (!mUSBReceivedFl)
				{
					if ((DateTime.Now - _dtime).TotalMilliseconds >= WAIT_RCV_MS)
					{
						AbortComm("Timeout: cpu não responde");
					}

					if (_isAborted)
					{
						AbortComm("Comunicação abortada antes da recepção");
					}


				}
			}

			LogProcessRData();

			if (!outMsg.IsAnswerValid(_inMsg))
			{
				return 0;
			}

			return 1;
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
	
	}
}
