/*
 * Wraps a SAP Business One UI data browser as a Component, exposing its BrowseBy setting.
 */
using System.Xml;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Databrowser is not completed.
    /// </summary>
    public class DataBrowser : Component
    {
        protected SAPbouiCOM.DataBrowser sapDataBrowser;

        internal DataBrowser(SAPbouiCOM.DataBrowser sapDataBrowser)
        {
            this.sapDataBrowser = sapDataBrowser;
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped SAP object with no local copy, so the value
        /// always matches what that object holds.
        /// </summary>
        public string BrowseBy
        {
            get { return sapDataBrowser.BrowseBy; }
            set { sapDataBrowser.BrowseBy = value; }
        }

        #region not implemented
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {

        }

        internal override void ToFrameworkXml(XmlNode parentNode)
        {

        }
        #endregion

    }
}
