using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
    /// <summary>
    /// Responsible for retrieving strings for a dosing configuration to be printed.
    /// </summary>
    public class DosingPositionConfigurationReportDataAdapter
    {
        private readonly IDosingPositionConfigurationProvider _dosingPositionConfigurationProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingPositionConfigurationReportDataAdapter"/> class.
        /// </summary>
        /// <param name="dosingPositionConfigurationProvider">The dosing position configuration provider.</param>
        public DosingPositionConfigurationReportDataAdapter(IDosingPositionConfigurationProvider dosingPositionConfigurationProvider)
        {
            // Rejects a null provider at construction, so every property below may dereference it
            // without a check.
            _dosingPositionConfigurationProvider = ParameterHelper.ThrowIfNull(dosingPositionConfigurationProvider, "dosingPositionConfigurationProvider");
        }

        /// <summary>
        /// Determines whether DosingPositionConfiguration is enabled.
        /// </summary>
        /// <value><see langword="true"/> if configurable; otherwise, <see langword="false"/>.</value>
        public bool IsDosingPositionConfigurable
        {
            get { return _dosingPositionConfigurationProvider.IsDosingPositionConfigurable; }
        }

        /// <summary>
        /// Gets a value indicating whether the vial-detect is currently enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is vial detect enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsVialDetectEnabled
        {
            // Each property reads DosingPositionConfiguration from the provider again on every
            // access, so values read one after another may come from different configurations if
            // the provider's changes.
            get { return _dosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectEnabled; }
        }

        /// <summary>
        /// Gets a value indicating whether the vial detection fine adjustment is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is vial detect fine adjustment enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsVialDetectFineAdjustmentEnabled
        {
            // Reports false whenever vial detection itself is off, so a stored fine-adjustment
            // flag left on from earlier has no effect here. Keep the && order: the provider's own
            // flag is read only after vial detection is confirmed.
            get { return IsVialDetectEnabled && _dosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled; }
        }

        /// <summary>
        /// Gets a value indicating whether the vial-detect is currently enabled as a string.
        /// </summary>
        /// <value>
        /// <c>"Active"</c> if [is vial detect enabled] is <c>true</c>; otherwise <c>"Inactive"</c>
        /// </value>
        public string IsVialDetectEnabledValue
        {
            // Uses the Active/Inactive wording, while the other flags use Yes/No.
            get { return ValueTranslator.TranslateActiveInactive(_dosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether the vial detection fine adjustment is enabled as a string.
        /// </summary>
        /// <value>
        /// <c>"Yes"</c> if [is vial detect fine adjustment enabled] is <c>true</c>; otherwise <c>"No"</c>
        /// </value>
        public string IsVialDetectFineAdjustmentEnabledValue
        {
            // Unlike IsVialDetectFineAdjustmentEnabled, this reads the stored flag directly and is
            // not gated by vial detection, so the report can print "Yes" while vial detection is
            // inactive.
            get { return ValueTranslator.TranslateYesNo(_dosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether the safe position is enabled as a string.
        /// </summary>
        /// <value>
        /// <c>"Yes"</c> if the safe position is enabled; otherwise <c>"No"</c>
        /// </value>
        public string IsSafePositionEnabled
        {
            get { return ValueTranslator.TranslateYesNo(_dosingPositionConfigurationProvider.DosingPositionConfiguration.IsSafePositionEnabled); }
        }

        /// <summary>
        /// Gets the dosing position or "<c>---</c>" if not available.
        /// </summary>
        public string DosingPosition
        {
            // The placeholder applies only when NumberHelper.ToString returns null; any non-null
            // result, including an empty string, is printed as it is.
            get { return NumberHelper.ToString(_dosingPositionConfigurationProvider.DosingPositionConfiguration.DosingPosition) ?? "---"; }
        }

        /// <summary>
        /// Gets the offset of the vial with reference to the preset sample position or "<c>---</c>" if not available.
        /// </summary>
        public string VialDetectPositionOffset
        {
            // Same rule as DosingPosition: a null from NumberHelper.ToString becomes "---", so a
            // missing offset and a missing position look alike on the report.
            get { return NumberHelper.ToString(_dosingPositionConfigurationProvider.DosingPositionConfiguration.VialDetectPositionOffset) ?? "---"; }
        }
    }
}
