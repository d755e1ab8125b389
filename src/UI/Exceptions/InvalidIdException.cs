/*
 * Exception for an invalid ID that can carry the related Item. The message-only constructor leaves
 * Soruce null.
 */
using System;
using BelreLio.UI.Components;

namespace BelreLio.UI.Exceptions
{
    public class InvalidIdException : System.Exception
    {
        private Item source;
        public Item Soruce
        {
            get { return source; }
        }
        public InvalidIdException(String message, Item source)
            : base(message)
        {
            this.source = source;
        }

        public InvalidIdException(String message)
            : base(message)
        {
            // Makes it explicit that no item is attached, so Soruce returns null.
            source = null;
        }
    }
}
