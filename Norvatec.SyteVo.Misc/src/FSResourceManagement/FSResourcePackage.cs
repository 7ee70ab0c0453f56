/*
 * Loads localized strings from per-culture text files on first use and caches each file's parsed
 * entries; PNG images are read from a sibling folder on each request. GetString walks from the
 * requested culture through its parent cultures, then falls back to the neutral file. StringsOf
 * parses each file once into an id-to-value dictionary. CurrentCulture is normally set through
 * FSResourceManager, and each real change raises LanguageChanged so that subscribers such as
 * GenericLocalizer reapply their texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace FSResourceManagement
{
    /// <summary>
    /// The strings of one resource base name: "&lt;dir&gt;/&lt;base&gt;.Strings.txt" (neutral, en-US) and
    /// "&lt;dir&gt;/&lt;base&gt;.Strings.&lt;culture&gt;.txt"; UTF-8 "id=value" lines, '#' starts a comment,
    /// \n, \t and \\ are escapes. Images are "&lt;dir&gt;/&lt;base&gt;.Images/&lt;id&gt;.png".
    /// </summary>
    public class FSResourcePackage
    {
        /// <summary>
        /// The neutral file, which has no culture in its name, is reported in Cultures as en-US.
        /// </summary>
        private static readonly CultureInfo NeutralCulture = CultureInfo.GetCultureInfo("en-US");

        private readonly string _baseName;
        private readonly string _directory;
        /// <summary>
        /// Parsed string files keyed by culture name, with one entry for the neutral file; every
        /// access locks on this dictionary.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _strings = new Dictionary<string, Dictionary<string, string>>();
        private CultureInfo _currentCulture = FSResourceManager.CurrentCulture;

        public event EventHandler LanguageChanged;

        internal FSResourcePackage(string baseName, string directory)
        {
            _baseName = baseName;
            _directory = directory;
        }

        /// <summary>Gets the cultures that the package has strings for.</summary>
        public ReadOnlyCollection<CultureInfo> Cultures
        {
            get
            {
                // Built afresh from the disk on each get.
                List<CultureInfo> cultures = new List<CultureInfo>();
                if (File.Exists(FileOf(null)))
                {
                    cultures.Add(NeutralCulture);
                }
                if (Directory.Exists(_directory))
                {
                    string prefix = _baseName + ".Strings.";
                    foreach (string file in Directory.GetFiles(_directory, prefix + "*.txt"))
                    {
                        // The culture name is what follows the prefix: "Base.Strings.de-DE.txt"
                        // gives "de-DE". A name that is not a known culture makes GetCultureInfo
                        // throw CultureNotFoundException.
                        string name = Path.GetFileNameWithoutExtension(file).Substring(prefix.Length);
                        cultures.Add(CultureInfo.GetCultureInfo(name));
                    }
                }
                return cultures.AsReadOnly();
            }
        }

        /// <summary>Gets or sets the language of the package; a change raises <see cref="LanguageChanged"/>.</summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                // Setting an equal culture does nothing, so repeated sets of the same value raise
                // no event.
                if (!value.Equals(_currentCulture))
                {
                    _currentCulture = value;
                    // Copying the handler first means an unsubscribe between the check and the
                    // call cannot leave it null.
                    EventHandler handler = LanguageChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public string GetString(string id)
        {
            return GetString(id, _currentCulture);
        }

        /// <summary>
        /// Gets the string of the culture, else of its parents, else the neutral one; "#" + id if none has it.
        /// </summary>
        public string GetString(string id, CultureInfo culture)
        {
            string value;
            // For de-AT this tries de-AT, then de, and stops at the invariant culture; passing the
            // invariant culture itself skips straight to the neutral file.
            for (CultureInfo c = culture; !c.Equals(CultureInfo.InvariantCulture); c = c.Parent)
            {
                if (StringsOf(c.Name).TryGetValue(id, out value))
                {
                    return value;
                }
            }
            // When no file has the id, the result is "#" + id, such as "#Title", so a missing text
            // shows up in the UI.
            return StringsOf(null).TryGetValue(id, out value) ? value : "#" + id;
        }

        /// <summary>
        /// Gets a new bitmap of the image, which the caller owns; a blank 16x16 one if the package has no such image.
        /// </summary>
        public Bitmap GetImage(string id)
        {
            string file = Path.Combine(_directory, _baseName + ".Images", id + ".png");
            if (!File.Exists(file))
            {
                return new Bitmap(16, 16);
            }
            // Copying into a new bitmap and disposing the one read from disk releases the file,
            // which a Bitmap built from a path keeps open.
            using (Bitmap image = new Bitmap(file))
            {
                return new Bitmap(image);
            }
        }

        private string FileOf(string cultureName)
        {
            return Path.Combine(_directory, _baseName + ".Strings." + (cultureName == null ? "" : cultureName + ".") + "txt");
        }

        private Dictionary<string, string> StringsOf(string cultureName)
        {
            // The lock makes each file load once even when several threads ask at the same time.
            lock (_strings)
            {
                Dictionary<string, string> strings;
                if (!_strings.TryGetValue(cultureName ?? "", out strings))
                {
                    strings = new Dictionary<string, string>();
                    string file = FileOf(cultureName);
                    if (File.Exists(file))
                    {
                        // Read once per culture, so later edits to the file are not seen by this
                        // package.
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            int separator = line.IndexOf('=');
                            // Comment lines and lines without '=' are skipped. Only the first '='
                            // splits the line, so values may contain '='; the key is trimmed but
                            // the value keeps its spaces.
                            if (line.StartsWith("#") || separator < 0)
                            {
                                continue;
                            }
                            // Each backslash escape keeps the character after it, except that n
                            // and t become newline and tab; for example \n gives a line break and
                            // \\ a single backslash. A later line with the same id overwrites an
                            // earlier one.
                            strings[line.Substring(0, separator).Trim()] = Regex.Replace(line.Substring(separator + 1), @"\\(.)",
                                m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
                        }
                    }
                    // Cached even when empty, so a missing file is checked only once.
                    _strings.Add(cultureName ?? "", strings);
                }
                return strings;
            }
        }
    }
}
