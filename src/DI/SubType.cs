/*
 * Property attribute that converts a field subtype into the SAP BoFldSubTypes exposed by Value.
 * The subtype can be given as a SubTypes value or as text. Both constructors recognise the same
 * twelve subtypes: Address, Image, Link, Measurement, None, Percentage, Phone, Price, Quantity,
 * Rate, Sum and Time. Anything else is rejected with AttributeExcepiton. A bad subtype therefore
 * fails when the attribute instance is constructed, not when the property is declared.
 */
using System;
using SAPbobsCOM;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SubType : Attribute
    {
        private BoFldSubTypes subType;

        /// <summary>
        /// Each listed SubTypes member maps to the st_ member of the same name; for example,
        /// SubTypes.Price gives st_Price and SubTypes.None gives st_None.
        /// </summary>
        public SubType(SubTypes subtype)
        {
            switch (subtype)
            {
                case SubTypes.Address:
                    subType = BoFldSubTypes.st_Address;
                    break;
                case SubTypes.Image:
                    subType = BoFldSubTypes.st_Image;
                    break;
                case SubTypes.Link:
                    subType = BoFldSubTypes.st_Link;
                    break;
                case SubTypes.Measurement:
                    subType = BoFldSubTypes.st_Measurement;
                    break;
                case SubTypes.None:
                    subType = BoFldSubTypes.st_None;
                    break;
                case SubTypes.Percentage:
                    subType = BoFldSubTypes.st_Percentage;
                    break;
                case SubTypes.Phone:
                    subType = BoFldSubTypes.st_Phone;
                    break;
                case SubTypes.Price:
                    subType = BoFldSubTypes.st_Price;
                    break;
                case SubTypes.Quantity:
                    subType = BoFldSubTypes.st_Quantity;
                    break;
                case SubTypes.Rate:
                    subType = BoFldSubTypes.st_Rate;
                    break;
                case SubTypes.Sum:
                    subType = BoFldSubTypes.st_Sum;
                    break;
                case SubTypes.Time:
                    subType = BoFldSubTypes.st_Time;
                    break;
                // Reached by any SubTypes value outside the twelve cases, such as one cast from an
                // integer.
                default:
                    throw new AttributeExcepiton("Only 'Address','Image','Link','Measurement','None','Percentage','Phone','Price','Quantity','Rate','Sum','Time' are valid in as FieldSubType  but not " + subtype);
            }
        }

        public SubType(string subtype)
        {
            // Lowercasing first makes the match ignore case, so "Quantity", "QUANTITY" and
            // "quantity" all give st_Quantity; a null argument throws NullReferenceException here.
            switch (subtype.ToLower())
            {
                case "address":
                    subType = BoFldSubTypes.st_Address;
                    break;
                case "image":
                    subType = BoFldSubTypes.st_Image;
                    break;
                case "link":
                    subType = BoFldSubTypes.st_Link;
                    break;
                case "measurement":
                    subType = BoFldSubTypes.st_Measurement;
                    break;
                case "none":
                    subType = BoFldSubTypes.st_None;
                    break;
                case "percentage":
                    subType = BoFldSubTypes.st_Percentage;
                    break;
                case "phone":
                    subType = BoFldSubTypes.st_Phone;
                    break;
                case "price":
                    subType = BoFldSubTypes.st_Price;
                    break;
                case "quantity":
                    subType = BoFldSubTypes.st_Quantity;
                    break;
                case "rate":
                    subType = BoFldSubTypes.st_Rate;
                    break;
                case "sum":
                    subType = BoFldSubTypes.st_Sum;
                    break;
                case "time":
                    subType = BoFldSubTypes.st_Time;
                    break;
                default:
                    // The message repeats the argument in its original casing.
                    throw new AttributeExcepiton("Only 'Address','Image','Link','Measurement','None','Percentage','Phone','Price','Quantity','Rate','Sum','Time' are valid in as FieldSubType  but not " + subtype);
            }
        }

        /// <summary>
        /// Holds the subtype chosen by the constructor; every constructor path either sets it or
        /// throws.
        /// </summary>
        public BoFldSubTypes Value
        {
            get
            {
                return subType;
            }
        }
    }
}
