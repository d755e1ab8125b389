/*
 * Property attribute carrying one key and value pair, read through Key and Value; AllowMultiple is
 * true, so a property can list several pairs.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ValidValue : Attribute
    {
        private string key;
        private string value;

        public ValidValue(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
        public string Value
        {
            get
            {
                return value;
            }
        }
        public string Key
        {
            get
            {
                return key;
            }
        }
    }
}
