/*
 * Checks three helpers. Context help mappings are read from an XML file, and help menu 275 reaches
 * the client's own help only when a form is not covered by them. UIScaling.ResizeForm rewrites a
 * form's XML before it is loaded. UniqueStringGenerator.Next gives forms of one type distinct
 * uids. The help test changes the language and adds a menu handler, so both are put back in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.ContextHelp;
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Context help on F1, forms scaled to the client's font, generated form ids.</summary>
    public class HelperTests
    {
        /// <summary>
        /// BLTEST_HLP has English help for pane 0, and BLTEST_HLP_DE has German help for pane 2.
        /// Only the English .chm file is created below.
        /// </summary>
        private const string Mappings = @"<contexthelp><forms>
<form type=""BLTEST_HLP""><languages><language id=""English"" helpfile=""belrelio_en.chm""/></languages>
<panelevels><panelevel id=""0"" topic=""main.htm""/></panelevels></form>
<form type=""BLTEST_HLP_DE""><languages><language id=""German"" helpfile=""belrelio_de.chm""/></languages>
<panelevels><panelevel id=""2"" topic=""lines.htm""/></panelevels></form>
</forms></contexthelp>";

        [Fact]
        public void F1OnAFormWithMappedHelpShowsItInsteadOfTheClientsHelp()
        {
            var app = Client.App;
            // A fresh directory per run keeps files from an earlier run out of the mapping.
            string dir = Path.Combine(Path.GetTempPath(), "blt_help_" + UniqueStringGenerator.Next());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "belrelio_en.chm"), "");
            File.WriteAllText(Path.Combine(dir, "help.xml"), Mappings);
            HelpManager.AddMappingsFromFile(Path.Combine(dir, "help.xml"), dir);
            var clientHelp = new List<string>();
            // Records the active form's type and pane level whenever menu 275 falls through to the
            // client's help.
            MenuItem.AddHandler_ClickEvent("275", e => { }, e => clientHelp.Add(app.Forms.ActiveForm.TypeEx + " " + app.Forms.ActiveForm.PaneLevel));
            Form en = Form.CreateNewForm("BLTEST_HLP", "BLT_HLP1");
            Form de = Form.CreateNewForm("BLTEST_HLP_DE", "BLT_HLP2");
            Form other = Form.CreateNewForm("BLTEST_HLP_OTHER", "BLT_HLP3");
            en.Load();
            de.Load();
            other.Load();
            try
            {
                // Five help calls follow, and only three reach the client. BLTEST_HLP at pane 3
                // does not reach it, even though only pane 0 is mapped. The German form at pane 1,
                // which has no mapped pane, does.
                app.ActivateMenuItem("275");
                en.Select();
                en.PaneLevel = 3;
                app.ActivateMenuItem("275");
                de.Select();
                de.PaneLevel = 2;
                app.ActivateMenuItem("275");
                app.Language = SAPbouiCOM.BoLanguages.ln_German;
                app.ActivateMenuItem("275");
                de.PaneLevel = 1;
                app.ActivateMenuItem("275");

                Assert.Equal(new[] { "BLTEST_HLP_OTHER 0", "BLTEST_HLP_DE 2", "BLTEST_HLP_DE 1" }, clientHelp);
                // Loading the same mapping file a second time throws.
                Assert.Throws<Exception>(() => HelpManager.AddMappingsFromFile(Path.Combine(dir, "help.xml"), dir));
            }
            finally
            {
                app.Language = SAPbouiCOM.BoLanguages.ln_English;
                MenuItem.GetFromUID("275").RemoveAllHandlers();
                en.Close();
                de.Close();
                other.Close();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FormXmlIsScaledToTheClientsFontBeforeItLoads()
        {
            var app = Client.App;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(@"<Application><forms><action type=""add""><form FormType=""BLTEST_SCALE"" uid=""BLT_SCALE"" title=""Scaled"" visible=""1"" left=""10"" top=""10"" width=""300"" height=""200"">
<items><action type=""add""><item uid=""txtQty"" type=""16"" left=""5"" top=""25"" width=""80"" height=""14""/></action></items></form></action></forms></Application>");

            // The scale seen here is 1.2, and results are truncated. The form goes from 300x200 to
            // 360x240 and keeps its position (10, 10). The item goes from 5,25,80,14 to
            // 6,30,96,16: 14 × 1.2 = 16.8 becomes 16.
            Form form = Form.GetFormFromXML(UIScaling.ResizeForm(xml.SelectSingleNode("/Application")).OuterXml);
            try
            {
                var client = app.Forms.Item("BLT_SCALE");
                SAPbouiCOM.Item qty = client.Items.Item("txtQty");
                Assert.Equal(new[] { 10, 10, 360, 240 }, new[] { client.Left, client.Top, client.Width, client.Height });
                Assert.Equal(new[] { 6, 30, 96, 16 }, new[] { qty.Left, qty.Top, qty.Width, qty.Height });
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void GeneratedIdsGiveFormsOfOneTypeTheirOwnUniqueIds()
        {
            var app = Client.App;
            Form first = Form.CreateNewForm("BLTEST_USG", "BLT_USG" + UniqueStringGenerator.Next());
            Form second = Form.CreateNewForm("BLTEST_USG", "BLT_USG" + UniqueStringGenerator.Next());
            first.Load();
            second.Load();
            try
            {
                Assert.Equal(2, app.Forms.Cast<SAPbouiCOM.Form>().Count(f => f.TypeEx == "BLTEST_USG"));
                // Next() adds ten digits or capital letters to the prefix.
                Assert.Matches("^BLT_USG[0-9A-Z]{10}$", second.UniqueID);
                Assert.NotEqual(first.UniqueID, second.UniqueID);
                // Requested lengths are kept within 1 to 100: 0 gives 1 and 500 gives 100.
                Assert.Equal(new[] { 1, 100 }, new[] { UniqueStringGenerator.Next(0).Length, UniqueStringGenerator.Next(500).Length });
            }
            finally
            {
                first.Close();
                second.Close();
            }
        }
    }
}
