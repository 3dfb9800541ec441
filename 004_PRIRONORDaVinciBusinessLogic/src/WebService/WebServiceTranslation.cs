using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// Texts of enum values for web service answers: the text key "{&lt;EnumType&gt;&lt;Value&gt;}" (for example
    /// "{ReadDosingHeadErrorStateNoDosingHeadAttached}") translated by the localization.
    /// </summary>
    public static class WebServiceTranslation
    {
        public static string TranslateEnum<TEnum>(TEnum value) where TEnum : struct
        {
            string key = string.Format(CultureInfo.InvariantCulture, "{{{0}{1}}}", typeof(TEnum).Name, value);
            return LocalizationHelper.Translate(key);
        }
    }
}
