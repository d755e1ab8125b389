/*
 * Queues popup requests in a static list: links through OpenUrl and print previews through
 * OpenPrintPreview. Both throw OperationNotAllowedException unless Global.View is WEB.
 * ToFrameworkXml writes the queue as a popups element with one popup child per entry. Entries stay
 * until ClearPopups empties the list, so writing twice without clearing repeats them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Dialogs
{
    /**
    * <summary>
    * The class is used to create (popup) browser windows.
    * The static methods OpenUrl and OpenPrintPreview invokes
    * these browser windows.
    * </summary>
    */

    public static class BrowserPopupWindow
    {
        /// <summary>
        /// Shared by all callers and kept in insertion order, which is the order the popup elements
        /// are written.
        /// </summary>
        private static List<Popup> popups = new List<Popup>();
        private struct Popup
        {
            public string Value;
            public Types Type;
        }
        private enum Types
        {
            Link,
            Preview
        }

        public static void OpenUrl(string url)
        {
            if (Global.View != Global.ViewState.WEB)
                throw new OperationNotAllowedException("Can only instance the object in web mode");
            Popup p = new Popup{Type = Types.Link, Value = url};
            BrowserPopupWindow.popups.Add(p);
        }

        public static void OpenPrintPreview(string document)
        {
            if (Global.View != Global.ViewState.WEB)
                throw new OperationNotAllowedException("Can only instance the object in web mode");

            Popup p = new Popup { Type = Types.Preview, Value = document };
            BrowserPopupWindow.popups.Add(p);
        }

        internal static void ClearPopups()
        {
            BrowserPopupWindow.popups.Clear();
        }

        internal static void ToFrameworkXml(XmlNode parent)
        {
            XmlDocument xDoc = parent.OwnerDocument;

            // The popups element is appended even when the list is empty.
            XmlElement xpopups = xDoc.CreateElement("popups");
            parent.AppendChild(xpopups);

            foreach (Popup item in popups)
            {
                XmlElement xpopup = xDoc.CreateElement("popup");
                xpopups.AppendChild(xpopup);

                XmlAttribute xtype = xDoc.CreateAttribute("type");
                // The type attribute is the enum member name, "Link" or "Preview", so renaming a
                // member changes the XML.
                xtype.Value = item.Type.ToString();
                xpopup.Attributes.Append(xtype);

                XmlAttribute xvalue = xDoc.CreateAttribute("value");
                xvalue.Value = item.Value;
                xpopup.Attributes.Append(xvalue);
            }
        }
    }
}
