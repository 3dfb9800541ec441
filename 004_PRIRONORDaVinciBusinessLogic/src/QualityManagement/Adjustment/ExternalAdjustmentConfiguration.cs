/*
 * Configures external adjustment by building on the base adjustment configuration. On construction
 * it either restores the saved external protocol configuration and title from the adjustment
 * settings or falls back to defaults, and StoreSettings writes the same two properties back. The
 * allowed flag and the adjustment method are read from the loadcell settings on every access, so
 * they follow those settings rather than being cached. The protocol gains an AdjustmentWeight
 * section whose available and default-active parts are defined here. CreateAdjustment resolves the
 * services an ExternalAdjustment needs from the default service locator.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// Provides configuration capabilities for external standard adjustment.
    /// </summary>
    public class ExternalAdjustmentConfiguration : BaseAdjustmentConfiguration, IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>
    {
        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalAdjustmentConfiguration"/> class.
        /// </summary>
        /// <param name="adjustmentSettings">Adjusment settings with self configuration.</param>
        public ExternalAdjustmentConfiguration(IAdjustmentSettings adjustmentSettings)
            : base(adjustmentSettings)
        {
            // Only the stored configuration decides the branch: null means nothing was saved yet,
            // so defaults are set up. Otherwise the saved configuration and the saved title are
            // both applied, whatever the title holds.
            if (adjustmentSettings.ExternalAdjustmentProtocolConfiguration == null)
            {
                InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
            }
            else
            {
                SetProtocolConfigurationWithoutChecks(adjustmentSettings.ExternalAdjustmentProtocolConfiguration);
                SetProtocolTitleWithoutChecks(adjustmentSettings.ExternalAdjustmentProtocolTitle);
            }
        }

        #endregion

        #region Public and overriden methods

        /// <summary>
        /// Gets a value indicating whether external adjustment configuration is allowed.
        /// </summary>
        public override bool IsAllowed
        {
            // Resolved on each access, so a change to the loadcell settings shows up here without
            // rebuilding this configuration.
            get { return ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsExternalAdjustmentAllowed; }
        }

        /// <summary>
        /// Gets the <see cref="AdjustmentMethod"/> used for external adjustment.
        /// </summary>
        public override AdjustmentMethod Method
        {
            get { return ServiceLocator.Default.GetInstance<ILoadcellSettings>().ExternalAdjustmentMethod; }
        }

        /// <inheritdoc />
        public override AdjustmentType AdjustmentType
        {
            get { return AdjustmentType.External; }
        }

        /// <summary>
        /// Stores configuration values into settings.
        /// </summary>
        /// <param name="settings">Settings to store configuration values into.</param>
        protected override void StoreSettings(IAdjustmentSettings settings)
        {
            // The base values are stored first. The two external-specific values written next are
            // the same settings properties the constructor reads, so they are what a later
            // construction restores.
            base.StoreSettings(settings);
            settings.ExternalAdjustmentProtocolTitle = ProtocolTitle;
            settings.ExternalAdjustmentProtocolConfiguration = ProtocolConfiguration;
        }

        /// <summary>
        /// Updates loadcell with self configuration.
        /// </summary>
        internal override void UpdateLoadcell()
        {
            // The base update runs before the flag is written below, so the false value set here
            // is the final one for this call.
            base.UpdateLoadcell();
            
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // EXACTA-2568:
            // Always disable fact, because SUT & spend drift are not allowed - accept dates and tolerances are described as AP
            loadcellSettings.IsFactEnabled = false;
        }

        /// <summary>
        /// Creates instance of external adjustment based on this configuration.
        /// </summary>
        /// <returns>Created instance of external adjustment.</returns>
        public override BaseAdjustment CreateAdjustment()
        {
            // Each call returns a new adjustment that receives this configuration and freshly
            // resolved application, loadcell, loadcell settings and door service instances.
            return new ExternalAdjustment(this, ServiceLocator.Default.GetInstance<IDaVinciApplication>(), ServiceLocator.Default.GetInstance<ILoadcell>(), ServiceLocator.Default.GetInstance<ILoadcellSettings>(), ServiceLocator.Default.GetInstance<IWeighingStabilityDetectionDoorService>());
        }

        #endregion

        #region Non-public members

        #region Protocol config

        #region Section: AdjustmentWeight

        /// <summary>
        /// Every section starts with the base default parts. Only AdjustmentWeight gets extra ones:
        /// the eleven weight and certificate parts added below.
        /// </summary>
        protected override IEnumerable<AdjustmentProtocolPart> GetDefaultActiveProtocolParts(AdjustmentProtocolSection section)
        {
            List<AdjustmentProtocolPart> parts = new List<AdjustmentProtocolPart>();

            // Add basic sections
            parts.AddRange(base.GetDefaultActiveProtocolParts(section));

            switch (section)
            {
                // These eleven parts are a subset of AvailableAdjustmentWeightParts. WeightType is
                // available to select but is not active by default.
                case AdjustmentProtocolSection.AdjustmentWeight:
                    parts.Add(AdjustmentProtocolPart.TestWeightId);
                    parts.Add(AdjustmentProtocolPart.WeightClass);
                    parts.Add(AdjustmentProtocolPart.NominalWeight);
                    parts.Add(AdjustmentProtocolPart.ActualWeight);
                    parts.Add(AdjustmentProtocolPart.WeightSetId);
                    parts.Add(AdjustmentProtocolPart.CertificateId);
                    parts.Add(AdjustmentProtocolPart.CertificateDate);
                    parts.Add(AdjustmentProtocolPart.NextCalibrationDate);

                    parts.Add(AdjustmentProtocolPart.CombinedMinimumWeightClass);
                    parts.Add(AdjustmentProtocolPart.CombinedUsedNominalWeights);
                    parts.Add(AdjustmentProtocolPart.CombinedUsedActualWeights);
                    break;
                case AdjustmentProtocolSection.Balance:
                case AdjustmentProtocolSection.AdjustmentSummary:
                case AdjustmentProtocolSection.AdjustmentDetails:
                case AdjustmentProtocolSection.AdjustmentLimits:
                case AdjustmentProtocolSection.Results:
                case AdjustmentProtocolSection.HeaderFooter:
                    // Only the basic parts for these sections
                    break;
                // Any section value not listed above throws, so a new AdjustmentProtocolSection
                // value needs a case here before defaults are requested for it.
                default:
                    throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
            }

            return parts;
        }

        protected override string DefaultProtocolTitleKey
        {
            // Returned as a key in braces rather than as literal title text. The constructor uses
            // it when no configuration was saved.
            get { return "{StripPrintoutExternalAdjustmentResultHeader}"; }
        }

        #endregion

        #region AdjustmentWeight settings

        /// <summary>
        /// Returns a new read-only list on every access, so no caller can change the set of parts
        /// offered for the AdjustmentWeight section. It holds twelve parts, one more than the
        /// defaults (WeightType).
        /// </summary>
        private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableAdjustmentWeightParts
        {
            get
            {
                return new List<AdjustmentProtocolPart>()
                {
                    AdjustmentProtocolPart.TestWeightId,
                    AdjustmentProtocolPart.WeightClass,
                    AdjustmentProtocolPart.NominalWeight,
                    AdjustmentProtocolPart.ActualWeight,
                    AdjustmentProtocolPart.WeightSetId,
                    AdjustmentProtocolPart.CertificateId,
                    AdjustmentProtocolPart.CertificateDate,
                    AdjustmentProtocolPart.NextCalibrationDate,
                    AdjustmentProtocolPart.WeightType,

                    AdjustmentProtocolPart.CombinedMinimumWeightClass,
                    AdjustmentProtocolPart.CombinedUsedNominalWeights,
                    AdjustmentProtocolPart.CombinedUsedActualWeights
                }.AsReadOnly();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected override List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> CreateProtocolSectionConfigurations()
        {
            // The list the base class returns is extended in place, so its sections come first.
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> settings = base.CreateProtocolSectionConfigurations();

            List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> newSettings = new List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>()
            {
                CreateProtocolSectionConfiguration<AdjustmentProtocolPart>(AdjustmentProtocolSection.AdjustmentWeight, AvailableAdjustmentWeightParts)
            };

            // The AdjustmentWeight section is appended after all base sections, offering the
            // twelve available weight parts.
            settings.AddRange(newSettings);

            return settings;
        }

        #endregion

        #endregion

        #endregion
    }
}
