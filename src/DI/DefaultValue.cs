/*
 * Property attribute holding one default value string, set by the constructor and read-only
 * through Value; a property takes at most one.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DefaultValue : Attribute
    {
        private string value;

        public DefaultValue(string value)
        {
            this.value = value;
        }
        public string Value
        {
            get
            {
                return value;
            }
        }
    }
}
