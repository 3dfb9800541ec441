/*
 * Exposes one label configuration as display-ready strings and flags for PrintLabelSettingsReport.
 * The template name is translated once in the constructor. Every other member reads the stored
 * configuration on each access, and field ids are turned into names through the translator
 * delegate supplied by the caller.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    public class PrintLabelSettingsReportDataAdapter<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        private readonly Func<TLabelFieldId, string> _fieldIdTranslator;
        private readonly ILabelConfiguration<TLabelFieldId> _labelConfiguration;

        public PrintLabelSettingsReportDataAdapter(ILabelConfiguration<TLabelFieldId> labelConfiguration, Func<TLabelFieldId, string> fieldIdTranslator)
        {
            // The result of Clone() is kept, not the passed instance; the null check runs before
            // Clone is called.
            _labelConfiguration = ParameterHelper.ThrowIfNull(labelConfiguration, "labelConfiguration").Clone();
            _fieldIdTranslator  = ParameterHelper.ThrowIfNull(fieldIdTranslator, "fieldIdTranslator");

            // A missing TemplateId yields the translation of the "{PrintLabelTemplateNone}" key
            // through PrintLabelTranslator.Translate.
            LabelTemplateName   = PrintLabelTranslator.Translate(_labelConfiguration.TemplateId);
        }

        public string LabelTemplateName { get; private set; }
        public string AutomaticLabel { get { return ValueTranslator.TranslateYesNo(_labelConfiguration.AutomaticLabel); }}
        public string LabelPrintCount { get { return NumberHelper.ToString(_labelConfiguration.LabelPrintCount); }}

        /// <summary>
        /// Returns true if the index lies within the template's text field count.
        /// </summary>
        public bool HasLabelField(int index)
        {
            // Negative indices and indices at or above TemplateTextFieldsCount return false; with
            // a count of 0, every index returns false.
            return index >= 0 && index < _labelConfiguration.TemplateTextFieldsCount;
        }
        public string GetLabelFieldName(int index)
        {
            return _fieldIdTranslator(_labelConfiguration.GetTextFieldId(index));
        }

        public bool HasLabelFields
        {
            get { return _labelConfiguration.TemplateTextFieldsCount > 0; }
        }

        public bool HasBarcode
        {
            get { return _labelConfiguration.TemplateBarcodeDimensionCount > 0; }
        }

        public bool HasBarcode2
        {
            // Only a dimension count of exactly 2 counts as a second barcode dimension.
            get { return _labelConfiguration.TemplateBarcodeDimensionCount == 2; }
        }

        public string BarcodeDelimiterName
        {
            get
            {
                // Passing false leaves out the numeric suffix that TranslateBarcodeDelimiter would
                // append for a user-defined delimiter; BarcodeDelimiterValue shows that number
                // separately.
                var translatedValue = PrintLabelTranslator.TranslateBarcodeDelimiter(_labelConfiguration.BarcodeDelimiter, false);
                return GlobalStrings.GetNotAvailableCheckedString(translatedValue);
            }
        }

        public string BarcodeDelimiterValue
        {
            get
            {
                if (_labelConfiguration.BarcodeDelimiter.HasValue == false)
                {
                    return "---";
                }

                // Writes the delimiter's character code as an invariant decimal, for example ','
                // becomes "44".
                return ((int)_labelConfiguration.BarcodeDelimiter.Value).ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool IsBarcodeDelimiterUserDefined
        {
            get{ return _labelConfiguration.IsBarcodeDelimiterUserDefined;}
        }


        /// <summary>
        /// Returns true if the barcode field index is used by the template's barcode dimension.
        /// </summary>
        public bool HasBarcodeField(int index)
        {
            // A dimension count of 1, or any positive count other than 2, allows only index 0. A
            // count of 2 allows 0 up to MaxBarcodeFields - 1, so 0 to 3 when that is 4. A count of
            // 0 allows none.
            var onlyBarcode1 = HasBarcode && !HasBarcode2;
            var isBarcode2 = HasBarcode2;

            if (onlyBarcode1)
            {
                return index == 0;
            }

            return isBarcode2 && (index >= 0) && (index < _labelConfiguration.MaxBarcodeFields);
        }

        public string GetBarcodeFieldName(int index)
        {
            var fieldId = _labelConfiguration.GetBarcodeFieldId(index);
            return _fieldIdTranslator(fieldId);
        }



        public int LabelFieldCount   { get { return _labelConfiguration.TemplateTextFieldsCount; } }
        public int BarcodeFieldCount { get { return _labelConfiguration.MaxBarcodeFields; } }
        public int BarcodeDimensionCount { get { return _labelConfiguration.TemplateBarcodeDimensionCount; } }
    }
}
