/*
 * Exception subclass that only passes a message to the base Exception constructor.
 */
using System;

namespace BelreLio
{
    class B1ConnectionError : Exception
    {
        public B1ConnectionError(string message):base (message)
        {
            
        }
    }
}
