/*
 * Turns an indicator color into localized display text by building a resource key from its name
 * and translating it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;

    public static class ToleranceProfileValueTranslator
    {
        public static string Translate(IndicatorColor indicatorColor)
        {
            // The enum's name is embedded in the key, so a member Foo looks up
            // "{GlobalIndicatorColorFoo}".
            return LocalizationHelper.Translate("{GlobalIndicatorColor" + indicatorColor + "}");
        }
    }
}
