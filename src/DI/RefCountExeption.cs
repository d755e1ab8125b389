/*
 * Exception carrying only a message; the table helpers throw it when a DI call returns -1120.
 */
using System;

namespace BelreLio.DI
{
    public class RefCountExeption : Exception
    {
        public RefCountExeption(string message) : base(message)
        {
        }
    }
}
