using System;
using SAPbobsCOM;

namespace BelreLio.DI
{
    /// <summary>
    /// A class for exceptions in the attributes
    /// </summary>
    public class AttributeExcepiton : Exception
    {
        /// <summary>
        /// Thrown by FieldType and SubType when a type name is not recognised.
        /// </summary>
        public AttributeExcepiton(string message) : base(message)
        {
        }
    }

    public class DAOExeption: Exception
    {
        public DAOExeption(string message) : base(message)
        {
            
        }
    }
}
