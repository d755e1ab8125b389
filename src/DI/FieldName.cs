/*
 * Property attribute holding one field name string, given at construction and read-only through
 * Value; a property takes at most one.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class FieldName : Attribute
    {
        private string name;

        public FieldName(string fieldname)
        {
            this.name = fieldname;
        }

        public string Value
        {
            get
            {
                return name;
            }
        }
    }
}
