/*
 * Message-only exception, thrown for instance when a data source table name isn't found.
 */
using System;

namespace BelreLio.UI.Exceptions
{
    public class CouldNotCreateObjectException : ApplicationException
    {
        public CouldNotCreateObjectException(String message)
            : base(message)
        {

        }
    }
}
