/*
 * Turns the settings of an ISolutionMethod into the strings and flags that the method-settings
 * report prints. Each property reads the method again on every access and translates enums through
 * Translate, TranslateEnum or TranslateYesNo. The boolean members are the conditions that the
 * report body passes to its nested groups.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report
{
    public class SolutionMethodSettingsReportDataAdapter
    {
        private readonly ISolutionMethod _method;
        private readonly ILocalization _localization;

        public SolutionMethodSettingsReportDataAdapter(ISolutionMethod method, ILocalization localization)
        {
            _method = method;
            _localization = localization.ThrowIfNull("localization");

            // Built once over the same method; the report reads vial-detect and safe-position
            // values through this sub-adapter rather than through this class.
            DosingPositionConfigurationReportDataAdapter = new DosingPositionConfigurationReportDataAdapter(method);
        }

        public DosingPositionConfigurationReportDataAdapter DosingPositionConfigurationReportDataAdapter { get; private set; }

        public string ResultId1RfidTagField { get { return _method.RfidTagFieldConfiguration.ResultId1RfidTagField.Translate(); } }
        public string ResultId2RfidTagField { get { return _method.RfidTagFieldConfiguration.ResultId2RfidTagField.Translate(); } }
        public string ResultId3RfidTagField { get { return _method.RfidTagFieldConfiguration.ResultId3RfidTagField.Translate(); } }

        public bool IsNumberOfSamplesDefinable { get { return _method.IsNumberOfSamplesDefinable; } }
        public string NumberOfSamples { get { return NumberHelper.ToString(_method.NumberOfSamples); } }

        public string SolutionType { get { return _method.SolutionType.Translate(); } }

        /// <summary>
        /// Plain equality against the method's current type; the report calls it with Solution and
        /// DilutedStockSolution to pick the unit lines.
        /// </summary>
        public bool IsSolutionType(SolutionType expectedSolutionType) { return _method.SolutionType == expectedSolutionType; }

        /// <summary>
        /// True whenever any volumetric unit other than None is set.
        /// </summary>
        public bool IsTargetConcentrationUnitTypeDefinable { get { return _method.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None; } }
        public string TargetConcentrationUnitType { get { return _method.TargetConcentrationUnitType.TranslateEnum(); } }
        /// <summary>
        /// Stricter than the check above because it also needs a Gravimetric target type; for
        /// example, a set volumetric unit with a non-gravimetric target gives false.
        /// </summary>
        public bool IsUseDensityFromDosingHeadDefinable { get { return _method.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None && _method.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric; } }
        public string UseDensityFromDosingHead { get { return _method.UseDensityFromDosingHead.TranslateYesNo(); } }

        public string SolutionConcentrationUnit { get { return _method.ConcentrationUnit.Translate(); } }
        /// <summary>
        /// A null or empty unit prints as "---" instead of a blank field.
        /// </summary>
        public string DilutedStockSolutionConcentrationUnit { get { return string.IsNullOrEmpty(_method.StockSolutionConcentrationUnit) ? "---" : _method.StockSolutionConcentrationUnit; } }
        /// <summary>
        /// Passes the same "---" placeholder as the unit line above, together with the raw unit
        /// string.
        /// </summary>
        public string StockSolutionConcentration { get { return _method.StockSolutionConcentration.Format("---", _method.StockSolutionConcentrationUnit); } }
        public string VolumetricConcentrationUnit { get { return _method.VolumetricConcentrationUnit.Translate(); } }
        public string CheckSpillover { get { return _method.CheckSpillover.TranslateYesNo(); } }
        public string SoluteWeightSource { get { return _method.SoluteWeightSource.Translate(); } }
        public string ProductionDateMode { get { return _method.ProductionDateMode.Translate(); } }
        public string ExpiryDateMode { get { return _method.ExpiryDateMode.Translate(); } }
        /// <summary>
        /// Only ExpiryMode.Days gives true; the report uses it as the condition for the ExpiryDays
        /// line.
        /// </summary>
        public bool IsExpiryDateModeDays { get { return _method.ExpiryDateMode == ExpiryMode.Days; } }
        /// <summary>
        /// Joins the number and the translated unit with one space; for example, ExpiryDays 30
        /// gives "30 " followed by the translation of the {GlobalTimeDays} key.
        /// </summary>
        public string ExpiryDays { get { return StringHelper.Format("{0} {1}", _method.ExpiryDays, _localization.Translate("{GlobalTimeDays}")); } }
        
    }
}
