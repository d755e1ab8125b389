/*
 * Message-only exception signalling that a requested key could not be found.
 */
using System;


namespace BelreLio.UI.Exceptions
{
    public class CouldNotFindKeyException: ApplicationException
    {
        public CouldNotFindKeyException(String message): base(message)
        {

        }
    }
}
