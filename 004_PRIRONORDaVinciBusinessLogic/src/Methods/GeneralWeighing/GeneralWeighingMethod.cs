/*
 * Defines the general-weighing method: a weighing method that keeps its settings in a method
 * entity and exposes them as configuration objects, a lazily built custom unit, label layouts and
 * protocol parts. The three constructors populate the tolerance profile and the other
 * configurations from the entity or from defaults. They then build item templates, refresh the
 * caches and mark the object unchanged, so only later edits count as changes. The custom unit is
 * cached in a field, written back to entity columns on assignment, and dropped whenever display
 * units are cleared, so the next read rebuilds it from the entity. Unit lists, label fields and
 * protocol parts prepend method-specific entries to what the base class builds.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Interfaces;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class GeneralWeighingMethod : WeighingMethod, IGeneralWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticResultTriggerConfigurationProvider, IAutomaticResultTriggerConfigurationDefaultsProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, ICaptureModeConfigurationProvider, ICaptureModeConfigurationDefaultsProvider, ITaskStatisticsConfigurationProvider, IAutomaticTaskCompletionConfigurationProvider, IAutomaticFeederConfigurationProvider, IAutomaticFeederConfigurationDefaultsProvider, IAutomaticTareAfterResultConfigurationProvider, IAutomaticTareAfterResultConfigurationDefaultsProvider,ISmartTracConfigurator
    {
        /// <summary>
        /// Shared with clones; creates the item templates for this method, both new ones and ones
        /// restored from stored template entities.
        /// </summary>
        private readonly IGeneralWeighingMethodComponentFactory _generalWeighingMethodComponentFactory;
        /// <summary>
        /// Fixed at construction and returned by WithMeanValueResult; a clone takes the original's
        /// value.
        /// </summary>
        private readonly bool _withMeanValueResult;
        private ToleranceProfileConfiguration _toleranceProfileConfiguration;
        private AntistaticConfiguration _antistaticConfiguration;
        private AutomaticResultTriggerConfiguration _automaticResultTriggerConfiguration;
        private AutomaticZeroTareConfiguration _automaticZeroTareConfiguration;
        private AutomaticTareAfterResultConfiguration _automaticTareAfterResultConfiguration;
        private CaptureModeConfiguration _captureModeConfiguration;
        /// <summary>
        /// Cache of the unit built from entity columns; null means the next CustomUnit read
        /// rebuilds it. Reset and ClearDisplayUnits set it back to null.
        /// </summary>
        private CustomUnitDefinition _customUnit;
        private AutomaticTaskCompletionConfiguration _automaticTaskCompletionConfiguration;
        private AutomaticFeederConfiguration _automaticFeederConfiguration;
        private TaskStatisticsConfiguration _taskStatisticsConfiguration;
        /// <summary>
        /// Deactivated unit with empty texts, used when null is assigned to CustomUnit or passed to
        /// RegisterCustomUnitChanges.
        /// </summary>
        private static readonly CustomUnitDefinition EmptyCustomUnit = new CustomUnitDefinition(string.Empty, CustomUnitFormula.UnitDeactivated, string.Empty, string.Empty,string.Empty, CustomUnitRounding.Nearest, new CustomUnitValidator());
        
        /// <summary>
        /// Copy constructor used by Clone. It shares the component factory and every configuration
        /// object with the original, but not the custom unit cache, which the copy rebuilds from
        /// the entity on first read.
        /// </summary>
        private GeneralWeighingMethod(GeneralWeighingMethod original)
            : base(original.ThrowIfNull("original"), original.IsSmartTracEnabled)
        {
            _generalWeighingMethodComponentFactory = original._generalWeighingMethodComponentFactory;
            _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
            _antistaticConfiguration = original.AntistaticConfiguration;
            _automaticResultTriggerConfiguration = original._automaticResultTriggerConfiguration;
            _automaticZeroTareConfiguration = original._automaticZeroTareConfiguration;
            _automaticTareAfterResultConfiguration = original._automaticTareAfterResultConfiguration;
            _captureModeConfiguration = original._captureModeConfiguration;
            _automaticTaskCompletionConfiguration = original.AutomaticTaskCompletionConfiguration;
            _automaticFeederConfiguration = original.AutomaticFeederConfiguration;
            _taskStatisticsConfiguration = original.TaskStatisticsConfiguration;
            _withMeanValueResult = original.WithMeanValueResult;

            // The tolerance profile is also the source of allowed units, so it is hooked up as
            // soon as the configuration is known.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // ReSharper disable once DoNotCallOverridableMethodsInConstructor
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Creates a new method from default settings; the entity is built by a static helper
        /// because it must exist before the base constructor runs.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Class is not derived any further.")]
        public GeneralWeighingMethod(
            IGeneralWeighingMethodComponentFactory generalWeighingMethodComponentFactory,
            IMethodConfigurationFactory methodConfigurationFactory,
            bool withMeanValueResult,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization)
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
            _generalWeighingMethodComponentFactory = generalWeighingMethodComponentFactory.ThrowIfNull("generalWeighingMethodComponentFactory");
            _withMeanValueResult = withMeanValueResult;
            // The tolerance configuration is built first because AllowedUnitsProvider depends on
            // it.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // Every configuration field is set before the factory below receives this instance.
            CreateConfigurations();

            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            // ReSharper disable once DoNotCallOverridableMethodsInConstructor
            var defaultItemTemplate = _generalWeighingMethodComponentFactory.CreateGeneralWeighingItemTemplate(this);
            // A new method starts with exactly one default item template.
            InitializeItemTemplates(IsSmartTracEnabled, defaultItemTemplate);

            // UpdateCache and UpdateInvalidUnits run after all settings and templates exist;
            // EnsureUnchangedRecursively comes last so the defaults are not reported as user
            // changes.
            UpdateCache();
            UpdateInvalidUnits();
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Restores a method from a stored entity and its template entities. Unlike the default
        /// constructor, it does not apply protocol section defaults or call UpdateInvalidUnits,
        /// because the stored values are taken as they are.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal GeneralWeighingMethod(
            MethodEntity entity,
            IEnumerable<ItemTemplateEntity> templates,
            IGeneralWeighingMethodComponentFactory generalWeighingMethodComponentFactory,
            IMethodConfigurationFactory methodConfigurationFactory,
            bool withMeanValueResult,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization)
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
            _generalWeighingMethodComponentFactory = generalWeighingMethodComponentFactory.ThrowIfNull("generalWeighingMethodComponentFactory");
            _withMeanValueResult = withMeanValueResult;
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            CreateConfigurations();

            // With null templates, InitializeItemTemplates is not called at all; each stored
            // template entity otherwise becomes one item template, in the same order.
            if (templates != null)
            {
                var itemTemplates = templates.Select(templateEntity => _generalWeighingMethodComponentFactory.CreateGeneralWeighingItemTemplate(templateEntity, this)).ToArray(); 
                InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
            }
            UpdateCache();
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Builds every configuration except the tolerance profile from the current entity; both
        /// entity-based constructors call it once.
        /// </summary>
        private void CreateConfigurations()
        {
            _antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
            _automaticResultTriggerConfiguration = MethodConfigurationFactory.CreateAutomaticResultTriggerConfiguration(this, Entity);
            // Only these three tare modes are offered to the automatic zero/tare configuration of
            // this method.
            var automaticZeroTareSupportedTareModes = new List<TareMode>
            {
                TareMode.NoTare,
                TareMode.AutomaticTare,
                TareMode.PreTare
            };
            _automaticZeroTareConfiguration = MethodConfigurationFactory.CreateAutomaticZeroTareConfiguration(automaticZeroTareSupportedTareModes, Entity);
            _automaticTareAfterResultConfiguration = MethodConfigurationFactory.CreateAutomaticTareAfterResultConfiguration(this, Entity);
            _automaticFeederConfiguration = MethodConfigurationFactory.CreateAutomaticFeederConfiguration(this, Entity);
            _captureModeConfiguration = MethodConfigurationFactory.CreateCaptureModeConfiguration(Entity);
            // Reads PredefinedItems, so the task completion configuration reflects the persisted
            // predefined-items flag at construction time.
            _automaticTaskCompletionConfiguration = MethodConfigurationFactory.CreateAutomaticTaskCompletionConfiguration(Entity, PredefinedItems);
            _taskStatisticsConfiguration = MethodConfigurationFactory.CreateTaskStatisticsConfiguration(Entity);
        }

        public override IToleranceProfile ToleranceProfile
        {
            get { return ToleranceProfileConfiguration.ToleranceProfile; }
            // Derives a new configuration with the given profile and stores it through the shared
            // setter, so the change goes through the same path as assigning
            // ToleranceProfileConfiguration.
            set
            {
                var newToleranceProfileConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);
                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, newToleranceProfileConfiguration);
            }
        }

        /// <summary>
        /// Custom unit derived from entity columns: String1 holds the name, Int2 the formula,
        /// Decimal1 the factor, Int11 the factor precision and Decimal2 the step.
        /// </summary>
        public CustomUnitDefinition CustomUnit
        {
            get
            {
                if (_customUnit == null)
                {
                    // A stored name is used only when the validator returns no message for it; a
                    // null or rejected name becomes "Custom".
                    var name = Entity.String1 != null && string.IsNullOrEmpty(ValidationHelper.ValidateCustomUnitName(Entity.String1))
                        ? Entity.String1
                        : "Custom";
                    decimal factor = Entity.Decimal1 ?? 0;
                    // A null Int2 yields UnitDeactivated. Otherwise the value is cast in a checked
                    // context, so a negative value or one above 65535 throws OverflowException.
                    _customUnit = new CustomUnitDefinition(
                        name,
                        (Entity.Int2 == null ? null : (CustomUnitFormula?) checked((ushort) Entity.Int2)) ?? CustomUnitFormula.UnitDeactivated,
                        NumberHelper.EnsurePrecision(factor, Entity.Int11 ?? NumberHelper.GetPrecision(factor)).ToString(CultureInfo.InvariantCulture),
                        Entity.Decimal2 > 0 ? (Entity.Decimal2 ?? 1).ToString(CultureInfo.InvariantCulture) : "1", new CustomUnitValidator());
                }
                return _customUnit;
            }
            // Assigning validates the unit, writes it to the entity only if its data differs from
            // the current unit, records the change and refreshes the unit lists and templates that
            // depend on it.
            set
            {
                // Read through the getter so the cache is filled and the comparison below has a
                // unit to compare against.
                var oldUnit = CustomUnit;

                if (value == null)
                {
                    value = EmptyCustomUnit;
                }
                else
                {
                    // The step is rounded up before validation, so the validator sees the adjusted
                    // step rather than the one passed in.
                    value = value.RoundStepUp();

                    if (!string.IsNullOrEmpty(ValidationHelper.ValidateCustomUnitDefinition(value)))
                    {
                        throw new ArgumentOutOfRangeException("value", "Not a valid custom unit definition");
                    }
                }

                // This check also runs for a null assignment, which has been replaced by the empty
                // unit.
                if (!ValidationHelper.ValidateCustomUnitReadabilityRestrictedSteps(value.Step))
                {
                    throw new ArgumentOutOfRangeException("value", "Not allowed readability, steps must be 1,2,5*10^x");
                }

                // Identical data is a no-op: no access check, no entity write and no change
                // notification.
                if (!oldUnit.Data.Equals(value.Data))
                {
                    // Write access is checked before any entity column is touched, so a refused
                    // write leaves the entity as it was.
                    CheckWriteAccess();

                    var removeCustomUnit = value.Formula == CustomUnitFormula.UnitDeactivated;

                    // Deactivating clears the name, formula, factor and step columns; the getter
                    // then rebuilds a deactivated unit named "Custom".
                    if (removeCustomUnit)
                    {
                        Entity.Int2 = null;
                        Entity.Decimal1 = null;
                        Entity.Decimal2 = null;
                        Entity.String1 = null;
                    }
                    else
                    {
                        // This throws after the access check but before any column is written, so
                        // the entity stays unchanged when the load cell has no custom display
                        // unit.
                        if (!LoadcellSettings.IsCustomDisplayUnitAvailable)
                        {
                            throw new ArgumentOutOfRangeException("value", "CustomUnit is deactivated on loadcell!");
                        }

                        Entity.Int2 = (int) value.Formula;
                        Entity.Decimal1 = NumberHelper.ParseDecimal(value.Factor);
                        // Saves the factor's precision so the getter can restore the same number
                        // of digits.
                        Entity.Int11 = (int?) WeightHelper.GetWeightPrecision(value.Factor);
                        Entity.Decimal2 = NumberHelper.ParseDecimalNormalized(value.Step);
                        Entity.String1 = value.Name;
                    }

                    // Clearing the display units also nulls the cached unit, so later reads,
                    // including those made while the unit lists are rebuilt, see the unit from the
                    // entity columns just written.
                    ClearDisplayUnits();
                    ClearToleranceUnits();
                    ClearInfoUnits();
                    RegisterCustomUnitChanges(oldUnit, value);
                    OnPropertyChanged("InfoUnit",false);

                    // On removal, units that referred to the custom unit are marked invalid. On
                    // activation, values that item templates held in the custom unit are dropped
                    // instead.
                    if (removeCustomUnit)
                    {
                        UpdateInvalidDisplayUnits();
                        UpdateInvalidInfoUnits();
                    }
                    else
                    {
                        RemoveCustomUnitValuesFromAllItemTemplates();
                    }
                }
            }
        }

        /// <summary>
        /// Records one change entry for the active flag and, when the new unit is active, one entry
        /// each for name, formula, factor and step. While the old unit is deactivated its detail
        /// values are recorded as null; for example, activating a unit named "pcs" records
        /// CustomUnit false to true and CustomUnitName null to "pcs". Deactivation records only the
        /// flag.
        /// </summary>
        private void RegisterCustomUnitChanges(CustomUnitDefinition oldUnit, CustomUnitDefinition newUnit)
        {
            oldUnit = oldUnit ?? EmptyCustomUnit;
            newUnit = newUnit ?? EmptyCustomUnit;

            var isOldUnitDeactivated = oldUnit.Formula == CustomUnitFormula.UnitDeactivated;
            var isNewUnitDeactivated = newUnit.Formula == CustomUnitFormula.UnitDeactivated;

            RegisterChange("CustomUnit", !isOldUnitDeactivated, !isNewUnitDeactivated);

            if (!isNewUnitDeactivated)
            {
                RegisterChange("CustomUnitName",
                    isOldUnitDeactivated ? null : oldUnit.Name, newUnit.Name, false);
                RegisterChange("CustomUnitFormula",
                    isOldUnitDeactivated ? null : (object) oldUnit.Formula, newUnit.Formula, false);
                RegisterChange("CustomUnitFactor",
                    isOldUnitDeactivated ? null : (object) oldUnit.Factor, newUnit.Factor, false);
                RegisterChange("CustomUnitReadability",
                    isOldUnitDeactivated ? null : (object) oldUnit.Step, newUnit.Step, false);
            }
        }

        /// <summary>
        /// If this is true then only the predefined items are used for weighing
        /// </summary>
        public sealed override bool PredefinedItems
        {
            get { return PersistedPredefinedItems; }
            set
            {
                // Same value returns early, so the two dependent configurations are not replaced.
                if (value == PersistedPredefinedItems)
                {
                    return;
                }
                PersistedPredefinedItems = value;
                // Predefined items make task completion configurable and make the automatic feeder
                // not definable; both are assigned through their properties so they pass through
                // the shared setters.
                AutomaticTaskCompletionConfiguration = AutomaticTaskCompletionConfiguration.ChangeAutomaticTaskCompletionConfigurable(value);
                AutomaticFeederConfiguration = AutomaticFeederConfiguration.ChangeAutomaticFeederIsDefinable(!value);
            }
        }

        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get { return _toleranceProfileConfiguration; }
            set { SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value); }
        }

        public AntistaticConfiguration AntistaticConfiguration
        {
            get { return _antistaticConfiguration; }
            set { SetAntistaticConfiguration(ref _antistaticConfiguration, value); }
        }

        /// <summary>
        /// All values of the enum are offered; this method does not restrict the automatic result
        /// triggers.
        /// </summary>
        public IEnumerable<AutomaticResultTrigger> SupportedAutomaticResultTriggers
        {
            get { return EnumHelper.GetValues<AutomaticResultTrigger>(); }
        }

        public AutomaticResultTriggerConfiguration AutomaticResultTriggerConfiguration
        {
            get { return _automaticResultTriggerConfiguration; }
            set { SetAutomaticResultTriggerConfiguration(ref _automaticResultTriggerConfiguration, value); }
        }

        public AutomaticFeederConfiguration AutomaticFeederConfiguration
        {
            get { return _automaticFeederConfiguration; }
            set { SetAutomaticFeederConfiguration(ref _automaticFeederConfiguration, value); }
        }

        /// <summary>
        /// False only when the terminal-type flag is set and the capture mode is TimeInterval; on
        /// other terminals it is always true.
        /// </summary>
        public bool IsAutomaticZeroTareConfigurable
        {
            get { return !TypeDataSettings.IsXsrTerminal || CaptureModeConfiguration.CaptureMode != WeighingCaptureMode.TimeInterval; }
        }

        public AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration
        {
            get { return _automaticZeroTareConfiguration; }
            set { SetAutomaticZeroTareConfiguration(ref _automaticZeroTareConfiguration, value); }
        }


        public bool IsAutomaticTareAfterResultConfigurable
        {
            get { return true; } 
        }
        public AutomaticTareAfterResultConfiguration AutomaticTareAfterResultConfiguration
        {
            get { return _automaticTareAfterResultConfiguration; }
            set { SetAutomaticTareAfterResultConfiguration(ref _automaticTareAfterResultConfiguration, value); }
        }

        public AutomaticTaskCompletionConfiguration AutomaticTaskCompletionConfiguration
        {
            get { return _automaticTaskCompletionConfiguration; }
            set { SetAutomaticTaskCompletionConfiguration(ref _automaticTaskCompletionConfiguration, value); }
        }

        public TaskStatisticsConfiguration TaskStatisticsConfiguration
        {
            get { return _taskStatisticsConfiguration; }
            set { SetTaskStatisticsConfiguration(ref _taskStatisticsConfiguration, value); }
        }


        /// <summary>
        /// Distinct keeps each value once even if the enum helper yields the same value more than
        /// once.
        /// </summary>
        public IEnumerable<WeighingCaptureMode> SupportedCaptureModes
        {
            get { return EnumHelper.GetValues<WeighingCaptureMode>().Distinct(); }
        }

        public override bool WithMeanValueResult
        {
            get { return _withMeanValueResult; }
        }


        public CaptureModeConfiguration CaptureModeConfiguration
        {
            get { return _captureModeConfiguration; }
            set { SetCaptureModeConfiguration(ref _captureModeConfiguration, value); }
        }

        public override CustomUnitDefinition CurrentCustomUnitDefinition
        {
            get { return CustomUnit; }
        }

        /// <summary>
        /// The new template's units are checked against the current display units, then its change
        /// state is reset, so it starts valid for this method and unchanged.
        /// </summary>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            var itemTemplate = _generalWeighingMethodComponentFactory.CreateGeneralWeighingItemTemplate(this);
            itemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
            itemTemplate.ResetChanged();
            return itemTemplate;
        }

        /// <inheritdoc />
        public override void AddItemTemplate(IWeighingItemTemplate itemTemplate)
        {
            // A null template throws from ThrowIfNull; a template of another method kind is
            // refused with ArgumentOutOfRangeException before the base class sees it.
            if (!(itemTemplate.ThrowIfNull("itemTemplate") is IGeneralWeighingItemTemplate))
            {
                throw new ArgumentOutOfRangeException("itemTemplate");
            }

            base.AddItemTemplate(itemTemplate);
        }

        public override object Clone()
        {
            return new GeneralWeighingMethod(this);
        }

        /// <summary>
        /// A method with automatic feeder support cannot be saved as predefined.
        /// </summary>
        public override bool CanBeSavedAsPredefined
        {
            get
            {
                return !AutomaticFeederConfiguration.AutomaticFeederSupport;
            }
        }

        protected internal override void Reset()
        {
            // The cached unit is dropped before the base reset, so the next read rebuilds it from
            // the entity state the reset leaves behind.
            _customUnit = null;
            base.Reset();
        }

        protected override void ClearDisplayUnits()
        {
            // The display unit list depends on the custom unit, so both caches are dropped
            // together.
            _customUnit = null;
            base.ClearDisplayUnits();
        }

        /// <summary>
        /// Static because it runs as an argument to the base constructor, before any instance field
        /// exists. It applies the shared defaults first, then the label defaults, then the
        /// general-weighing values, which override any shared value set for the same column.
        /// </summary>
        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            var entity = new MethodEntity();
            InitializeDefaultEntity(entity,guiUser);
            InitializeEntityDefaultsForLabelConfiguration(entity, GetDefaultTaskLabelConfiguration(), GetDefaultItemLabelConfiguration());
            // The stored value is the integer form of ProtocolPrinting.None.
            entity.AutoProtocol = (int)(ProtocolPrinting.None);
            entity.MethodName = "General Weighing";
            entity.MethodType = (short) MethodType.GeneralWeighing;
            // One task identifier and one result identifier are active by default, although names
            // for three of each are stored.
            entity.TaskIdCount = 1;
            entity.TaskIdName1 = "{GeneralWeighingTaskIdName1}";
            entity.TaskIdName2 = "{GeneralWeighingTaskIdName2}";
            entity.TaskIdName3 = "{GeneralWeighingTaskIdName3}";
            entity.TaskIdMode1 = (int) (IdentifierSuffix.None);
            entity.ResultIdCount = 1;
            entity.ResultIdName1 =  "{GeneralWeighingResultIdName1}";
            entity.ResultIdName2 =  "{GeneralWeighingResultIdName2}";
            entity.ResultIdName3 =  "{GeneralWeighingResultIdName3}";
            entity.ResultIdMode1 = (int) (IdentifierSuffix.None);
            // A new method starts with the custom unit deactivated, so the getter builds a
            // deactivated unit.
            entity.Int2 = (int) CustomUnitFormula.UnitDeactivated;
            return entity;
        }

        /// <summary>
        /// Default task label: five text slots and five barcode slots carry the same fields in the
        /// same order, with slot 3 left empty.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
        {
            var labelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            labelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
            labelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
            labelConfiguration.SetTextFieldId(2, LabelFieldId.CurrentUser);
            labelConfiguration.SetTextFieldId(3, LabelFieldId.Empty);
            labelConfiguration.SetTextFieldId(4, LabelFieldId.PrintDateTime);
            labelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            labelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
            labelConfiguration.SetBarcodeFieldId(2, LabelFieldId.CurrentUser);
            labelConfiguration.SetBarcodeFieldId(3, LabelFieldId.Empty);
            labelConfiguration.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);
            labelConfiguration.TemplateId = LabelTemplateId.Type1;
            // Tab is set as the barcode delimiter character.
            labelConfiguration.BarcodeDelimiter = '\t';
            return labelConfiguration;
        }

        /// <summary>
        /// Default item label: like the task label, but with the result identifier and the weight
        /// in place of the empty slot and the print time.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
        {
            var labelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            labelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
            labelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
            labelConfiguration.SetTextFieldId(2, LabelFieldId.ResultId1);
            labelConfiguration.SetTextFieldId(3, LabelFieldId.Weight);
            labelConfiguration.SetTextFieldId(4, LabelFieldId.CurrentUser);
            labelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            labelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
            labelConfiguration.SetBarcodeFieldId(2, LabelFieldId.ResultId1);
            labelConfiguration.SetBarcodeFieldId(3, LabelFieldId.Weight);
            labelConfiguration.SetBarcodeFieldId(4, LabelFieldId.CurrentUser);
            labelConfiguration.TemplateId = LabelTemplateId.Type1;
            labelConfiguration.BarcodeDelimiter = '\t';
            return labelConfiguration;
        }

        /// <summary>
        /// Statistics fields are offered only while task statistics are enabled, and they come
        /// before the base class's fields. With statistics off, the list is exactly the base
        /// fields.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableTaskFields()
        {
            List<LabelFieldId> fields;

            if (_taskStatisticsConfiguration.IsTaskStatisticEnabled)
            {
                fields = new List<LabelFieldId>
                {
                    LabelFieldId.NumberOfItemsUsedForStatistics,
                    LabelFieldId.Sum,
                    LabelFieldId.Minimum,
                    LabelFieldId.Maximum,
                    LabelFieldId.Average,
                    LabelFieldId.Range,
                    LabelFieldId.StandardDeviation,
                    LabelFieldId.RelativeStandardDeviation,
                };
            }
            else
            { 
                fields = new List<LabelFieldId>();
            }

            fields.AddRange(base.GetAvailableTaskFields());
            return fields;
        }

        protected override IList<LabelFieldId> GetAvailableItemFields()
        {
            // Tolerance and weight fields are listed first, ahead of the base class's item fields.
            var labelFields = new List<LabelFieldId>
                {
                    LabelFieldId.TargetWeight,
                    LabelFieldId.UpperTolerance,
                    LabelFieldId.LowerTolerance,
                    LabelFieldId.InTolerance,
                    LabelFieldId.Weight,
                    LabelFieldId.TareWeight
                };
            labelFields.AddRange(base.GetAvailableItemFields());
            return labelFields;
        }

        /// <summary>
        /// A new list is built on each read; the method's statistics, custom unit and automatic
        /// result parts come first, then the base parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                var parts = new List<MethodProtocolPartTask>
                {
                    MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                    MethodProtocolPartTask.Sum,
                    MethodProtocolPartTask.Minimum,
                    MethodProtocolPartTask.Maximum,
                    MethodProtocolPartTask.Range,
                    MethodProtocolPartTask.Average,
                    MethodProtocolPartTask.StandardDeviation,
                    MethodProtocolPartTask.RelativeStandardDeviation,
                    MethodProtocolPartTask.CustomUnitConfiguration,
                    MethodProtocolPartTask.AutomaticResultCreation,
                };
                parts.AddRange(base.AvailableTaskParts);
                return new ReadOnlyCollection<MethodProtocolPartTask>(parts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                // Tolerance parts come ahead of the base item parts.
                var parts = new List<MethodProtocolPartItem>
                {
                    MethodProtocolPartItem.TargetTolerances,
                    MethodProtocolPartItem.ToleranceState
                };
                parts.AddRange(base.AvailableItemParts);
                return new ReadOnlyCollection<MethodProtocolPartItem>(parts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                // InfoWeight is placed ahead of the base result parts when it is offered.
                var parts = new List<MethodProtocolPart>();
                // Prevents the InfoWeight part from being selectable on the xsr platform as this 
                // currently has an unknown state of the grids which do not yet support info weigh.
                if (!TypeDataSettings.IsXsrTerminal)
                {
                    parts.Add(MethodProtocolPart.InfoWeight);
                }
                parts.AddRange(base.AvailableResultParts);
                return new ReadOnlyCollection<MethodProtocolPart>(parts);
            }
        }

        /// <summary>
        /// Removes both custom display units while the custom unit is deactivated; when it is
        /// active, the base list passes through unchanged.
        /// </summary>
        protected override IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            var displayUnits = base.BuildDisplayUnits();

            if (CustomUnit == null || CustomUnit.Formula == CustomUnitFormula.UnitDeactivated)
            {
                // Where is deferred, so the filter runs when the caller enumerates the result.
                displayUnits = displayUnits.Where(u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
            }

            // The display units are returned in the order built by the base class.
            return displayUnits;
        }

        /// <summary>
        /// Applies the same custom unit rule to info units as to display units.
        /// </summary>
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            var infoUnits = base.BuildInfoUnits();

            if (CustomUnit == null || CustomUnit.Formula == CustomUnitFormula.UnitDeactivated)
            {
                infoUnits = infoUnits.Where(u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
            }

            return infoUnits;
        }

        /// <summary>
        /// The units are materialized once so all three checks see the same sequence. The checks
        /// short-circuit: once the base check fails, the configuration checks do not run.
        /// </summary>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var activeUnitArray = activeUnits.ThrowIfNull("activeUnits").ToArray();

            var valid = base.ValidateActiveUnits(activeUnitArray) &&
                        AutomaticResultTriggerConfigurationValidateActiveUnits(_automaticResultTriggerConfiguration, activeUnitArray) &&
                        AutomaticZeroTareConfigurationValidateActiveUnits(_automaticZeroTareConfiguration, activeUnitArray);

            return valid;
        }

        /// <summary>
        /// The base thresholds are updated first, then the result trigger and the zero/tare
        /// thresholds, each replaced in place through its field.
        /// </summary>
        protected override void UpdateInvalidThresholdUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var activeUnitArray = activeUnits.ThrowIfNull("activeUnits").ToArray();

            base.UpdateInvalidThresholdUnits(activeUnitArray);
            AutomaticResultTriggerConfigurationUpdateInvalidThresholdUnit(ref _automaticResultTriggerConfiguration, activeUnitArray);
            AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit(ref _automaticZeroTareConfiguration, activeUnitArray);
        }

        /// <summary>
        /// Each template must implement IInternalGeneralWeighingItemTemplate; otherwise Cast throws
        /// InvalidCastException partway through the loop, after earlier templates have already been
        /// changed.
        /// </summary>
        private void RemoveCustomUnitValuesFromAllItemTemplates()
        {
            foreach (var template in AllItemTemplates.Cast<IInternalGeneralWeighingItemTemplate>())
            {
                template.RemoveCustomUnitValues();
            }
        }

        /// <summary>
        /// Read from the entity on every access, falling back to a default, so it always reflects
        /// the stored setting rather than a cached value.
        /// </summary>
        public override bool IsSmartTracEnabled
        {
            get
            {
                return GetSmartTracEnablingFromEntityOrDefault();
            }
        }

        /// <summary>
        /// Changing the flag also updates the settings that depend on it, which a plain entity
        /// write would not do.
        /// </summary>
        public void SetIsSmartTracEnabled(bool isEnabled)
        {
            SetIsSmartTracEnabledAndUpdateDependingSettings(isEnabled);
        }
    }
}
