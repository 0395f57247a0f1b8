/*
 * Exception for deserialization failures, carrying a message and, optionally, the underlying
 * cause.
 */
using System;

namespace FensaLor.Common
{
    public class CDDeserializeException : Exception
    {         
        public CDDeserializeException(string message) : base(message)
        {

        }

        public CDDeserializeException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
