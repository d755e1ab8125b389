/*
 * Class-level marker attribute with no data; only its presence carries meaning.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SystemTable : Attribute
    {
        public SystemTable() { }
    }
}
