/*
 * Exception type for aborted USB communication, offering the usual message, inner-exception and
 * serialization constructors so callers can catch this case by its type.
 */
using System;
using System.Runtime.Serialization;

namespace Sharp.Infra.Comm
{
    public class UsbCommAbortedException : Exception
    {
        public UsbCommAbortedException()
        {
        }

        public UsbCommAbortedException(string message) : base (message)
        {
        }

        public UsbCommAbortedException(string message, Exception innerException) : base (message, innerException)
        {
        }

        protected UsbCommAbortedException(SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }
    }
}
