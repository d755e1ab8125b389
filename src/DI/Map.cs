/*
 * Property attribute carrying a mapping name; the parameterless constructor leaves it as an empty
 * string, and the setter can change it later.
 */
using System;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Map : Attribute
    {
        private string mappingName = "";
        public string MappingName
        {
            get { return mappingName; }
            set { mappingName = value; }
        }

        public Map() { }
        public Map(string mappingName )
        {
            this.mappingName = mappingName;
        }
    }
}
