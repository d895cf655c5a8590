/*
 * Checks that CultureInfoHelper passes a culture to a localizer only when that culture lacks its
 * abbreviated day names and a localizer accepts it; otherwise the culture is returned unchanged.
 */
using System.Globalization;
using Common.Extension.Helper;
using Common.Helper;
using Xunit;

namespace Program.Tests.Common.Helper
{
    public class CultureInfoHelperTests
    {
        private class Localizer : ICultureInfoLocalizer
        {
            /// <summary>
            /// Accepts only th-TH and replaces it with the invariant culture.
            /// </summary>
            public bool CanLocalize(CultureInfo cultureInfo) => cultureInfo.Name == "th-TH";

            public CultureInfo Localize(CultureInfo cultureInfo) => CultureInfo.InvariantCulture;
        }

        [Fact]
        public void OnlyACultureMissingItsNamesIsHandedToTheLocalizerThatCanTakeIt()
        {
            var helper = new CultureInfoHelper(new[] { new Localizer() });
            var missing = (CultureInfo)new CultureInfo("th-TH").Clone();
            // Blanking the abbreviated day names makes this clone count as missing its names.
            missing.DateTimeFormat.AbbreviatedDayNames = new string[7] { "", "", "", "", "", "", "" };
            var otherMissing = (CultureInfo)new CultureInfo("de-DE").Clone();
            otherMissing.DateTimeFormat.AbbreviatedDayNames = missing.DateTimeFormat.AbbreviatedDayNames;
            var complete = new CultureInfo("th-TH");

            Assert.Same(CultureInfo.InvariantCulture, missing.Localize(helper));
            // A th-TH culture with its names intact is returned as it was.
            Assert.Same(complete, complete.Localize(helper));
            // de-DE lacks its names too, but no localizer accepts it, so TryLocalize fails and
            // hands back the same instance.
            Assert.False(helper.TryLocalize(otherMissing, out var unchanged));
            Assert.Same(otherMissing, unchanged);
        }
    }
}
