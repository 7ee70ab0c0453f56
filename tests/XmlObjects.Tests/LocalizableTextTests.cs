/*
 * Tests that localized text picks the value for the current UI culture, or its parent culture, and
 * otherwise falls back to the product's own text.
 */
using System.Globalization;
using System.Threading;
using Norvatec.SyteVo.FSStation.XmlObjects;
using SolsaTra.V1.Misc;
using Xunit;

namespace XmlObjects.Tests
{
    public class LocalizableTextTests
    {
        [Fact]
        public void Text_PicksTheCurrentCulture_AndFallsBackToTheDefaultOne()
        {
            XLocalizableText text = new XLocalizableText
            {
                Text = new[]
                {
                    // The product's own text: a resource id of the station's package (neutral strings = en-US).
                    new XLocalizableTextValue { Culture = "x-norvatec", Value = "elemTitle" },
                    new XLocalizableTextValue { Culture = "de", Value = "Eigener Titel" },
                },
            };
            // The UI culture is saved and restored in finally, so the culture changes stay inside
            // this test even when an assertion fails.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Assert.True(text.ContainsNorvatecCultureText);
                DictionaryLocalizable<string> localizable = text.LoadLocalizable();

                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-AT");
                // No value is given for de-AT, so the value for its parent culture "de" is picked.
                Assert.Equal("Eigener Titel", localizable.Current);
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");
                // No value is given for fr-FR or its parent, so the product's own entry is used
                // and its resource id is read as "Element title".
                Assert.Equal("Element title", localizable.Current);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
