/*
 * Check the file-based resource package: strings by culture with fallback, image placeholders, and
 * texts written into object properties that follow language switches. Each test gets its own
 * temporary folder with a neutral and a German string file. Because
 * FSResourceManager.CurrentCulture is static, the constructor and Dispose set it back to en-US.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using FSResourceManagement;
using Xunit;

namespace Misc.Tests
{
    public class ResourceTests : IDisposable
    {
        /// <summary>
        /// A new Guid per test instance keeps tests from sharing or deleting each other's files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FSResourcePackage _package;

        public ResourceTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "Resources"));
            File.WriteAllText(Path.Combine(_dir, "Resources", "T.Strings.txt"), "# neutral\ncl0Title=Title\ncl0OnlyEn=Only\n");
            // The German file lacks cl0OnlyEn, so reading that id in German must fall back to the
            // neutral file.
            File.WriteAllText(Path.Combine(_dir, "Resources", "T.Strings.de.txt"), "cl0Title=Titel\n");
            FSResourceManager.CurrentCulture = new CultureInfo("en-US");
            // as the generated helpers build it
            _package = FSResourceManager.GetResourcePackage("T", _dir + "\\Resources");
        }

        public void Dispose()
        {
            FSResourceManager.CurrentCulture = new CultureInfo("en-US");
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void LocalizableFollowsLanguageSwitch()
        {
            ResourceLocalizable title = new ResourceLocalizable(_package, "cl0Title");
            int changes = 0;
            _package.LanguageChanged += (s, e) => changes++;
            Assert.Equal("Title", title.Current);
            FSResourceManager.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("Titel", title.Current);
            // One culture switch raises LanguageChanged exactly once.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void MissingIdFallsBackToNeutralThenToHashId()
        {
            FSResourceManager.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("Only", _package.GetString("cl0OnlyEn"));
            // An unknown id yields "#" followed by the id rather than an exception.
            Assert.Equal("#cl0None", _package.GetString("cl0None"));
        }

        [Fact]
        public void MissingImageGivesPlaceholder()
        {
            using (Bitmap image = _package.GetImage("None"))
            {
                Assert.Equal(new Size(16, 16), image.Size);
            }
        }

        private class Item
        {
            public string Title { get; set; }
        }

        [Fact]
        public void GenericLocalizerWritesTextsAndRewritesThemOnLanguageChange()
        {
            Item early = new Item(), late = new Item();
            using (GenericLocalizer localizer = new GenericLocalizer())
            {
                // The early item is registered before the package is set; assigning the package
                // then writes its text.
                localizer.SetProperty(early, "Title");
                localizer.SetResourceId(early, "cl0Title");
                localizer.ResourcePackage = _package;
                localizer.SetProperty(late, "Title");
                localizer.SetResourceId(late, "cl0OnlyEn");
                Assert.Equal("Title", early.Title);
                Assert.Equal("Only", late.Title);
                FSResourceManager.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("Titel", early.Title);
            }
            FSResourceManager.CurrentCulture = new CultureInfo("en-US");
            // After the localizer is disposed, switching back to English no longer rewrites the
            // title, so it keeps the German text.
            Assert.Equal("Titel", early.Title);
        }
    }
}
