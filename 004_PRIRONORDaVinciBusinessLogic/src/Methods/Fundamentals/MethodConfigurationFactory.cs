using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Factory to create method configuration objects that encapsulate configuration settings of one method.
    /// Furthermore, it provides factory methods for constraint validators and contains the logic for configuration default values.
    /// </summary>
    public class MethodConfigurationFactory : IMethodConfigurationFactory
    {
        /// <summary>
        /// In seconds. This is the lower bound that an XSR terminal needs for capture
        /// synchronisation in time interval mode; a shorter delay produces no result.
        /// </summary>
        public const int CaptureDelayForTimeIntervalAndXsrTerminal = 3;
        private readonly IStaticDetectionService _staticDetectionService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IToleranceProfileService _toleranceProfileService;
        private readonly ISampleChangerService _sampleChangerService;

        /// <summary>
        /// Creates a new instance of the <see cref="MethodConfigurationFactory" />.
        /// </summary>
        /// <param name="staticDetectionService">The static detection service. Must not be null.</param>
        /// <param name="loadcellSettings">The loadcell settings. Must not be null.</param>
        /// <param name="toleranceProfileService">The tolerance profile service. Must not be null.</param>
        /// <param name="sampleChangerService">The sample changer service. Must not be null.</param>
        public MethodConfigurationFactory(IStaticDetectionService staticDetectionService,
                                          ILoadcellSettings loadcellSettings, IToleranceProfileService toleranceProfileService, ISampleChangerService sampleChangerService)
        {
            // Each dependency is checked once here, so the other methods can use the fields
            // without null checks.
            _staticDetectionService = staticDetectionService.ThrowIfNull("staticDetectionService");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _toleranceProfileService = toleranceProfileService.ThrowIfNull("toleranceProfileService");
            _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
        }

        /// <summary>
        /// Creates the tolerance profile configuration from entity.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The tolerance profile configuration.</returns>
        public ToleranceProfileConfiguration CreateToleranceProfileConfigurationFromEntity(MethodEntity methodEntity)
        {
            // Single throws if no profile, or more than one profile, matches the stored id. The
            // entity must therefore reference exactly one existing profile.
            var toleranceProfile = _toleranceProfileService.ToleranceProfiles.Single(t => t.ProfileId == methodEntity.ToleranceProfileId);
            var configuration = new ToleranceProfileConfiguration(toleranceProfile);
            return configuration;
        }

        /// <summary>
        /// Creates the default tolerance profile configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity (the default profile will be set here).</param>
        /// <returns>The tolerance profile configuration.</returns>
        public ToleranceProfileConfiguration CreateDefaultToleranceProfileConfiguration(MethodEntity methodEntity)
        {
            var toleranceProfile = _toleranceProfileService.DefaultToleranceProfile;
            // This writes the default profile id back into the entity, so a later call to
            // CreateToleranceProfileConfigurationFromEntity on the same entity resolves the same
            // profile.
            methodEntity.ToleranceProfileId = toleranceProfile.ProfileId;
            var configuration = new ToleranceProfileConfiguration(toleranceProfile);
            return configuration;
        }

        /// <summary>
        /// Creates the liquid dosing tolerance profile configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The tolerance profile configuration.</returns>
        public ToleranceProfileConfiguration CreateLiquidDosingToleranceProfileConfigurationFromEntity(MethodEntity methodEntity)
        {
            // Int3 is read here as a liquid dosing profile id, while
            // CreateCaptureModeConfiguration reads the same column as a capture mode. Which
            // meaning applies depends on the method kind that owns the entity. A null Int3 yields
            // a configuration without a profile.
            var toleranceProfile = methodEntity.Int3.HasValue ? _toleranceProfileService.ToleranceProfiles.Single(t => t.ProfileId == methodEntity.Int3.Value) : null;
            var configuration = new ToleranceProfileConfiguration(toleranceProfile);
            return configuration;
        }

        /// <summary>
        /// Creates the default liquid dosing tolerance profile configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The tolerance profile configuration.</returns>
        public ToleranceProfileConfiguration CreateDefaultLiquidDosingToleranceProfileConfiguration(MethodEntity methodEntity)
        {
            // Liquid dosing has no default profile, and the entity is left unchanged.
            var configuration = new ToleranceProfileConfiguration(null);
            return configuration;
        }

        /// <summary>
        /// Creates the antistatic configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The antistatic configuration.</returns>
        public AntistaticConfiguration CreateAntistaticConfiguration(MethodEntity methodEntity)
        {
            StaticDetectMode? staticDetectMode = null;
            bool? displayApproximateWeighingError = null;
            decimal? detectionThreshold = null;

            // Static detection counts as available only when both the balance model and the
            // hardware support it and no sample changer is present. With a sample changer
            // attached, all static detect values stay null even if the entity stores them.
            var isStaticDetectAvailable = _staticDetectionService.IsSupportedByBalanceModel
                                          && _staticDetectionService.IsSupportedByBalanceHardware
                                          && !_sampleChangerService.IsSampleChangerAvailable;

            if (isStaticDetectAvailable)
            {
                var isDefaultDisabled = SystemSettings.Provider.GetProperty<bool>("StaticDetectDefaultDisabled", false);
                var defaultStaticDetectMode = isDefaultDisabled ? StaticDetectMode.Disabled : StaticDetectMode.Enabled;

                // A stored mode overrides the system-wide default. The default is read from
                // settings on every call, so a changed setting affects only methods that have no
                // stored mode.
                staticDetectMode = (StaticDetectMode?) methodEntity.AntistaticStaticDetectMode ?? defaultStaticDetectMode;

                // The display and threshold values are resolved only for the enabled mode. When
                // the mode is disabled they are passed as null, even if the entity holds values
                // for them.
                if (staticDetectMode == StaticDetectMode.Enabled)
                {
                    displayApproximateWeighingError = methodEntity.AntistaticStaticDetectDisplayApprWeighingError ?? GetDefaultStaticDetectDisplayApproximateWeighingError();
                    detectionThreshold = methodEntity.AntistaticStaticDetectDetectionThreshold ?? GetDefaultStaticDetectDetectionThreshold();
                }
            }

            // Any nonzero ionizer state counts as active, not only 1.
            var activateIonizerDuringWeighing = methodEntity.AntistaticIonizerState != 0;

            var configuration = new AntistaticConfiguration(isStaticDetectAvailable, staticDetectMode, displayApproximateWeighingError, detectionThreshold,
                                                             activateIonizerDuringWeighing);
            return configuration;
        }

        /// <summary>
        /// Creates the antistatic configuration validator.
        /// </summary>
        /// <returns>
        /// The antistatic configuration validator.
        /// </returns>
        public IMethodConfigurationValidator<AntistaticConfiguration> CreateAntistaticConfigurationValidator()
        {
            return new AntistaticConfigurationValidator();
        }

        /// <summary>
        /// Creates the automatic result trigger configuration for the method wizard.
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationDefaultsProvider">The automatic result trigger configuration defaults provider.</param>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The automatic result trigger configuration.</returns>
        public AutomaticResultTriggerConfiguration CreateAutomaticResultTriggerConfiguration(IAutomaticResultTriggerConfigurationDefaultsProvider automaticResultTriggerConfigurationDefaultsProvider, MethodEntity methodEntity)
        {
            AutomaticResultTrigger automaticResultTrigger;
            Weight automaticResultThreshold;

            var automaticResultTriggerFromMethod = methodEntity.Int4;
            // The stored trigger decides whether stored values are used at all. If the trigger is
            // absent, a stored threshold in Decimal3 is ignored and both the trigger and the
            // threshold come from the defaults provider.
            if (automaticResultTriggerFromMethod.HasValue)
            {
                automaticResultTrigger = (AutomaticResultTrigger)methodEntity.Int4.Value;

                if (methodEntity.Decimal3.HasValue)
                {
                    // The threshold value, precision and unit come from three separate columns.
                    // The unit is cast through ushort so that a null column gives a null unit
                    // instead of failing.
                    automaticResultThreshold = Weight.Create(methodEntity.Decimal3, methodEntity.Int10, (WeightUnit?)(ushort?)methodEntity.Int5);
                }
                else
                {
                    automaticResultThreshold = automaticResultTriggerConfigurationDefaultsProvider.DefaultAutomaticResultThreshold;
                }
            }
            else
            {
                automaticResultTrigger = automaticResultTriggerConfigurationDefaultsProvider.DefaultAutomaticResultTrigger;
                automaticResultThreshold = automaticResultTriggerConfigurationDefaultsProvider.DefaultAutomaticResultThreshold;
            }

            var configuration = new AutomaticResultTriggerConfiguration(automaticResultTrigger, automaticResultThreshold);
            return configuration;
        }

        /// <summary>
        /// Creates the automatic result trigger configuration validator.
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationProvider">The automatic result trigger configuration provider.</param>
        /// <returns>The automatic result trigger configuration validator.</returns>
        public IMethodConfigurationWithUnitsValidator<AutomaticResultTriggerConfiguration> CreateAutomaticResultTriggerConfigurationValidator(IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider)
        {
            // The validator accepts only the triggers that the provider reports as supported.
            var validator = new AutomaticResultTriggerConfigurationValidator(automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers);
            return validator;
        }

        /// <summary>
        /// Creates the automatic zero/tare configuration.
        /// </summary>
        /// <param name="availableTareModes">The available tare modes.</param>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The automatic zero/tare configuration.</returns>
        public AutomaticZeroTareConfiguration CreateAutomaticZeroTareConfiguration(IEnumerable<TareMode> availableTareModes, MethodEntity methodEntity)
        {
            // The pre-tare weight and both thresholds are taken as stored, with no fallback to
            // defaults. Null columns are passed straight to Weight.Create.
            var preTareWeight = Weight.Create(methodEntity.PreTareWeight, methodEntity.PreTareWeightPrecision, (WeightUnit?)(ushort?)methodEntity.PreTareWeightUnit);
            var autoTareThreshold = Weight.Create(methodEntity.AutoTareThreshold, methodEntity.AutoTareThresholdPrecision, (WeightUnit?)(ushort?)methodEntity.AutoTareThresholdUnit);
            var autoZeroThreshold = Weight.Create(methodEntity.AutoZeroThreshold, methodEntity.AutoZeroThresholdPrecision, (WeightUnit?)(ushort?)methodEntity.AutoZeroThresholdUnit);
            var configuration = new AutomaticZeroTareConfiguration(availableTareModes, autoTareThreshold, autoZeroThreshold, preTareWeight);
            return configuration;
        }

        /// <summary>
        /// Creates the automatic tare after result configuration.
        /// </summary>
        /// <param name="automaticTareAfterResultConfigurationDefaultsProvider">The automatic tare after result configuration defaults provider.</param>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The automatic tare after result configuration.</returns>
        public AutomaticTareAfterResultConfiguration CreateAutomaticTareAfterResultConfiguration(IAutomaticTareAfterResultConfigurationDefaultsProvider automaticTareAfterResultConfigurationDefaultsProvider, MethodEntity methodEntity)
        {
            bool isAutomaticTareAfterResultEnabled;

            var automaticTareAfterResultFromMethod = methodEntity.Bool4;
            // A stored flag overrides the provider default, including a stored false.
            if (automaticTareAfterResultFromMethod.HasValue)
            {
                isAutomaticTareAfterResultEnabled = methodEntity.Bool4.Value;
            }
            else
            {
                isAutomaticTareAfterResultEnabled = automaticTareAfterResultConfigurationDefaultsProvider.DefaultIsAutomaticTareAfterResultEnabled;
            }

            var configuration = new AutomaticTareAfterResultConfiguration(isAutomaticTareAfterResultEnabled);
            return configuration;
        }

        /// <summary>
        /// Creates the automatic zero/tare configuration validator.
        /// </summary>
        /// <returns>The automatic zero/tare configuration validator.</returns>
        public IMethodConfigurationWithUnitsValidator<AutomaticZeroTareConfiguration> CreateAutomaticZeroTareConfigurationValidator()
        {
            var validator = new AutomaticZeroTareConfigurationValidator();
            return validator;
        }

        /// <summary>
        /// Creates the automatic feeder configuration.
        /// </summary>
        /// <param name="automaticFeederConfigurationDefaultsProvider">The automatic feeder configuration defaults provider.</param>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The automatic feeder configuration.</returns>
        public AutomaticFeederConfiguration CreateAutomaticFeederConfiguration(IAutomaticFeederConfigurationDefaultsProvider automaticFeederConfigurationDefaultsProvider, MethodEntity methodEntity)
        {
            return CreateAutomaticFeederConfiguration(automaticFeederConfigurationDefaultsProvider, methodEntity, true);
        }

        /// <summary>
        /// Creates the automatic feeder configuration without definable plausibility.
        /// </summary>
        /// <param name="automaticFeederConfigurationDefaultsProvider">The automatic feeder configuration defaults provider.</param>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The automatic feeder configuration.</returns>
        public AutomaticFeederConfiguration CreateAutomaticFeederConfigurationWithoutDefinablePlausibility(IAutomaticFeederConfigurationDefaultsProvider automaticFeederConfigurationDefaultsProvider, MethodEntity methodEntity)
        {
            return CreateAutomaticFeederConfiguration(automaticFeederConfigurationDefaultsProvider, methodEntity, false);
        }

        /// <summary>
        /// Each stored value overrides its default from the provider independently of the others.
        /// The plausibility flag is passed through unchanged.
        /// </summary>
        private static AutomaticFeederConfiguration CreateAutomaticFeederConfiguration(
            IAutomaticFeederConfigurationDefaultsProvider automaticFeederConfigurationDefaultsProvider, MethodEntity methodEntity, bool isPlausbilityDefinable)
        {
            var numberOfItemsToFeed = automaticFeederConfigurationDefaultsProvider.DefaultAutomaticFeederNumberOfItemsToFeed;
            if (methodEntity.Int6.HasValue)
            {
                numberOfItemsToFeed = methodEntity.Int6.Value;
            }

            var plausibilityLimit = automaticFeederConfigurationDefaultsProvider.DefaultAutomaticFeederPlausibilityLimits;
            if (methodEntity.Int7.HasValue)
            {
                plausibilityLimit = methodEntity.Int7.Value;
            }

            var isDischarged = automaticFeederConfigurationDefaultsProvider.DefaultAutomaticFeederIsDischarged;
            if (methodEntity.Bool2.HasValue)
            {
                isDischarged = methodEntity.Bool2.Value;
            }

            var feedRate = automaticFeederConfigurationDefaultsProvider.DefaultAutomaticFeederFeedRate;
            if (methodEntity.Int1.HasValue)
            {
                // The stored integer is cast straight to FeedRate. A stored value therefore always
                // makes the rate non-null, even when no default rate exists.
                feedRate = (FeedRate)methodEntity.Int1.Value;
            }

            // Items count as definable only when the method has no predefined items. The feed rate
            // counts as selectable only when a rate is stored or a default rate exists, which is
            // checked with a null test on the resolved rate.
            return new AutomaticFeederConfiguration(!methodEntity.PredefinedItems,
                                                    feedRate != null,
                                                    numberOfItemsToFeed,
                                                    isPlausbilityDefinable,
                                                    plausibilityLimit,
                                                    isDischarged,
                                                    feedRate);
        }

        /// <summary>
        /// Creates the automatic feeder configuration validator.
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationProvider">The automatic feeder configuration provider.</param>
        /// <returns>The automatic feeder configuration validator.</returns>
        public IMethodConfigurationValidator<AutomaticFeederConfiguration> CreateAutomaticFeederConfigurationValidator(IAutomaticFeederConfigurationProvider automaticResultTriggerConfigurationProvider)
        {
            var validator = new AutomaticFeederConfigurationValidator();
            return validator;
        }

        /// <summary>
        /// Creates the capture mode configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The capture mode configuration.</returns>
        public CaptureModeConfiguration CreateCaptureModeConfiguration(MethodEntity methodEntity)
        {
            // A missing capture mode means stable weight. A stored integer that is not a defined
            // mode reaches the default branch and throws.
            var captureMode = (WeighingCaptureMode)(methodEntity.Int3 ?? (int)WeighingCaptureMode.StableWeight);

            var delay = methodEntity.Int8;
            var duration = methodEntity.Int9;

            switch (captureMode)
            {
                case WeighingCaptureMode.StableWeight:
                    // Stable weight ignores any stored delay and duration, so both are cleared to
                    // null.
                    delay = null;
                    duration = null;
                    break;

                case WeighingCaptureMode.Immediate:
                    // Immediate mode keeps only a delay. A stored delay wins over the default of
                    // 5, and any stored duration is dropped.
                    delay = delay ?? GetDefaultCaptureDelayForImmediateMode();
                    duration = null;
                    break;

                case WeighingCaptureMode.TimeInterval:
                    // Time interval mode needs both a delay and a duration. Stored values win over
                    // the defaults; otherwise the delay is 0, or 3 on an XSR terminal, and the
                    // duration is 10.
                    delay = delay ?? GetDefaultCaptureDelay();
                    duration = duration ?? GetDefaultCaptureDuration();
                    break;

                default:
                    throw new InvalidOperationException("Unknown capture mode: " + captureMode);
            }

            var configuration = new CaptureModeConfiguration(captureMode, delay, duration);
            return configuration;
        }

        /// <summary>
        /// Loads the capture mode configuration validator.
        /// </summary>
        /// <param name="captureModeConfigurationProvider">The capture mode configuration provider.</param>
        /// <returns>The capture mode configuration validator.</returns>
        public IMethodConfigurationValidator<CaptureModeConfiguration> CreateCaptureModeConfigurationValidator(ICaptureModeConfigurationProvider captureModeConfigurationProvider)
        {
            // Mean value results are always disallowed here; the variant below takes the flag from
            // the provider.
            var validator = new CaptureModeConfigurationValidator(captureModeConfigurationProvider.SupportedCaptureModes, false);
            return validator;
        }

        /// <summary>
        /// Loads the capture mode configuration validator with mean value result.
        /// </summary>
        /// <param name="captureModeConfigurationProvider">The capture mode configuration provider.</param>
        /// <returns>
        /// The capture mode configuration validator with mean value result.
        /// </returns>
        public IMethodConfigurationValidator<CaptureModeConfiguration> CreateCaptureModeConfigurationValidatorWithMeanValueResult(ICaptureModeConfigurationProvider captureModeConfigurationProvider)
        {
            var validator = new CaptureModeConfigurationValidator(captureModeConfigurationProvider.SupportedCaptureModes, captureModeConfigurationProvider.WithMeanValueResult);
            return validator;
        }

        /// <summary>
        /// Creates the automatic task completion configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <param name="isAutomaticTaskCompletionSupported">if set to <c>true</c> [is automatic task completion supported].</param>
        /// <returns>The automatic task completion configuration.</returns>
        public AutomaticTaskCompletionConfiguration CreateAutomaticTaskCompletionConfiguration(MethodEntity methodEntity, bool isAutomaticTaskCompletionSupported)
        {
            var enabled = false;

            // When completion is not supported, any stored enabled flag is ignored and the result
            // is always disabled.
            if (isAutomaticTaskCompletionSupported)
            {
                // A supported method with no stored flag defaults to disabled.
                if (methodEntity.IsAutomaticTaskCompletionEnabled != null)
                {
                    enabled = methodEntity.IsAutomaticTaskCompletionEnabled.Value;
                }
            }

            var configuration = new AutomaticTaskCompletionConfiguration(isAutomaticTaskCompletionSupported, enabled);
            return configuration;
        }

        /// <summary>
        /// Create an automatic task completion configuration validator object.
        /// </summary>
        /// <param name="automaticTaskCompletionConfigurationProvider">The task complete configuration provider.</param>
        /// <returns>The task complete configuration validator.</returns>
        public IMethodConfigurationValidator<AutomaticTaskCompletionConfiguration> CreateAutomaticTaskCompletionConfigurationValidator(IAutomaticTaskCompletionConfigurationProvider automaticTaskCompletionConfigurationProvider)
        {
            var validator = new AutomaticTaskCompletionConfigurationValidator();
            return validator;
        }

        /// <summary>
        /// Creates the sample series configuration.
        /// </summary>
        /// <param name="methodEntity">The method entity.</param>
        /// <returns>The configuration.</returns>
        public SampleSeriesConfiguration CreateSampleSeriesConfiguration(MethodEntity methodEntity)
        {
            var value = methodEntity.Int13;
            var configuration = new SampleSeriesConfiguration(value);
            return configuration;
        }

        /// <summary>
        /// Creates the sample series configuration validator.
        /// </summary>
        /// <returns>The configuration validator.</returns>
        public IMethodConfigurationValidator<SampleSeriesConfiguration> CreateSampleSeriesConfigurationValidator()
        {
            var validator = new SampleSeriesConfigurationValidator();
            return validator;
        }

        /// <summary>
        /// Creates the dosing position configuration.
        /// </summary>
        /// <param name="defaultsProvider">The defaults provider.</param>
        /// <param name="methodEntity">The method entity containing the configuration.</param>
        /// <param name="dosingModuleType">Type of the dosing module.</param>
        /// <returns> The created configuration. </returns>
        public DosingPositionConfiguration CreateDosingPositionConfiguration(IDosingPositionConfigurationDefaultsProvider defaultsProvider, MethodEntity methodEntity,
                                                                             DosingModuleType dosingModuleType)
        {
            // Both arguments are checked before the module type branch, so a null entity throws
            // even for module types that never read it.
            defaultsProvider.ThrowIfNull("defaultsProvider");
            methodEntity.ThrowIfNull("methodEntity");

            DosingPositionConfiguration dosingPositionConfiguration;

            // Only a vial pusher reads stored position values. Every other module type gets the
            // pure defaults, even when the entity holds Bool1, Bool2, Bool5, Decimal1 or Decimal2.
            if (dosingModuleType == DosingModuleType.VialPusher)
            {
                IDosingPositionConfigurationDefaultsProvider defaults = defaultsProvider; 
                bool isVialDetectEnabled = methodEntity.Bool1 ?? defaultsProvider.DefaultIsVialDetectEnabled;
                bool isVialDetectFineAdjustmentEnabled = methodEntity.Bool2 ?? defaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled;
                bool isSafePositionEnabled = methodEntity.Bool5 ?? defaultsProvider.DefaultIsSafePositionEnabled;
                // A null dosing position and a null offset are passed on as null and are not
                // replaced by the provider defaults, unlike the three flags above.
                decimal? dosingPosition = methodEntity.Decimal1;
                decimal? vialDetectPositionOffset = methodEntity.Decimal2;

                dosingPositionConfiguration = new DosingPositionConfiguration(defaults, isVialDetectEnabled, isVialDetectFineAdjustmentEnabled, isSafePositionEnabled, dosingPosition, vialDetectPositionOffset);
            }
            else
            {
                dosingPositionConfiguration = CreateDefaultDosingPositionConfiguration(defaultsProvider);
            }
            
            return dosingPositionConfiguration;
        }

        /// <summary>
        /// Creates the configuration containing the default values.
        /// </summary>
        /// <param name="defaultsProvider">The defaults provider.</param>
        /// <returns>The created configuration.</returns>
        public DosingPositionConfiguration CreateDefaultDosingPositionConfiguration(IDosingPositionConfigurationDefaultsProvider defaultsProvider)
        {
            defaultsProvider.ThrowIfNull("defaultsProvider");

            var defaultConfiguration = new DosingPositionConfiguration(defaultsProvider, defaultsProvider.DefaultIsVialDetectEnabled, defaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled, defaultsProvider.DefaultIsSafePositionEnabled, defaultsProvider.DefaultDosingPosition, defaultsProvider.DefaultVialDetectPositionOffset);
            return defaultConfiguration;
        }

        /// <summary>
        /// Creates the dosing position configuration validator.
        /// </summary>
        /// <param name="dosingPositionConfigurationProvider">The dosing position configuration provider.</param>
        /// <returns>The newly created validator.</returns>
        public IMethodConfigurationValidator<DosingPositionConfiguration> CreateDosingPositionConfigurationValidator(IDosingPositionConfigurationProvider dosingPositionConfigurationProvider)
        {
            // The validator behaviour depends on whether the provider allows the dosing position
            // to be configured.
            var validator = new DosingPositionConfigurationValidator(dosingPositionConfigurationProvider.IsDosingPositionConfigurable);
            return validator;
        }

        /// <summary>
        /// Creates the batch statistics configuration from the method entity.
        /// </summary>
        /// <param name="methodEntity">The method entity containing the configuration settings.</param>
        /// <returns>The batch statistics configuration.</returns>
        public BatchStatisticsConfiguration CreateBatchStatisticsConfiguration(MethodEntity methodEntity)
        {
            // Bool1 and Bool5 are read here as batch statistics flags, while the dosing position
            // uses the same columns for vial pusher settings. A null column means disabled.
            var enablingState = false;
            if (methodEntity.Bool1 != null)
            {
                enablingState = methodEntity.Bool1.Value;
            }

            var showIndividualWeighingResults = false;
            if (methodEntity.Bool5 != null)
            {
                showIndividualWeighingResults = methodEntity.Bool5.Value;
            }

            // A null alias stays null rather than becoming empty.
            string userResult1Alias = null;
            if (methodEntity.String1 != null)
            {
                userResult1Alias = methodEntity.String1;
            }

            string userResult2Alias = null;
            if (methodEntity.String2 != null)
            {
                userResult2Alias = methodEntity.String2;
            }

            return new BatchStatisticsConfiguration(enablingState, showIndividualWeighingResults, userResult1Alias, userResult2Alias);
        }

        /// <summary>
        /// Creates the batch statistics configuration validator.
        /// </summary>
        /// <returns>The configuration validator.</returns>
        public IMethodConfigurationValidator<BatchStatisticsConfiguration> CreateBatchStatisticsConfigurationValidator()
        {
            var validator = new BatchStatisticsConfigurationValidator();
            return validator;
        }

        /// <summary>
        /// Gets the default value for static detect detection threshold
        /// </summary>
        /// <returns>The threshold</returns>
        public decimal? GetDefaultStaticDetectDetectionThreshold()
        {
            // The default detection threshold is forty balance resolution steps, stored in
            // milligrams. For example, a resolution of 0.0001 g gives 40 × 0.0001 = 0.004 g, which
            // is returned as 4 mg. The threshold therefore scales with the balance model rather
            // than being a fixed weight.
            var result = WeightUnit.Gram.ConvertTo(WeightUnit.Milligram, 40 * _loadcellSettings.BalanceResolution, true);
            return result;
        }

        /// <summary>
        /// Gets the default for the approximate weighing error display.
        /// </summary>
        /// <returns>True, if error display is enalbed.</returns>
        public bool GetDefaultStaticDetectDisplayApproximateWeighingError()
        {
            return true;
        }

        /// <summary>
        /// Gets the default value for the automatic result trigger
        /// </summary>
        /// <returns>The default.</returns>
        public AutomaticResultTrigger GetDefaultAutomaticResultTrigger()
        {
            return AutomaticResultTrigger.None;
        }

        /// <summary>
        /// Gets the default value for the automatic result threshold
        /// </summary>
        /// <param name="allowedThresholdUnits">List of allowed threshold units</param>
        /// <returns>The default.</returns>
        public Weight GetDefaultAutomaticResultThreshold(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var result = GetDefaultThreshold(allowedThresholdUnits);
            return result;
        }

        /// <summary>
        /// Gets the default value for the automatic tare threshold.
        /// </summary>
        /// <param name="allowedThresholdUnits">List of allowed threshold units</param>
        /// <returns>The default.</returns>
        public Weight GetDefaultAutomaticTareThreshold(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var result = GetDefaultThreshold(allowedThresholdUnits);
            return result;
        }

        /// <summary>
        /// Gets the default value for the automatic zero threshold.
        /// </summary>
        /// <param name="allowedThresholdUnits">List of allowed threshold units</param>
        /// <returns>The default.</returns>
        public Weight GetDefaultAutomaticZeroThreshold(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var result = GetDefaultThreshold(allowedThresholdUnits);
            return result;
        }

        private Weight GetDefaultThreshold(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var unit = GetDefaultThresholdUnit(allowedThresholdUnits);

            // All three automatic thresholds default to thirty resolution steps, converted from
            // grams into the chosen unit. For example, a resolution of 0.001 g with milligram as
            // the unit gives 30 × 0.001 = 0.03 g, which becomes 30 mg.
            var value = WeightUnit.Gram.ConvertTo(unit, 30 * _loadcellSettings.BalanceResolution, true);
            var weight = Weight.Create(value, unit);
            return weight;
        }

        /// <summary>
        /// Gets the default value for the pre-tare weight.
        /// </summary>
        /// <param name="allowedThresholdUnits">List of allowed threshold units</param>
        /// <returns>The default.</returns>
        public Weight GetDefaultPreTareWeight(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var unit = GetDefaultThresholdUnit(allowedThresholdUnits);
            // The pre-tare weight defaults to zero, in the same unit that the thresholds would
            // use.
            var weight = Weight.Create(0, unit);
            return weight;
        }

        private WeightUnit GetDefaultThresholdUnit(IEnumerable<WeightUnit> allowedThresholdUnits)
        {
            var unit = _loadcellSettings.DefinitionUnit;

            var units = allowedThresholdUnits.ToList();
            // The balance definition unit is preferred. If it is not allowed, the smallest allowed
            // unit by enum order is used. Min throws if the allowed list is empty, so callers must
            // pass at least one unit.
            var unitUsed = units.Contains(unit) ? unit : units.Min();
            return unitUsed;
        }

        /// <summary>
        /// Gets the default value for the automatic tare after result.
        /// </summary>
        /// <returns>The default</returns>
        public bool GetDefaultIsAutomaticTareAfterResultEnabled()
        {
            return false;
        }

        /// <summary>
        /// Gets the default for the capture delay.
        /// </summary>
        /// <returns>The default.</returns>
        public int GetDefaultCaptureDelay()
        {
            // In case we have a OIML XSR terminal, we must ensure, that the default capture delay for time interval and stable weight
            // mode is greater or equal than 3 seconds (see capture synchronisation for XSR terminals). So if the capture delay is too small, there will be no result.

            var captureDelay = 0;

            // The terminal type decides the delay, not the capture mode. This value is used only
            // for time interval mode, because stable weight clears the delay and immediate mode
            // has its own default.
            if (TypeDataSettings.IsXsrTerminal)
            {
                captureDelay = CaptureDelayForTimeIntervalAndXsrTerminal;
            }
            
            return captureDelay;
        }

        /// <summary>
        /// Gets the default for the capture delay for immediate mode.
        /// </summary>
        /// <returns>The default.</returns>
        public int GetDefaultCaptureDelayForImmediateMode()
        {
            return 5;
        }

        /// <summary>
        /// Gets the default for the capture duration.
        /// </summary>
        /// <returns>The default.</returns>
        public int GetDefaultCaptureDuration()
        {
            return 10;
        }

        /// <summary>
        /// Gets the task statistics configuration for a SQC task.
        /// </summary>
        /// <returns>Configuration object.</returns>
        public TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForSqc()
        {
            // SQC statistics are always enabled, independent of the entity. Its labels are
            // resource keys in braces that are resolved later.
            var taskStatisticsConfiguration = new TaskStatisticsConfiguration(true, true, false, true, true,
                "{TaskProtocolNumberOfItemsSqcAboveLowerToleranceLabel}",
                "{TaskProtocolNumberOfItemsSqcBelowLowerToleranceLabel}",
                "{TaskProtocolNumberOfItemsSqcInToleranceLabel}",
                "{TaskProtocolNumberOfItemsSqcAboveUpperToleranceLabel}",
                "{TaskProtocolNumberOfItemsSqcBelowUpperToleranceLabel}", true, false, false, true);
            return taskStatisticsConfiguration;
        }

        /// <summary>
        /// Gets the task statistics configuration for a dosing task.
        /// </summary>
        /// <returns>Configuration object.</returns>
        public TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForDosing(MethodEntity entity)
        {
            // Dosing is the only plain variant that sets the twelfth and thirteenth flags to true
            // together; the other variants differ from it only in the boolean arguments.
            var taskStatisticsConfiguration = new TaskStatisticsConfiguration(IsTaskStatisticsEnabled(entity), false, true, true, false, string.Empty,
                string.Empty, //No LT/UT labels
                string.Empty, string.Empty, string.Empty, false, true, true, false);
            return taskStatisticsConfiguration;
        }

        /// <summary>
        /// Gets the task statistics configuration without sum and range.
        /// </summary>
        /// <returns>Configuration object.</returns>
        public TaskStatisticsConfiguration CreateTaskStatisticsConfigurationWithoutSumAndRange(MethodEntity entity)
        {
            var taskStatisticsConfiguration = new TaskStatisticsConfiguration(IsTaskStatisticsEnabled(entity), false, false, false, false, string.Empty,
                string.Empty, //No LT/UT labels
                string.Empty, string.Empty, string.Empty, false, false, true, false);
            return taskStatisticsConfiguration;
        }

        /// <summary>
        /// Gets the task statistics configuration.
        /// </summary>
        /// <returns>Configuration object.</returns>
        public TaskStatisticsConfiguration CreateTaskStatisticsConfiguration(MethodEntity entity)
        {
            var taskStatisticsConfiguration = new TaskStatisticsConfiguration(IsTaskStatisticsEnabled(entity), false, true, true, false, string.Empty,
                string.Empty, //No LT/UT labels
                string.Empty, string.Empty, string.Empty, false, false, true, false);
            return taskStatisticsConfiguration;
        }

        /// <summary>
        /// Gets the task statistics configuration for a piece counting task.
        /// </summary>
        /// <returns>Configuration object.</returns>
        public TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForPieceCounting(MethodEntity entity)
        {
            // Piece counting is the only entity-based variant that passes tolerance labels, and it
            // enables the fifth flag so that they are used.
            var taskStatisticsConfiguration = new TaskStatisticsConfiguration(IsTaskStatisticsEnabled(entity), false, true, true, true,
                "{TaskProtocolNumberOfItemsAboveLowerToleranceLabel}",
                "{TaskProtocolNumberOfItemsBelowLowerToleranceLabel}",
                "{TaskProtocolNumberOfItemsInToleranceLabel}",
                "{TaskProtocolNumberOfItemsAboveUpperToleranceLabel}",
                "{TaskProtocolNumberOfItemsBelowUpperToleranceLabel}", false, false, true, false);
            return taskStatisticsConfiguration;
        }

        private static bool IsTaskStatisticsEnabled(MethodEntity entity)
        {
            // Statistics are disabled unless Bool3 is stored as true.
            var enablingState = false;
            if (entity.Bool3 != null)
            {
                enablingState = entity.Bool3.Value;
            }
            return enablingState;
        }
    }
} 
