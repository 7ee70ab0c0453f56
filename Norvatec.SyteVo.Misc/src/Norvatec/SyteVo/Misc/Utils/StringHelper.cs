using System;
using System.Collections.Generic;
using System.Globalization;
using FSResourceManagement;
using SolsaTra.V1.Misc;

namespace Norvatec.SyteVo.Misc.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// The "culture" under which XML files keep the resource id of one of the product's own
        /// texts instead of a text.
        /// </summary>
        public const string NorvatecCultureName = "x-norvatec";

        /// <summary>Formats with the current culture (e.g. a resource text with placeholders).</summary>
        public static string Format(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Builds a localised text from (culture name, text) pairs. A pair of the
        /// <see cref="NorvatecCultureName"/> gives the resource's text in each culture of the
        /// package; a text given for a culture itself takes precedence.
        /// </summary>
        public static DictionaryLocalizable<string> LoadXmlTextResource(IEnumerable<KeyValuePair<string, string>> cultureValues,
            FSResourcePackage resourcePackage, CultureInfo defaultCulture)
        {
            Dictionary<CultureInfo, string> texts = new Dictionary<CultureInfo, string>();
            foreach (KeyValuePair<string, string> pair in cultureValues)
            {
                if (!IsNorvatecCulture(pair.Key))
                {
                    texts[CultureInfo.GetCultureInfo(pair.Key)] = pair.Value;
                }
            }
            foreach (KeyValuePair<string, string> pair in cultureValues)
            {
                if (IsNorvatecCulture(pair.Key))
                {
                    foreach (CultureInfo culture in resourcePackage.Cultures)
                    {
                        if (!texts.ContainsKey(culture))
                        {
                            texts.Add(culture, resourcePackage.GetString(pair.Value, culture));
                        }
                    }
                }
            }
            return new DictionaryLocalizable<string>(texts, defaultCulture);
        }

        public static bool ContainsNorvatecCultureText(IEnumerable<KeyValuePair<string, string>> cultureValues)
        {
            foreach (KeyValuePair<string, string> pair in cultureValues)
            {
                if (IsNorvatecCulture(pair.Key))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsNorvatecCulture(string cultureName)
        {
            return string.Equals(cultureName, NorvatecCultureName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
