/*
 * Abstract device transport used by the board protocols: subclasses implement connecting and the
 * synchronous send and read of byte buffers, and call the protected Raise methods to publish
 * received data and connection changes through the three events.
 */
using System;

namespace Sharp.Infra.Comm.NewComm.Device
{
	/// <summary>
	/// Device Comm base class
	/// </summary>
	/// <remarks>https://msdn.microsoft.com/en-us/library/ms229035(vs.110).aspx</remarks>
	public abstract class DeviceCommBase : IDisposable
	{
		public delegate void DataReceivedDelegate(byte[] data);
		public delegate void ConnectedDelegate();
		public delegate void DisConnectedDelegate();

		public event DataReceivedDelegate DataReceived;
		public event ConnectedDelegate OnConnected;
		public event DisConnectedDelegate OnDisConnected;

		public abstract bool IsConnected { get; }

		public abstract bool Connect(IntPtr pHostWin);

		public abstract void Disconnect();

		public abstract void Dispose();

		public abstract bool SendMessage(byte[] message);
		public abstract bool ReadMessage(byte[] message);

		#region ManagedCommLib Events

		#region Protected events

		protected virtual void RaiseOnDataReceived(byte[] data)
		{
			// The handler is copied to a local before the null check, so a handler removed between
			// the check and the call cannot leave a null delegate to invoke.
			var e = DataReceived;

			if (e != null)
				e(data);
		}


		protected virtual void RaiseOnConnected()
		{
			var e = OnConnected;
			if (e != null)
				e();
		}
		protected virtual void RaiseOnDisConnected()
		{
			var e = OnDisConnected;
			if (e != null)
				e();
		}

		#endregion

		#endregion
	}
}
