using System.Globalization;
using System.Linq;
using System.Reflection;
using SelvaRa.Localization;
using Xunit;

namespace SelvaRa.Tests.Localization
{
    public class ResourceTests
    {
        [Fact]
        public void DesignerPropertiesReadTheEmbeddedStrings()
        {
            Assert.Equal("TOC Autozero", DpResources.systemProtocol_TOCAutozero);
            Assert.Equal("From 1 to 2", string.Format(DsResources.FromXtoY, 1, 2));
            Assert.Equal("Rw Blank: TOC", string.Format(M500Resources.Summary_TypeToc, "Rw Blank"));
        }

        [Fact]
        public void EveryResourceClassFindsAStringForEachProperty()
        {
            // A ResourceManager whose base name differs from the embedded manifest name, or a key
            // missing from the .resx, makes the property return null.
            var classes = typeof(DsResources).Assembly.GetTypes()
                .Where(t => t.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.Static) != null).ToList();
            Assert.Equal(9, classes.Count);
            var missing = classes.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static)
                    .Where(p => p.PropertyType == typeof(string) && p.GetValue(null) == null)
                    .Select(p => t.Name + "." + p.Name)).ToList();
            Assert.Empty(missing);
        }

        [Theory]
        [InlineData("en-US")]
        [InlineData("ja-JP")]
        public void KeysLookedUpByNameComeBackInAnyCulture(string culture)
        {
            var info = new CultureInfo(culture);
            // StringFormat.AppErrorMessage formats the stored key with its stored arguments.
            Assert.Equal("Failed to fetch the Analyzer item from Database.",
                string.Format(DsResources.ResourceManager.GetString("AppError_FetchItem", info), "Analyzer", "Database"));
            // M9ImportService matches the audit text of a history file against the action's name.
            Assert.Equal("Start Sample Conductivity Linearity",
                M9ImportResource.ResourceManager.GetString("START_SAMPLE_CONDUCTIVITY_LINEARITY_ACTION", info));
            Assert.Equal("Linearity", DpResources.ResourceManager.GetString("systemProtocol_Linearity", info));
            Assert.Null(DsResources.ResourceManager.GetString("NoSuchKey", info));
        }
    }
}
