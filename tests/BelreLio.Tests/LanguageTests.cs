/*
 * Loads translations from a file and from a string, then reads them through LanguageManager under
 * several languages. When the current language has no text for a key, the English text is used if
 * there is one, and the key itself otherwise. Faulty resources are rejected. Entries read before
 * the error stay, and existing keys are not overwritten. TranslateXml translates title, caption
 * and description attributes of a document. LanguageManager.Language is static state, so every
 * test that changes it sets English again in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BelreLio.Language;
using Xunit;

namespace BelreLio.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void TranslationsFromAFileAndAStringFollowTheLanguageAndFallBackToEnglish()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Add-on lgt_file: greeting in English and German, a two-argument position text,
                // and found with a %n marker but English only.
                File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><translations addonname=\"lgt_file\">"
                    + "<translation key=\"greeting\"><language id=\"English\">Hello</language><language id=\"German\">Grüezi</language></translation>"
                    + "<translation key=\"position\"><language id=\"English\">{0} of {1}</language><language id=\"German\">{0} von {1}</language></translation>"
                    + "<translation key=\"found\"><language id=\"English\">Found %n rows</language></translation>"
                    + "</translations>");
                LanguageManager.AddLanguageResourceFromFile(file);
                // Add-on lgt_string has greeting only in French, so under other languages there is
                // no English text to fall back to.
                LanguageManager.AddLanguageResourceFromString("<translations addonname=\"lgt_string\">"
                    + "<translation key=\"greeting\"><language id=\"French\">Bonjour</language></translation></translations>");

                LanguageManager.Language = LanguageManager.Languages.German;
                Assert.Equal("Grüezi", LanguageManager.T("lgt_file", "greeting"));
                // Extra arguments fill the {0} and {1} slots of the German text: 2 and 5 give "2
                // von 5".
                Assert.Equal("2 von 5", LanguageManager.T("lgt_file", "position", 2, 5));
                // found has no German text, so the English one is used, with %n replaced from the
                // dictionary.
                Assert.Equal("Found 3 rows", LanguageManager.TranslateKey("lgt_file", "found", new Dictionary<string, string> { { "%n", "3" } }));
                // No German or English text exists for this key, so the key itself comes back, and
                // so does an unknown key.
                Assert.Equal("greeting", LanguageManager.TranslateKey("lgt_string", "greeting"));
                Assert.Equal("unknown", LanguageManager.T("lgt_file", "unknown"));
                // Without an add-on name the lookup uses built-in texts: "Modules" becomes
                // "Module" in German.
                Assert.Equal("Module", LanguageManager.TranslateKey("Modules"));

                LanguageManager.Language = LanguageManager.Languages.French;
                Assert.Equal("Bonjour", LanguageManager.T("lgt_string", "greeting"));
                // lgt_file has no French, so the English "Hello" is returned.
                Assert.Equal("Hello", LanguageManager.T("lgt_file", "greeting"));
                // The built-in key has no quotes around Stop but its English text does, which
                // shows the text is looked up, not echoed.
                Assert.Equal("Please backup your company database before proceding with the installation. Press \"Stop\" to stop the installation.",
                    LanguageManager.TranslateKey("Please backup your company database before proceding with the installation. Press Stop to stop the installation."));
            }
            finally
            {
                LanguageManager.Language = LanguageManager.Languages.English;
                File.Delete(file);
            }
        }

        [Fact]
        public void FaultyTranslationResourcesAreRejected()
        {
            // Throws when the root is not translations, or when addonname is missing.
            Assert.Throws<Exception>(() => LanguageManager.AddLanguageResourceFromString("<texts addonname=\"lgt_bad\"/>"));
            Assert.Throws<Exception>(() => LanguageManager.AddLanguageResourceFromString("<translations><translation key=\"a\"/></translations>"));
            // An unknown language id throws with the id in the message. The entry read before it
            // (kept) stays available.
            var unknown = Assert.Throws<Exception>(() => LanguageManager.AddLanguageResourceFromString("<translations addonname=\"lgt_bad\">"
                + "<translation key=\"kept\"><language id=\"English\">Kept</language></translation>"
                + "<translation key=\"lost\"><language id=\"Klingon\">Lost</language></translation></translations>"));
            Assert.Contains("Klingon", unknown.Message);
            Assert.Equal("Kept", LanguageManager.T("lgt_bad", "kept"));
            // Adding a key that already exists for the add-on throws and keeps the first text.
            Assert.Throws<Exception>(() => LanguageManager.AddLanguageResourceFromString("<translations addonname=\"lgt_bad\">"
                + "<translation key=\"kept\"><language id=\"English\">Again</language></translation></translations>"));
            Assert.Equal("Kept", LanguageManager.T("lgt_bad", "kept"));
        }

        [Fact]
        public void CaptionsTitlesAndDescriptionsOfAnXmlDocumentAreTranslated()
        {
            LanguageManager.AddLanguageResourceFromString("<translations addonname=\"lgt_xml\">"
                + "<translation key=\"Orders\"><language id=\"English\">Orders</language><language id=\"Italian\">Ordini</language></translation>"
                + "<translation key=\"Save\"><language id=\"Italian\">Salva</language></translation>"
                + "<translation key=\"Open orders\"><language id=\"Italian\">Ordini aperti</language></translation></translations>");
            var doc = new XmlDocument();
            doc.LoadXml("<form title=\"Orders\"><item caption=\"Save\" description=\"Open orders\" value=\"Save\"/><item caption=\"Cancel\"/></form>");
            LanguageManager.Language = LanguageManager.Languages.Italian;
            try
            {
                // Language is set back in finally, so the document is checked with English active
                // again.
                LanguageManager.TranslateXml("lgt_xml", doc);
            }
            finally
            {
                LanguageManager.Language = LanguageManager.Languages.English;
            }

            // value is not translated, and Cancel has no entry, so it stays as it was.
            Assert.Equal("<form title=\"Ordini\"><item caption=\"Salva\" description=\"Ordini aperti\" value=\"Save\" /><item caption=\"Cancel\" /></form>", doc.OuterXml);
        }
    }
}
