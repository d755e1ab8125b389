/*
 * Message-only exception for event-handling errors, deriving directly from System.Exception rather
 * than ApplicationException.
 */
using System;
using BelreLio.UI.Components;

namespace BelreLio.UI.Exceptions
{
    public class EventHandlerException : System.Exception
    {

        #region Konstruktører
        public EventHandlerException(String m) : base(m) { }
        #endregion
    }
}
