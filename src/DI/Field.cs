/*
 * Mutable holder for one table field's settings: name, description, SAP field type and subtype,
 * size, mandatory flag, default value, linked table, valid values and a system-field flag. Unset
 * values keep their defaults, such as size 200 and empty strings. Two accessors derive values:
 * Description falls back to the name, and setting FieldType to float fills in a quantity subtype.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;

namespace BelreLio.DI
{
    class Field
    {
        private string fieldName;
        private string description = "";
        private BoFieldTypes type;
        private int size = 200;
        private BoYesNoEnum mandatory;
        private string defaultValue = "";
        private string linkedTable = "";
        private Dictionary<String, String> validValues = new Dictionary<String, String>();
        private BoFldSubTypes subType;
        private bool systemField;
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public string Description
        {
            // An empty description reads as the field name, so a field "Price" with no description
            // reports "Price"; a null description is returned as null.
            get { if (description == "") { return fieldName; } else { return description; } }
            set { description = value; }
        }

        public BoFieldTypes FieldType
        {
            get { return type; }
            set
            {
                type = value;
                // Only a subtype that is still st_None is replaced, so a subtype assigned before
                // FieldType survives, and setting SubType after FieldType overrides it.
                if (type == BoFieldTypes.db_Float && subType == BoFldSubTypes.st_None)
                {
                    subType = BoFldSubTypes.st_Quantity;
                }
            }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public BoYesNoEnum Mandatory
        {
            get { return mandatory; }
            set { mandatory = value; }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public string LinkedTable
        {
            get { return linkedTable; }
            set { linkedTable = value; }
        }

        public void addValidValue(String key, String validValue)
        {
            // Dictionary.Add throws ArgumentException when the key is already present.
            validValues.Add(key, validValue);
        }

        public Dictionary<String, String> ValidValues
        {
            // Returns the live dictionary, so changes made by callers affect this field.
            get { return validValues; }
        }

        public BoFldSubTypes SubType
        {
            get { return subType; }
            set { subType = value; }
        }

        public bool SystemField
        {
            get { return systemField; }
            set { systemField = value; }
        }
    }
}
