/*
 * Turns a menu XML string into translated menu XML by running an XSLT stylesheet, either passed in
 * or taken from the project resources, with a translation file path and a language as parameters.
 * The stylesheet is compiled once per instance and reused for every call. A failure during a call
 * is logged and the input is returned unchanged.
 */
using System;
using System.Xml.Xsl;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using BelreLio.Messaging;

namespace BelreLio.Language
{
    public class MenuTranslator
    {
        private XslCompiledTransform myXslTrans = new XslCompiledTransform();
        /// <summary>
        /// These settings enable the document() function and disable embedded script, and the URL
        /// resolver lets the stylesheet open other documents such as the translation file named by
        /// the path parameter.
        /// </summary>
        private XsltSettings myXslSettings = new XsltSettings(true, false);
        private XmlUrlResolver myXmlResolver = new XmlUrlResolver();

        public MenuTranslator(String xslt)
        {
            myXslTrans.Load(new XmlTextReader(new StringReader(xslt)), myXslSettings, myXmlResolver);
        }

        public MenuTranslator()
        {
            string xslt = Properties.Resources.MenuTranslator;

            myXslTrans.Load(new XmlTextReader(new StringReader(xslt)), myXslSettings, myXmlResolver);
        }

        public string GetTranslatedMenus(string menusXml, string pathToTranslationFile)
        {
            // This overload passes the enum name, such as "German", while the Languages overload
            // below passes the number, such as "9"; the stylesheet receives whichever form the
            // caller's overload produces.
            return GetTranslatedMenus(menusXml, pathToTranslationFile, LanguageManager.Language.ToString());
        }

        public string GetTranslatedMenus(string menusXml, string pathToTranslationFile, string language)
        {
            try
            {
                XmlTextReader menusReader = new XmlTextReader(new StringReader(menusXml));
                // With no resolver on the menu reader, external entities in the menu XML are not
                // fetched.
                menusReader.XmlResolver = null;
                XPathDocument myXPathDoc = new XPathDocument(menusReader);
                XsltArgumentList xslArg = new XsltArgumentList();

                //pathToTanslationFile has to have the format file://<filename>
                //to be usable in this context
                xslArg.AddParam("path", "", new Uri(pathToTranslationFile).AbsoluteUri);
                xslArg.AddParam("language", "", language);

                StringWriter myWriter = new StringWriter();
                myXslTrans.Transform(myXPathDoc, xslArg, myWriter);
                return myWriter.ToString();
            }
            catch (Exception ex)
            {
                Debug.WriteMessage("GetTranslatedMenus exception: " + ex, Debug.DebugLevel.Exception);
                return menusXml;
            }
        }

        public string GetTranslatedMenus(string menuXml, string pathToTranslationFile, LanguageManager.Languages language)
        {
            return GetTranslatedMenus(menuXml, pathToTranslationFile, Convert.ToInt32(language).ToString());
        }

    }
}
