/*
 * Class attribute holding one table name string, set by the constructor and read-only through
 * Value; a class takes at most one.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class Tablename : Attribute
    {

        private string name;

        public Tablename(string tablename)
        {
            this.name = tablename;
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
