/*
 * Models a statistical-quality-control weighing method on top of WeighingMethod. It owns nine
 * configuration objects: tolerance profile, result trigger, zero/tare, antistatic, feeder, sample
 * series, tare after result, batch statistics and task statistics. It builds them from a method
 * entity, and each configuration setter routes its change through a helper that takes the field by
 * ref and may replace it. The public constructors either start from a freshly initialized default
 * entity with one new SQC item template, or wrap a stored entity plus its template entities; a
 * private copy constructor serves Clone. Liquid-sample support is derived from the single item
 * template's liquid unit and decides which display and tolerance units are offered. The feeder and
 * sample-series settings are coupled: flipping feeder support resets the manual feed count and
 * locks or unlocks the sample-series setter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Contains all settings needed to perform a SQC weighing task.
    /// </summary>
    internal class SqcWeighingMethod : WeighingMethod, ISqcWeighingMethod
    {
        #region Fields

        /// <summary>
        /// Creates SQC item templates for this method. Clones receive the same factory reference,
        /// so a clone creates its templates through the same instance.
        /// </summary>
        readonly ISqcWeighingMethodComponentFactory _sqcWeighingMethodComponentFactory;
        /// <summary>
        /// Lazy cache for AvailableLiquidDisplayUnits. It stays null until that property is first
        /// read, and no code in this class resets it afterwards.
        /// </summary>
        IEnumerable<LiquidUnit> _availableLiquidDisplayUnits;
        /// <summary>
        /// Lazy cache for AvailablePackagingTareUnits, filled on first read and never reset in this
        /// class.
        /// </summary>
        IEnumerable<WeightUnit> _availablePackagingTareUnits;

        /// <summary>
        /// Each configuration field is replaced as a whole by its property setter through a
        /// ref-taking helper. The constructors fill these fields either from the entity
        /// (CreateConfigurations) or from the original (copy constructor).
        /// </summary>
        ToleranceProfileConfiguration _toleranceProfileConfiguration;
        AutomaticResultTriggerConfiguration _automaticResultTriggerConfiguration;
        AutomaticZeroTareConfiguration _automaticZeroTareConfiguration;
        AntistaticConfiguration _antistaticConfiguration;
        AutomaticFeederConfiguration _automaticFeederConfiguration;
        SampleSeriesConfiguration _sampleSeriesConfiguration;
        AutomaticTareAfterResultConfiguration _automaticTareAfterResultConfiguration;
        BatchStatisticsConfiguration _batchStatisticsConfiguration;
        TaskStatisticsConfiguration _taskStatisticsConfiguration;

        /// <summary>
        /// Null means not yet derived. The getter derives the value from the template's liquid unit
        /// on first read; after that, only the setter changes it.
        /// </summary>
        bool? _isLiquidSampleEnabled;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Used by Clone.
        /// </summary>
        SqcWeighingMethod(SqcWeighingMethod original)
            : base(ParameterHelper.ThrowIfNull(original, "original"), original.IsSmartTracEnabled)
        {
            // Fields are assigned by reference from the original. _isLiquidSampleEnabled and the
            // two unit caches are not copied, so the clone rebuilds them lazily on first read.
            _sqcWeighingMethodComponentFactory = original._sqcWeighingMethodComponentFactory;

            // Some values are read through the original's properties and others through its
            // fields; in this class each such property getter returns the same field, so both
            // paths give the same object.
            _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
            _automaticResultTriggerConfiguration = original._automaticResultTriggerConfiguration;
            _automaticZeroTareConfiguration = original._automaticZeroTareConfiguration;
            _antistaticConfiguration = original._antistaticConfiguration;
            _automaticFeederConfiguration = original._automaticFeederConfiguration;
            _sampleSeriesConfiguration = original.SampleSeriesConfiguration;
            _automaticTareAfterResultConfiguration = original.AutomaticTareAfterResultConfiguration;
            _batchStatisticsConfiguration = original.BatchStatisticsConfiguration;
            _taskStatisticsConfiguration = original.TaskStatisticsConfiguration;

            // As in the other constructors, AllowedUnitsProvider comes from the tolerance profile,
            // so unit lists built later, such as the packaging tare units, are intersected with
            // that profile's allowed units.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // Called last, after every configuration field and AllowedUnitsProvider have been
            // assigned.
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqcWeighingMethod"/> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Class is not derived any further.")]
        public SqcWeighingMethod(
            IMethodConfigurationFactory methodConfigurationFactory,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization,
            ISqcWeighingMethodComponentFactory sqcWeighingMethodComponentFactory)
            : base(
                CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
                methodConfigurationFactory,
                alibiMemoryService,
                loadcellSettings,
                daVinciApplication,
                permissionService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                localization)
        {
            // Stored before any template work, because CreateItemTemplate later reads this field
            // rather than the constructor parameter.
            _sqcWeighingMethodComponentFactory = ParameterHelper.ThrowIfNull(sqcWeighingMethodComponentFactory, "sqcWeighingMethodComponentFactory");

            // A new method starts with exactly one fresh SQC template. Members that look up the
            // liquid unit or density with Single on ItemTemplates depend on there being exactly
            // one.
            IInternalWeighingItemTemplate template = sqcWeighingMethodComponentFactory.CreateSqcWeighingItemTemplate(this);
            InitializeItemTemplates(IsSmartTracEnabled, new[] { template });
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            // The default tolerance configuration must exist before AllowedUnitsProvider is read
            // from it and before UpdateInvalidUnits runs below.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // Fills the remaining eight configuration fields from the entity that was just
            // initialized with defaults.
            CreateConfigurations();

            // Only this constructor calls UpdateInvalidUnits; a method loaded through the entity
            // constructor keeps its units as stored.
            UpdateInvalidUnits();

            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqcWeighingMethod"/> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SqcWeighingMethod(
            MethodEntity entity,
            IMethodConfigurationFactory methodConfigurationFactory,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization,
            IEnumerable<ItemTemplateEntity> templates,
            ISqcWeighingMethodComponentFactory sqcWeighingMethodComponentFactory)
            : base(
                entity,
                methodConfigurationFactory,
                alibiMemoryService,
                loadcellSettings,
                daVinciApplication,
                permissionService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                localization)
        {
            _sqcWeighingMethodComponentFactory = ParameterHelper.ThrowIfNull(sqcWeighingMethodComponentFactory, "sqcWeighingMethodComponentFactory");

            // Here the tolerance configuration is read from the stored entity instead of being
            // created with defaults.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            CreateConfigurations();

            // When templates is null, no template is initialized in this constructor. Members that
            // call Single on ItemTemplates (liquid unit, liquid density, the first read of
            // IsLiquidSampleEnabled) need exactly one template to exist.
            if (templates != null)
            {
                // Each stored template entity becomes an SQC template bound to this method.
                // ToArray runs the factory once per entity before InitializeItemTemplates receives
                // the array.
                IInternalWeighingItemTemplate[] templatesArray = templates
                    .Select(templateEntity => sqcWeighingMethodComponentFactory.CreateSqcWeighingItemTemplate(templateEntity, this))
                    .ToArray();

                InitializeItemTemplates(IsSmartTracEnabled, templatesArray);
            }

            EnsureUnchangedRecursively();
        }
        #endregion Constructor

        #region ISqcWeighingMethod Members


        /// <summary>
        /// Gets or sets the tolerance profile used by the method.
        /// </summary>
        /// <value>The tolerance profile used by the method.</value>
        public override IToleranceProfile ToleranceProfile
        {
            get
            {
                // Reads through the configuration object, so the profile and its configuration
                // cannot disagree.
                return ToleranceProfileConfiguration.ToleranceProfile;
            }
            set
            {
                // Derives a new configuration with only the profile swapped, then stores it
                // through the same helper the ToleranceProfileConfiguration setter uses, so both
                // paths share one change route.
                ToleranceProfileConfiguration config = ToleranceProfileConfiguration.ChangeToleranceProfile(value);
                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, config);
            }
        }

        /// <summary>
        /// Creates a new item template of type SQC
        /// </summary>
        /// <returns>Item template of type SQC.</returns>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            // The template is created for this method but not added to it; callers hand it to
            // AddItemTemplate. Invalid units are replaced against the method's display units
            // first, then ResetChanged runs so that this adjustment does not leave the new
            // template reported as changed.
            IInternalWeighingItemTemplate sqcWeighingItemTemplate = _sqcWeighingMethodComponentFactory.CreateSqcWeighingItemTemplate(this);
            sqcWeighingItemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
            sqcWeighingItemTemplate.ResetChanged();

            return sqcWeighingItemTemplate;
        }

        public override void AddItemTemplate(IWeighingItemTemplate itemTemplate)
        {
            // Only templates implementing ISqcWeighingItemTemplate are accepted. Any other
            // template type raises ArgumentOutOfRangeException before the base method sees it.
            if (!(ParameterHelper.ThrowIfNull(itemTemplate, "itemTemplate") is ISqcWeighingItemTemplate))
            {
                throw new ArgumentOutOfRangeException("itemTemplate");
            }

            base.AddItemTemplate(itemTemplate);
        }
        #endregion ISqcWeighingMethod Members

        #region IWeighingMethod Members

        protected override void UpdateInvalidThresholdUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // Materialized once, so the base method and both configuration updates get the same
            // units without enumerating the caller's sequence three times.
            WeightUnit[] validUnits = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

            // The base runs first. Then each configuration replaces its threshold unit through a
            // ref helper that may swap the field.
            base.UpdateInvalidThresholdUnits(validUnits);
            AutomaticResultTriggerConfigurationUpdateInvalidThresholdUnit(ref _automaticResultTriggerConfiguration, validUnits);
            AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit(ref _automaticZeroTareConfiguration, validUnits);
        }

        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            WeightUnit[] validUnits = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

            // The && operators short-circuit, and the result is true only if all three checks
            // accept. For example, if the base returns true and the result-trigger check returns
            // false, the zero/tare check never runs and false is returned.
            bool isValidActiveUnits = base.ValidateActiveUnits(validUnits)
                && AutomaticResultTriggerConfigurationValidateActiveUnits(_automaticResultTriggerConfiguration, validUnits)
                && AutomaticZeroTareConfigurationValidateActiveUnits(_automaticZeroTareConfiguration, validUnits);

            return isValidActiveUnits;
        }

        public override object Clone()
        {
            // Delegates to the private copy constructor. Cached unit lists and the liquid-sample
            // flag are rebuilt by the copy, not carried over.
            return new SqcWeighingMethod(this);
        }

        #endregion IWeighingMethod Members

        #region IProtocolSectionConfigurationProvider<WeighingMethodProtocolSection> Members

        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                // Built anew on every read. The SQC-specific parts come first and the base parts
                // are appended after them, so a listing shows, for example,
                // AutomaticResultCreation before any base part.
                List<MethodProtocolPartTask> certainMethodSpecificParts = new List<MethodProtocolPartTask>
                                                                              {
                                                                                  MethodProtocolPartTask.AutomaticResultCreation,
                                                                                  MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                                                                                  MethodProtocolPartTask.Minimum,
                                                                                  MethodProtocolPartTask.Maximum,
                                                                                  MethodProtocolPartTask.Range,
                                                                                  MethodProtocolPartTask.Average,
                                                                                  MethodProtocolPartTask.StandardDeviation,
                                                                                  MethodProtocolPartTask.RelativeStandardDeviation,
                                                                                  MethodProtocolPartTask.TimeSpan,
                                                                                  MethodProtocolPartTask.ToleranceChart,
                                                                                  MethodProtocolPartTask.CountAboveSecondUpperTolerance,
                                                                                  MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance,
                                                                                  MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance,
                                                                                  MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance,
                                                                                  MethodProtocolPartTask.CountBelowSecondLowerTolerance
                                                                              };
                // Duplicates are not filtered; a part that also appeared in the base list would be
                // listed twice.
                certainMethodSpecificParts.AddRange(base.AvailableTaskParts);

                return new ReadOnlyCollection<MethodProtocolPartTask>(certainMethodSpecificParts);

            }
        }

        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                // The same pattern is used for item parts: liquid density, packaging tare and
                // tolerance-related parts come first, then the base item parts.
                List<MethodProtocolPartItem> certainMethodSpecificParts = new List<MethodProtocolPartItem>
                                                                              {
                                                                                  MethodProtocolPartItem.LiquidDensity,
                                                                                  MethodProtocolPartItem.UsePackagingTare,
                                                                                  MethodProtocolPartItem.PackagingTare,
                                                                                  MethodProtocolPartItem.UseAverageAsNominal,
                                                                                  MethodProtocolPartItem.NominalAndTolerances,
                                                                                  MethodProtocolPartItem.PlausibilityReferencesAndTolerances,
                                                                                  MethodProtocolPartItem.PlausibilityLimits,
                                                                                  MethodProtocolPartItem.ToleranceState
                                                                              };
                certainMethodSpecificParts.AddRange(base.AvailableItemParts);

                return new ReadOnlyCollection<MethodProtocolPartItem>(certainMethodSpecificParts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                // Only NetExcludingPackaging is added ahead of the base result parts.
                List<MethodProtocolPart> certainMethodSpecificParts = new List<MethodProtocolPart>
                                                                          {
                                                                              MethodProtocolPart.NetExcludingPackaging
                                                                          };
                certainMethodSpecificParts.AddRange(base.AvailableResultParts);

                return new ReadOnlyCollection<MethodProtocolPart>(certainMethodSpecificParts);
            }
        }

        protected override void SetProtocolSectionConfigurationToDefault(ProtocolConfigurator configurator, MethodProtocolSection section)
        {
            // Only the Balance and Task sections get defaults here. Any other section falls
            // through the switch without parts from this method. AutomaticResultCreation and
            // TimeSpan are offered in AvailableTaskParts but are not in the Task defaults, so they
            // start unselected.
            switch (section)
            {
                case MethodProtocolSection.Balance:
                    configurator.AddPart(MethodProtocolPart.BalanceSerialNumber, true);
                    configurator.AddPart(MethodProtocolPart.BalanceType, true);
                    break;

                case MethodProtocolSection.Task:
                    // Besides method name and task identifiers, the Task defaults cover every
                    // statistic and tolerance-count part from the SQC list.
                    configurator.AddPart(MethodProtocolPartTask.MethodName, true);
                    configurator.AddPart(MethodProtocolPartTask.TaskIdentifiers, true);
                    configurator.AddPart(MethodProtocolPartTask.NumberOfItemsUsedForStatistics, true);
                    configurator.AddPart(MethodProtocolPartTask.Minimum, true);
                    configurator.AddPart(MethodProtocolPartTask.Maximum, true);
                    configurator.AddPart(MethodProtocolPartTask.Range, true);
                    configurator.AddPart(MethodProtocolPartTask.Average, true);
                    configurator.AddPart(MethodProtocolPartTask.StandardDeviation, true);
                    configurator.AddPart(MethodProtocolPartTask.RelativeStandardDeviation, true);
                    configurator.AddPart(MethodProtocolPartTask.ToleranceChart, true);
                    configurator.AddPart(MethodProtocolPartTask.CountAboveSecondUpperTolerance, true);
                    configurator.AddPart(MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance, true);
                    configurator.AddPart(MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance, true);
                    configurator.AddPart(MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance, true);
                    configurator.AddPart(MethodProtocolPartTask.CountBelowSecondLowerTolerance, true);
                    break;
            }
        }
        #endregion IProtocolSectionConfigurationProvider<WeighingMethodProtocolSection> Members

        #region IAntitservAfterWeighingConfigurationProvider
        /// <summary>
        /// Sealed and fixed at false.
        /// </summary>
        public sealed override bool PredefinedItems
        {
            get
            {
                return false;
            }
            set
            {
                // Assigning false does nothing, and assigning true throws
                // InvalidOperationException, so the value can never become true.
                if (value)
                {
                    throw new InvalidOperationException("SQC weighing method can not have predefined items.");
                }
            }
        }

        /// <summary>
        /// Always false in this class. The value is passed to InitializeItemTemplates in both
        /// public constructors and to the base in the copy constructor.
        /// </summary>
        public override bool IsSmartTracEnabled
        {
            get
            {
                return false;
            }
        }
        #endregion IAntitservAfterWeighingConfigurationProvider

        #region IToleranceProfileConfigurationProvider Members
        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get { return _toleranceProfileConfiguration; }
            // Routed through the same helper as the ToleranceProfile setter, which receives the
            // field by ref and may replace it.
            set { SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value); }
        }
        #endregion IToleranceProfileConfigurationProvider Members

        #region IAutomaticResultTriggerConfigurationProvider Members
        public IEnumerable<AutomaticResultTrigger> SupportedAutomaticResultTriggers
        {
            get
            {
                // A new three-element array is returned on every read. Only None and the two
                // sample-tare threshold triggers are offered.
                return new[]
                           {
                               AutomaticResultTrigger.None,
                               AutomaticResultTrigger.WithoutSampleTareBelowThreshold,
                               AutomaticResultTrigger.WithoutSampleTareExceedThreshold
                           };
            }
        }
        #endregion

        #region IAutomaticTareAfterResultConfigurationProvider Members
        public bool IsAutomaticTareAfterResultConfigurable
        {
            // Constant true.
            get { return true; }
        }

        public AutomaticTareAfterResultConfiguration AutomaticTareAfterResultConfiguration
        {
            get
            {
                return _automaticTareAfterResultConfiguration;
            }
            set
            {
                // The helper receives the field by ref and may replace it; the getter then returns
                // the new object.
                SetAutomaticTareAfterResultConfiguration(ref _automaticTareAfterResultConfiguration, value);
            }
        }
        #endregion IAutomaticTareAfterResultConfigurationProvider Members

        #region IAutomaticResultTriggerConfigurationProvider Members
        public AutomaticResultTriggerConfiguration AutomaticResultTriggerConfiguration
        {
            get
            {
                return _automaticResultTriggerConfiguration;
            }
            set
            {
                // Same ref-helper pattern. Threshold units held by this configuration are also
                // updated in UpdateInvalidThresholdUnits and checked in ValidateActiveUnits.
                SetAutomaticResultTriggerConfiguration(ref _automaticResultTriggerConfiguration, value);
            }
        }
        #endregion IAutomaticResultTriggerConfigurationProvider Members

        #region IAutomaticZeroTareConfigurationProvider Members
        public bool IsAutomaticZeroTareConfigurable
        {
            // Constant true. Which tare modes are allowed is limited in CreateConfigurations.
            get { return true; }
        }

        public AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration
        {
            get
            {
                return _automaticZeroTareConfiguration;
            }
            set
            {
                SetAutomaticZeroTareConfiguration(ref _automaticZeroTareConfiguration, value);
            }
        }
        #endregion IAutomaticZeroTareConfigurationProvider Members

        #region IAntistaticConfigurationProvider Members
        public AntistaticConfiguration AntistaticConfiguration
        {
            get
            {
                return _antistaticConfiguration;
            }
            set
            {
                SetAntistaticConfiguration(ref _antistaticConfiguration, value);
            }
        }
        #endregion IAntistaticConfigurationProvider Members

        #region IAutomaticFeederConfigurationProvider Members
        public AutomaticFeederConfiguration AutomaticFeederConfiguration
        {
            get
            {
                return _automaticFeederConfiguration;
            }
            set
            {
                // The old flag is captured before the replacement, because the sample-series reset
                // below must run only when feeder support actually flips. For example, false to
                // true triggers the reset, while changing other feeder settings with support
                // staying true does not.
                bool wasAutomaticFeederSupport = _automaticFeederConfiguration.AutomaticFeederSupport;

                SetAutomaticFeederConfiguration(ref _automaticFeederConfiguration, value);

                bool isAutomaticFeederSupport = _automaticFeederConfiguration.AutomaticFeederSupport;
                if (wasAutomaticFeederSupport != isAutomaticFeederSupport)
                {
                    // Writes through SetSampleSeriesConfiguration directly, not through the
                    // SampleSeriesConfiguration property, whose guard would throw here once feeder
                    // support has been turned on.
                    SampleSeriesConfiguration config = _sampleSeriesConfiguration.ChangeNumberOfItemsToFeedManually(DefaultNumberOfItemsToFeedManually);
                    SetSampleSeriesConfiguration(ref _sampleSeriesConfiguration, config, true);

                    // IsSampleSeriesConfigurable has no setter of its own and is derived from
                    // feeder support, so its change notification is raised here.
                    OnPropertyChanged("IsSampleSeriesConfigurable");
                }
            }
        }
        #endregion IAutomaticFeederConfigurationProvider Members

        #region ISampleSeriesConfigurationProvider Members
        public bool IsSampleSeriesConfigurable
        {
            get
            {
                // True exactly when feeder support is off.
                return !_automaticFeederConfiguration.AutomaticFeederSupport;
            }
        }

        public SampleSeriesConfiguration SampleSeriesConfiguration
        {
            get
            {
                return _sampleSeriesConfiguration;
            }
            set
            {
                // Rejects outside changes while feeder support is on. The feeder setter bypasses
                // this check by calling the helper directly.
                if (!IsSampleSeriesConfigurable)
                {
                    throw new InvalidOperationException("The number of items to feed manually cannot be configured when automatic feeder support is enabled.");
                }

                // The false argument differs from the true argument passed in the feeder setter's
                // reset path.
                SetSampleSeriesConfiguration(ref _sampleSeriesConfiguration, value, false);
            }
        }
        #endregion ISampleSeriesConfigurationProvider Members

        #region IBatchStatisticsConfigurationProvider Member
        public BatchStatisticsConfiguration BatchStatisticsConfiguration
        {
            get
            {
                return _batchStatisticsConfiguration;
            }
            set
            {
                // Uses the private helper below, which writes the batch settings into the entity
                // field by field.
                SetBatchStatisticsConfiguration(ref _batchStatisticsConfiguration, value);
            }
        }
        #endregion IBatchStatisticsConfigurationProvider Member

        #region ITaskStatisticsConfigurationProvider Members
        public TaskStatisticsConfiguration TaskStatisticsConfiguration
        {
            get
            {
                return _taskStatisticsConfiguration;
            }
            set
            {
                // Same ref-helper pattern. This configuration is created without reading the
                // entity (see CreateConfigurations).
                SetTaskStatisticsConfiguration(ref _taskStatisticsConfiguration, value);
            }
        }
        #endregion ITaskStatisticsConfigurationProvider Members

        #region SQC methods are currently not templateable

        public override bool CanBeSavedAsPredefined
        {
            // Constant false, so this method type is never offered for saving as predefined.
            get { return false; }
        }
        #endregion

        #region missing parts implementations
        public virtual IEnumerable<CustomUnitDefinition> AvailableCustomLiquidDisplayUnits
        {
            get
            {
                // Pairs every liquid display unit with the single template's current density.
                // Nothing is cached: each read rebuilds the list, and ToList fetches the density
                // once per unit during the get.
                var result = AvailableLiquidDisplayUnits.Select(unit => LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(LiquidDensityFromItemTemplate, unit));
                return result.ToList();
            }
        }

        public virtual IEnumerable<CustomUnitDefinition> AvailableCustomLiquidToleranceUnits
        {
            get
            {
                // Holds at most one entry, because AvailableLiquidToleranceUnits yields zero or
                // one unit.
                var result = AvailableLiquidToleranceUnits.Select(unit => LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(LiquidDensityFromItemTemplate, unit));
                return result.ToList();
            }
        }

        public virtual IEnumerable<LiquidUnit> AvailableLiquidDisplayUnits
        {
            get
            {
                // The ?? operator with an assignment builds and stores the value on first read and
                // returns the stored value afterwards. What is stored is a deferred query, so each
                // enumeration reruns it over the LiquidUnit values.
                return _availableLiquidDisplayUnits ?? (_availableLiquidDisplayUnits = BuildLiquidDisplayUnits());
            }
        }

        public virtual IEnumerable<LiquidUnit> AvailableLiquidToleranceUnits
        {
            get
            {
                // For example, a template liquid unit of Milliliter yields a one-element list,
                // while None yields an empty list. A new list is built on each read.
                LiquidUnit itemTemplateUnit = LiquidUnitFromItemTemplate;
                List<LiquidUnit> result = new List<LiquidUnit>();
                if (itemTemplateUnit != LiquidUnit.None)
                {
                    result.Add(itemTemplateUnit);
                }
                return result;
            }
        }

        public IEnumerable<WeightUnit> AvailablePackagingTareUnits
        {
            get
            {
                // Same lazy caching as the liquid display units. The two source sequences are
                // captured on first read (see BuildPackagingTareUnits).
                return _availablePackagingTareUnits ?? (_availablePackagingTareUnits = BuildPackagingTareUnits());
            }
        }

        public override CustomUnitDefinition CurrentCustomUnitDefinition
        {
            get
            {
                // SingleOrDefault returns null when there is no template and throws when there is
                // more than one. The as cast yields null for a template that does not implement
                // IWeighingResultItemTemplate, and both null cases return null.
                var ItemTemplate = ItemTemplates.SingleOrDefault() as IWeighingResultItemTemplate;
                return ItemTemplate == null ? null : ItemTemplate.CustomUnit;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the liquid sample is enabled.
        /// </summary>
        public bool IsLiquidSampleEnabled
        {
            get
            {
                // On first read the flag becomes true when the template's liquid unit is anything
                // other than None. The cached value then stays in place even if the template's
                // unit later changes by another route.
                if (_isLiquidSampleEnabled == null)
                {
                    _isLiquidSampleEnabled = LiquidUnitFromItemTemplate != LiquidUnit.None;
                }
                return _isLiquidSampleEnabled.Value;
            }
            set
            {
                // Reading through the getter fills the cache before the comparison. When the value
                // is unchanged, nothing is cleared, set or registered.
                bool oldValue = IsLiquidSampleEnabled;
                if (oldValue != value)
                {
                    // Stored before SetDisplayUnitForTemplates runs, because that method reads
                    // IsLiquidSampleEnabled to choose units. ClearAvailableUnits runs first,
                    // before any template units are set.
                    _isLiquidSampleEnabled = value;
                    ClearAvailableUnits();
                    SetDisplayUnitForTemplates();
                    RegisterChange("IsLiquidSampleEnabled", oldValue, value);
                }
            }
        }

        public void ResetToleranceUnits()
        {
            // Exposes ClearToleranceUnits publicly without any further checks.
            ClearToleranceUnits();
        }
        #endregion missing parts implementations

        #region protected
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            // SQC offers no info units: each call returns a new empty list.
            return new List<WeightUnit>();
        }
        #endregion protected

        #region private
        private static IEnumerable<LiquidUnit> BuildLiquidDisplayUnits()
        {
            // Deferred query over every LiquidUnit value except None.
            return from x in EnumHelper.GetValues<LiquidUnit>()
                   where x != LiquidUnit.None
                   select x;
        }

        private IEnumerable<WeightUnit> BuildPackagingTareUnits()
        {
            // Both properties are read when the query is built, so AllowedUnitsProvider as it was
            // on first access stays in use for the cached result. Intersect yields distinct units
            // in loadcell order. For example, loadcell {Gram, Kilogram, Pieces} and allowed
            // {Pieces, Gram} give {Gram}, because Pieces is then filtered out.
            return LoadcellSettings.AvailableDisplayUnits
                .Intersect(AllowedUnitsProvider.AllowedUnits)
                .Where(u => u != WeightUnit.Pieces && u != WeightUnit.ColorIndex);
        }

        private LiquidUnit LiquidUnitFromItemTemplate
        {
            get
            {
                // Single throws InvalidOperationException unless exactly one template exists, and
                // the cast throws if that template is not an SQC template.
                var itemTemplate = (ISqcWeighingItemTemplate)this.ItemTemplates.Single();
                return itemTemplate.LiquidUnit;
            }
        }

        private Devices.Utilities.ValueWithPrecision LiquidDensityFromItemTemplate
        {
            get
            {
                // Looked up afresh on each call; AvailableCustomLiquidDisplayUnits calls this once
                // per liquid unit.
                var itemTemplate = (ISqcWeighingItemTemplate)this.ItemTemplates.Single();
                return itemTemplate.LiquidDensity;
            }
        }

        void CreateConfigurations()
        {
            // Some factory calls receive this while fields later in this list are still
            // unassigned, so the order of these assignments matters to any factory that reads back
            // from the method.
            _automaticResultTriggerConfiguration = MethodConfigurationFactory.CreateAutomaticResultTriggerConfiguration(this, Entity);
            // Only NoTare and AutomaticTare are offered for automatic zero/tare.
            List<TareMode> supportedModes = new List<TareMode> { TareMode.NoTare, TareMode.AutomaticTare };
            _automaticZeroTareConfiguration = MethodConfigurationFactory.CreateAutomaticZeroTareConfiguration(supportedModes, Entity);
            _antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
            _automaticTareAfterResultConfiguration = MethodConfigurationFactory.CreateAutomaticTareAfterResultConfiguration(this, Entity);
            _automaticFeederConfiguration = MethodConfigurationFactory.CreateAutomaticFeederConfigurationWithoutDefinablePlausibility(this, Entity);
            _sampleSeriesConfiguration = MethodConfigurationFactory.CreateSampleSeriesConfiguration(Entity);
            _batchStatisticsConfiguration = MethodConfigurationFactory.CreateBatchStatisticsConfiguration(Entity);
            // Unlike the other configurations, task statistics are created without reading Entity.
            _taskStatisticsConfiguration = MethodConfigurationFactory.CreateTaskStatisticsConfigurationForSqc();
        }

        void SetDisplayUnitForTemplates()
        {
            foreach (var itemTemplate in ItemTemplates)
            {
                // The cast throws if a template other than an SQC template is present;
                // AddItemTemplate prevents adding other kinds.
                ISqcWeighingItemTemplate sqcItemTemplate = (ISqcWeighingItemTemplate)itemTemplate;
                // Liquid mode forces Pieces. Otherwise Gram is chosen if it is a display unit,
                // else the first display unit, or default(WeightUnit) when there are none. For
                // example, {Kilogram, Gram} gives Gram and {Kilogram, Pound} gives Kilogram.
                // BuildDisplayUnits may be called twice.
                WeightUnit Unit = this.IsLiquidSampleEnabled
                    ? WeightUnit.Pieces
                    : BuildDisplayUnits().Contains(WeightUnit.Gram) ? WeightUnit.Gram : BuildDisplayUnits().FirstOrDefault();
                // Milliliter is not None, so the template's liquid unit agrees with the flag as
                // the getter would derive it.
                var liquidUnit = this.IsLiquidSampleEnabled ? LiquidUnit.Milliliter : LiquidUnit.None;
                sqcItemTemplate.SetDisplayAndLiquidUnit(liquidUnit, Unit);
            }
        }

        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            // Static because it runs inside the base-constructor argument list, where instance
            // members cannot be used. The generic defaults are applied first, and the SQC values
            // below overwrite them.
            MethodEntity entity = new MethodEntity();
            WeighingMethod.InitializeDefaultEntity(entity, guiUser);

            entity.AutoProtocol = 0;
            entity.MethodType = (int)MethodType.Sqc;

            // One task identifier is active. All three name slots are filled anyway, and only slot
            // 1 gets an explicit mode.
            entity.TaskIdCount = 1;
            entity.TaskIdName1 = "{SqcWeighingTaskIdName1}";
            entity.TaskIdName2 = "{SqcWeighingTaskIdName2}";
            entity.TaskIdName3 = "{SqcWeighingTaskIdName3}";
            entity.TaskIdMode1 = (int)IdentifierSuffix.None;

            // No result identifiers are active by default; the names and the first mode are still
            // preset.
            entity.ResultIdCount = 0;
            entity.ResultIdName1 = "{SqcWeighingResultIdName1}";
            entity.ResultIdName2 = "{SqcWeighingResultIdName2}";
            entity.ResultIdName3 = "{SqcWeighingResultIdName3}";
            entity.ResultIdMode1 = (int)IdentifierSuffix.None;

            // Static detection starts enabled for new SQC methods.
            entity.AntistaticStaticDetectMode = (int)StaticDetectMode.Enabled;

            return entity;
        }

        private void SetBatchStatisticsConfiguration(ref BatchStatisticsConfiguration currentConfiguration, BatchStatisticsConfiguration newConfiguration)
        {
            // An equal configuration returns early, with no access check, validation or
            // notification. Assigning an unchanged value therefore succeeds even without write
            // access.
            if (currentConfiguration.Equals(newConfiguration))
            {
                return;
            }

            // Access check and validation both run before any entity write, so if either throws,
            // neither the entity nor the field has been touched.
            CheckWriteAccess();

            MethodConfigurationFactory.CreateBatchStatisticsConfigurationValidator().Validate(newConfiguration);

            // Old and new values are captured up front so each of the four settings can be
            // compared on its own.
            bool oldIsBatch1StatisticsEnabled = currentConfiguration.IsBatch1StatisticEnabled;
            bool newIsBatch1StatisticsEnabled = newConfiguration.IsBatch1StatisticEnabled;
            bool oldIsBatch2StatisticsEnabled = currentConfiguration.IsBatch2StatisticEnabled;
            bool newIsBatch2StatisticsEnabled = newConfiguration.IsBatch2StatisticEnabled;
            string oldBatch1StatisticsName = currentConfiguration.Batch1StatisticName;
            string newBatch1StatisticsName = newConfiguration.Batch1StatisticName;
            string oldBatch2StatisticsName = currentConfiguration.Batch2StatisticName;
            string newBatch2StatisticsName = newConfiguration.Batch2StatisticName;

            // Only differing settings are written and registered. For example, turning batch 1 on
            // while the names stay the same writes only Bool1 and registers one change. Batch 2
            // maps to Bool5, and the names map to String1 and String2.
            if (oldIsBatch1StatisticsEnabled != newIsBatch1StatisticsEnabled)
            {
                Entity.Bool1 = newIsBatch1StatisticsEnabled;
                RegisterChange("IsBatch1StatisticEnabled", oldIsBatch1StatisticsEnabled, newIsBatch1StatisticsEnabled, false);
            }

            if (oldIsBatch2StatisticsEnabled != newIsBatch2StatisticsEnabled)
            {
                Entity.Bool5 = newIsBatch2StatisticsEnabled;
                RegisterChange("IsBatch2StatisticEnabled", oldIsBatch2StatisticsEnabled, newIsBatch2StatisticsEnabled, false);
            }

            if (oldBatch1StatisticsName != newBatch1StatisticsName)
            {
                Entity.String1 = newBatch1StatisticsName;
                RegisterChange("Batch1StatisticName", oldBatch1StatisticsName, newBatch1StatisticsName, false);
            }

            if (oldBatch2StatisticsName != newBatch2StatisticsName)
            {
                Entity.String2 = newBatch2StatisticsName;
                RegisterChange("Batch2StatisticName", oldBatch2StatisticsName, newBatch2StatisticsName, false);
            }

            // The field is replaced only after the entity writes, and a single notification covers
            // the whole configuration.
            currentConfiguration = newConfiguration;
            OnPropertyChanged("BatchStatisticsConfiguration");
        }
        #endregion private
    }
}
