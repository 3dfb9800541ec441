/*
 * Renders one printer command string for a label from a field adapter and its layout
 * configuration. The constructor caches the adapter's configuration and requires a template id.
 * RenderLabel picks a per-slot width table for the printer model and template, builds the BcData
 * barcode parameter and one Text parameter per text slot, then passes them with the embedded
 * template for that model to LabelConstructor. Text values are caption:value pairs, and date-time
 * fields lose certain spaces. Over-long text is cut to the slot width. For the GbSpectra200
 * models, backslashes and double quotes are escaped. Only GbSpectra200, GbSpectra200Eu and
 * CitizenCt8Ec are accepted.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.Spectra.Printing.StripPrinter.Label;
    using PRIRONOR.DaVinci.Database;

    public class BaseLabel<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        /// <summary>
        /// Maximum characters per text slot for each printer variant and font level. The tables
        /// below arrange these widths per template and slot for TruncateTextSlot.
        /// </summary>
        private const int GutenbergPrintWidthBigFont = 34;

        private const int GutenbergPrintWidthFontLevel3 = 27;

        private const int GutenbergPrintWidthFontLevel6 = 17;

        private const int GutenbergPrintWidthFontLevel9 = 14;

        private const int GutenbergSmallPrintWidthBigFont = 38;

        private const int GutenbergSmallPrintWidthFontLevel3 = 31;

        private const int GutenbergSmallPrintWidthFontLevel6 = 22;

        private const int GutenbergSmallPrintWidthFontLevel9 = 16;

        private const int CitizenPrintWidthBigFont = 34;

        private const int CitizenPrintWidthFontLevel3 = 27;

        private const int CitizenPrintWidthFontLevel6 = 17;

        private const int CitizenPrintWidthFontLevel9 = 14;

        private const int CitizenSuperPrintWidthBigFont = 38;

        private const int CitizenSuperPrintWidthFontLevel3 = 31;

        private const int CitizenSuperPrintWidthFontLevel6 = 22;

        private const int CitizenSuperPrintWidthFontLevel9 = 17;

        /// <summary>
        /// There is one row per label template, indexed by the template id's numeric value minus
        /// one, and one entry per text slot. An entry of 0 cuts that slot to an empty string.
        /// Example: template value 4 uses the fourth row, where slots 1 and 2 hold up to 31
        /// characters, slots 3 to 8 hold up to 16, and slots 9 and 10 print nothing.
        /// </summary>
        private static readonly int[][] GutenbergLabelTextLengths = new[]
            {
                new[] { GutenbergPrintWidthFontLevel3, GutenbergPrintWidthFontLevel3, GutenbergPrintWidthFontLevel3, GutenbergPrintWidthFontLevel3, GutenbergPrintWidthFontLevel3, 0, 0, 0, 0, 0 },
                new[] { GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel3, 0, 0, 0, 0, 0 },
                new[] { GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, 0, 0, 0, 0, 0 },
                new[] { GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, 0, 0 },
                new[] { GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6 },
                new[] { GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, 0, 0, 0, 0, 0 },
                new[] { GutenbergPrintWidthFontLevel3, GutenbergPrintWidthFontLevel3, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, GutenbergSmallPrintWidthFontLevel9, 0, 0 },
                new[] { GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, GutenbergSmallPrintWidthBigFont, 0, 0, 0, 0, 0, 0, 0 },
                new[] { GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, GutenbergPrintWidthBigFont, 0, 0, 0, 0, 0, 0, 0 },
                new[] { GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, GutenbergSmallPrintWidthFontLevel6, 0, 0, 0, 0 }
            };

        /// <summary>
        /// Uses the same row and slot layout as the Gutenberg table with the Citizen widths,
        /// because both tables are indexed by the same template value.
        /// </summary>
        private static readonly int[][] CitizenLabelTextLengths = new[]
            {
                new[] { CitizenPrintWidthFontLevel3, CitizenPrintWidthFontLevel3, CitizenPrintWidthFontLevel3, CitizenPrintWidthFontLevel3, CitizenPrintWidthFontLevel3, 0, 0, 0, 0, 0 },
                new[] { CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel3, 0, 0, 0, 0, 0 },
                new[] { CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, 0, 0, 0, 0, 0 },
                new[] { CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, 0, 0 },
                new[] { CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6 },
                new[] { CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, 0, 0, 0, 0, 0 },
                new[] { CitizenPrintWidthFontLevel3, CitizenPrintWidthFontLevel3, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, CitizenSuperPrintWidthFontLevel9, 0, 0 },
                new[] { CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, CitizenSuperPrintWidthBigFont, 0, 0, 0, 0, 0, 0, 0 },
                new[] { CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, CitizenPrintWidthBigFont, 0, 0, 0, 0, 0, 0, 0 },
                new[] { CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, CitizenSuperPrintWidthFontLevel6, 0, 0, 0, 0 }
            };

        private readonly ILabelDataAdapter<TLabelFieldId> _labelDataAdapter;

        /// <summary>
        /// Read once in the constructor; every later step uses this reference instead of asking the
        /// adapter again.
        /// </summary>
        private readonly ILabelConfiguration<TLabelFieldId> _labelConfiguration;

        internal BaseLabel(ILabelDataAdapter<TLabelFieldId> labelDataAdapter)
        {
            _labelDataAdapter = ParameterHelper.ThrowIfNull(labelDataAdapter, "labelDataAdapter");

            _labelConfiguration = _labelDataAdapter.LabelConfiguration;

            if (_labelConfiguration == null)
            {
                throw new ArgumentException("The LabelConfiguration on the ILabelDataAdapter is not allowed to be null.", "labelDataAdapter");
            }

            // TemplateId is nullable. Rejecting null here lets RenderLabel, GetLabelTemplate and
            // GetBarcodeValue cast it or read its Value without checks.
            if (_labelConfiguration.TemplateId == null)
            {
                throw new ArgumentException("The TemplateId on the configuration is not allowed to be null.", "labelDataAdapter");
            }
        }

        public string RenderLabel(PrinterModel printerModel, int labelNumber, int numberOfCopies)
        {
            int[] labelTextLengths;

            switch (printerModel)
            {
                case PrinterModel.GbSpectra200:
                case PrinterModel.GbSpectra200Eu:
                    // The row index is the template value minus one, so any template value outside
                    // 1 to 10 throws IndexOutOfRangeException here.
                    labelTextLengths = GutenbergLabelTextLengths[(int)_labelConfiguration.TemplateId - 1];
                    break;
                case PrinterModel.CitizenCt8Ec:
                    labelTextLengths = CitizenLabelTextLengths[(int)_labelConfiguration.TemplateId - 1];
                    break;
                default:
                    throw new ArgumentOutOfRangeException("printerModel", "Labels for this printer model are not supported.");
            }

            // Label position and copy count, passed to the adapter through printVariables; for
            // example, label 2 of 3 gives "2/3".
            string labelNumbering = StringExtensions.FormatInvariant("{0}/{1}", labelNumber, numberOfCopies);
            LabelPrintVariables printVariables = new LabelPrintVariables(labelNumbering);

            string labelTemplate = GetLabelTemplate(printerModel);
            var paramSet = new LabelParameterSet();

            // The BcData parameter is added on every render, even when GetBarcodeValue returns an
            // empty string.
            paramSet.AddParameter("BcData", GetBarcodeValue(printerModel, printVariables));

            for (int i = 0; i < _labelConfiguration.MaxTextFields; i++)
            {
                // Template placeholders are numbered from 1, so slot 0 fills Text1.
                string paramName = StringHelper.Format("Text{0}", i + 1);
                TLabelFieldId textFieldId = _labelConfiguration.GetTextFieldId(i);
                string paramValue = GetTextValue(textFieldId, printVariables);

                // We need to add '\' at the beginning to get the proper printing
                // related to backslash and quotes.
                string unescapeVal = TruncateTextSlot(labelTextLengths, i, ReplaceSpacesInDateTime(textFieldId, paramValue));
                // Escaping runs after truncation, so the cut counts only the characters as shown
                // and never splits an added backslash. As a result, escaped text can be longer
                // than the slot width.
                if (printerModel == PrinterModel.GbSpectra200 ||
                    printerModel == PrinterModel.GbSpectra200Eu)
                {
                    // Backslashes are doubled before quotes are escaped. In the reverse order, the
                    // backslash added in front of each quote would be doubled as well.
                    unescapeVal = EscapeBackslash(unescapeVal);
                    unescapeVal = EscapeDoubleQuotes(unescapeVal);
                }

                paramSet.AddParameter(paramName, unescapeVal);
            }

            return LabelConstructor.ConstructLabel(labelTemplate, paramSet);
        }

        /// <summary>
        /// Loads the template stored as a resource whose name is built from the template value and
        /// a printer prefix; for example, template value 3 on CitizenCt8Ec loads DaVinciLabel3CT.
        /// </summary>
        private string GetLabelTemplate(PrinterModel printerModel)
        {
            string prefix;
            switch (printerModel)
            {
                case PrinterModel.GbSpectra200:
                case PrinterModel.GbSpectra200Eu:
                    prefix = "GB";
                    break;
                case PrinterModel.CitizenCt8Ec:
                    prefix = "CT";
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("The printer model {0} is not supported for label printing.", printerModel));
            }

            string resourceName = StringHelper.Format(
                "DaVinciLabel{0}{1}",
                (int)_labelConfiguration.TemplateId.Value,
                prefix);

            byte[] labelRawContent = (byte[])LabelTemplates.ResourceManager.GetObject(resourceName);

            // ASCII decoding maps every byte above 0x7F to '?', so only 7-bit template content
            // survives.
            return Encoding.ASCII.GetString(labelRawContent, 0, labelRawContent.Length);
        }

        /// <summary>
        /// Cuts text to the width for this slot. A width of 0 turns any text into an empty string.
        /// Example: a 40-character caption:value string in a 27-wide slot keeps its first 27
        /// characters.
        /// </summary>
        private static string TruncateTextSlot(int[] labelTextLengths, int textSlotId, string text)
        {
            int maxSlotLengthInCharacters = labelTextLengths[textSlotId];

            if (text.Length > maxSlotLengthInCharacters)
            {
                return text.Substring(0, maxSlotLengthInCharacters);
            }

            return text;
        }

        /// <summary>
        /// Builds the barcode content for the template's group: several fields joined together, an
        /// empty barcode, or one upper-cased field. Each group ends with its own maximum length.
        /// </summary>
        private string GetBarcodeValue(PrinterModel printerModel, LabelPrintVariables printVariables)
        {
            var barcodeValue = string.Empty;
            int maxAllowed;

            switch (_labelConfiguration.TemplateId)
            {
                case LabelTemplateId.Type1:
                case LabelTemplateId.Type2:
                case LabelTemplateId.Type4:
                case LabelTemplateId.Type7:
                    char? barcodeDelimiter;

                    //we need this in case of the citizen printer and the easy graphic for the label
                    //otherwise we won't have spaces in barcodes part.
                    if (printerModel == PrinterModel.CitizenCt8Ec
                        && _labelConfiguration.BarcodeDelimiter == '\r')
                    {
                        barcodeDelimiter = ' ';
                    }
                    else
                    {
                        barcodeDelimiter = _labelConfiguration.BarcodeDelimiter;
                    }

                    // Fields are joined with the delimiter between them but not after the last
                    // one, and appending a null delimiter adds nothing. Example: fields A, B and C
                    // with ';' give "A;B;C".
                    for (int i = 0; i < _labelConfiguration.MaxBarcodeFields; i++)
                    {
                        TLabelFieldId fieldId = _labelConfiguration.GetBarcodeFieldId(i);

                        string fieldValue = LocalizationHelper.Translate(_labelDataAdapter.GetFieldValue(fieldId, printVariables));

                        barcodeValue += ReplaceSpacesInDateTime(fieldId, fieldValue);

                        if (i < _labelConfiguration.MaxBarcodeFields - 1)
                        {
                            barcodeValue += barcodeDelimiter;
                        }
                    }

                    if (printerModel == PrinterModel.GbSpectra200 ||
                        printerModel == PrinterModel.GbSpectra200Eu)
                    {
                        barcodeValue = EscapeBackslash(barcodeValue);
                        barcodeValue = EscapeDoubleQuotes(barcodeValue);
                    }

                    // Any character other than form feed, carriage return, tab or the range from
                    // space to 0x7F becomes '.'. Example: "Ä1" becomes ".1". Because escaping ran
                    // first, the added backslashes are kept.
                    barcodeValue = Regex.Replace(barcodeValue, "[^\\f\\r\\t\\u0020-\\u007F]", ".");
                    maxAllowed = 214; // This value is in compliance with the barcode type A ID22
                    break;

                case LabelTemplateId.Type3:
                case LabelTemplateId.Type6:
                case LabelTemplateId.Type5:
                    maxAllowed = 0; //we need to append a empty barcode in this case, due to the printer operating instructions
                    break;

                case LabelTemplateId.Type8:
                case LabelTemplateId.Type9:
                case LabelTemplateId.Type10:
                    // Only the first barcode field is used. Its value is upper-cased, and every
                    // character other than a digit, A to Z, space or one of - . $ / + % becomes
                    // '.'. Example: "lot_7a" becomes "LOT.7A".
                    TLabelFieldId firstFieldId = _labelConfiguration.GetBarcodeFieldId(0);

                    string value = LocalizationHelper.Translate(_labelDataAdapter.GetFieldValue(firstFieldId, printVariables));

                    value = ReplaceSpacesInDateTime(firstFieldId, value);

                    barcodeValue = Regex.Replace(DaVinciStringHelper.ToUpper(value), "[^-0-9A-Z.$/+% ]", ".");

                    maxAllowed = 20;
                    break;

                default:
                    throw new NotSupportedException("Unsupported LabelTemplateId found.");
            }

            // Example: a 30-character value under the limit of 20 keeps its first 20 characters.
            // Under the limit of 0, the empty value passes unchanged.
            if (barcodeValue.Length > maxAllowed)
            {
                return barcodeValue.Substring(0, maxAllowed);
            }

            return barcodeValue;
        }

        private static string ReplaceSpacesInDateTime(TLabelFieldId fieldId, string paramValue)
        {
            // Only enum members marked with DateTimeLabelFieldAttribute are changed, and the
            // change applies to text slots as well as barcodes. Example: "10:15 PM" becomes
            // "10:15PM" and "A - B" becomes "A-B".
            bool isDateTimeField = EnumHelper.GetEnumFieldAttributes<TLabelFieldId, DateTimeLabelFieldAttribute>(
                fieldId)
                .Any();

            // label printer does not allow a space in a barcode, so the spaces around the dash
            // and the padding before AM / PM are removed
            if (isDateTimeField)
            {
                paramValue = paramValue.Replace(" - ", "-");
                paramValue = paramValue.Replace(" AM", "AM");
                paramValue = paramValue.Replace(" PM", "PM");
            }

            return paramValue;
        }

        /// <summary>
        /// Example: a\b becomes a\\b. Null and empty strings are returned as they are.
        /// </summary>
        private static string EscapeBackslash(string paramValue)
        {
            if (!String.IsNullOrEmpty(paramValue))
            {
                return paramValue.Replace(@"\", @"\\");
            }

            return paramValue;
        }

        /// <summary>
        /// Example: say "hi" becomes say \"hi\". Null and empty strings are returned as they are.
        /// </summary>
        private static string EscapeDoubleQuotes(string paramValue)
        {
            if (!String.IsNullOrEmpty(paramValue))
            {
                return paramValue.Replace(@"""", "\\\"");
            }

            return paramValue;
        }

        /// <summary>
        /// Fields marked with EmptyLabelFieldAttribute print nothing, not even the caption or
        /// colon. Other fields print caption and value joined by a colon with no space, such as
        /// "Purity:99.5", and the whole string is later cut to the slot width.
        /// </summary>
        private string GetTextValue(TLabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            bool isEmptyField = EnumHelper.GetEnumFieldAttributes<TLabelFieldId, EmptyLabelFieldAttribute>(
                textFieldId)
                .Any();

            if (isEmptyField)
            {
                return string.Empty;
            }

            string fieldLabel = LocalizationHelper.Translate(_labelDataAdapter.GetFieldLabel(textFieldId));
            string fieldValue = LocalizationHelper.Translate(_labelDataAdapter.GetFieldValue(textFieldId, printVariables));

            return StringHelper.Format("{0}:{1}", fieldLabel, fieldValue);
        }
    }
}
