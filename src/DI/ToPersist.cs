/*
 * Property-level marker attribute with no data; only its presence carries meaning.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ToPersist : Attribute
    {
        public ToPersist() { }
    }
}
