/*
 * Property attribute holding one integer size, fixed in the constructor and read through Value; no
 * range is checked.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Size : Attribute
    {
        private int size;

        public Size(int size)
        {
            this.size = size;
        }
        public int Value
        {
            get
            {
                return size;
            }
        }
    }
}
