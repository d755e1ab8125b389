/*
 * Message-only exception signalling an operation that needs an active form.
 */
using System;


namespace BelreLio.UI.Exceptions
{
    public class FormNotActiveException: ApplicationException
    {
        public FormNotActiveException(String message): base(message)
        {

        }
    }
}
