namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;


    /// <summary>
    /// Represents a weighing method based on density determination of solids.
    /// </summary>
    internal class DensityDeterminationMethod : WeighingMethod
                                              , IDensityDeterminationMethod
                                              , IToleranceProfileConfigurationProvider
                                              , IInternalMethodProtocolSectionConfigurationProvider
                                              , IProtocolSectionConfigurationProvider<MethodProtocolSection>
                                              , ICaptureModeConfigurationProvider
                                              , ICaptureModeConfigurationDefaultsProvider
                                              , ITaskStatisticsConfigurationProvider
    {
        #region Fields
        private readonly IDensityDeterminationMethodComponentFactory _densityDeterminationMethodComponentFactory;
        private ToleranceProfileConfiguration _toleranceProfileConfiguration;
        private CaptureModeConfiguration _captureModeConfiguration;
        private TaskStatisticsConfiguration _taskStatisticsConfiguration;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DensityDeterminationMethod"/> class.
        /// For applying deep copy of the orignal object.
        /// Used by Predefined Items.
        /// </summary>
        /// <param name="original">The original.</param>
        private DensityDeterminationMethod(DensityDeterminationMethod original)
            : base(original, original.IsSmartTracEnabled)
        {
            // No need to clone immutable types.
            _densityDeterminationMethodComponentFactory = original._densityDeterminationMethodComponentFactory;
            // The configuration objects are shared with the original, not copied. This relies on
            // them being immutable. Changes go through the setters, which swap in a new instance.
            _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
            _captureModeConfiguration = original._captureModeConfiguration;
            _taskStatisticsConfiguration = original.TaskStatisticsConfiguration;

            // Units allowed by the method follow the tolerance profile. This must come after the
            // tolerance configuration field is set.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // Copying counts as no edit. The clone starts unchanged even though its fields were
            // assigned above.
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityDeterminationMethod"/> class.
        /// For inserting new <see cref="DensityDeterminationMethod" />.
        /// </summary>
        /// <param name="densityDeterminationMethodComponentFactory">The density determination method component factory.</param>
        /// <param name="methodConfigurationFactory">The method configuration factory.</param>
        /// <param name="alibiMemoryService">The alibi memory service.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="daVinciApplication">The da vinci application.</param>
        /// <param name="permissionService">The permission service.</param>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory.</param>
        /// <param name="methodDataAccessLayer">The method data access layer.</param>
        /// <param name="localization">The localization.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DensityDeterminationMethod(IDensityDeterminationMethodComponentFactory densityDeterminationMethodComponentFactory, IMethodConfigurationFactory methodConfigurationFactory, IAlibiMemoryService alibiMemoryService, ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication, IPermissionService permissionService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer, ILocalization localization)
            : base(CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser), methodConfigurationFactory, alibiMemoryService, loadcellSettings, daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
        {
            ParameterHelper.ThrowIfNull(densityDeterminationMethodComponentFactory, "densityDeterminationMethodComponentFactory");

            _densityDeterminationMethodComponentFactory = densityDeterminationMethodComponentFactory;
            // A new method gets the default tolerance profile. Units are bound to it just below,
            // so the profile must be created first.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
            // Statistics for this method leave out sum and range.
            _taskStatisticsConfiguration = MethodConfigurationFactory.CreateTaskStatisticsConfigurationWithoutSumAndRange(Entity);

            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            _captureModeConfiguration = MethodConfigurationFactory.CreateCaptureModeConfiguration(Entity);

            // Runs after the capture mode and statistics configurations exist and before any
            // template is created, so the report defaults are in place when templates are built.
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            IInternalWeighingItemTemplate densityDeterminationItemTemplate = _densityDeterminationMethodComponentFactory.CreateDensityDeterminationItemTemplate(this);

            // The new method starts with exactly one template. The DeterminationType setter relies
            // on this.
            InitializeItemTemplates(IsSmartTracEnabled, densityDeterminationItemTemplate);

            // Runs once the tolerance profile and templates exist, so units that the profile does
            // not allow are corrected before the method is marked unchanged.
            UpdateInvalidUnits();

            // Marked last, so none of the default setup above counts as a user change.
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityDeterminationMethod"/> class.
        /// For reloading a <see cref="DensityDeterminationMethod"/> from the database.
        /// </summary>
        /// <param name="entity">The method entity.</param>
        /// <param name="templates">The templates.</param>
        /// <param name="densityDeterminationMethodComponentFactory">The density determination method component factory.</param>
        /// <param name="methodConfigurationFactory">The method configuration factory.</param>
        /// <param name="alibiMemoryService">The alibi memory service.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="daVinciApplication">The da vinci application.</param>
        /// <param name="permissionService">The permission service.</param>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory.</param>
        /// <param name="methodDataAccessLayer">The method data access layer.</param>
        /// <param name="localization">The localization.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DensityDeterminationMethod(MethodEntity entity, IEnumerable<ItemTemplateEntity> templates, IDensityDeterminationMethodComponentFactory densityDeterminationMethodComponentFactory, IMethodConfigurationFactory methodConfigurationFactory, IAlibiMemoryService alibiMemoryService, ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication, IPermissionService permissionService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer, ILocalization localization)
            : base(entity, methodConfigurationFactory, alibiMemoryService, loadcellSettings, daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
        {
            ParameterHelper.ThrowIfNull(densityDeterminationMethodComponentFactory, "densityDeterminationMethodComponentFactory");

            _densityDeterminationMethodComponentFactory = densityDeterminationMethodComponentFactory;
            // On reload, the tolerance profile comes from the stored entity, not from the
            // defaults.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
            _taskStatisticsConfiguration = MethodConfigurationFactory.CreateTaskStatisticsConfigurationWithoutSumAndRange(Entity);

            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            _captureModeConfiguration = MethodConfigurationFactory.CreateCaptureModeConfiguration(Entity);

            // With null templates the method loads with no item templates. The stored report
            // configuration is kept, because protocol defaults are not reapplied on reload.
            if (templates != null)
            {
                IInternalWeighingItemTemplate[] itemTemplates = templates.Select(templateEntity => _densityDeterminationMethodComponentFactory.CreateDensityDeterminationItemTemplate(templateEntity, this)).ToArray();
                InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
            }

            // Loading from the database is not an edit, so the method starts unchanged.
            EnsureUnchangedRecursively();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the tolerance profile.
        /// </summary>
        /// <value>The tolerance profile.</value>
        public override IToleranceProfile ToleranceProfile
        {
            get
            {
                return ToleranceProfileConfiguration.ToleranceProfile;
            }

            set
            {
                // The configuration is replaced by a new instance that carries the new profile,
                // not changed in place. Assigning through the setter records the change.
                ToleranceProfileConfiguration toleranceProfileConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);

                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, toleranceProfileConfiguration);
            }
        }

        /// <summary>
        /// Gets the entity with initialized values.
        /// </summary>
        /// <param name="guiUser">The GUI user.</param>
        /// <returns>Returns the entity.</returns>
        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            MethodEntity entity = new MethodEntity();
            InitializeDefaultEntity(entity, guiUser);
            // The names in braces look like keys for localized text, not final labels.
            entity.MethodName = "Density of a solid";
            entity.MethodType = (int)MethodType.DensityDetermination;
            // One result ID and one task ID are active by default. The second and third names are
            // kept for when the counts are raised.
            entity.ResultIdCount = 1;
            entity.ResultIdName1 = "{DensityResultIdName1}";
            entity.ResultIdName2 = "{DensityResultIdName2}";
            entity.ResultIdName3 = "{DensityResultIdName3}";
            entity.TaskIdCount = 1;
            entity.TaskIdName1 = "{DensityTaskIdName1}";
            entity.TaskIdName2 = "{DensityTaskIdName2}";
            entity.TaskIdName3 = "{DensityTaskIdName3}";
            return entity;
        }

        /// <summary>
        /// Gets a value indicating whether this can be saved as predefined.
        /// </summary>
        public override bool CanBeSavedAsPredefined
        {
            // This method type can never be saved as predefined.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this method has predefined items.
        /// </summary>
        /// <value>Is true if it contains predefined items otherwise false.</value>
        public sealed override bool PredefinedItems
        {
            get { return PersistedPredefinedItems; }
            set { PersistedPredefinedItems = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is smart trac enabled.
        /// </summary>
        public sealed override bool IsSmartTracEnabled
        {
            // Smart trac is always off here, and the constructors pass this value to the base
            // class and to template initialization.
            get { return false; }
        }

        /// <summary>
        /// Gets the tolerance profile configuration.
        /// </summary>
        /// <value>The tolerance profile configuration.</value>
        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get { return _toleranceProfileConfiguration; }

            set { SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value); }
        }

        /// <summary>
        /// Gets the capture mode configuration.
        /// </summary>
        /// <value>The capture mode configuration.</value>
        public CaptureModeConfiguration CaptureModeConfiguration
        {
            get { return _captureModeConfiguration; }

            set { SetCaptureModeConfiguration(ref _captureModeConfiguration, value); }
        }

        /// <summary>
        /// Gets the task statistics configuration.
        /// </summary>
        /// <value>The task statistics configuration.</value>
        public TaskStatisticsConfiguration TaskStatisticsConfiguration
        {
            get { return _taskStatisticsConfiguration; }

            set { SetTaskStatisticsConfiguration(ref _taskStatisticsConfiguration, value); }
        }

        /// <summary>
        /// Gets the supported capture modes.
        /// </summary>
        /// <value>The supported capture modes.</value>
        public IEnumerable<WeighingCaptureMode> SupportedCaptureModes
        {
            // Only no capture and immediate capture are offered.
            get { return new[] { WeighingCaptureMode.StableWeight, WeighingCaptureMode.Immediate }; }
        }

        /// <summary>
        /// Gets or sets the determination type.
        /// </summary>
        /// <value>The type of the density determination.</value>
        public DensityDeterminationType DeterminationType
        {
            // A null Int1 reads as Solid, so a stored entity without this value behaves as a solid
            // determination.
            get { return (DensityDeterminationType?)Entity.Int1 ?? DensityDeterminationType.Solid; }

            set
            {
                DensityDeterminationType oldValue = DeterminationType;

                if (oldValue != value)
                {
                    // The type can only change before the method is first saved. Once saved, its
                    // items were recorded with the old template, so changing it later throws.
                    if (!IsNew)
                    {
                        throw new InvalidOperationException("DeterminationType can only be set while method is new.");
                    }

                    CheckWriteAccess();

                    Entity.Int1 = (int)value;

                    // The determination type decides which item template the method needs, so
                    // exactly one template must exist here; Single throws if there are none or
                    // more than one.
                    var itemTemplateToRemove = ItemTemplates.Single();
                    // The new template is added before the old one is deleted, so the method holds
                    // a template at every step of the swap.
                    AddItemTemplate(CreateItemTemplate());
                    DeleteItemTemplate(itemTemplateToRemove);
                    // The default report parts for items depend on the determination type, so they
                    // are rebuilt after the type changes. Any earlier report choices are replaced
                    // by these defaults.
                    InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

                    RegisterChange("DeterminationType", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the density unit.
        /// </summary>
        /// <value>The density unit.</value>
        public DensityUnit DensityUnit
        {
            // A null Int4 reads as grams per cubic centimetre.
            get { return (DensityUnit?)Entity.Int4 ?? DensityUnit.GramPerCubicCentimeter; }

            set
            {
                DensityUnit oldValue = DensityUnit;

                if (oldValue != value)
                {
                    CheckWriteAccess();

                    Entity.Int4 = (int)value;

                    RegisterChange("DensityUnit", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of decimal places of the displayed density  value.
        /// </summary>
        public int DensityValueDecimalPlaces
        {
            // A null Int2 reads as 3 places. For example, a density would show as 2.700.
            get { return Entity.Int2 ?? 3; }

            set
            {
                int oldValue = DensityValueDecimalPlaces;

                if (oldValue != value)
                {
                    CheckWriteAccess();

                    // Only 1 to 5 places are accepted. Write access is checked first, so a user
                    // without rights gets the access error even for an out-of-range value.
                    var guard = ValidationHelper.ValidateIntegerValue(value, 1, 5);

                    if (!string.IsNullOrEmpty(guard))
                    {
                        throw new ArgumentOutOfRangeException("value", guard);
                    }

                    // The value is stored only after it passes validation, so an invalid value
                    // leaves the old one in place.
                    Entity.Int2 = value;

                    RegisterChange("DensityValueDecimalPlaces", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether air density compensation is turned on.
        /// </summary>
        public bool AirDensityCompensation
        {
            // A null Bool1 reads as true, so air buoyancy correction is on unless it was turned
            // off explicitly.
            get { return Entity.Bool1 ?? true; }

            set
            {
                bool oldValue = AirDensityCompensation;

                if (oldValue != value)
                {
                    CheckWriteAccess();

                    Entity.Bool1 = value;

                    RegisterChange("AirDensityCompensation", oldValue, value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Every new template is built by the density factory for this method, so it matches the
        /// current determination type.
        /// </summary>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            IInternalWeighingItemTemplate itemTemplate = _densityDeterminationMethodComponentFactory.CreateDensityDeterminationItemTemplate(this);

            return itemTemplate;
        }

        /// <summary>
        /// Creates a predefined method by deep copy of the object.
        /// </summary>
        /// <returns>Returns a new instance as a deep copy of the original instance.</returns>
        public override object Clone()
        {
            // Cloning uses the private copy constructor, which shares the immutable
            // configurations.
            return new DensityDeterminationMethod(this);
        }

        /// <summary>
        /// Builds the display units.
        /// </summary>
        /// <returns>Returns the exportable display units.</returns>
        protected override IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            // Custom units are removed from the display units. They are also removed from the
            // information units below.
            IEnumerable<WeightUnit> result = GetAllUnitsExceptCustomUnits(base.BuildDisplayUnits());

            return result;
        }

        /// <summary>
        /// Builds the information units.
        /// </summary>
        /// <returns>Returns the exportable information units.</returns>
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            IEnumerable<WeightUnit> result = GetAllUnitsExceptCustomUnits(base.BuildInfoUnits());

            return result;
        }

        /// <summary>
        /// Gets all units except the two custom units.
        /// </summary>
        /// <param name="allUnits">All units.</param>
        /// <returns>Returns all units except the custom ones.</returns>
        private static IEnumerable<WeightUnit> GetAllUnitsExceptCustomUnits(IEnumerable<WeightUnit> allUnits)
        {
            //// Simulated units are not supported because CC is not 1 g/cm^3.

            IEnumerable<WeightUnit> result = allUnits.Where(unit => unit != WeightUnit.CustomSimulated).Where(unit => unit != WeightUnit.CustomStandard);

            return result;
        }

        /// <summary>
        /// Gets the available task parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                // The density-specific parts are listed first, ahead of the general parts from the
                // base class. Sum is not among them, which matches statistics created without sum
                // and range.
                var parts = new List<MethodProtocolPartTask>
                            {
                                MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                                MethodProtocolPartTask.Minimum,
                                MethodProtocolPartTask.Maximum,
                                MethodProtocolPartTask.Range,
                                MethodProtocolPartTask.Average,
                                MethodProtocolPartTask.StandardDeviation,
                                MethodProtocolPartTask.RelativeStandardDeviation,
                                MethodProtocolPartTask.DensityValueDecimalPlaces,
                                MethodProtocolPartTask.AirDensityCompensation,
                                MethodProtocolPartTask.DensityDeterminationType,
                            };

                parts.AddRange(base.AvailableTaskParts);

                return new ReadOnlyCollection<MethodProtocolPartTask>(parts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                var parts = new List<MethodProtocolPartItem>
                            {
                                MethodProtocolPartItem.Temperature,
                                MethodProtocolPartItem.Density
                            };

                // Which item parts are offered depends on the determination type. Only the block
                // for the current type adds its parts.
                if (this.DeterminationType == DensityDeterminationType.Sinker)
                {
                    parts.Add(MethodProtocolPartItem.SinkerVolume);
                    parts.Add(MethodProtocolPartItem.DisplacedLiquidWeight);
                }

                if (this.DeterminationType == DensityDeterminationType.Solid)
                {
                    parts.Add(MethodProtocolPartItem.AuxiliaryLiquidNameAndDensity);
                    parts.Add(MethodProtocolPartItem.SampleVolume);
                    parts.Add(MethodProtocolPartItem.SampleWeightInAir);
                    parts.Add(MethodProtocolPartItem.SampleWeightInLiquid);
                }

                if (this.DeterminationType == default(DensityDeterminationType))
                {
                    parts.Add(MethodProtocolPartItem.PycnometerVolume);
                    parts.Add(MethodProtocolPartItem.PycnometerWeight);
                    parts.Add(MethodProtocolPartItem.PycnometerContentWeight);
                }

                parts.AddRange(base.AvailableItemParts);

                return new ReadOnlyCollection<MethodProtocolPartItem>(parts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                var parts = new List<MethodProtocolPart>();

                // The info weight part is not offered on XSR terminals.
                if (!TypeDataSettings.IsXsrTerminal)
                {
                    parts.Add(MethodProtocolPart.InfoWeight);
                }

                parts.AddRange(base.AvailableResultParts);

                return new ReadOnlyCollection<MethodProtocolPart>(parts);
            }
        }

        protected override void SetProtocolSectionConfigurationToDefault(ProtocolConfigurator configurator, MethodProtocolSection section)
        {
            switch (section)
            {
                case MethodProtocolSection.Task:
                    // Both task parts are printed by default. Other available task parts are not
                    // added here.
                    configurator.AddPart(MethodProtocolPartTask.AirDensityCompensation, true);
                    configurator.AddPart(MethodProtocolPartTask.DensityDeterminationType, true);

                    break;
                case MethodProtocolSection.Item:
                    // Every type-specific part is added, but only those for the current type are
                    // switched on. The others stay available but are not printed by default.
                    bool isSinker = this.DeterminationType == DensityDeterminationType.Sinker;
                    bool isSolid = this.DeterminationType == DensityDeterminationType.Solid;
                    bool isPycno = this.DeterminationType == DensityDeterminationType.Pycno;

                    // Temperature and density are printed for every determination type.
                    configurator.AddPart(MethodProtocolPartItem.Temperature, true);
                    configurator.AddPart(MethodProtocolPartItem.Density, true);

                    configurator.AddPart(MethodProtocolPartItem.SinkerVolume, isSinker);
                    configurator.AddPart(MethodProtocolPartItem.DisplacedLiquidWeight, isSinker);

                    configurator.AddPart(MethodProtocolPartItem.AuxiliaryLiquidNameAndDensity, isSolid);
                    configurator.AddPart(MethodProtocolPartItem.SampleVolume, isSolid);
                    configurator.AddPart(MethodProtocolPartItem.SampleWeightInAir, isSolid);
                    configurator.AddPart(MethodProtocolPartItem.SampleWeightInLiquid, isSolid);

                    configurator.AddPart(MethodProtocolPartItem.PycnometerVolume, isPycno);
                    configurator.AddPart(MethodProtocolPartItem.PycnometerWeight, isPycno);
                    configurator.AddPart(MethodProtocolPartItem.PycnometerContentWeight, isPycno);

                    break;
            }
        }
    }
}
