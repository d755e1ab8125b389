/*
 * Exception carrying only a message, raised when no working SQL connection is found.
 */
using System;

namespace BelreLio.DBConnection
{
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message) { }
    }
}
