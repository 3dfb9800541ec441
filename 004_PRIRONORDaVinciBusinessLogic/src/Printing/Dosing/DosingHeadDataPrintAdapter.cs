/*
 * Turns dosing head tag data into printable strings for reports and labels. An instance is built
 * from either powder or liquid substance data, plus production data, and stores only the substance
 * kind it was given. A private property picks whichever is present, so the shared fields read the
 * same way for both kinds. Every public string falls back to "---" when its source is missing or
 * empty, or, for dates, equal to DateTime.MinValue. Measured quantities get a translated unit
 * appended. IsLiquidHead records which constructor was used, and Density depends on it.
 */
using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    public class DosingHeadDataPrintAdapter
    {
        /// <summary>
        /// Used only to translate the unit suffixes of molar mass, purity and density.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// Exactly one of the two substance fields is set, depending on the constructor; the other
        /// stays null.
        /// </summary>
        private readonly LiquidDosingHeadSubstanceData _liquidDosingHeadSubstanceData;
        private readonly PowderDosingHeadSubstanceData _powderDosingHeadSubstanceData;
        private readonly DosingHeadProductionData _dosingHeadProductionData;
            
        public DosingHeadDataPrintAdapter(ILocalization localization,
            PowderDosingHeadSubstanceData powderDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            // All three arguments are checked here, so a null value fails at construction rather
            // than later, when a property is read.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _powderDosingHeadSubstanceData = ParameterHelper.ThrowIfNull(powderDosingHeadSubstanceData, "powderDosingHeadSubstanceData");
            _dosingHeadProductionData = ParameterHelper.ThrowIfNull(dosingHeadProductionData, "dosingHeadProductionData");
        }

        public DosingHeadDataPrintAdapter(ILocalization localization,
            LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            // Same checks as the powder constructor, but this one fills the liquid field and
            // leaves the powder field null.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _liquidDosingHeadSubstanceData = ParameterHelper.ThrowIfNull(liquidDosingHeadSubstanceData, "liquidDosingHeadSubstanceData");
            _dosingHeadProductionData = ParameterHelper.ThrowIfNull(dosingHeadProductionData, "dosingHeadProductionData");
        }

        private DosingHeadSubstanceData DosingHeadSubstanceData
        {
            // Prefers the powder data and otherwise falls back to the liquid data, viewed through
            // the shared base type. Because both constructors reject null substance data, one of
            // the two is always set.
            get { return _powderDosingHeadSubstanceData ?? (DosingHeadSubstanceData) _liquidDosingHeadSubstanceData;}
        }

        public bool IsLiquidHead
        {
            get
            {
                // True only when the liquid constructor was used, since that is the only path that
                // sets this field.
                return _liquidDosingHeadSubstanceData != null;
            }
        }

        public string HeadType
        {
            // Only a null HeadTypeName gives "---"; an empty name is printed as it is, unlike the
            // substance fields, which also treat empty as missing.
            get { return _dosingHeadProductionData == null || _dosingHeadProductionData.HeadTypeName == null
                            ? "---"
                            : _dosingHeadProductionData.HeadTypeName; }
        }

        public string HeadId
        {
            get { return _dosingHeadProductionData == null || _dosingHeadProductionData.HeadId == null
                            ? "---"
                            : _dosingHeadProductionData.HeadId; }
        }

        public string Substance
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.SubstanceName)
                            ? "---"
                            : DosingHeadSubstanceData.SubstanceName; }
        }

        public string LotId
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.LotId)
                            ? "---"
                            : DosingHeadSubstanceData.LotId; }
        }

        public string FillingDate
        {
            // DateTime.MinValue marks an unset date, so a default-valued filling date prints "---"
            // instead of a formatted date.
            get { return (DosingHeadSubstanceData == null) || DosingHeadSubstanceData.HeadFillingDate == DateTime.MinValue
                            ? "---"
                            : DosingHeadSubstanceData.HeadFillingDate.ToDateString(); }
        }

        public string ExpiryDate
        {
            get { return (DosingHeadSubstanceData == null) || DosingHeadSubstanceData.ExpiryDate == DateTime.MinValue
                            ? "---"
                            : DosingHeadSubstanceData.ExpiryDate.ToDateString(); }
        }

        public string InfoId1Name
        {
            // The name passes through a single "{0}" format and prints as given. A null or empty
            // name becomes "---", which the report then uses as the line label.
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id1Name)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id1Name); }
        }

        public string InfoId2Name
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id2Name)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id2Name); }
        }

        public string InfoId3Name
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id3Name)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id3Name); }
        }

        public string InfoId1Value
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id1Value)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id1Value); }
        }

        public string InfoId2Value
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id2Value)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id2Value); }
        }

        public string InfoId3Value
        {
            get { return (DosingHeadSubstanceData == null) || string.IsNullOrEmpty(DosingHeadSubstanceData.Id3Value)
                            ? "---"
                            : StringHelper.Format("{0}", DosingHeadSubstanceData.Id3Value); }
        }

        public string MolMass
        {
            // MolarMass is nullable. A set value is followed by a space and the translated
            // {DosingHeadUnitGramPerMol} text, so 58.44 prints as "58.44" plus that unit.
            get { return (DosingHeadSubstanceData == null || DosingHeadSubstanceData.MolarMass == null)
                            ? "---"
                            : StringHelper.Format("{0} {1}", DosingHeadSubstanceData.MolarMass.Value, _localization.Translate("{DosingHeadUnitGramPerMol}")); }
        }

        public string Purity
        {
            // Same pattern as MolMass but with the percent unit key; a purity of 99.5 prints as
            // "99.5", a space and the translated unit.
            get { return (DosingHeadSubstanceData == null || DosingHeadSubstanceData.Purity == null)
                            ? "---"
                            : StringHelper.Format("{0} {1}", DosingHeadSubstanceData.Purity.Value, _localization.Translate("{DosingHeadUnitPercent}")); }
        }

        public string Density
        {
            // The IsLiquidHead check comes first and short-circuits, so the liquid field, which is
            // null for powder heads, is never dereferenced for them. Powder heads therefore always
            // get "---".
            get { return (IsLiquidHead == false || _liquidDosingHeadSubstanceData.Density == null)
                            ? "---"
                            : StringHelper.Format("{0} {1}", _liquidDosingHeadSubstanceData.Density.Value, _localization.Translate("{DosingHeadUnitGramPerMilliliter}")); }
        }
    }
}
