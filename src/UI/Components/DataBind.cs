/*
 * Wraps a data binding (alias, table name and a bound flag) around an internal IDataBind
 * implementation that Global.Factories supplies. All three properties and both SetBind overloads
 * forward to that object, and assigning SAPObject replaces it with one built around the given
 * SAPbouiCOM.DataBind. ToXml and FromXml write and read a databind element whose flag is a "1"/"0"
 * databound attribute. ToFrameworkXml writes the same element with a "true"/"false" bound
 * attribute instead.
 */
using System;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    public class DataBind : Component
    {
        /// <summary>
        /// Receives every property and SetBind call. It is replaced as a whole when SAPObject is
        /// set, and this class copies no earlier values into the new instance.
        /// </summary>
        private IDataBind internalDataBind = null;
        internal IDataBind InternalDataBind { get { return internalDataBind; } }

        internal DataBind()
        {
            // A null SAP object asks the factory for an implementation not attached to any SAP
            // object. SAPObject's setter later passes a real one.
            this.internalDataBind = Global.Factories.DataBind_GetInternal(null);
        }

        public static DataBind CreateNew()
        {
            return Global.Factories.DataBind_CreateNew();
        }

        public static DataBind CreateNew(string alias)
        {
            return Global.Factories.DataBind_CreateNew(alias);
        }

        internal static DataBind GetFromSAPObject(SAPbouiCOM.DataBind dB)
        {
            return Global.Factories.DataBind_GetFromSAPObject(dB);
        }

        public void SetBind(bool dataBound, String alias, String tableName)
        {
            internalDataBind.SetBound(dataBound, alias, tableName);
        }

        public void SetBind(bool dataBound, String alias)
        {
            // With no table name, an empty string rather than null is passed on.
            internalDataBind.SetBound(dataBound, alias, "");
        }

        internal SAPbouiCOM.DataBind SAPObject
        {
            // Requires the internal object to be a DataBindSAP; for any other implementation the
            // cast throws InvalidCastException.
            get { return ((DataBindSAP)internalDataBind).SAPObject; }
            set
            {
                // While Global.View is WEB, attaching is refused and the current internal object
                // stays in place.
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                this.internalDataBind = Global.Factories.DataBind_GetInternal(value);
            }
        }

        public string Alias { get { return internalDataBind.Alias; } set { internalDataBind.Alias = value; } }

        public bool DataBound { get { return internalDataBind.DataBound; } set { internalDataBind.DataBound = value; } }


        public string TableName { get { return internalDataBind.TableName; } set { internalDataBind.TableName = value; } }

        /// <summary>
        /// Appends exactly one databind child under parentNode. DataBound is written as "1" or "0",
        /// the form FromXml parses back.
        /// </summary>
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode tempNode;
            XmlAttribute tempAttr;

            tempNode = xdoc.CreateElement("databind");
            parentNode.AppendChild(tempNode);

            tempAttr = xdoc.CreateAttribute("alias");
            tempAttr.Value = this.Alias;
            tempNode.Attributes.Append(tempAttr);

            tempAttr = xdoc.CreateAttribute("databound");
            tempAttr.Value = this.DataBound ? "1" : "0";
            tempNode.Attributes.Append(tempAttr);

            tempAttr = xdoc.CreateAttribute("table");
            tempAttr.Value = this.TableName;
            tempNode.Attributes.Append(tempAttr);
        }

        /// <summary>
        /// Takes its document from parentNode.OwnerDocument rather than from a parameter. The flag
        /// attribute is named bound and holds "true" or "false", so this output is not what FromXml
        /// reads.
        /// </summary>
        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode tempNode;
            XmlAttribute tempAttr;

            tempNode = xdoc.CreateElement("databind");
            parentNode.AppendChild(tempNode);

            tempAttr = xdoc.CreateAttribute("alias");
            tempAttr.Value = this.Alias;
            tempNode.Attributes.Append(tempAttr);

            tempAttr = xdoc.CreateAttribute("bound");
            tempAttr.Value = this.DataBound ? "true" : "false";
            tempNode.Attributes.Append(tempAttr);

            tempAttr = xdoc.CreateAttribute("table");
            tempAttr.Value = this.TableName;
            tempNode.Attributes.Append(tempAttr);

        }

        /// <summary>
        /// Each attribute is applied only when present, so a missing one leaves the current value
        /// as it was.
        /// </summary>
        internal void FromXml(XmlNode node)
        {
            if (node.Attributes["alias"] != null)
            {
                Alias = node.Attributes["alias"].Value;
            }

            if (node.Attributes["table"] != null)
            {
                TableName = node.Attributes["table"].Value;
            }

            if (node.Attributes["databound"] != null)
            {
                try
                {
                    // Any integer other than zero means bound: "0" gives false, while "1" or "7"
                    // give true. A non-numeric text such as "yes" raises FormatException.
                    DataBound = int.Parse(node.Attributes["databound"].Value) == 0 ? false : true;
                }
                catch (FormatException)
                {
                    throw new FormatException("The bound attribute has a wrong number format");
                }
            }
        }
    }
}
