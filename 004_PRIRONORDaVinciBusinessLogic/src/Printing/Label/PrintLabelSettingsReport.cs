/*
 * Builds the report tree that prints a label configuration's settings: a header, an optional
 * automatic-print line, the print count, the template name, then sections for label text fields
 * and barcode settings. All values come from a PrintLabelSettingsReportDataAdapter, which says
 * which fields exist and supplies their translated names. The three private helpers each return
 * either a ReportLine or a Report constructed with false, so every array slot in the tree is
 * filled even when a line is left out. The nested Report sections are constructed with the
 * adapter's flags (HasLabelFields, HasBarcode, HasBarcode2, IsBarcodeDelimiterUserDefined).
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    /// <summary>
    /// A report adapter is used to bridge between the internal printjob settings layout and the print report engine.
    /// </summary>
    public static class PrintLabelSettingsReport<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        /// <summary>
        /// Generate the Strip printjob detail settings for a PrintLabel
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static IReportPart GetReportBody(PrintLabelSettingsReportDataAdapter<TLabelFieldId> dataAdapter, string headerLabel,
            bool includeAutomaticLabel)
        {
            // Both arguments are checked before any part is built, and an empty header text is
            // rejected as well as null.
            ParameterHelper.ThrowIfNull(dataAdapter,  "dataAdapter");
            ParameterHelper.ThrowIfNullOrEmpty(headerLabel, "headerLabel");

            // The tree has fixed slots: ten label field lines (indices 0 to 9) and six barcode
            // field lines (indices 0 to 5). For a template with three text fields, Field1 to
            // Field3 get lines and the other seven slots get the false placeholder; text fields
            // beyond the tenth have no slot. The barcode delimiter lines sit inside the
            // HasBarcode2 section, so they appear only for a two-dimension barcode, and the
            // user-defined delimiter value is nested one level deeper. The brace-wrapped strings
            // are keys in the same form that LocalizationHelper.Translate receives elsewhere.
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header2, headerLabel),

                    GetAutomaticLabelLineIfIncluded(dataAdapter, includeAutomaticLabel),
                    new ReportLine(Outline.Body2, "{StripPrintoutPrintLabelSettingsLabelPrintCount}", dataAdapter.LabelPrintCount),
                    new ReportLine(Outline.Body2, "{StripPrintoutPrintLabelSettingsLabelTemplate}"),
                    new ReportLine(Outline.Body4, dataAdapter.LabelTemplateName),

                    new Report(dataAdapter.HasLabelFields)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body2, "{StripPrintoutPrintLabelSettingsLabelFields}"),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField1}",   0),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField2}",   1),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField3}",   2),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField4}",   3),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField5}",   4),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField6}",   5),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField7}",   6),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField8}",   7),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField9}",   8),
                            GetLabelFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsLabelField10}",  9)
                        }
                    },

                    new Report(dataAdapter.HasBarcode)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body2, "{StripPrintoutPrintLabelSettingsBarcode}"),
                            new Report(dataAdapter.HasBarcode2)
                            {
                                ReportParts = new IReportPart[]
                                {
                                    new ReportLine(Outline.Body4, "{StripPrintoutPrintLabelSettingsBarcodeDelimiter}", dataAdapter.BarcodeDelimiterName),
                                    new Report(dataAdapter.IsBarcodeDelimiterUserDefined)
                                    {
                                        ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body4, "{StripPrintoutPrintLabelSettingsBarcodeDelimiterUserDefined}", dataAdapter.BarcodeDelimiterValue)
                                        }
                                    }
                                }
                            },
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField1}",   0),
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField2}",   1),
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField3}",   2),
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField4}",   3),
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField5}",   4),
                            GetBarcodeFieldLineIfAvailable(dataAdapter, "{StripPrintoutPrintLabelSettingsBarcodeField6}",   5)
                        }
                    },
                }
            };
        }

        /// <summary>
        /// Returns the automatic-print line with the adapter's yes/no text, or a Report constructed
        /// with false when the caller excludes it.
        /// </summary>
        private static IReportPart GetAutomaticLabelLineIfIncluded(PrintLabelSettingsReportDataAdapter<TLabelFieldId> adapter, bool includeAutomaticLabel)
        {
            return includeAutomaticLabel
                ? new ReportLine(Outline.Body2, "{StripPrintoutPrintLabelSettingsAutomaticPrint}", adapter.AutomaticLabel)
                : new Report(false);
        }

        /// <summary>
        /// Yields a Body4 line for a text field index the template has, otherwise the false
        /// placeholder. GetLabelFieldName is called only after HasLabelField has accepted the
        /// index.
        /// </summary>
        private static IReportPart GetLabelFieldLineIfAvailable(PrintLabelSettingsReportDataAdapter<TLabelFieldId> adapter, string label, int index)
        {
            return (adapter.HasLabelField(index))
                ? new ReportLine(Outline.Body4, label, adapter.GetLabelFieldName(index))
                : new Report(false);
        }

        /// <summary>
        /// Same pattern for barcode fields. With a single barcode dimension only index 0 passes
        /// HasBarcodeField, so at most one of the six lines shows; with two dimensions the limit
        /// comes from MaxBarcodeFields.
        /// </summary>
        private static IReportPart GetBarcodeFieldLineIfAvailable(PrintLabelSettingsReportDataAdapter<TLabelFieldId> adapter, string label, int index)
        {
            return (adapter.HasBarcodeField(index))
                ? new ReportLine(Outline.Body4, label, adapter.GetBarcodeFieldName(index))
                : new Report(false);
        }
    }
}
