using System;

namespace Sharp.Infra.Comm.NewComm
{
	/// <summary>
	/// Exception raised by the communication layer.
	/// </summary>
	public class CommException : Exception
	{
        /// <summary>
        ///Constructor for the <c>CommException</c> class.
        ///</summary>
        ///<param name="message">A <c>String</c> that describes the error.</param> 
        public CommException(String message)
            : base(message)
        {
        }


        /// <summary>
        ///Constructor for the <c>CommException</c> class.
        ///</summary>
        ///<param name="message">A <c>String</c> that describes the error. The content of message is intended to be understood by humans. </param> 
        ///<param name="inner">The exception that is the cause of the current exception.If the innerError parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception. </param> 
        public CommException(String message, Exception inner)
            : base(message, inner)
        { }

	}



}
