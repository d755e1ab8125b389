/*
 * Property attribute that turns a field type into the matching SAP BoFieldTypes, read through
 * Value. The type can be given as a FieldTypes value or as text. Both constructors accept the same
 * five types and throw AttributeExcepiton for anything else.
 */
using System;
using SAPbobsCOM;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class FieldType : Attribute
    {
        private BoFieldTypes type;

        /// <summary>
        /// Alpha, Date, Float, Memo and Numeric map one to one; any other FieldTypes value reaches
        /// default and throws.
        /// </summary>
        public FieldType(FieldTypes type)
        {
            switch (type)
            {
                case FieldTypes.Alpha :
                    this.type = BoFieldTypes.db_Alpha;
                    break;
                case FieldTypes.Date:
                    this.type = BoFieldTypes.db_Date;
                    break;
                case FieldTypes.Float:
                    this.type = BoFieldTypes.db_Float;
                    break;
                case FieldTypes.Memo:
                    this.type = BoFieldTypes.db_Memo;
                    break;
                case FieldTypes.Numeric:
                    this.type = BoFieldTypes.db_Numeric;
                    break;
                default:
                   throw  new AttributeExcepiton("Only 'Alpha','Date','Float','Memo','Numeric' are valid in as FieldType but not " + type);
            }
        }

        public FieldType(string type)
        {
            // Lowercasing first makes the match ignore case, so "FLOAT" and "Float" both give
            // db_Float; a null argument throws NullReferenceException here.
            switch (type.ToLower())
            {
                case "alpha":
                    this.type = BoFieldTypes.db_Alpha;
                    break;
                case "date":
                    this.type = BoFieldTypes.db_Date;
                    break;
                case "float":
                    this.type = BoFieldTypes.db_Float;
                    break;
                case "memo":
                    this.type = BoFieldTypes.db_Memo;
                    break;
                case "numeric":
                    this.type = BoFieldTypes.db_Numeric;
                    break;
                default:
                    // The message shows the text as passed in, not the lowered form.
                    throw new AttributeExcepiton("Only 'Alpha','Date','Float','Memo','Numeric' are valid in as FieldType but not " + type);
            }
        }

        public BoFieldTypes Value
        {
            get
            {
                return type;
            }
        }
    }
}
