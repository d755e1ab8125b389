/*
 * Property-level marker attribute with no data; only its presence carries meaning.
 */
using System;

namespace BelreLio.DI.SystemTables
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SystemField : Attribute
    {
        public SystemField()
        {
        }
    }
}
