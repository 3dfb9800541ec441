/*
 * Turns an enum value into its printed caption: it builds a localization key from the label
 * printout format, the enum's type name and the value, then translates that key.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    using System;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;

    internal static class DosingValueTranslator
    {
        public static string TranslateLabelPrintoutEnum(Enum value, ILocalization localization)
        {
            return localization.Translate(StringHelper.Format("{{" + ValueTranslator.LabelPrintoutEnumFormatString + "}}", value.GetType().Name, value));
        }
    }
}
