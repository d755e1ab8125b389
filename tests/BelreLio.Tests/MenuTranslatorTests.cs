/*
 * Runs MenuTranslator on menu XML with a translation file. Captions are looked up by their current
 * String value, and nested menus are covered too. A caption with no entry, or only an empty
 * translation, is left unchanged. With no file, the menu XML is returned as it came in.
 */
using System.IO;
using System.Xml;
using BelreLio.Language;
using Xunit;

namespace BelreLio.Tests
{
    public class MenuTranslatorTests
    {
        /// <summary>
        /// Returns the String attribute of the menu with the given UniqueID. It fails with a null
        /// cast result if there is none.
        /// </summary>
        private static string Caption(string menusXml, string uid)
        {
            var doc = new XmlDocument();
            doc.LoadXml(menusXml);
            return ((XmlElement)doc.SelectSingleNode("//menu[@UniqueID='" + uid + "']")).GetAttribute("String");
        }

        [Fact]
        public void MenuCaptionsAreTranslatedFromATranslationFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><translations addonname=\"menus\">"
                    + "<translation key=\"Customers\"><language id=\"English\">Customers</language><language id=\"German\">Kunden</language></translation>"
                    + "<translation key=\"Reports\"><language id=\"German\">Berichte</language><language id=\"French\"></language></translation>"
                    + "</translations>");
                string menus = "<Application><Menus><action type=\"add\">"
                    + "<menu UniqueID=\"TR_POP\" String=\"Reports\" Type=\"2\"><Menus><action type=\"add\"><menu UniqueID=\"TR_CUST\" String=\"Customers\" Type=\"1\"/></action></Menus></menu>"
                    + "<menu UniqueID=\"TR_OTHER\" String=\"Suppliers\" Type=\"1\"/>"
                    + "</action></Menus></Application>";
                var translator = new MenuTranslator();

                string german = translator.GetTranslatedMenus(menus, file, LanguageManager.Languages.German);
                Assert.Equal("Berichte", Caption(german, "TR_POP"));
                Assert.Equal("Kunden", Caption(german, "TR_CUST"));
                Assert.Equal("Suppliers", Caption(german, "TR_OTHER"));
                // The language may also be given by name.
                Assert.Equal("Kunden", Caption(translator.GetTranslatedMenus(menus, file, "German"), "TR_CUST"));
                // French for Reports is empty, so the caption stays "Reports".
                Assert.Equal("Reports", Caption(translator.GetTranslatedMenus(menus, file, LanguageManager.Languages.French), "TR_POP"));
                // With a missing file the input string is returned as it was.
                Assert.Equal(menus, translator.GetTranslatedMenus(menus, file + ".missing", LanguageManager.Languages.German));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
