/*
 * Serializes a group of items into XML in one of two shapes. ToXml appends an action element whose
 * type attribute is "group", while ToFrameworkXml appends a plain "group" element. Both add one
 * item child per listed item, carrying that item's UniqueID as its uid attribute.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using SAPbouiCOM;
using SAPbobsCOM;
using System.Xml;

namespace BelreLio.UI.Components
{
    public class Group: Component
    {
        /// <summary>
        /// Items returns this list itself, so callers fill the group by adding to it, and the item
        /// children are written in list order.
        /// </summary>
        private List<Item> itemList = new List<Item>();
        public Group()
            : base()
        {
        }
        public List<Item> Items
        {
            get { return itemList; }
        }
        /// <summary>
        /// If the list is empty, the action element is still appended, just with no item children.
        /// </summary>
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode actionNode = xdoc.CreateElement("action");
            parentNode.AppendChild(actionNode);
            XmlAttribute typeAttribute = xdoc.CreateAttribute("type");
            typeAttribute.Value = "group";
            actionNode.Attributes.Append(typeAttribute);
            XmlNode itemNode;
            XmlAttribute uidAttribute;
            foreach (Item i in itemList)
            {
                itemNode = xdoc.CreateElement("item");
                actionNode.AppendChild(itemNode);
                uidAttribute = xdoc.CreateAttribute("uid");
                uidAttribute.Value = i.UniqueID;
                itemNode.Attributes.Append(uidAttribute);
            }
        }
        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            // Nodes are created from the parent's owning document so they can be appended to that
            // parent.
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode actionNode = xdoc.CreateElement("group");
            parentNode.AppendChild(actionNode);
            XmlNode itemNode;
            XmlAttribute uidAttribute;
            foreach (Item i in itemList)
            {
                itemNode = xdoc.CreateElement("item");
                actionNode.AppendChild(itemNode);
                uidAttribute = xdoc.CreateAttribute("uid");
                uidAttribute.Value = i.UniqueID;
                itemNode.Attributes.Append(uidAttribute);
            }
        }
    }
}
