/*
 * Keeps translations in two static tables, keyed first by the numeric value of a Languages member
 * and then by a string key, and looks text up in the language currently selected. XML resources in
 * the "translations" format are parsed by AddLanguageResourceFromString, and the file, string and
 * embedded-resource loaders all lead into it. Its system flag decides where entries go: framework
 * entries are stored under their bare key, and add-on entries under "addOnName_key". The static
 * constructor selects English and loads the built-in framework strings before any other member
 * runs. Lookups fall back from the current language to English and then to the key itself, and the
 * formatting overloads translate first and substitute afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Reflection;
using BelreLio.Messaging;
using BelreLio.Properties;

namespace BelreLio.Language
{
    /// <summary>
    /// The LanguageManager offers a way to set the used language and helps to easily
    /// translate keys to the language.
    /// </summary>
    public class LanguageManager
    {
        #region Constructor

        /// <summary>
        /// One time constructor resets the language. 
        /// </summary>
        static LanguageManager()
        {
            // The static field initializers run before this body, so both dictionaries and
            // frameworkTranslation already exist when the built-in strings are loaded here; an
            // exception while parsing them would surface as a TypeInitializationException on first
            // use of the class.
            language = Languages.English;
           
            //Add the framework to the manager
            AddLanguageResourceFromString(frameworkTranslation, true);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Translates a key of the framework's own translations.
        /// Falls back to English and finally to the key itself.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        internal static string TranslateKey(string key)
        {
            // Looks the bare key up in the framework table: with language German and key "Close"
            // the result is "Schliessen", and a key with no entry in German or English comes back
            // unchanged.
            Languages l = language;

            // With no table at all for the current language the lookup switches to English, and if
            // English has none either the key itself is the result.
            if (!systemTranslations.ContainsKey((int)l))
            {
                l = Languages.English;

                if (!systemTranslations.ContainsKey((int)l))
                    return key;
            }

            // The language has a table but no entry for this key, so the lookup retries in English
            // and gives up with the key if English has no entry either.
            if (!systemTranslations[(int)l].ContainsKey(key))
            {
                l = Languages.English;
                //fall back in English
                if (!systemTranslations[(int)l].ContainsKey(key))
                    return key;
            }

            string translation = systemTranslations[(int)l][key];
            // Loading already replaces empty text by the key, but whitespace-only text is stored
            // as it is; this turns it into the key at lookup time.
            if (translation.Trim() == "") translation = key;

            return translation;
        }

        /// <summary>
        /// If a translation is found we always return a value so that
        /// no tranlation can not be added years later.
        /// </summary>
        /// <param name="addOnName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string TranslateKey(string addOnName, string key)
        {
            // Add-on text is stored under addOnName + "_" + key, so add-on "pricemaster" with key
            // "only_for_costumer" reads entry "pricemaster_only_for_costumer". Add-on "a_b" with
            // key "c" and add-on "a" with key "b_c" produce the same joined string and therefore
            // share one entry.
            Languages l = language;

            Dictionary<string, string> oLanguageDict = null;
            // Fast path: a hit in the current language is returned directly, without the
            // blank-text check made at the end of this method, so whitespace-only text comes back
            // as stored.
            if (userTranslations.TryGetValue((int)l, out oLanguageDict))
            {
                String ret = "";
                if (oLanguageDict.TryGetValue(addOnName + "_" + key, out ret))
                {
                    return ret;
                }
            }

            // Reached only on a miss. From here the fallback matches the framework lookup: no
            // table for the language means English, and no English table means the key.
            if (!userTranslations.ContainsKey(((int)l)))
            {
                l = Languages.English;

                if (!userTranslations.ContainsKey(((int)l))) //all translations
                    return key;
            }

            if (!userTranslations[(int)l].ContainsKey(addOnName + "_" + key))
            {
                // The entry is missing in the chosen language, so English is tried; the condition
                // below also covers English having no table, and both cases return the key.
                l = Languages.English;
                //fall back in English
                if (!userTranslations.ContainsKey((int)l) || !userTranslations[(int)l].ContainsKey(addOnName + "_" + key))
                    return key;
            }

            // Reached only when the entry exists in l, which is either the current language or
            // English.
            string translation = userTranslations[(int)l][addOnName + "_" + key];
            if (translation.Trim() == "") translation = key;

            return translation;
        }



    

        /// <summary>
        /// If a translation is found we always return a value so that
        /// no tranlation can not be added years later.
        /// </summary>
        /// <param name="addOnName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string TranslateKey(string addOnName, string key, Dictionary<string, string> parameters)
        {
            // Translates first, then replaces every occurrence of each parameter key with its
            // value, in the dictionary's enumeration order: "Found %n rows" with {"%n": "5"}
            // becomes "Found 5 rows". A replacement value that contains a later parameter key is
            // replaced again by the later pass.
            string translation = TranslateKey(addOnName, key);

            foreach (KeyValuePair<string, string> pair in parameters)
            {
                translation = translation.Replace(pair.Key, pair.Value);
            }

            return translation;            
        }
        

        /// <summary>
        /// If a translation is found we always return a value so that
        /// no tranlation can not be added years later.
        /// </summary>
        /// <param name="addOnName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string T(string addOnName, string key) 
        {
            // Short alias; the three T overloads only forward to the matching TranslateKey
            // overload.
            return TranslateKey(addOnName, key);
        }

        /// <summary>
        /// A Dictionary argument selects this overload over the params one, because this one
        /// applies without expanding the argument list.
        /// </summary>
        public static string T(string addOnName, string key, Dictionary<string, string> parameters)
        {
            return TranslateKey(addOnName, key, parameters);
        }

        public static string T(string addOnName, string key, params object[] parameters)
        {
            // parameters is already an object[], so this binds to the params overload of
            // TranslateKey in its normal form and each element becomes one format argument.
            return TranslateKey(addOnName, key, parameters);
        }

        /// <summary>
        /// If a translation is found we always return a value so that
        /// no tranlation can not be added years later.
        /// </summary>
        /// <param name="addOnName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string TranslateKey(string addOnName, string key, params object[] parameters)
        {
            string translation = TranslateKey(addOnName, key);
            
            // The translated text, or the key when no entry exists, serves as a composite format
            // string: "{0} of {1}" with 3 and 10 gives "3 of 10". Unbalanced braces in it make
            // string.Format throw FormatException, so placeholders must be valid in the stored
            // text of every language.
            translation = string.Format(translation, parameters);

            return translation;
        }

        /// <summary>
        /// Translates all caption, title and description attributes of the given
        /// xml document using the keys of the given add-on.
        /// </summary>
        /// <param name="addOnName"></param>
        /// <param name="document"></param>
        public static void TranslateXml(string addOnName, XmlDocument document)
        {
            // "//@caption" selects caption attributes on elements at any depth. Each value is used
            // as a key of the given add-on and overwritten in place with its translation, or left
            // as it was when no entry exists. A second run would use the already translated text
            // as keys.
            foreach (XmlNode captionNode in document.SelectNodes("//@caption"))
            {
                captionNode.Value = TranslateKey(addOnName, captionNode.Value);
            }

            // Titles and then descriptions get the same treatment; the three passes touch
            // different attributes, so their order does not change the result.
            foreach (XmlNode titleNode in document.SelectNodes("//@title"))
            {
                titleNode.Value = TranslateKey(addOnName, titleNode.Value);
            }

            foreach (XmlNode descriptionNode in document.SelectNodes("//@description"))
            {
                descriptionNode.Value = TranslateKey(addOnName, descriptionNode.Value);
            }
        }


        /// <summary>
        /// Adds a language resource file to the LanguageManager so that translations can be
        /// found.
        /// 
        /// Format of the XML (example):
        /// <?xml version="1.0" encoding="utf-8" ?>
        /// <translations addonname="pricemaster">
        ///   <translation key="only_for_costumer">
        ///     <language id="English">This function only applies to customers.</language>
        ///     <language id="German">Diese Funktion betrifft nur Kunden.</language>
        ///   </translation>
        /// </translations>
        /// </summary>
        /// <param name="filename"></param>
        public static void AddLanguageResourceFromFile(string filename)
        {
            //load the xml file
            string xml = "";
            // StreamReader honours a byte order mark and otherwise reads UTF-8. The content is
            // then registered as add-on text, so a key that another resource already defined for
            // the same add-on and language throws.
            using (StreamReader sr = new StreamReader(filename))
            {
                xml = sr.ReadToEnd();
            }

            AddLanguageResourceFromString(xml);
        }

        /// <summary>
        /// Adds a language resource from a string so that
        /// translations can be found.
        /// 
        /// Format of the XML (example):
        /// <?xml version="1.0" encoding="utf-8" ?>
        /// <translations addonname="pricemaster">
        ///   <translation key="only_for_costumer">
        ///     <language id="English">This function only applies to customers.</language>
        ///     <language id="German">Diese Funktion betrifft nur Kunden.</language>
        ///   </translation>
        /// </translations>
        /// </summary>
        /// <param name="xml"></param>
        public static void AddLanguageResourceFromString(string xml)
        {
            // The public entry point always registers add-on entries; the framework table is
            // filled only through the internal overloads.
            AddLanguageResourceFromString(xml, false);        
        }

        internal static void AddLanguageResourceFromEmbeddedFile(Assembly assembly, string name)
        {
            //load the xml file
            string xml = "";
            // The name must match the manifest resource name exactly; for an unknown name
            // GetManifestResourceStream returns null and the StreamReader constructor throws
            // ArgumentNullException.
            using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                xml = sr.ReadToEnd();
            }

            // Embedded resources go to the framework table under their bare keys, so they are read
            // through the one-argument TranslateKey.
            AddLanguageResourceFromString(xml, true);
        }

        internal static void AddLanguageResourceFromString(string xml, bool system)
        {
            //save in xmldocument
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external DTDs and entities referenced by the XML are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            //select the translations element
            XmlNode trans = doc.SelectSingleNode("/translations");
            // Only a root element named exactly "translations" is accepted. This and the checks
            // below throw a plain Exception for a missing root, addonname, key or id, and any
            // entries added before the failing node stay registered.
            if (trans == null)
            {
                throw new Exception("Xml file does not contain a \"translations\" root");
            }

            //find the namespace
            if (trans.Attributes["addonname"] == null)
            {
                throw new Exception("Xml file does not contain an addon name attribute");
            }

            // The add-on name is required even for system resources, but only the add-on table
            // uses it as a key prefix.
            string addOnName = trans.Attributes["addonname"].Value;

            //parse the translation items in the xml
            XmlNodeList translationNodeList = trans.SelectNodes("translation");
            foreach (XmlNode translationNode in translationNodeList)
            {
                if (translationNode.Attributes["key"] == null)
                {
                    throw new Exception("Translation node does not contain a key attribute");
                }

                string key = translationNode.Attributes["key"].Value;

                //save all translations for the given key
                XmlNodeList languageNodeList = translationNode.SelectNodes("language");
                foreach (XmlNode languageNode in languageNodeList)
                {
                    if (languageNode.Attributes["id"] == null)
                    {
                        throw new Exception("Translation node does not contain an id attribute");
                    }

                    string idi = languageNode.Attributes["id"].Value;

                    Languages l;
                    try
                    {
                        // Enum.Parse matches member names case-sensitively and also accepts a
                        // numeric string, so id "German" and id "9" both select German; an unknown
                        // name ends in the exception below.
                        l = (Languages)Enum.Parse(typeof(Languages), idi);
                    }
                    catch
                    {
                        throw new Exception("A language with this id ("+idi+") does not exist.");
                    }

                    if (system)
                    {
                        // Each per-language table is created the first time an entry for that
                        // language arrives.
                        if (!systemTranslations.ContainsKey((int)l))
                        {
                            systemTranslations.Add((int)l, new Dictionary<string, string>());
                        }

                        string translation = ((XmlElement)languageNode).InnerText;

                        // Empty element text is stored as the key itself. A repeated key for the
                        // same language surfaces as the ArgumentException from Dictionary.Add.
                        systemTranslations[(int)l].Add(key, translation.Length == 0 ? key : translation);
                    }
                    else
                    {
                        if (!userTranslations.ContainsKey((int)l))
                        {
                            userTranslations.Add((int)l, new Dictionary<string, string>());
                        }

                        // Duplicate add-on entries are rejected with a message naming the key,
                        // language and add-on, so two resources cannot both define one add-on key
                        // for one language.
                        if (userTranslations[(int)l].ContainsKey(addOnName+"_"+key))
                        {
                            throw new Exception("The key " + key + " for language " + l + " in namespace "+addOnName+" does already exist");
                        }

                        string translation = ((XmlElement)languageNode).InnerText;

                        userTranslations[(int)l].Add(addOnName+"_"+key, translation.Length == 0 ? key : translation);
                    }
                     
                    
                }
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// The numeric values, not the names, are the outer keys of both translation tables.
        /// MenuTranslator also passes the numeric value for an enum argument. The values 4, 33 and
        /// 34 are not assigned.
        /// </summary>
        public enum Languages
        {
            Hebrew = 1,
            Spanish_Ar = 2,
            English = 3,
            Polish = 5,
            English_Sg = 6,
            Spanish_Pa = 7,
            English_Gb = 8,
            German = 9,
            Serbian = 10,
            Danish = 11,
            Norwegian = 12,
            Italian = 13,
            Hungarian = 14,
            Chinese = 15,
            Dutch = 16,
            Finnish = 17,
            Greek = 18,
            Portuguese = 19,
            Swedish = 20,
            English_Cy = 21,
            French = 22,
            Spanish = 23,
            Russian = 24,
            Spanish_La = 25,
            Czech_Cz = 26,
            Slovak_Sk = 27,
            Korean_Kr = 28,
            Portuguese_Br = 29,
            Japanese_Jp = 30,
            Turkish_Tr = 31,
            Arabic = 32,
            TrdtnlChinese_Hk = 35
        }

        //language
        protected static Languages language;

        //translations
        protected static Dictionary<int, Dictionary<string, string>> userTranslations = new Dictionary<int, Dictionary<string, string>>(); //<language, key, value>
        /// <summary>
        /// Holds framework entries by bare key per language and is filled only through the system
        /// path, unlike userTranslations, whose keys carry the add-on prefix.
        /// </summary>
        protected static Dictionary<int, Dictionary<string, string>> systemTranslations = new Dictionary<int, Dictionary<string, string>>(); //<language, key, value>

        //framework
        protected static string frameworkTranslation = @"<?xml version=""1.0"" encoding=""utf-16""?>
<translations addonname=""zenterelFramework"">
  <translation key=""Cancel"">
    <language id=""English"">Cancel</language>
    <language id=""German"">Abbrechen</language>
    <language id=""Italian"">Interrompere</language>
    <language id=""French"">Interrompre</language>
  </translation>
  <translation key=""Choose"">
    <language id=""English"">Choose</language>
    <language id=""German"">Auswählen</language>
    <language id=""Italian"">Scegli</language>
    <language id=""French"">Sélectionner</language>
  </translation>
  <translation key=""Close"">
    <language id=""English"">Close</language>
    <language id=""German"">Schliessen</language>
    <language id=""Italian"">Chiudere</language>
    <language id=""French"">Fermer</language>
  </translation>
 <translation key=""New"">
    <language id=""English"">New</language>
    <language id=""German"">Neu</language>
    <language id=""Italian"">Nouvo</language>
    <language id=""French"">Nouveau</language>
  </translation>
  <translation key=""Search"">
    <language id=""English"">Search</language>
    <language id=""German"">Suchen</language>
    <language id=""Italian"">Cerca</language>
    <language id=""French"">Rechercher</language>
  </translation>
 <translation key=""Keep visible"">
    <language id=""English"">Keep visible</language>
    <language id=""German"">Fenster sichtbar lassen</language>
    <language id=""Italian"">Lasciare finestra visibile</language>
    <language id=""French"">Conserver affichage fenêtre</language>
  </translation>
  <translation key=""Changes will cause the data to be deleted"">
    <language id=""English"">Changes will cause the data to be deleted.</language>
    <language id=""German"">Änderungen werden gelöscht.</language>
    <language id=""Italian"">Con la modifica i dati vengono cancellati.</language>
    <language id=""French"">Données suppr. lors de la modification.</language>
  </translation>
  <translation key=""Windows"">
    <language id=""English"">Windows</language>
    <language id=""German"">Fenster</language>
    <language id=""Italian"">Finestra</language>
    <language id=""French"">Fenêtre</language>
  </translation>
  <translation key=""Close all windows"">
    <language id=""English"">Close all windows</language>
    <language id=""German"">Alle Fenster schliessen</language>
    <language id=""Italian"">Chiudere tutto</language>
    <language id=""French"">Fermer tout</language>
  </translation>
  <translation key=""Data"">
    <language id=""English"">Data</language>
    <language id=""German"">Daten</language>
    <language id=""Italian"">Dati</language>
    <language id=""French"">Données</language>
  </translation>
  <translation key=""Find record"">
    <language id=""English"">Find record</language>
    <language id=""German"">Suche Datensatz</language>
    <language id=""Italian"">Cerca record</language>
    <language id=""French"">Rechercher enregistrement</language>
  </translation>
  <translation key=""Add record"">
    <language id=""English"">Add record</language>
    <language id=""German"">Datensatz hinzufügen</language>
    <language id=""Italian"">Aggiungere record</language>
    <language id=""French"">Céer enregistrement</language>
  </translation>
  <translation key=""First record"">
    <language id=""English"">First record</language>
    <language id=""German"">Erster Datensatz</language>
    <language id=""Italian"">Primo record dati</language>
    <language id=""French"">Premier enregistrement</language>
  </translation>
  <translation key=""Previous record"">
    <language id=""English"">Previous record</language>
    <language id=""German"">Vorheriger Datensatz</language>
    <language id=""Italian"">Record dati precedente</language>
    <language id=""French"">Enregistrement précédent</language>
  </translation>
  <translation key=""Next record"">
    <language id=""English"">Next record</language>
    <language id=""German"">Nächster Datensatz</language>
    <language id=""Italian"">Record dati succ.</language>
    <language id=""French"">Enregistrement suivant</language>
  </translation>
  <translation key=""Last record"">
    <language id=""English"">Last record</language>
    <language id=""German"">Letzter Datensatz</language>
    <language id=""Italian"">Ultimo record dati</language>
    <language id=""French"">Dernier enregistrement</language>
  </translation>
  <translation key=""Add row"">
    <language id=""English"">Add row</language>
    <language id=""German"">Zeile hinzufügen</language>
    <language id=""Italian"">Aggiungere riga</language>
    <language id=""French"">Ajouter ligne</language>
  </translation>
  <translation key=""Delete row"">
    <language id=""English"">Delete row</language>
    <language id=""German"">Zeile löschen</language>
    <language id=""Italian"">Cancellare riga</language>
    <language id=""French"">Supprimer ligne</language>
  </translation>
  <translation key=""Close row"">
    <language id=""English"">Close row</language>
    <language id=""German"">Zeile schliessen</language>
    <language id=""Italian"">Chiudere riga</language>
    <language id=""French"">Fermer ligne</language>
  </translation>
  <translation key=""Modules"">
    <language id=""English"">Modules</language>
    <language id=""German"">Module</language>
    <language id=""Italian"">Modulo</language>
    <language id=""French"">Module</language>
  </translation>
  <translation key=""Print preview"">
    <language id=""English"">Print preview...</language>
    <language id=""German"">Druckvorschau...</language>
    <language id=""Italian"">Anteprima di stampa...</language>
    <language id=""French"">Aperçu avant impression...</language>
  </translation>
  <translation key=""Please backup your company database before proceding with the installation. Press Stop to stop the installation."">
    <language id=""English"">Please backup your company database before proceding with the installation. Press &quot;Stop&quot; to stop the installation.</language>
    <language id=""German"">Bitte erstellen Sie eine Sicherungskopie der Mandantendatenbank bevor Sie mit der Installation fortfahren. Drücken Sie &quot;Stopp&quot; um die Installation abzubrechen.</language>
  </translation>
  <translation key=""Stop"">
    <language id=""English"">Stop</language>
    <language id=""German"">Stopp</language>
    <language id=""French"">Stop</language>
    <language id=""Italian"">Stop</language>
  </translation>
  <translation key=""Continue"">
    <language id=""English"">Continue</language>
    <language id=""German"">Fortfahren</language>
    <language id=""French"">Continuer</language>
    <language id=""Italian"">Continuare</language>
  </translation>
  <translation key=""Functions"">
    <language id=""English"">Functions</language>
    <language id=""German"">Funktionen</language>
    <language id=""French"">Fonctions</language>
    <language id=""Italian"">Funzione</language>
  </translation>
</translations>";


        #endregion

        #region Accessors

        /// <summary>
        /// The language used for translations.
        /// </summary>
        public static Languages Language
        {
            // The current language is one static value shared by every caller in the process and
            // read at each lookup. Only code in this assembly can change it, through the internal
            // setter.
            get { return language; }
            internal set { language = value; }
        }

        #endregion
    }
}
