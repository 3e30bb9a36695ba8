using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace OBFCMReporter
{
    /// <summary>
    /// Helper class that abstracts the loading and usage of localization.
    /// Loads Localisation from the directory /Localisation/, creates new Entries for new lines, but does not delete old ones.
    /// </summary>
    public static class LanguageHandling
    {
        /// <summary>
        /// Mapping between the localised Language name and the localisation dictionary.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _localizations = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Mapping between the localised Language name and the name in English.
        /// </summary>
        private static readonly Dictionary<string, string> _localizationsToEnglish = new Dictionary<string, string>();

        /// <summary>
        /// The current Localisation.
        /// </summary>
        private static string _currentLocalization = Properties.Settings.Default.CurrentLanguage;

        /// <summary>
        /// Saved Node, as access to this is heavily restricted after loading.
        /// </summary>
        private static XmlNodeList m_nodeList;

        /// <summary>
        /// Loads Localisation from the directory /Localisation/, creates new Entries for new lines, but does not delete old ones.
        /// </summary>
        public static bool LoadLocalizations()
        {
            // The same XmlDocument is reused for every file. Load replaces its whole content each
            // time.
            Log.Instance.Info("Loading all available languages, priority in the given order (first match is used).");

            // Load All available Localizations
            XmlDocument doc = new XmlDocument();

            // The path is relative, so it is resolved against the current working directory, not
            // the executable's folder. Files are taken in the order Directory.GetFiles returns
            // them.
            foreach (string file in Directory.GetFiles("Localisation/", "*.localization.xml"))
            {
                doc.Load(file);
                XmlNodeList languages = doc.SelectNodes("/Localization/Information");
                if (languages.Count == 1)
                {
                    string localisedLanguage;
                    string englishLanguage;
                    // A missing attribute makes the indexer return null, so reading .Value throws
                    // NullReferenceException. That exception is turned into a file-specific error
                    // here.
                    try
                    {
                        localisedLanguage = languages[0].Attributes["name"].Value;
                        englishLanguage = languages[0].Attributes["English"].Value;
                    }
                    catch (NullReferenceException)
                    {
                        throw new MalformedLanguageFileException(file, "Either Local or English is missing from the Localization tag, would need two attribute that are 'Local' and 'English'");
                    }
                    // A second file with the same local name makes LoadLocalization's
                    // Dictionary.Add throw. Any exception stops loading the remaining files.
                    LoadLocalization(localisedLanguage, file);
                    _localizationsToEnglish[localisedLanguage] = englishLanguage;
                }
                else if (languages.Count == 0)
                {
                    // A file without exactly one Information block aborts loading of all later
                    // files.
                    throw new MalformedLanguageFileException(file, "There was no Localization block in the Xml Language file.");
                }
                else
                {
                    throw new MalformedLanguageFileException(file, "There were more than one block in the Localization block in the Xml Language file.");
                }

            }

            return true;
        }

        /// <summary>
        /// Returns the current Language in use.
        /// </summary>
       public static string GetCurrentLanguage()
        {
            return _currentLocalization;
        }

        /// <summary>
        /// Loads a single Localisation, without copying missing lines.
        /// </summary>
        /// <param name="pLang">string: Language to load.</param>
        private static bool LoadLocalization(string pLang, string pFile) {
          Log.Instance.Info("Loading Localization " + pLang + " from file " + pFile);

          if (!File.Exists(pFile))
            return false;

          XmlDocument document = new XmlDocument();
          document.Load(pFile);

          // Only string elements that carry a Text attribute are read. Entries without Text are
          // ignored, not treated as empty.
          XmlNodeList entries = document.SelectNodes("/Localization/string[@Text]");
          _localizations.Add(pLang, new Dictionary<string, string>());

          if (entries.Count > 0) {
            foreach (XmlNode node in entries) {
              // An entry without a name attribute throws NullReferenceException here rather than a
              // MalformedLanguageFileException.
              if (_localizations[pLang].ContainsKey(node.Attributes["name"].Value))
              {
                    throw new MalformedLanguageFileException(pLang, "There are two entries with the same name " + node.Attributes["name"].Value + ".");
              }
              _localizations[pLang].Add(node.Attributes["name"].Value, node.Attributes["Text"].Value);
            }
          }

          return true;
        }

        /// <summary>
        /// Creates a new entry for the given item in all languages
        /// </summary>
        private static void AddNewLocalization(string item)
        {
            foreach (XmlNode currentNode in m_nodeList)
            {
                AddNode(currentNode.Attributes["name"].Value, "Localisation/" + currentNode.Attributes["File"].Value, item);
            }
        }

        /// <summary>
        /// Creates a new entry for the given item in the language.
        /// </summary>
        /// <param name="lang">The shown localized language</param>
        /// <param name="file">The filename with path</param>
        /// <param name="item">The item as name</param>
        private static void AddNode(string lang, string file, string item)
        {
            // The file is loaded and saved on every call. The new entry uses the item key as its
            // own text, so the untranslated key shows until someone edits the file.
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlElement root = document.DocumentElement;
            XmlElement element = document.CreateElement("string");
            element.SetAttribute("name", item);
            element.SetAttribute("Text", item);
            root.AppendChild(element);

            document.Save(file);
        }


        /// <summary>
        /// Sets the localization to the given language.  
        /// </summary>
        /// <param name="language">The language to change into.</param>
        /// <returns>true of the language could be changed.</returns>
        public static Boolean SetLocalization(String language) {
          Boolean foundLocalization = false;

          // A match on the local name switches the language without persisting it. Only a match on
          // the English name below is saved to the settings.
          if (_localizations.ContainsKey(language)) {
            _currentLocalization = language;
            foundLocalization = true;
          }
          else if (_localizationsToEnglish.ContainsValue(language))
          {
            // If several files share the same English name, the first matching entry in dictionary
            // order wins.
            _currentLocalization = _localizationsToEnglish.First(x => x.Value == language).Key;
            foundLocalization = true;
            Properties.Settings.Default.CurrentLanguage = _currentLocalization;
            Properties.Settings.Default.Save();
          }

          return foundLocalization;
        }

        /// <summary>
        /// Returns the localized string of the given language
        /// </summary>
        /// <param name="item">string: name of the string item to load.</param>
        public static string GetLocalization(string item)
        {
            String str = item;

            try
            {
                // If the current language was never loaded, this lookup throws
                // KeyNotFoundException. The catch below then returns the item key unchanged.
                if (_localizations[_currentLocalization].ContainsKey(item))
                {
                    str = _localizations[_currentLocalization][item];
                }
                else
                {
                    Log.Instance.Warn("Found Non-Existent Translation Tag: "+item);
                    // The key is added to memory first, so later lookups of the same item find it
                    // and do not append the file again.
                    _localizations[_currentLocalization].Add(item, item);
                    AddNode(_currentLocalization, "Localisation/" + _currentLocalization + ".localization.xml", item);
                }
            }
            catch (Exception e)
            {
                Log.Instance.Warn("Exception loading Localization: "+e.ToString()+" with item: "+item);
            }

            return str;
        }

        /// <summary>
        /// Gets all available languages.
        /// </summary>
        public static List<string> GetAvailableLanguages()
        {
            List<string> languages = new List<string>();
            try
            {
                languages.AddRange(_localizations.Keys);
            }
            catch (Exception)
            {

            }

            // The list is sorted by local name, not by English name.
            languages.Sort();
            return languages;
        }

        /// <summary>
        /// Exception that is thrown if the language file is malformed.
        /// </summary>
        public class MalformedLanguageFileException : Exception
        {
            private string m_language;
            private string m_error;
            /// <summary>
            /// Gets the Language.
            /// </summary>
            public string Language
            {
                get { return m_language; }
            }
            /// <summary>
            /// Gets the error.
            /// </summary>
            public string Error
            {
                get { return m_error; }
            }


            /// <summary>
            /// Constructor to build the Exception.
            /// </summary>
            /// <param name="language">The Language that is reported as faulty.</param>
            /// <param name="error">The Error that occured.</param>
            public MalformedLanguageFileException(string language, string error)
            {
                m_language = language;
                m_error = error;
            }

            /// <summary>
            /// Builds a simple String representation of the exception.
            /// </summary>
            /// <returns>A string with some context information, that is nice to print.</returns>
            public override string ToString()
            {
                return "The Language file with the local name " + m_language + " contained the following error:\n" + m_error;
            }
        }
    }
}
