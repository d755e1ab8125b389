/*
 * Message-only exception, thrown when no item exists with a requested UID.
 */
using System;


namespace BelreLio.UI.Exceptions
{
    public class NoSuchItemException: ApplicationException
    {
        public NoSuchItemException(String message): base(message)
        {

        }
    }
}
