using System;
using System.Runtime.Serialization;

namespace Sharp.Infra.Comm.NewComm.Transport
{
	/// <summary>
	/// Gerado quando a comunicação é abortada, usualmente no processo de forçar o equipamento a, num estado ìlegal.
	/// </summary>
	public class TransportProtocolAbortedException : Exception
	{
		// Serialization mode http://msdn.microsoft.com/en-us/library/ms229064(v=vs.100).aspx

		/// <summary>
		///Constructor for the <c>TransportProtocolAbortedException</c> class.
		///</summary>
		public TransportProtocolAbortedException() : base() { }

		/// <summary>
		///Constructor for the <c>TransportProtocolAbortedException</c> class.
		///</summary>
		///<param name="message">A <c>String</c> that describes the error. The content of message is intended to be understood by humans. </param> 
		public TransportProtocolAbortedException(String message) : base(message) { }

		/// <summary>
		///Constructor for the <c>TransportProtocolAbortedException</c> class.
		///</summary>
		///<param name="message">A <c>String</c> that describes the error. The content of message is intended to be understood by humans. </param> 
		///<param name="innerException">The exception that is the cause of the current exception.If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception. </param> 
		public TransportProtocolAbortedException(String message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		///Constructor for the <c>TransportProtocolAbortedException</c> class.
		///</summary>
		///<param name="info"><c>SerializationInfo</c> that holds the serialized object data about the exception being thrown.</param>
		///<param name="context"><c>StreamingContext</c> that contains contextual information about the source or destination. </param> 
		protected TransportProtocolAbortedException
			(
				System.Runtime.Serialization.SerializationInfo info
				,
				System.Runtime.Serialization.StreamingContext context
			)
			: base(info, context) { }
	}
}
