/*
 * Adapts one resource id of an FSResourcePackage to Localizable<string>, reading every value from
 * the package at call time so Current follows the package's CurrentCulture. The list of cultures
 * comes from the package's string files, and an id with no text anywhere yields the package's "#"
 * + id text.
 */
using System.Collections.Generic;
using System.Globalization;
using SolsaTra.V1.Misc;

namespace FSResourceManagement
{
    /// <summary>
    /// The text of one resource id of a package, in the package's current language.
    /// </summary>
    public class ResourceLocalizable : Localizable<string>
    {
        private readonly FSResourcePackage _resourcePackage;
        private readonly string _resourceId;

        public ResourceLocalizable(FSResourcePackage resourcePackage, string resourceId)
        {
            _resourcePackage = resourcePackage;
            _resourceId = resourceId;
        }

        public override IList<CultureInfo> AvailableCultures
        {
            // Rescans the package's files on every call, as ContainsValue and ToDictionary do.
            get { return _resourcePackage.Cultures; }
        }

        public override string Current
        {
            get { return _resourcePackage.GetString(_resourceId); }
        }

        public override bool ContainsValue(CultureInfo culture)
        {
            // True when the package has a file for that exact culture, whether or not it holds
            // this id; a parent culture's file does not count.
            return _resourcePackage.Cultures.Contains(culture);
        }

        public override string GetLocalized(CultureInfo cult)
        {
            return _resourcePackage.GetString(_resourceId, cult);
        }

        public override string GetLocalized(CultureInfo culture, string defaultValue)
        {
            return _resourcePackage.GetString(_resourceId, culture);
        }

        public override IDictionary<CultureInfo, string> ToDictionary()
        {
            Dictionary<CultureInfo, string> texts = new Dictionary<CultureInfo, string>();
            foreach (CultureInfo culture in _resourcePackage.Cultures)
            {
                // One entry per culture file; a value may come from a parent or the neutral file
                // when the culture's own file lacks the id.
                texts.Add(culture, _resourcePackage.GetString(_resourceId, culture));
            }
            return texts;
        }
    }
}
