/*
 * Exposes one alibi memory record as formatted strings and flags for a printed report, reading
 * every value from the record held since construction. Weights go through the shared weight
 * formatting with the record's unit. The "WithoutUnitAndLftNotApprovedBrackets" variants take
 * those formatted strings and strip the square brackets and the unit text. Status and checksum
 * values become translated text, while IsTared and IsChecksumOk give raw booleans for conditional
 * report parts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory
{
    public class AlibiMemoryReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// The record is assigned once, so every property reflects the same alibi entry.
        /// </summary>
        readonly AlibiRecord _data;

        public AlibiMemoryReportDataAdapter(AlibiRecord data)
        {
            _data = data;
        }

        public string Id
        {
            // Zero-pads the id to at least six digits using invariant digits, so 42 prints as
            // "000042"; ids with more digits print in full.
            get { return _data.Id.ToString("000000", CultureInfo.InvariantCulture); }
        }
        
        public string GenerationTimestamp
        {
            get { return _data.GenerationTimestamp.ToDateTimeString(true); }
        }

        public string NetWeightValue
        {
            get
            { 
                var value = FormatMeasuredWeight(_data.NetWeightValue, _data.WeightUnit);
                return value;
            }
        }

        public string NetWeightValueWithoutUnitAndLftNotApprovedBrackets
        {
            // Built from the already formatted net weight, so it keeps the same number formatting
            // and only drops the brackets and the unit afterwards.
            get { return RemoveBracketsAndUnit(NetWeightValue); }
        }

        public string Unit
        {
            get { return WeightUnitStringMapper.GetStringValue(_data.WeightUnit); }
        }

        public string TareWeightValue
        {
            // Uses WeightHelper directly with ValueNotDefined as its extra argument, unlike the
            // net weight, which goes through the inherited formatting method.
            get { return WeightHelper.FormatMeasuredWeight(_data.TareWeightValue, _data.WeightUnit, ValueNotDefined); }
        }

        public string TareWeightValueWithoutUnitAndLftNotApprovedBrackets
        {
            get { return RemoveBracketsAndUnit(TareWeightValue); }
        }

        public string TareStatus
        {
            get { return ValueTranslator.Translate(_data.TareStatus); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public bool IsTared
        {
            // Any tare status other than TareNo counts as tared.
            get { return _data.TareStatus != Devices.MtRpc.Weighing.TareStatus.TareNo; }
        }

        public bool IsChecksumOk
        {
            get { return _data.ChecksumOk; }
        }

        public string ChecksumOk
        {
            get { return _data.ChecksumOk ? LocalizationHelper.Translate("{AlibiMemoryDataVerificationValid}") : LocalizationHelper.Translate("{AlibiMemoryDataVerificationInvalid}"); }
        }

        public static string ReportTitle
        {
            get { return LocalizationHelper.Translate("{StripPrintoutAlibiMemoryResultHeader}"); }
        }

        private string RemoveBracketsAndUnit(string value)
        {
            // Null or empty input is returned unchanged. Otherwise every "[" and "]" and every
            // occurrence of the unit text are removed and the rest is trimmed, so "[12.345 g]"
            // with unit "g" gives "12.345".
            return string.IsNullOrEmpty(value) ? value : value.Replace("[", string.Empty).Replace("]", string.Empty).Replace(Unit, string.Empty).Trim();
        }
    }
}
