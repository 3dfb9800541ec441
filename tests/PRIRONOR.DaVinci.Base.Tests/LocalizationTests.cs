using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void TranslateReplacesKnownTextIdsOnlyAndFillsParameters()
        {
            var localization = new Localization.Localization();
            var changes = 0;
            localization.CultureChanged += (s, e) => changes++;

            Assert.Equal("GlobalAdjustmentOutcomeCanceled: {NoSuchTextId} 1.5",
                localization.Translate("{GlobalAdjustmentOutcomeCanceled}: {NoSuchTextId} {0}", 1.5m));
            string text;
            Assert.False(localization.GetLocalizedText("NoSuchTextId", out text));
            Assert.Contains("GlobalAdjustmentOutcomeNotPerformed", localization.Keys);

            localization.Culture = CultureInfo.GetCultureInfo("de-DE");
            localization.Culture = CultureInfo.GetCultureInfo("de-DE");
            Assert.Equal(1, changes);
            Assert.Equal("1,5", localization.Translate("{0}", 1.5m));
        }
    }
}
