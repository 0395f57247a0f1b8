/*
 * An exception type carrying a message and, optionally, the inner exception that caused it.
 */
using System;

namespace FensaLor.Common
{
    public class CDPingException : Exception
    {
        public CDPingException(string message)
            : base(message)
        {
        }

        public CDPingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

    }
}
