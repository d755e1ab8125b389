/*
 * Attribute for a class or a property that stores one description string, given at construction
 * and read-only through Value.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public class Description : Attribute
    {
        private string desc;

        public Description(string desc)
        {
            this.desc = desc;
        }
        public string Value
        {
            get
            {
                return desc;
            }
        }
    }
}
