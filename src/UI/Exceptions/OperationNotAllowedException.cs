/*
 * Thrown for refused actions, such as using an uncreated data source.
 */
using System;

namespace BelreLio.UI.Exceptions
{
    public class OperationNotAllowedException : ApplicationException
    {
        public OperationNotAllowedException(String message)
            : base(message)
        {

        }
    }
}
