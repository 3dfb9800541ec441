using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a factory for the creation of method configuration objects from entities and defaults;
    /// </summary>
    public interface IMethodConfigurationFactory
    {
        /// <summary>
        /// Creates the tolerance profile configuration from an entity;
        /// </summary>
        /// <param name="methodEntity"> The method entity;</param>
        /// <returns>The tolerance profile configuration created from the entity;</returns>
        ToleranceProfileConfiguration CreateToleranceProfileConfigurationFromEntity(MethodEntity methodEntity);

        /// <summary>
        /// Creates the default tolerance profile configuration;
        /// </summary>
        /// <param name="methodEntity">The method entity, the profile belong to;</param>
        /// <returns>The default tolerance profile configuration;</returns>
        ToleranceProfileConfiguration CreateDefaultToleranceProfileConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates the tolerance profile configuration from an entity;
        /// </summary>
        /// <param name="methodEntity"> The method entity;</param>
        /// <returns>The tolerance profile configuration created from the entity;</returns>
        ToleranceProfileConfiguration CreateLiquidDosingToleranceProfileConfigurationFromEntity(MethodEntity methodEntity);

        /// <summary>
        /// Creates the default tolerance profile configuration;
        /// </summary>
        /// <param name="methodEntity">The method entity, the profile belong to;</param>
        /// <returns>The default tolerance profile configuration;</returns>
        ToleranceProfileConfiguration CreateDefaultLiquidDosingToleranceProfileConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates the antistatic configuration from an entity;
        /// </summary>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The antistatic configuration created from the entity;</returns>
        AntistaticConfiguration CreateAntistaticConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the antistatic configuration;
        /// </summary>
        /// <returns>Validator for the antistatic configuration object;</returns>
        IMethodConfigurationValidator<AntistaticConfiguration> CreateAntistaticConfigurationValidator();

        /// <summary>
        /// Creates the automatic feeder configuration from an entity;
        /// </summary>
        /// <param name="automaticFeederConfigurationDefaultsProvider">The continuous dosing configuration defaults provider</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The automatic feeder configuration created from the entity;</returns>
        AutomaticFeederConfiguration CreateAutomaticFeederConfiguration(IAutomaticFeederConfigurationDefaultsProvider automaticFeederConfigurationDefaultsProvider, MethodEntity methodEntity);

        /// <summary>
        /// Creates the automatic feeder configuration from an entity;
        /// </summary>
        /// <param name="automaticFeederConfigurationDefaultsProvider">The continuous dosing configuration defaults provider</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The automatic feeder configuration created from the entity;</returns>
        AutomaticFeederConfiguration CreateAutomaticFeederConfigurationWithoutDefinablePlausibility(IAutomaticFeederConfigurationDefaultsProvider automaticFeederConfigurationDefaultsProvider, MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the automatic feeder configuration;
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationProvider">Provider for the automatic feeder configuration;</param>
        /// <returns>Validator for the automatic feeder configuration object;</returns>
        IMethodConfigurationValidator<AutomaticFeederConfiguration> CreateAutomaticFeederConfigurationValidator(IAutomaticFeederConfigurationProvider automaticResultTriggerConfigurationProvider);

        /// <summary>
        /// Creates the automatic result trigger configuration from an entity;
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationDefaultsProvider">The automatic result trigger configuration defaults provider</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The automatic result trigger configuration created from the entity;</returns>
        AutomaticResultTriggerConfiguration CreateAutomaticResultTriggerConfiguration(IAutomaticResultTriggerConfigurationDefaultsProvider automaticResultTriggerConfigurationDefaultsProvider, MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the automatic result trigger configuration;
        /// </summary>
        /// <param name="automaticResultTriggerConfigurationProvider">Provider for the automatic result trigger configuration;</param>
        /// <returns>Validator for the automatic result trigger configuration object;</returns>
        IMethodConfigurationWithUnitsValidator<AutomaticResultTriggerConfiguration> CreateAutomaticResultTriggerConfigurationValidator(IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider);

        /// <summary>
        /// Creates the automatic zero tare configuration from an entity;
        /// </summary>
        /// <param name="availableTareModes">The available tare modes;</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The automatic zero tare configuration created from the entity;</returns>
        AutomaticZeroTareConfiguration CreateAutomaticZeroTareConfiguration(System.Collections.Generic.IEnumerable<TareMode> availableTareModes, MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the automatic zero tare configuration;
        /// </summary>
        /// <returns>Validator for the automatic zero tare configuration object;</returns>
        IMethodConfigurationWithUnitsValidator<AutomaticZeroTareConfiguration> CreateAutomaticZeroTareConfigurationValidator();

        /// <summary>
        /// Creates the automatic tare after result configuration from an entity;
        /// </summary>
        /// <param name="automaticTareAfterResultConfigurationDefaultsProvider">The automatic tare after result configuration defaults provider</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The automatic tare after result configuration created from the entity;</returns>
        AutomaticTareAfterResultConfiguration CreateAutomaticTareAfterResultConfiguration(IAutomaticTareAfterResultConfigurationDefaultsProvider automaticTareAfterResultConfigurationDefaultsProvider, MethodEntity methodEntity);

        /// <summary>
        /// Creates the capture mode configuration from an entity;
        /// </summary>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The capture mode configuration created from the entity;</returns>
        CaptureModeConfiguration CreateCaptureModeConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the capture mode configuration;
        /// </summary>
        /// <param name="captureModeConfigurationProvider">Provider for the capture mode configuration;</param>
        /// <returns>Validator for the capture mode configuration object;</returns>
        IMethodConfigurationValidator<CaptureModeConfiguration> CreateCaptureModeConfigurationValidator(ICaptureModeConfigurationProvider captureModeConfigurationProvider);

        /// <summary>
        /// Creates a validator for the capture mode configuration;
        /// </summary>
        /// <param name="captureModeConfigurationProvider">Provider for the capture mode configuration;</param>
        /// <returns>Validator for the capture mode configuration object;</returns>
        IMethodConfigurationValidator<CaptureModeConfiguration> CreateCaptureModeConfigurationValidatorWithMeanValueResult(ICaptureModeConfigurationProvider captureModeConfigurationProvider);

        /// <summary>
        /// Creates the automatic completion mode configuration from an entity;
        /// </summary>
        /// <param name="methodEntity">The method entity;</param>
        /// <param name="isAutomaticTaskCompletionSupported">Flag to indicate if automatic task completion is supported;</param>
        /// <returns>The automatic completion mode configuration created from the entity;</returns>
        AutomaticTaskCompletionConfiguration CreateAutomaticTaskCompletionConfiguration(MethodEntity methodEntity, bool isAutomaticTaskCompletionSupported);

        /// <summary>
        /// Creates a validator for the automatic completion mode configuration;
        /// </summary>
        /// <param name="automaticTaskCompletionConfigurationProvider">Provider for the automatic completion mode configuration;</param>
        /// <returns>Validator for the automatic completion mode configuration object;</returns>
        IMethodConfigurationValidator<AutomaticTaskCompletionConfiguration> CreateAutomaticTaskCompletionConfigurationValidator(
            IAutomaticTaskCompletionConfigurationProvider automaticTaskCompletionConfigurationProvider);

        /// <summary>
        /// Creates the sample series configuration from an entity;
        /// </summary>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The sample series configuration created from the entity;</returns>
        SampleSeriesConfiguration CreateSampleSeriesConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the sample series configuration;
        /// </summary>
        /// <returns>Validator for the sample series configuration object;</returns>
        IMethodConfigurationValidator<SampleSeriesConfiguration> CreateSampleSeriesConfigurationValidator();

        /// <summary>
        /// Creates the dosing position configuration from an entity;
        /// </summary>
        /// <param name="defaultsProvider">The dosing position configuration defaults provider;</param>
        /// <param name="methodEntity">The method entity;</param>
        /// <param name="dosingModuleType">The type of the dosing module the configuration factory is used for;</param>
        /// <returns>The dosing position configuration created from the entity;</returns>
        BusinessLogic.Dosing.Configuration.DosingPositionConfiguration CreateDosingPositionConfiguration(
            BusinessLogic.Dosing.Configuration.IDosingPositionConfigurationDefaultsProvider defaultsProvider,
            MethodEntity methodEntity,
            Devices.MtRpc.DosingModule.DosingModuleType dosingModuleType);

        /// <summary>
        /// Creates a default dosing position configuration;
        /// </summary>
        /// <param name="defaultsProvider">The dosing position configuration defaults provider;</param>
        /// <returns>The dosing position configuration created as default;</returns>
        BusinessLogic.Dosing.Configuration.DosingPositionConfiguration CreateDefaultDosingPositionConfiguration(
            BusinessLogic.Dosing.Configuration.IDosingPositionConfigurationDefaultsProvider defaultsProvider);

        /// <summary>
        /// Creates a validator for the dosing position configuration;
        /// </summary>
        /// <param name="dosingPositionConfigurationProvider">Provider for the dosing position configuration;</param>
        /// <returns>Validator for the dosing position configuration object;</returns>
        IMethodConfigurationValidator<BusinessLogic.Dosing.Configuration.DosingPositionConfiguration> CreateDosingPositionConfigurationValidator(
            BusinessLogic.Dosing.Configuration.IDosingPositionConfigurationProvider dosingPositionConfigurationProvider);

        /// <summary>
        /// Creates the batch statistics configuration from an entity;
        /// </summary>
        /// <param name="methodEntity">The method entity;</param>
        /// <returns>The batch statistics configuration created from the entity;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.BatchStatisticsConfiguration CreateBatchStatisticsConfiguration(MethodEntity methodEntity);

        /// <summary>
        /// Creates a validator for the batch statistics configuration;
        /// </summary>
        /// <returns>Validator for the batch statistics configuration object;</returns>
        IMethodConfigurationValidator<PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.BatchStatisticsConfiguration> CreateBatchStatisticsConfigurationValidator();

        /// <summary>
        /// Gets the default detection threshold in kilogram for static weight change detection;
        /// </summary>
        /// <returns>The default detection threshold;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design","CA1024:UsePropertiesWhereAppropriate")] 
        System.Nullable<decimal> GetDefaultStaticDetectDetectionThreshold();

        /// <summary>
        /// Gets the default value whether the noise of the weighing cell should be displayed for static weight change detection;
        /// </summary>
        /// <returns>The default value for displaying the weighing cell noise;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        bool GetDefaultStaticDetectDisplayApproximateWeighingError();

        /// <summary>
        /// Gets the default type of trigger to record a result;
        /// </summary>
        /// <returns>Default automatic result trigger;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design","CA1024:UsePropertiesWhereAppropriate")] 
        AutomaticResultTrigger GetDefaultAutomaticResultTrigger();

        /// <summary>
        /// Gets the default threshold weight for automatic result trigger;
        /// </summary>
        /// <param name="allowedThresholdUnits">List of unit for which this method can get threshold;</param>
        /// <returns>Default threshold weight in first unit of given list of units;</returns>
        Devices.Utilities.Weight GetDefaultAutomaticResultThreshold(System.Collections.Generic.IEnumerable<Devices.MtRpc.Weighing.WeightUnit> allowedThresholdUnits);

        /// <summary>
        /// Gets the default threshold weight for automatic tare;
        /// </summary>
        /// <param name="allowedThresholdUnits">List of unit for which this method can get threshold;</param>
        /// <returns>Default threshold weight in first unit of given list of units;</returns>
        Devices.Utilities.Weight GetDefaultAutomaticTareThreshold(System.Collections.Generic.IEnumerable<Devices.MtRpc.Weighing.WeightUnit> allowedThresholdUnits);

        /// <summary>
        /// Gets the default threshold weight for automatic zero;
        /// </summary>
        /// <param name="allowedThresholdUnits">List of unit for which this method can get threshold;</param>
        /// <returns>Default threshold weight in first unit of given list of units;</returns>
        Devices.Utilities.Weight GetDefaultAutomaticZeroThreshold(System.Collections.Generic.IEnumerable<Devices.MtRpc.Weighing.WeightUnit> allowedThresholdUnits);

        /// <summary>
        /// Gets the default pre tare weight;
        /// </summary>
        /// <param name="allowedThresholdUnits">List of unit for which this method can get the weight;</param>
        /// <returns>Default pre tare weight in first unit of given list of units;</returns>
        Devices.Utilities.Weight GetDefaultPreTareWeight(System.Collections.Generic.IEnumerable<Devices.MtRpc.Weighing.WeightUnit> allowedThresholdUnits);

        /// <summary>
        /// Gets the default flag for automatic tare after result;
        /// </summary>
        /// <returns>Default tare flag;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        bool GetDefaultIsAutomaticTareAfterResultEnabled();

        /// <summary>
        /// Gets the default duration, in seconds, between time of detecting and time of capturing a result;
        /// </summary>
        /// <returns>Default capture delay;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design","CA1024:UsePropertiesWhereAppropriate")] 
        int GetDefaultCaptureDelay();

        /// <summary>
        /// Gets the default duration, in seconds, between time of detecting and time of capturing a result;
        /// </summary>
        /// <returns>Default capture delay;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int GetDefaultCaptureDelayForImmediateMode();

        /// <summary>
        /// Gets the default duration, in seconds, during which the system waits for a generated result to be captured at the same place and after the specified result has been captured;
        /// </summary>
        /// <returns>Default capture duration;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design","CA1024:UsePropertiesWhereAppropriate")] 
        int GetDefaultCaptureDuration();

        /// <summary>
        /// Creates a configuration for batch statistics of a sample weighing task.
        /// </summary>
        /// <returns>Configuration for sample weighing task statistics;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForSqc();

        /// <summary>
        /// Creates a configuration for batch statistics of a dosing task.
        /// </summary>
        /// <param name="entity">The entity of the method for which the configuration is created;</param>
        /// <returns>Configuration for dosing task statistics;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForDosing(MethodEntity entity); 

        /// <summary>
        /// Creates a configuration for batch statistics of a piece counting task.
        /// </summary>
        /// <param name="entity">The entity of the method for which the configuration is created;</param>
        /// <returns>Configuration for piece counting task statistics;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.TaskStatisticsConfiguration CreateTaskStatisticsConfigurationWithoutSumAndRange(MethodEntity entity);

        /// <summary>
        /// Creates a configuration for task statistics.
        /// </summary>
        /// <param name="entity">The entity of the method for which the configuration is created;</param>
        /// <returns>Configuration for task statistics;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.TaskStatisticsConfiguration CreateTaskStatisticsConfiguration(MethodEntity entity);

        /// <summary>
        /// Creates a configuration for task statistics for piece mode.
        /// </summary>
        /// <param name="entity">The entity of the method for which the configuration is created;</param>
        /// <returns>Configuration for task statistics;</returns>
        PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics.TaskStatisticsConfiguration CreateTaskStatisticsConfigurationForPieceCounting(MethodEntity entity);
    }
}
