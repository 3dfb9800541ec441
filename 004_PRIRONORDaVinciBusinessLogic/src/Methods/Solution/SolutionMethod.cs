/*
 * Holds the settings of a solution-preparation weighing method. It stores the solution type,
 * concentration units, stock concentration, solute weight source, sample count, expiry and
 * production date modes and RFID tag fields in numbered slots of a MethodEntity, and derives
 * "definable" flags from them for callers. Three constructors build the object: a private copy
 * constructor used by Clone, one that loads a persisted entity with its item templates, and one
 * that creates a fresh default entity. Each constructor fills the configuration fields first and
 * then calls UpdateLocalProperties, UpdateCache and EnsureUnchangedRecursively, in that order.
 * Setters compare the new value with the stored one, check write access, validate, write the slot,
 * register the change and refresh the derived flags. The rest of the class narrows or extends the
 * label fields, protocol parts and weight units that the base method offers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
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
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Devices.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Besides ISolutionMethod, the class serves as its own provider for tolerance, antistatic,
    /// auto-completion, dosing position, sample changer, RFID tag field and expiry settings. Each
    /// provider interface is answered from the fields below. Entity slot map used throughout: Int1
    /// expiry, Int2 production mode, Int4 concentration unit, Int5 to Int7 RFID fields, Int8
    /// volumetric unit, Int9 solute weight source, Int10 solution type, Int11 stock precision,
    /// Int12 sample count, Int13 target unit type, Decimal3 stock concentration, String1 stock
    /// unit, Bool3 spillover and Bool4 density source.
    /// </summary>
    internal class SolutionMethod : WeighingMethod,
                                    ISolutionMethod,
                                    IDosingToleranceProfileConfigurationProvider,
                                    IAntistaticConfigurationProvider,
                                    IAntistaticConfigurationDefaultsProvider,
                                    IAutomaticTaskCompletionConfigurationProvider,
                                    IDosingPositionConfigurationProvider,
                                    IDosingPositionConfigurationDefaultsProvider,
                                    ISampleChangerSettings,
                                    IRfidTagFieldConfigurationProvider,
                                    IProductExpiryConfigurationProvider
    {
        #region Fields

        /// <summary>
        /// Fixed at construction. It picks the default solute weight source, decides whether the
        /// dosing position is configurable, and is handed to the factory that builds the dosing
        /// position configuration.
        /// </summary>
        private readonly DosingModuleType _dosingModuleType;
        /// <summary>
        /// Fixed at construction. It blocks the solute weight source setter, enables the sample
        /// count, and adds sample position entries to the label fields, protocol parts and protocol
        /// defaults.
        /// </summary>
        private readonly bool _isSampleChangerAvailable;
        /// <summary>
        /// Builds solution item templates bound to this method, both in the constructors and in
        /// CreateItemTemplate.
        /// </summary>
        private readonly ISolutionMethodComponentFactory _solutionMethodComponentFactory;
        /// <summary>
        /// The powder profile backs ToleranceProfile and ToleranceProfileConfiguration, and its
        /// tolerance profile is what every constructor assigns to AllowedUnitsProvider.
        /// </summary>
        private ToleranceProfileConfiguration _powderDosingToleranceProfileConfiguration;
        /// <summary>
        /// Kept apart from the powder profile. It is only reached through
        /// LiquidDosingToleranceProfileConfiguration and its own setter helper.
        /// </summary>
        private ToleranceProfileConfiguration _liquidDosingToleranceProfileConfiguration;
        /// <summary>
        /// These configuration fields are filled by CreateConfigurations or by the copy
        /// constructor. Afterwards they are replaced only through the property setters.
        /// </summary>
        private AntistaticConfiguration _antistaticConfiguration;
        private AutomaticTaskCompletionConfiguration _autoCompleteConfiguration;
        private DosingPositionConfiguration _dosingPositionConfiguration;
        private RfidTagFieldConfiguration _rfidTagFieldConfiguration;
        /// <summary>
        /// These five fields cache flags that UpdateLocalProperties computes from the entity.
        /// GetAvailableItemFields reads two of them directly, so they must be refreshed after any
        /// entity change that affects them.
        /// </summary>
        private bool _isTargetConcentrationDefinable;
        private bool _isDilutionFactorDefinable;
        private bool _isPurityMandatory;
        private bool _isMolarMassDefinable;
        private bool _isDensityOfSolutionDefinable;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the object for Clone. Base state comes from the original together with its
        /// IsSmartTracEnabled value, which is always true here. Module type, sample changer flag,
        /// factory and all configuration values are taken from the original. The derived flags are
        /// then recomputed rather than copied.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private SolutionMethod(SolutionMethod original)
            : base(original.ThrowIfNull("original"), original.IsSmartTracEnabled)
        {
            _dosingModuleType = original._dosingModuleType;
            _isSampleChangerAvailable = original._isSampleChangerAvailable;
            _solutionMethodComponentFactory = original._solutionMethodComponentFactory;
            _powderDosingToleranceProfileConfiguration = original._powderDosingToleranceProfileConfiguration;
            _liquidDosingToleranceProfileConfiguration = original._liquidDosingToleranceProfileConfiguration;
            // These four configurations are read through the original's public properties, which
            // return the same fields, so the result matches reading the fields directly.
            _antistaticConfiguration = original.AntistaticConfiguration;
            _autoCompleteConfiguration = original.AutomaticTaskCompletionConfiguration;
            _dosingPositionConfiguration = original.DosingPositionConfiguration;
            _rfidTagFieldConfiguration = original.RfidTagFieldConfiguration;
            // Every constructor points AllowedUnitsProvider at the powder tolerance profile, never
            // at the liquid one.
            AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;
            // Flags are recomputed before UpdateCache. EnsureUnchangedRecursively runs last, after
            // every field and flag has been set.
            UpdateLocalProperties();
            UpdateCache();
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Loads a stored method. Both tolerance profiles are read from the entity, the shared
        /// configurations are built, and the dosing position configuration is read using this
        /// object and the module type. Finally, one solution item template is created for each
        /// template entity supplied.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionMethod(MethodEntity entity,
                              IEnumerable<ItemTemplateEntity> templates,
                              IMethodComponentFactory methodComponentFactory,
                              IMethodConfigurationFactory methodConfigurationFactory,
                              IAlibiMemoryService alibiMemoryService,
                              ILoadcellSettings loadcellSettings,
                              IDaVinciApplication daVinciApplication,
                              IPermissionService permissionService,
                              ILockTransactionScopeFactory lockTransactionScopeFactory,
                              IMethodDal methodDataAccessLayer,
                              ILocalization localization,
                              DosingModuleType dosingModuleType,
                              bool isSampleChangerAvailable)
            : base(entity,
                   methodConfigurationFactory,
                   alibiMemoryService,
                   loadcellSettings,
                   daVinciApplication,
                   permissionService,
                   lockTransactionScopeFactory,
                   methodDataAccessLayer,
                   localization)
        {
            _solutionMethodComponentFactory = methodComponentFactory;
            _dosingModuleType = dosingModuleType;
            _isSampleChangerAvailable = isSampleChangerAvailable;
            // The tolerance profiles must exist before AllowedUnitsProvider is assigned from the
            // powder profile on the next line.
            _powderDosingToleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
            _liquidDosingToleranceProfileConfiguration = MethodConfigurationFactory.CreateLiquidDosingToleranceProfileConfigurationFromEntity(Entity);
            AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;
            CreateConfigurations();
            // Built after CreateConfigurations and with this object passed in, so the factory sees
            // the method with its other configurations already set.
            _dosingPositionConfiguration = MethodConfigurationFactory.CreateDosingPositionConfiguration(this, Entity, _dosingModuleType);

            // When templates is null, this constructor initializes no item templates, unlike the
            // default constructor, which always creates one.
            if (templates != null)
            {
                // ToArray materializes all templates before they are handed over, so each factory
                // call happens exactly once, here.
                IInternalWeighingItemTemplate[] itemTemplates = templates.Select(tmp => methodComponentFactory.CreateSolutionItemTemplate(tmp, this)).ToArray();
                InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
            }

            UpdateLocalProperties();
            UpdateCache();
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Creates a brand new method. The base receives a fresh entity built from the current GUI
        /// user. Default tolerance, antistatic, auto-completion, RFID and dosing position
        /// configurations are created, protocol sections get defaults, and exactly one item
        /// template is initialized.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionMethod(ISolutionMethodComponentFactory solutionMethodComponentFactory,
                              IMethodConfigurationFactory methodConfigurationFactory,
                              IAlibiMemoryService alibiMemoryService,
                              ILoadcellSettings loadcellSettings,
                              IDaVinciApplication daVinciApplication,
                              IPermissionService permissionService,
                              ILockTransactionScopeFactory lockTransactionScopeFactory,
                              IMethodDal methodDataAccessLayer,
                              ILocalization localization,
                              DosingModuleType dosingModuleType,
                              bool isSampleChangerAvailable)
            : base(CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
                   methodConfigurationFactory,
                   alibiMemoryService,
                   loadcellSettings,
                   daVinciApplication,
                   permissionService,
                   lockTransactionScopeFactory,
                   methodDataAccessLayer,
                   localization)
        {
            // Only this constructor checks the component factory for null before storing it.
            _solutionMethodComponentFactory = solutionMethodComponentFactory.ThrowIfNull("solutionMethodComponentFactory");
            _dosingModuleType = dosingModuleType;
            _isSampleChangerAvailable = isSampleChangerAvailable;
            _powderDosingToleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
            _liquidDosingToleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultLiquidDosingToleranceProfileConfiguration(Entity);
            AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;
            CreateConfigurations();
            _dosingPositionConfiguration = MethodConfigurationFactory.CreateDefaultDosingPositionConfiguration(this);
            // Only this constructor fills the protocol section defaults on the entity.
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
            // The single template is created after the configurations exist, because it is bound
            // to this method.
            var itemTemplate = _solutionMethodComponentFactory.CreateSolutionItemTemplate(this);
            InitializeItemTemplates(IsSmartTracEnabled, new[] { itemTemplate });
            UpdateLocalProperties();
            UpdateCache();
            // Only this constructor calls UpdateInvalidUnits. It runs before
            // EnsureUnchangedRecursively.
            UpdateInvalidUnits();
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Shared by both public constructors. It reads antistatic and auto-completion settings
        /// from the entity and then builds the RFID tag field configuration from Int5 to Int7.
        /// </summary>
        private void CreateConfigurations()
        {
            _antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
            // PredefinedItems is passed in, so the auto-completion configuration starts consistent
            // with it. The PredefinedItems setter keeps that link afterwards.
            _autoCompleteConfiguration = MethodConfigurationFactory.CreateAutomaticTaskCompletionConfiguration(Entity, PredefinedItems);
            CreateRfidTagFieldConfiguration();
        }

        private void CreateRfidTagFieldConfiguration()
        {
            // Int5, Int6 and Int7 hold the tag field used for result identifiers 1 to 3. Missing
            // values fall back to the solute substance, the first of the fields a solution offers.
            IdentifierRfidTagField resultId1RfidTagField = (IdentifierRfidTagField?)Entity.Int5 ?? IdentifierRfidTagField.SoluteSubstance;
            IdentifierRfidTagField resultId2RfidTagField = (IdentifierRfidTagField?)Entity.Int6 ?? IdentifierRfidTagField.SoluteSubstance;
            IdentifierRfidTagField resultId3RfidTagField = (IdentifierRfidTagField?)Entity.Int7 ?? IdentifierRfidTagField.SoluteSubstance;
            // Example: Int5 = null and Int6, Int7 set gives result id 1 the solute substance and
            // ids 2 and 3 their stored fields. The list of offered fields is always the four from
            // AvailableRfidTagFields.
            _rfidTagFieldConfiguration = new RfidTagFieldConfiguration(AvailableRfidTagFields, resultId1RfidTagField, resultId2RfidTagField, resultId3RfidTagField);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Reads and writes the powder profile only. The setter derives a new configuration with
        /// ChangeToleranceProfile and stores it through the same helper as the
        /// ToleranceProfileConfiguration setter.
        /// </summary>
        public override IToleranceProfile ToleranceProfile
        {
            get
            {
                return ToleranceProfileConfiguration.ToleranceProfile;
            }

            set
            {
                var newConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);
                SetToleranceProfileConfiguration(ref _powderDosingToleranceProfileConfiguration, newConfiguration);
            }
        }

        /// <summary>
        /// Solution methods can always be saved as predefined.
        /// </summary>
        public override bool CanBeSavedAsPredefined
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Backed by PersistedPredefinedItems. Setting the current value returns early. Any other
        /// value also rewrites the auto-completion configuration, so that setting stays in step
        /// with whether items are predefined.
        /// </summary>
        public sealed override bool PredefinedItems
        {
            get
            {
                return PersistedPredefinedItems;
            }

            set
            {
                if (value == PersistedPredefinedItems)
                {
                    return;
                }

                PersistedPredefinedItems = value;
                // Runs after the persisted value changes, so the new auto-completion configuration
                // and the stored flag agree.
                AutomaticTaskCompletionConfiguration = AutomaticTaskCompletionConfiguration.ChangeAutomaticTaskCompletionConfigurable(value);
            }
        }

        /// <summary>
        /// Always true. The constructors pass this value to the base and to
        /// InitializeItemTemplates.
        /// </summary>
        public sealed override bool IsSmartTracEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The solute weight source can be chosen only when no sample changer is present.
        /// </summary>
        public bool IsSoluteWeightSourceDefinable
        {
            get
            {
                return !_isSampleChangerAvailable;
            }
        }

        /// <summary>
        /// Stored in Int9. When Int9 is empty the default depends on the module type. The setter
        /// throws whenever a sample changer is present, even if the new value equals the current
        /// one, because that check comes before the comparison.
        /// </summary>
        public SoluteWeightSource SoluteWeightSource
        {
            get
            {
                return (SoluteWeightSource?)Entity.Int9 ?? DefaultSoluteWeightSource;
            }

            set
            {
                if (IsSoluteWeightSourceDefinable == false)
                {
                    throw new InvalidOperationException("Solute weight source can only be set when sample changer is not available!");
                }

                // Setting the current value does nothing: no write access check and no change
                // record.
                var persisted = SoluteWeightSource;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    Entity.Int9 = (int)value;
                    RegisterChange("SoluteWeightSource", persisted, value);
                    // The solute weight source decides IsPurityMandatory and IsMolarMassDefinable,
                    // so the flags are refreshed after the write.
                    UpdateLocalProperties();
                }
            }
        }

        /// <summary>
        /// Used only while Int9 is empty. Example: TransAir yields Automated, and any other module
        /// type yields Manual.
        /// </summary>
        private SoluteWeightSource DefaultSoluteWeightSource
        {
            get
            {
                return _dosingModuleType == DosingModuleType.TransAir ? SoluteWeightSource.Automated : SoluteWeightSource.Manual;
            }
        }

        /// <summary>
        /// Stored in Int10, with Solution as the default. Changing the type requires write access
        /// and changeable concentration settings. Leaving Solution clears the volumetric unit,
        /// which cascades through that property's setter.
        /// </summary>
        public SolutionType SolutionType
        {
            get
            {
                return (SolutionType?)Entity.Int10 ?? SolutionType.Solution;
            }

            set
            {
                var persisted = SolutionType;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    // Every setter that touches concentration settings runs this check after the
                    // access check and before writing, so a refused change leaves the entity
                    // untouched.
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    Entity.Int10 = (int)value;
                    RegisterChange("SolutionType", persisted, value);
                    // The test is on the old value. Example: going from Solution with MolPerLiter
                    // to DilutedStockSolution writes Int10 and then sets the unit to None. That in
                    // turn sets the target unit type to Gravimetric and turns off the density from
                    // the dosing head, each registered as its own change. Returning to Solution
                    // clears nothing.
                    if (persisted == SolutionType.Solution)
                    {
                        VolumetricConcentrationUnit = DosingVolumetricConcentrationUnit.None;
                    }

                    // The solution type decides four of the five derived flags.
                    UpdateLocalProperties();
                }
            }
        }

        /// <summary>
        /// A diluted stock solution always reports GramPerGram, whatever Int4 holds. Int4 is left
        /// untouched in that mode, so switching back to another type brings back the unit stored
        /// before.
        /// </summary>
        public DosingConcentrationUnit ConcentrationUnit
        {
            get
            {
                if (SolutionType == SolutionType.DilutedStockSolution)
                {
                    return DosingConcentrationUnit.GramPerGram;
                }

                return (DosingConcentrationUnit?)Entity.Int4 ?? DosingConcentrationUnit.MilligramPerGram;
            }

            set
            {
                if (SolutionType == SolutionType.DilutedStockSolution)
                {
                    // This throws even when the value equals the reported GramPerGram, because the
                    // type check precedes the comparison.
                    throw new InvalidOperationException("Concentration unit cannot be set for diluted stock solution!");
                }

                var persisted = ConcentrationUnit;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    Entity.Int4 = (int)value;
                    RegisterChange("ConcentrationUnit", persisted, value);
                }
            }
        }

        /// <summary>
        /// Stored in Int8, with None as the default. Setting None also forces a gravimetric target
        /// unit type and turns off the density from the dosing head, because neither has meaning
        /// without a volumetric unit.
        /// </summary>
        public DosingVolumetricConcentrationUnit VolumetricConcentrationUnit
        {
            get
            {
                return (DosingVolumetricConcentrationUnit?)Entity.Int8 ?? DosingVolumetricConcentrationUnit.None;
            }

            set
            {
                var persisted = VolumetricConcentrationUnit;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    Entity.Int8 = (int)value;
                    RegisterChange("VolumetricConcentrationUnit", persisted, value);
                    // The cascaded setters each check access and register their own change. They
                    // do nothing if their values already match.
                    if (value == DosingVolumetricConcentrationUnit.None)
                    {
                        TargetConcentrationUnitType = ConcentrationUnitType.Gravimetric;
                        UseDensityFromDosingHead = false;
                    }

                    // The volumetric unit decides IsMolarMassDefinable and
                    // IsDensityOfSolutionDefinable.
                    UpdateLocalProperties();
                }
            }
        }

        /// <summary>
        /// A volumetric target is weighed in ml. Otherwise the unit string is the one mapped for
        /// default(WeightUnit), the enum's zero value.
        /// </summary>
        public string TargetWeightSolutionUnit
        {
            get
            {
                return TargetConcentrationUnitType == ConcentrationUnitType.Volumetric ? "ml" : WeightUnitStringMapper.GetStringValue(default(WeightUnit));
            }
        }

        /// <summary>
        /// Stored in Int13, with Gravimetric as the default. Switching to Volumetric turns off the
        /// density from the dosing head. Switching back does not turn it on again.
        /// </summary>
        public ConcentrationUnitType TargetConcentrationUnitType
        {
            get
            {
                return (ConcentrationUnitType?)Entity.Int13 ?? ConcentrationUnitType.Gravimetric;
            }

            set
            {
                var persisted = TargetConcentrationUnitType;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    Entity.Int13 = (int)value;
                    RegisterChange("TargetConcentrationUnitType", persisted, value);
                    if (value == ConcentrationUnitType.Volumetric)
                    {
                        UseDensityFromDosingHead = false;
                    }

                    UpdateLocalProperties();
                }
            }
        }

        /// <summary>
        /// The value comes from Decimal3 and its precision from Int11. When Int11 is empty, the
        /// overload without precision is used, so a stored value with no precision still reads
        /// back.
        /// </summary>
        public ValueWithPrecision StockSolutionConcentration
        {
            get
            {
                decimal? value = Entity.Decimal3;
                int? entityPrecision = Entity.Int11;
                if (entityPrecision == null)
                {
                    return ValueWithPrecision.Create(value);
                }

                return ValueWithPrecision.Create(value, entityPrecision);
            }

            set
            {
                var persisted = StockSolutionConcentration;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    // The validation message must be null or empty for the change to go ahead. Any
                    // other message is raised as ArgumentOutOfRangeException with that text.
                    var errorMessage = MethodsValidation.ValidateStockSolutionConcentration(value);
                    if (string.IsNullOrEmpty(errorMessage) == false)
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    // A null value clears both slots together, so a precision is never left behind
                    // without its value.
                    Entity.Decimal3 = value == null ? (decimal?)null : value.Value;
                    Entity.Int11 = value == null ? (int?)null : value.Precision;
                    RegisterChange("StockSolutionConcentration", persisted, value);
                }
            }
        }

        /// <summary>
        /// Stored unchanged in String1. No default applies, so an unset entity returns whatever
        /// String1 holds.
        /// </summary>
        public string StockSolutionConcentrationUnit
        {
            get
            {
                return Entity.String1;
            }

            set
            {
                var persisted = StockSolutionConcentrationUnit;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();
                    var errorMessage = MethodsValidation.ValidateStockSolutionConcentrationUnit(value);
                    if (string.IsNullOrEmpty(errorMessage) == false)
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.String1 = value;
                    RegisterChange("StockSolutionConcentrationUnit", persisted, value);
                }
            }
        }

        /// <summary>
        /// Stored in Bool4, and an empty slot reads as false. This setter checks write access but
        /// not whether concentration settings may change. The flags are refreshed because
        /// IsDensityOfSolutionDefinable depends on this value.
        /// </summary>
        public bool UseDensityFromDosingHead
        {
            get
            {
                bool? value = Entity.Bool4;
                return value ?? false;
            }

            set
            {
                var persisted = UseDensityFromDosingHead;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    Entity.Bool4 = value;
                    RegisterChange("UseDensityFromDosingHead", persisted, value);
                    UpdateLocalProperties();
                }
            }
        }

        /// <summary>
        /// Stored in Bool3, and an empty slot reads as true, so spillover checking is on by
        /// default. No derived flag depends on it.
        /// </summary>
        public bool CheckSpillover
        {
            get
            {
                bool? value = Entity.Bool3;
                return value ?? true;
            }

            set
            {
                var persisted = CheckSpillover;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    Entity.Bool3 = value;
                    RegisterChange("CheckSpillover", persisted, value);
                }
            }
        }

        /// <summary>
        /// The five flags below are read-only to callers and set only by UpdateLocalProperties.
        /// Each raises a change notification only when its value actually flips.
        /// </summary>
        public bool IsTargetConcentrationDefinable
        {
            get
            {
                return _isTargetConcentrationDefinable;
            }

            private set
            {
                if (value != _isTargetConcentrationDefinable)
                {
                    _isTargetConcentrationDefinable = value;
                    OnPropertyChanged("IsTargetConcentrationDefinable", false);
                }
            }
        }

        public bool IsDilutionFactorDefinable
        {
            get
            {
                return _isDilutionFactorDefinable;
            }

            private set
            {
                if (value != _isDilutionFactorDefinable)
                {
                    _isDilutionFactorDefinable = value;
                    OnPropertyChanged("IsDilutionFactorDefinable", false);
                }
            }
        }

        public bool IsPurityMandatory
        {
            get
            {
                return _isPurityMandatory;
            }

            private set
            {
                if (value != _isPurityMandatory)
                {
                    _isPurityMandatory = value;
                    OnPropertyChanged("IsPurityMandatory", false);
                }
            }
        }

        public bool IsMolarMassDefinable
        {
            get
            {
                return _isMolarMassDefinable;
            }

            private set
            {
                if (value != _isMolarMassDefinable)
                {
                    _isMolarMassDefinable = value;
                    OnPropertyChanged("IsMolarMassDefinable", false);
                }
            }
        }

        public bool IsDensityOfSolutionDefinable
        {
            get
            {
                return _isDensityOfSolutionDefinable;
            }

            private set
            {
                if (value != _isDensityOfSolutionDefinable)
                {
                    _isDensityOfSolutionDefinable = value;
                    OnPropertyChanged("IsDensityOfSolutionDefinable", false);
                }
            }
        }

        /// <summary>
        /// True only for MolPerLiter and MillimolPerLiter. None and every other volumetric unit
        /// count as not molar.
        /// </summary>
        public bool IsVolumetricConcentrationUnitMolar
        {
            get
            {
                var isMolar = VolumetricConcentrationUnit == DosingVolumetricConcentrationUnit.MolPerLiter
                              || VolumetricConcentrationUnit == DosingVolumetricConcentrationUnit.MillimolPerLiter;
                return isMolar;
            }
        }

        /// <summary>
        /// Recomputes the derived flags from the entity. Example: Manual source, Solution type,
        /// MolPerLiter and no density from the head give target concentration, purity mandatory,
        /// molar mass and density all true, and dilution factor false. Example: Automated source,
        /// DilutedStockSolution and unit None give only dilution factor true.
        /// </summary>
        private void UpdateLocalProperties()
        {
            var isManualSoluteWeightSource = SoluteWeightSource == SoluteWeightSource.Manual;
            IsTargetConcentrationDefinable = SolutionType == SolutionType.Solution;
            IsDilutionFactorDefinable = SolutionType == SolutionType.DilutedStockSolution;
            IsPurityMandatory = isManualSoluteWeightSource && SolutionType == SolutionType.Solution;
            IsMolarMassDefinable = isManualSoluteWeightSource && IsVolumetricConcentrationUnitMolar;
            IsDensityOfSolutionDefinable = VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None && UseDensityFromDosingHead == false;
        }

        public bool IsSampleChangerAvailable
        {
            get
            {
                return _isSampleChangerAvailable;
            }
        }

        /// <summary>
        /// Stored in Int12, with 30 as the default. The setter throws unless items are not
        /// predefined and a sample changer is present. The definability check comes before the
        /// equality check, so it applies to unchanged values too.
        /// </summary>
        public int NumberOfSamples
        {
            get
            {
                return (int?)Entity.Int12 ?? 30;
            }

            set
            {
                if (IsNumberOfSamplesDefinable == false)
                {
                    throw new InvalidOperationException("Number of samples can only be set when method is adHoc and sample changer is available!");
                }

                var persisted = NumberOfSamples;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    // Range checking is left to MethodsValidation. A non-empty message becomes
                    // ArgumentOutOfRangeException and nothing is written.
                    var errorMessage = MethodsValidation.ValidateDosingNumberOfSamples(value);
                    if (string.IsNullOrEmpty(errorMessage) == false)
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.Int12 = value;
                    RegisterChange("NumberOfSamples", persisted, value);
                }
            }
        }

        /// <summary>
        /// Depends on PredefinedItems at call time, so it can change after construction even though
        /// the sample changer flag cannot.
        /// </summary>
        public bool IsNumberOfSamplesDefinable
        {
            get
            {
                return PredefinedItems == false && _isSampleChangerAvailable;
            }
        }

        /// <summary>
        /// The dosing position is configurable only with the TransAir module, the same type that
        /// makes Automated the default solute weight source.
        /// </summary>
        public bool IsDosingPositionConfigurable
        {
            get
            {
                return _dosingModuleType == DosingModuleType.TransAir;
            }
        }

        /// <summary>
        /// Returns a new list on each call, with FromRfidTag placed ahead of the base modes.
        /// </summary>
        public override IEnumerable<IdentifierSuffix> AvailableResultIdModes
        {
            get
            {
                var availableModes = new List<IdentifierSuffix> { IdentifierSuffix.FromRfidTag };
                availableModes.AddRange(base.AvailableResultIdModes);
                return availableModes;
            }
        }

        /// <summary>
        /// Static, with a new list per call. These four fields are offered for result identifiers
        /// and serve as the RFID configuration's choices.
        /// </summary>
        private static IEnumerable<IdentifierRfidTagField> AvailableRfidTagFields
        {
            get
            {
                var availableRfidTagFields = new List<IdentifierRfidTagField>
                                             {
                                                 IdentifierRfidTagField.SoluteSubstance,
                                                 IdentifierRfidTagField.SoluteLotName,
                                                 IdentifierRfidTagField.SolventSubstance,
                                                 IdentifierRfidTagField.SolventLotName
                                             };

                return availableRfidTagFields;
            }
        }

        /// <summary>
        /// Int1 is shared with ExpiryDays. An empty slot is turned into -1 before MapExpiryMode
        /// reads it. The setter reads ExpiryDays before the write and encodes the new mode together
        /// with those days into Int1.
        /// </summary>
        public ExpiryMode ExpiryDateMode
        {
            get
            {
                var mode = Entity.Int1 ?? -1;
                return MapExpiryMode(mode);
            }

            set
            {
                var persisted = ExpiryDateMode;
                if (value != persisted)
                {
                    CheckWriteAccess();
                    Entity.Int1 = MapExpiryMode(value, ExpiryDays);
                    // The change is registered with the mode read back from Int1, not the raw
                    // input. ExpiryDays is notified because its getter depends on the mode.
                    RegisterChange("ExpiryDateMode", persisted, ExpiryDateMode);
                    OnPropertyChanged("ExpiryDays", false);
                }
            }
        }

        /// <summary>
        /// Returns the days from Int1 only in Days mode, or 1 if Int1 is empty. In any other mode
        /// it returns 0.
        /// </summary>
        public int ExpiryDays
        {
            get
            {
                if (ExpiryDateMode == ExpiryMode.Days)
                {
                    return (int?)Entity.Int1 ?? 1;
                }

                return 0;
            }

            set
            {
                // The equality check precedes validation. Example: outside Days mode persisted
                // reads 0, so setting 0 is silently ignored, while setting 5 is validated against
                // 1 to 9999 and written.
                var persisted = ExpiryDays;
                if (persisted != value)
                {
                    CheckWriteAccess();
                    var errorMessage = ValidationHelper.ValidateIntegerValue(value, 1, 9999);
                    if (string.IsNullOrEmpty(errorMessage) == false)
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    // Writing Int1 also changes what ExpiryDateMode reads. The logged new value is
                    // ExpiryDays read back after the write, which is 0 if the mode is not Days.
                    Entity.Int1 = value;
                    RegisterChange("ExpiryDays", persisted, ExpiryDays);
                }
            }
        }

        /// <summary>
        /// Stored in Int2, with Off as the default. The change is registered with the value read
        /// back from the entity.
        /// </summary>
        public ProductionMode ProductionDateMode
        {
            get
            {
                return (ProductionMode?)Entity.Int2 ?? ProductionMode.Off;
            }

            set
            {
                var persisted = ProductionDateMode;
                if (value != persisted)
                {
                    CheckWriteAccess();
                    Entity.Int2 = (int)value;
                    RegisterChange("ProductionDateMode", persisted, ProductionDateMode);
                }
            }
        }

        /// <summary>
        /// The powder configuration. The ref lets the base helper replace the field itself.
        /// </summary>
        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get
            {
                return _powderDosingToleranceProfileConfiguration;
            }

            set
            {
                SetToleranceProfileConfiguration(ref _powderDosingToleranceProfileConfiguration, value);
            }
        }

        /// <summary>
        /// Liquid dosing has its own helper and field, so changing it does not affect
        /// ToleranceProfile or AllowedUnitsProvider.
        /// </summary>
        public ToleranceProfileConfiguration LiquidDosingToleranceProfileConfiguration
        {
            get
            {
                return _liquidDosingToleranceProfileConfiguration;
            }

            set
            {
                SetLiquidDosingToleranceProfileConfiguration(ref _liquidDosingToleranceProfileConfiguration, value);
            }
        }

        /// <summary>
        /// This and the next two properties return their fields and delegate setting to base
        /// helpers that take the field by ref.
        /// </summary>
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

        public AutomaticTaskCompletionConfiguration AutomaticTaskCompletionConfiguration
        {
            get
            {
                return _autoCompleteConfiguration;
            }

            set
            {
                SetAutomaticTaskCompletionConfiguration(ref _autoCompleteConfiguration, value);
            }
        }

        public DosingPositionConfiguration DosingPositionConfiguration
        {
            get
            {
                return _dosingPositionConfiguration;
            }

            set
            {
                SetDosingPositionConfiguration(ref _dosingPositionConfiguration, value);
            }
        }

        /// <summary>
        /// Setting an equal configuration returns before the access check. Otherwise all three
        /// slots are written, one change is registered for each field that differs, the field is
        /// replaced, and a single notification is raised.
        /// </summary>
        public RfidTagFieldConfiguration RfidTagFieldConfiguration
        {
            get
            {
                return _rfidTagFieldConfiguration;
            }

            set
            {
                if (_rfidTagFieldConfiguration.Equals(value))
                {
                    return;
                }

                CheckWriteAccess();
                Entity.Int5 = (int)value.ResultId1RfidTagField;
                Entity.Int6 = (int)value.ResultId2RfidTagField;
                Entity.Int7 = (int)value.ResultId3RfidTagField;

                // These comparisons read the old configuration, so the field must be replaced only
                // after all three have run.
                if (_rfidTagFieldConfiguration.ResultId1RfidTagField != value.ResultId1RfidTagField)
                {
                    RegisterChange("ResultId1RfidTagField", _rfidTagFieldConfiguration.ResultId1RfidTagField, value.ResultId1RfidTagField, false);
                }

                if (_rfidTagFieldConfiguration.ResultId2RfidTagField != value.ResultId2RfidTagField)
                {
                    RegisterChange("ResultId2RfidTagField", _rfidTagFieldConfiguration.ResultId2RfidTagField, value.ResultId2RfidTagField, false);
                }

                if (_rfidTagFieldConfiguration.ResultId3RfidTagField != value.ResultId3RfidTagField)
                {
                    RegisterChange("ResultId3RfidTagField", _rfidTagFieldConfiguration.ResultId3RfidTagField, value.ResultId3RfidTagField, false);
                }

                _rfidTagFieldConfiguration = value;
                OnPropertyChanged("RfidTagFieldConfiguration");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call builds a new template bound to this method. Its invalid units are updated
        /// against the current display units, and its changed state is reset after that update.
        /// </summary>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            IInternalWeighingItemTemplate itemTemplate = _solutionMethodComponentFactory.CreateSolutionItemTemplate(this);
            itemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
            itemTemplate.ResetChanged();
            return itemTemplate;
        }

        /// <summary>
        /// Goes through the private copy constructor, so the clone recomputes its derived flags
        /// from its own entity.
        /// </summary>
        public override object Clone()
        {
            return new SolutionMethod(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The derived flags are recomputed from the entity after the base reset, so they match
        /// whatever the reset left there.
        /// </summary>
        protected internal override void Reset()
        {
            base.Reset();
            UpdateLocalProperties();
        }

        protected override IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            // The two custom units are never offered as display or info units for this method (it defines none).
            return base.BuildDisplayUnits().Where(u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
        }

        /// <summary>
        /// The same filter as for display units, applied to info units.
        /// </summary>
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            return base.BuildInfoUnits().Where(u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
        }

        /// <summary>
        /// A null or empty message means concentration settings may change. Any other message is
        /// raised as InvalidOperationException, which aborts the setter before it writes.
        /// </summary>
        private void ThrowIfChangingOfConcentrationSettingsIsNotAllowed()
        {
            var errorMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(this);
            if (string.IsNullOrEmpty(errorMessage) == false)
            {
                throw new InvalidOperationException(errorMessage);
            }
        }

        /// <summary>
        /// Static, because the default constructor needs the entity for its base call before the
        /// instance exists. It applies the base defaults and label defaults and marks the type as
        /// Solution. One result id and one task id are counted, all three names of each are filled
        /// with brace tokens, and static detection is enabled.
        /// </summary>
        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            var entity = new MethodEntity();
            InitializeDefaultEntity(entity, guiUser);
            InitializeEntityDefaultsForLabelConfiguration(entity, GetDefaultTaskLabelConfiguration(), GetDefaultItemLabelConfiguration());
            entity.MethodType = (int)MethodType.Solution;
            entity.ResultIdCount = 1;
            entity.ResultIdName1 = "{SolutionResultIdName1}";
            entity.ResultIdName2 = "{SolutionResultIdName2}";
            entity.ResultIdName3 = "{SolutionResultIdName3}";
            entity.TaskIdCount = 1;
            entity.TaskIdName1 = "{SolutionTaskIdName1}";
            entity.TaskIdName2 = "{SolutionTaskIdName2}";
            entity.TaskIdName3 = "{SolutionTaskIdName3}";
            entity.AntistaticStaticDetectMode = (int)StaticDetectMode.Enabled;
            return entity;
        }

        /// <summary>
        /// Five text slots, 0 to 4, hold method name, task id 1, current user, production date and
        /// print time. The barcode slots use the same order and are joined with a tab. One label is
        /// printed per task.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
        {
            var taskLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            taskLabelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
            taskLabelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
            taskLabelConfiguration.SetTextFieldId(2, LabelFieldId.CurrentUser);
            taskLabelConfiguration.SetTextFieldId(3, LabelFieldId.SolutionProductionDate);
            taskLabelConfiguration.SetTextFieldId(4, LabelFieldId.PrintDateTime);

            taskLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            taskLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
            taskLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.CurrentUser);
            taskLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.SolutionProductionDate);
            taskLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);

            taskLabelConfiguration.TemplateId = LabelTemplateId.Type1;
            taskLabelConfiguration.BarcodeDelimiter = '\t';
            taskLabelConfiguration.LabelPrintCount = 1;
            return taskLabelConfiguration;
        }

        /// <summary>
        /// The item label uses the same five-slot layout as the task label, filled with solute
        /// substance, result id 1, actual concentration, quick state and print time, again
        /// tab-delimited with one print.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
        {
            var itemLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            itemLabelConfiguration.SetTextFieldId(0, LabelFieldId.SoluteDosingHeadInfoSubstance);
            itemLabelConfiguration.SetTextFieldId(1, LabelFieldId.ResultId1);
            itemLabelConfiguration.SetTextFieldId(2, LabelFieldId.SolutionActualConcentration);
            itemLabelConfiguration.SetTextFieldId(3, LabelFieldId.QuickState);
            itemLabelConfiguration.SetTextFieldId(4, LabelFieldId.PrintDateTime);

            itemLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.SoluteDosingHeadInfoSubstance);
            itemLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.ResultId1);
            itemLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.SolutionActualConcentration);
            itemLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.QuickState);
            itemLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);

            itemLabelConfiguration.TemplateId = LabelTemplateId.Type1;
            itemLabelConfiguration.BarcodeDelimiter = '\t';
            itemLabelConfiguration.LabelPrintCount = 1;
            return itemLabelConfiguration;
        }

        /// <summary>
        /// The solution's expiry and production dates are offered first, ahead of the base
        /// item-and-task fields.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableItemAndTaskFields()
        {
            var availableFields = new List<LabelFieldId>
                                  {
                                      LabelFieldId.SolutionExpiryDate,
                                      LabelFieldId.SolutionProductionDate
                                  };
            availableFields.AddRange(base.GetAvailableItemAndTaskFields());
            return availableFields;
        }

        /// <summary>
        /// A fixed list of solute, solvent and solution fields, plus three optional ones: sample
        /// position with a sample changer, target concentration when that flag is set, and dilution
        /// factor when that flag is set. Base fields follow.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableItemFields()
        {
            var availableFields = new List<LabelFieldId>
                                  {
                                      LabelFieldId.SoluteTargetWeight,
                                      LabelFieldId.SolventTargetWeight,
                                      LabelFieldId.SoluteMolMass,
                                      LabelFieldId.SolutePurity,
                                      LabelFieldId.SoluteUpperTolerance,
                                      LabelFieldId.SoluteLowerTolerance,
                                      LabelFieldId.SoluteToleranceState,
                                      LabelFieldId.SolutionTargetWeight,
                                      LabelFieldId.SolutionActualWeight,
                                      LabelFieldId.SolutionConcentrationTolerance,
                                      LabelFieldId.SolutionActualConcentration,
                                      LabelFieldId.SolutionConcentrationToleranceState,
                                      LabelFieldId.SolutionVolumetricConcentration,
                                      LabelFieldId.SolutionDensity,
                                      LabelFieldId.SoluteWeight,
                                      LabelFieldId.SolventWeight,
                                      LabelFieldId.SoluteTareWeight,
                                      LabelFieldId.SolventTareWeight,
                                      LabelFieldId.SoluteDosingDuration,
                                      LabelFieldId.SolventDosingDuration,
                                      LabelFieldId.SoluteDosingHeadInfoSubstance,
                                      LabelFieldId.SoluteDosingHeadInfoLotId,
                                      LabelFieldId.SoluteDosingHeadInfoFillingDate,
                                      LabelFieldId.SoluteDosingHeadInfoExpiryDate,
                                      LabelFieldId.SoluteDosingHeadInfoId1,
                                      LabelFieldId.SoluteDosingHeadInfoId2,
                                      LabelFieldId.SoluteDosingHeadInfoId3,
                                      LabelFieldId.SoluteDosingHeadInfoMolarMass,
                                      LabelFieldId.SoluteDosingHeadInfoPurity,
                                      LabelFieldId.SoluteDosingHeadInfoLiquidDensity,
                                      LabelFieldId.SolventDosingHeadInfoSubstance,
                                      LabelFieldId.SolventDosingHeadInfoLotId,
                                      LabelFieldId.SolventDosingHeadInfoFillingDate,
                                      LabelFieldId.SolventDosingHeadInfoExpiryDate,
                                      LabelFieldId.SolventDosingHeadInfoId1,
                                      LabelFieldId.SolventDosingHeadInfoId2,
                                      LabelFieldId.SolventDosingHeadInfoId3,
                                      LabelFieldId.SolventDosingHeadInfoMolarMass,
                                      LabelFieldId.SolventDosingHeadInfoPurity,
                                      LabelFieldId.SolventDosingHeadInfoLiquidDensity
                                  };

            if (_isSampleChangerAvailable)
            {
                availableFields.Add(LabelFieldId.SolutionSamplePosition);
            }

            // This reads the cached flag. Example: a diluted stock solution with a sample changer
            // gains SolutionSamplePosition and SolutionDilutionFactor but no target concentration.
            if (_isTargetConcentrationDefinable)
            {
                availableFields.Add(LabelFieldId.SolutionTargetConcentration);
            }

            if (_isDilutionFactorDefinable)
            {
                availableFields.Add(LabelFieldId.SolutionDilutionFactor);
            }

            availableFields.AddRange(base.GetAvailableItemFields());
            return availableFields;
        }

        /// <summary>
        /// The liquid tolerance profile part comes first, then the base quality parts, all wrapped
        /// read-only.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPart> AvailableQualityParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPart> { MethodProtocolPart.ToleranceProfileLiquid };
                availableParts.AddRange(base.AvailableQualityParts);
                return new ReadOnlyCollection<MethodProtocolPart>(availableParts);
            }
        }

        /// <summary>
        /// Dosing duration, purity, molar mass and info weight come before the base result parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPart>
                                     {
                                         MethodProtocolPart.DosingDuration,
                                         MethodProtocolPart.Purity,
                                         MethodProtocolPart.MolarMass,
                                         MethodProtocolPart.InfoWeight
                                     };
                availableParts.AddRange(base.AvailableResultParts);
                return new ReadOnlyCollection<MethodProtocolPart>(availableParts);
            }
        }

        /// <summary>
        /// The second dosing step adds only its own dosing duration ahead of the base parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultSecondStepParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPart> { MethodProtocolPart.SecondStepDosingDuration };
                availableParts.AddRange(base.AvailableResultSecondStepParts);
                return new ReadOnlyCollection<MethodProtocolPart>(availableParts);
            }
        }

        /// <summary>
        /// The task protocol offers the solution expiry and production dates before the base task
        /// parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPartTask>
                                     {
                                         MethodProtocolPartTask.SolutionExpiryDate,
                                         MethodProtocolPartTask.SolutionProductionDate
                                     };
                availableParts.AddRange(base.AvailableTaskParts);
                return new ReadOnlyCollection<MethodProtocolPartTask>(availableParts);
            }
        }

        /// <summary>
        /// Static, with a new collection on each call. It lists twelve first-step dosing head parts
        /// and is used only to build the DosingHeadFirstStep section.
        /// </summary>
        private static ReadOnlyCollection<MethodProtocolPartItem> AvailableDosingHeadFirstStepParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPartItem>
                                     {
                                         MethodProtocolPartItem.DosingHeadInfoSubstance,
                                         MethodProtocolPartItem.DosingHeadInfoLotId,
                                         MethodProtocolPartItem.DosingHeadInfoFillingDate,
                                         MethodProtocolPartItem.DosingHeadInfoExpiryDate,
                                         MethodProtocolPartItem.DosingHeadInfoLabelAndValue1,
                                         MethodProtocolPartItem.DosingHeadInfoLabelAndValue2,
                                         MethodProtocolPartItem.DosingHeadInfoLabelAndValue3,
                                         MethodProtocolPartItem.DosingHeadInfoMolarMass,
                                         MethodProtocolPartItem.DosingHeadInfoPurity,
                                         MethodProtocolPartItem.DosingHeadInfoDensityOfLiquid,
                                         MethodProtocolPartItem.DosingHeadInfoHeadType,
                                         MethodProtocolPartItem.DosingHeadInfoHeadId
                                     };
                return new ReadOnlyCollection<MethodProtocolPartItem>(availableParts);
            }
        }

        /// <summary>
        /// Lists the twelve second-step counterparts of the first-step list, in the same order, for
        /// the DosingHeadSecondStep section.
        /// </summary>
        private static ReadOnlyCollection<MethodProtocolPartItem> AvailableDosingHeadSecondStepParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPartItem>
                                     {
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoSubstance,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoLotId,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoFillingDate,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoExpiryDate,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue1,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue2,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue3,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoMolarMass,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoPurity,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoDensityOfLiquid,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoHeadType,
                                         MethodProtocolPartItem.SecondStepDosingHeadInfoHeadId
                                     };
                return new ReadOnlyCollection<MethodProtocolPartItem>(availableParts);
            }
        }

        /// <summary>
        /// Target concentration and dilution factor are listed regardless of the solution type,
        /// unlike the label fields. Sample position is added only with a sample changer, and the
        /// base item parts follow.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                var availableParts = new List<MethodProtocolPartItem>
                                     {
                                         MethodProtocolPartItem.SolutionTargetWeight,
                                         MethodProtocolPartItem.SolutionActualWeight,
                                         MethodProtocolPartItem.SolutionTargetConcentration,
                                         MethodProtocolPartItem.SolutionConcentrationTolerance,
                                         MethodProtocolPartItem.SolutionActualConcentration,
                                         MethodProtocolPartItem.SolutionConcentrationToleranceState,
                                         MethodProtocolPartItem.SolutionVolumetricConcentration,
                                         MethodProtocolPartItem.SolutionDensity,
                                         MethodProtocolPartItem.SolutionDilutionFactor,
                                         MethodProtocolPartItem.FirstStepTargetTolerances,
                                         MethodProtocolPartItem.FirstStepToleranceState,
                                         MethodProtocolPartItem.SecondStepTargetWeight,
                                     };

                if (_isSampleChangerAvailable)
                {
                    availableParts.Add(MethodProtocolPartItem.SamplePosition);
                }

                availableParts.AddRange(base.AvailableItemParts);
                return new ReadOnlyCollection<MethodProtocolPartItem>(availableParts);
            }
        }

        /// <summary>
        /// Starts from the base sections with two result steps and appends one dosing head section
        /// for each step.
        /// </summary>
        protected override List<IProtocolSectionConfiguration<MethodProtocolSection>> CreateProtocolSectionConfigurations()
        {
            var sectionConfigurations = CreateProtocolSectionConfigurationsWithTwoResultSteps();
            var solutionSectionConfigurations = new List<IProtocolSectionConfiguration<MethodProtocolSection>>
                                                {
                                                    CreateProtocolSectionConfiguration(MethodProtocolSection.DosingHeadFirstStep, AvailableDosingHeadFirstStepParts),
                                                    CreateProtocolSectionConfiguration(MethodProtocolSection.DosingHeadSecondStep, AvailableDosingHeadSecondStepParts)
                                                };

            sectionConfigurations.AddRange(solutionSectionConfigurations);
            return sectionConfigurations;
        }

        /// <summary>
        /// Only the Item section gets solution defaults. Sample position follows sample changer
        /// availability, and the two concentration parts are passed true. Every other section falls
        /// through the switch with nothing added here.
        /// </summary>
        protected override void SetProtocolSectionConfigurationToDefault(ProtocolConfigurator configurator, MethodProtocolSection section)
        {
            switch (section)
            {
                case MethodProtocolSection.Item:
                    configurator.AddPart(MethodProtocolPartItem.SamplePosition, _isSampleChangerAvailable);
                    configurator.AddPart(MethodProtocolPartItem.SolutionActualConcentration, true);
                    configurator.AddPart(MethodProtocolPartItem.SolutionVolumetricConcentration, true);
                    break;
            }
        }

        #endregion
    }
}
