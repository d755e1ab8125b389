using System.Xml;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// All the UI Components like Buttons,EditText Comboxes extend from this Class
    /// This class provides a Interface in XML
    /// </summary>
    public abstract class Component
    {
        /// <summary>
        /// Both serialisers append under parentNode. ToXml also receives the owning document, which
        /// is needed to create new nodes.
        /// </summary>
        internal abstract void ToXml(XmlNode parentNode, XmlDocument xdoc);
        internal abstract void ToFrameworkXml(XmlNode parentNode);
    }
}
