using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Represents the Value-Description pairs possible to display in the ComboBox control. Can also be sent to the EditText control.
    /// </summary>
    public class ValidValues : Component
    {
        internal ValidValues()
        {
            // Starts with the internal object the factory returns for no SAP object, so Add and
            // Values have a target before a SAP object is assigned.
            internalValidValues = Global.Factories.ValidValues_GetInternal(null);
        }

        /// <summary>
        /// Every operation goes through this object; assigning SAPObject replaces it.
        /// </summary>
        private IValidValues internalValidValues;

        public static ValidValues CreateNew()
        {
            return Global.Factories.ValidValues_CreateNew();
        }

        internal static ValidValues GetFromSAPObject(SAPbouiCOM.ValidValues sapVal)
        {
            return Global.Factories.ValidValues_GetFromSAPObject(sapVal);
        }


        /// <summary>
        /// Adds a Value-Description pair to the list of valid values.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="description"></param>
        public void Add(string value, string description)
        {
            internalValidValues.Add(value, description);
        }

        /// <summary>
        /// Adds a ValidValue to the list of valid values.
        /// </summary>
        /// <param name="value"></param>
        public void Add(ValidValue value)
        {
            internalValidValues.Add(value);
        }

        /// <summary>
        /// The search type for the remove method.
        /// </summary>
        public enum SearchKey
        {
            /// <summary>
            /// Search for a value.
            /// </summary>
            ByValue = 0,

            /// <summary>
            /// Search for a description.
            /// </summary>
            ByDescription = 1,

            /// <summary>
            /// Search for an index.
            /// </summary>
            Index = 2,
        }

        /// <summary>
        /// Removes a Value-Description pair from the list of valid values using the optional key specified.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        [Obsolete("Use Remove(index)")]
        public void Remove(int index, SearchKey key)
        {
            // The key argument is not used. Removal is always by position, as in Remove(int).
            internalValidValues.Remove(index);
        }

        /// <summary>
        /// Removes a Value-Description pair from the list of valid values using the index.
        /// </summary>
        /// <param name="index"></param>
        public void Remove(int index)
        {
            internalValidValues.Remove(index);
        }



        /// <summary>
        /// Removes a Value-Description pair from the list of valid values using the optional key specified.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        public void Remove(string index, SearchKey key)
        {
            // The string and the key are both passed through; the key selects what the string is
            // matched against.
            internalValidValues.Remove(index,key);
        }

        /// <summary>
        /// The series mode to be applied.
        /// </summary>
        public enum SeriesMode
        {
            /// <summary>
            /// Add mode.
            /// </summary>
            Add = 1,

            /// <summary>
            /// View all series.
            /// </summary>
            Vierw = 2,
        }

        /// <summary>
        /// Loads a list of series to the valid values.
        /// </summary>
        /// <param name="uniqueID">The related matrix unique id.</param>
        /// <param name="mode"></param>
        public void LoadSeries(string uniqueID, SeriesMode mode)
        {
            internalValidValues.LoadSeries(uniqueID, mode);
        }

        /// <summary>
        /// The getter casts to ValidValuesSAP, so it throws InvalidCastException while the internal
        /// object is of another kind.
        /// </summary>
        internal SAPbouiCOM.ValidValues SAPObject { get { return ((ValidValuesSAP)internalValidValues).SAPObject; } set
        {
            if (Global.View != Global.ViewState.SAP)
            {
                throw new OperationNotAllowedException("Can not set SAP object in Web mode");
            }
            // Values added before this assignment are not copied into the new internal object.
            internalValidValues = Global.Factories.ValidValues_GetInternal(value);
        } 
        }

        /// <summary>
        /// Gets the current ValidValues-list.
        /// </summary>
        public List<ValidValue> Values { get { return internalValidValues.Values; } }

        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            // The layout nests all pairs under one action element of type add; FromXml reads back
            // only this shape.
            XmlNode cell = xdoc.CreateElement("ValidValues");
            parentNode.AppendChild(cell);

            XmlNode action = xdoc.CreateElement("action");
            cell.AppendChild(action);

            XmlAttribute xatt = xdoc.CreateAttribute("type");
            xatt.Value = "add";
            action.Attributes.Append(xatt);

            foreach (ValidValue def in Values)
            {
                def.ToXml(action, xdoc);
            }
        }

        internal void FromXml(XmlNode node)
        {
            // Only ValidValue children of add actions are read. Other action types are ignored,
            // and pairs are added in document order.
            XmlNodeList actions = node.SelectNodes("action[@type=\"add\"]/ValidValue");
            foreach (XmlNode val in actions)
            {
                Add(ValidValue.GetFromXml(val));
            }
        }

        internal override void ToFrameworkXml(System.Xml.XmlNode parentNode)
        {
            // Unlike ToXml, the pairs are written directly under validvalues with no action
            // element.
            XmlNode validValues = parentNode.OwnerDocument.CreateElement("validvalues");
            parentNode.AppendChild(validValues);

            foreach (ValidValue def in Values)
            {
                def.ToFrameworkXml(validValues);
            }

        }
    }
}
