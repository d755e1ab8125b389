/*
 * Property attribute naming a linked table as one string, given at construction and read through
 * Value; a property takes at most one.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LinkedTable : Attribute
    {
        private string linkedTable;

        public LinkedTable(string linkedTable)
        {
            this.linkedTable = linkedTable;
        }
        public string Value
        {
            get
            {
                return linkedTable;
            }
        }
    }
}
