using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    public static class PrintLabelTranslator
    {
        public static string Translate(LabelTemplateId? labelTemplateId)
        {
            if (labelTemplateId == null)
            {
                return LocalizationHelper.Translate("{PrintLabelTemplateNone}");
            }

            // The key is built from the enum value's text, so each LabelTemplateId member needs a
            // matching "{PrintLabelTemplate...}" resource.
            return LocalizationHelper.Translate("{PrintLabelTemplate" + labelTemplateId.Value + "}");
        }

        /// <summary>
        /// Translates the passed barcode delimiter (ascii id) to a user friendly delimiter label.
        /// </summary>
        public static string TranslateBarcodeDelimiter(char? delimiter, bool includeUserDefinedValue)
        {
            if (delimiter == null)
            {
                return string.Empty;
            }

            var ascii = (int)delimiter.Value;

            // Printable ASCII 33..126 (space excluded) counts as user defined and shares one text.
            // Every other code, such as 9 for tab, needs its own "{GlobalBarcodeDelimiterValue9}"
            // resource.
            var isUserDefined = ascii > ' ' && ascii < 127;
            var translationId = isUserDefined ? "{GlobalBarcodeDelimiterValueUserDefined}" : "{GlobalBarcodeDelimiterValue" + ascii + "}";
            var result        = LocalizationHelper.Translate(translationId);
            if (isUserDefined)
            {
                if (includeUserDefinedValue)
                {
                    result += " ({0})".FormatInvariant(ascii); //No localization in needed here as the content is implicit from the text above.
                }
            }

            return result;
        }
    }
}
