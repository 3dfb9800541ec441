/*
 * Holds the settings of a simple formulation weighing method and keeps them in a MethodEntity. Its
 * generic Int, Bool and Decimal slots store expiry and production modes, flask volume,
 * concentration unit, reference weight and target weight calculation mode. Each setter that
 * changes a calculation setting checks write access, writes the entity, registers the change and
 * calls UpdateLocalProperties. That method works out which item and method inputs are mandatory,
 * and those flags then decide which label fields are offered and whether the reference weight must
 * stay within the active units. When the active units change, the reference weight and its
 * fallback are moved into an allowed unit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
  internal class SimpleFormulationMethod : WeighingMethod, ISimpleFormulationMethod
  {
    /// <summary>
    /// Builds the item templates for this method; shared unchanged with clones.
    /// </summary>
    private readonly ISimpleFormulationMethodComponentFactory _simpleFormulationMethodComponentFactory;
    /// <summary>
    /// Multiplier on the balance resolution for the default reference weight; for example a
    /// resolution of 0.0001 gives 0.0001 × 100 = 0.01.
    /// </summary>
    private const decimal DefaultReferenceWeightFactor = 100m;

    /// <summary>
    /// Appended to flask volume values in change records, so 250 is logged as "250 ml".
    /// </summary>
    private const string FlaskVolumeUnitSuffix = " ml";
    /// <summary>
    /// The unit the fallback reference weight returns to, and only when this unit is among the
    /// active units.
    /// </summary>
    private const WeightUnit DefaultReferenceWeightUnit = WeightUnit.Gram;

    /// <summary>
    /// Fixed at construction from the loadcell resolution;
    /// TrySetFallbackForReferenceWeightAndUnitToDefault restores the fallback to this value.
    /// </summary>
    private readonly decimal _defaultReferenceWeight;
    /// <summary>
    /// Read by the ReferenceWeight getter whenever Entity.Decimal1 is null, which is the case after
    /// the reference weight stops being mandatory. It can be converted into another unit when its
    /// unit leaves the active units.
    /// </summary>
    private decimal _fallbackReferenceWeight;
    /// <summary>
    /// Used in place of Entity.Int6 when that is null. It starts as the default enum value until
    /// UpdateFallbackReferenceWeightAndUnitIfNecessary or
    /// TrySetFallbackForReferenceWeightAndUnitToDefault sets it.
    /// </summary>
    private WeightUnit _fallbackReferenceWeightUnit;

    /// <summary>
    /// These flags are not persisted. They start false and are recomputed from entity values only
    /// in UpdateLocalProperties.
    /// </summary>
    private bool _isMolarMassMandatory;
    private bool _isPurityMandatory;
    private bool _isConcentrationUnitMandatory;
    private bool _isFlaskVolumeMandatory;
    private bool _isReferenceWeightMandatory;
    private bool _isTargetConcentrationMandatory;

    /// <summary>
    /// Rebuilt by the factory from the entity in the loading constructors; setters swap in new
    /// instances through the base Set methods.
    /// </summary>
    private ToleranceProfileConfiguration _toleranceProfileConfiguration;
    private AntistaticConfiguration _antistaticConfiguration;
    private AutomaticZeroTareConfiguration _automaticZeroTareConfiguration;
    private AutomaticTareAfterResultConfiguration _automaticTareAfterResultConfiguration;
    private AutomaticTaskCompletionConfiguration _automaticTaskCompletionConfiguration;

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
    private SimpleFormulationMethod(SimpleFormulationMethod original)
      : base(ParameterHelper.ThrowIfNull(original, "original"), original.IsSmartTracEnabled)
    {
      // The copy constructor takes the fallback state as it stands, so a clone resolves an unset
      // reference weight exactly as the original does.
      _defaultReferenceWeight = original._defaultReferenceWeight;
      _fallbackReferenceWeight = original._fallbackReferenceWeight;
      _fallbackReferenceWeightUnit = original._fallbackReferenceWeightUnit;

      _simpleFormulationMethodComponentFactory = original._simpleFormulationMethodComponentFactory;

      _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
      _antistaticConfiguration = original._antistaticConfiguration;
      _automaticZeroTareConfiguration = original._automaticZeroTareConfiguration;
      _automaticTareAfterResultConfiguration = original._automaticTareAfterResultConfiguration;
      _automaticTaskCompletionConfiguration = original._automaticTaskCompletionConfiguration;

      // Items check their units against the tolerance profile of the copied configuration.
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      // Mandatory flags are not copied; they are recomputed from the copied entity, so they match
      // the original.
      UpdateLocalProperties();

      // Comes last so that everything registered during copying, including changes raised by the
      // mandatory setters, is already done when the clone is marked unchanged.
      EnsureUnchangedRecursively();
    }

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
    public SimpleFormulationMethod(
      ILoadcellSettings loadcellSettings,
      ISimpleFormulationMethodComponentFactory simpleFormulationMethodComponentFactory,
      IMethodConfigurationFactory methodConfigurationFactory,
      IAlibiMemoryService alibiMemoryService,
      IDaVinciApplication daVinciApplication,
      IPermissionService permissionService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILocalization localization)
      : base(CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser), methodConfigurationFactory, alibiMemoryService, loadcellSettings, daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
    {
      // Both balance resolution and the factory are needed below, so null arguments are rejected
      // before any state is built.
      ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

      _simpleFormulationMethodComponentFactory = ParameterHelper.ThrowIfNull(simpleFormulationMethodComponentFactory, "simpleFormulationMethodComponentFactory");

      // Only this constructor for a new method fills the protocol section defaults; the loading
      // constructor keeps what the stored entity has.
      InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

      // This gives the fallback a value, but _fallbackReferenceWeightUnit is not set here. The
      // later reference weight handling picks a unit from the active units.
      _defaultReferenceWeight = loadcellSettings.BalanceResolution * DefaultReferenceWeightFactor;
      _fallbackReferenceWeight = _defaultReferenceWeight;
      _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      // Configurations must exist before UpdateLocalProperties runs, because that method can reach
      // ReferenceWeight and the unit lists.
      CreateConfigurations();
      UpdateLocalProperties();

      // A new method starts with exactly one item template created by the factory.
      var itemTemplate = _simpleFormulationMethodComponentFactory.CreateSimpleFormulationItemTemplate(this);
      InitializeItemTemplates(IsSmartTracEnabled, itemTemplate);
      UpdateCache();

      // Runs after the cache update, so the reference weight and zero tare threshold are brought
      // into line with the units built for the default entity.
      UpdateInvalidUnits();

      EnsureUnchangedRecursively();
    }

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
    internal SimpleFormulationMethod(
      ILoadcellSettings loadcellSettings,
      MethodEntity entity,
      IEnumerable<ItemTemplateEntity> templates,
      ISimpleFormulationMethodComponentFactory simpleFormulationMethodComponentFactory,
      IMethodConfigurationFactory methodConfigurationFactory,
      IAlibiMemoryService alibiMemoryService,
      IDaVinciApplication daVinciApplication,
      IPermissionService permissionService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILocalization localization)
      : base(entity, methodConfigurationFactory, alibiMemoryService, loadcellSettings, daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
    {
      // Constructor for a stored method: the tolerance profile and the other configurations are
      // rebuilt from the given entity instead of from defaults.
      ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

      _simpleFormulationMethodComponentFactory = ParameterHelper.ThrowIfNull(simpleFormulationMethodComponentFactory, "simpleFormulationMethodComponentFactory");
      _defaultReferenceWeight = loadcellSettings.BalanceResolution * DefaultReferenceWeightFactor;
      _fallbackReferenceWeight = _defaultReferenceWeight;
      _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      CreateConfigurations();
      UpdateLocalProperties();
      // Moves the fallback into an active unit before any template or reference weight reads it.
      // If the current fallback unit is not among the display units, the lowest enum value of
      // those units is used.
      UpdateFallbackReferenceWeightAndUnitIfNecessary(AvailableDisplayUnits.ToList());

      // A null template list is accepted and leaves the method without loaded item templates.
      if (templates != null)
      {
        var itemTemplates = templates.Select(templateEntity => _simpleFormulationMethodComponentFactory.CreateSimpleFormulationItemTemplate(templateEntity, this)).ToArray();
        InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
      }
      UpdateCache();

      EnsureUnchangedRecursively();
    }

    /// <summary>
    /// Creates the four configurations from the entity. Automatic zero tare offers only the no
    /// tare, automatic tare and pre tare modes. Task completion depends on PredefinedItems, so the
    /// PredefinedItems setter rebuilds it when that value changes.
    /// </summary>
    private void CreateConfigurations()
    {
      _antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
      List<TareMode> configurableTareModesInAutomaticZeroTareConfiguration = new List<TareMode> {TareMode.NoTare, TareMode.AutomaticTare, TareMode.PreTare};
      _automaticZeroTareConfiguration = MethodConfigurationFactory.CreateAutomaticZeroTareConfiguration(configurableTareModesInAutomaticZeroTareConfiguration, Entity);
      _automaticTareAfterResultConfiguration = MethodConfigurationFactory.CreateAutomaticTareAfterResultConfiguration(this, Entity);

      _automaticTaskCompletionConfiguration = MethodConfigurationFactory.CreateAutomaticTaskCompletionConfiguration(Entity, PredefinedItems);
    }

    public override IToleranceProfile ToleranceProfile
    {
      get { return ToleranceProfileConfiguration.ToleranceProfile; }
      // A configuration is immutable from here; a new instance is derived with the new profile and
      // handed to the base setter.
      set
      {
        var newToleranceProfileConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);
        SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, newToleranceProfileConfiguration);
      }
    }

    /// <summary>
    /// Sealed so the coupling with the task completion configuration below cannot be bypassed by a
    /// subclass.
    /// </summary>
    public sealed override bool PredefinedItems
    {
      get { return PersistedPredefinedItems; }
      set
      {
        if (value == PersistedPredefinedItems)
        {
          return;
        }
        PersistedPredefinedItems = value;

        // Task completion settings depend on whether items are predefined, so a new configuration
        // is derived each time this flag really changes.
        AutomaticTaskCompletionConfiguration = AutomaticTaskCompletionConfiguration.ChangeAutomaticTaskCompletionConfigurable(value);
      }
    }

    /// <summary>
    /// Entity.Int1 packs the mode and, in Days mode, the day count; MapExpiryMode converts in both
    /// directions. A null slot is read as -1, the value a new entity is given.
    /// </summary>
    public ExpiryMode ExpiryDateMode
    {
      get { return MapExpiryMode(Entity.Int1 ?? -1); }
      set
      {
        ExpiryMode oldExpiryMode = ExpiryDateMode;
        if (value == oldExpiryMode)
        {
          return;
        }

        CheckWriteAccess();

        // The current day count is passed along so that switching into Days mode can keep it.
        Entity.Int1 = MapExpiryMode(value, ExpiryDays);

        RegisterChange("ExpiryDateMode", oldExpiryMode, ExpiryDateMode);
        // ExpiryDays is derived from the mode, so listeners are told it may have changed too.
        OnPropertyChanged("ExpiryDays", false);
      }
    }

    public int ExpiryDays
    {
      // Outside Days mode this reports 0 whatever Int1 holds; in Days mode a null slot is read as
      // 1.
      get { return ExpiryDateMode == ExpiryMode.Days ? Entity.Int1 ?? 1 : 0; }
      set
      {
        int oldExpiryDays = ExpiryDays;
        if (oldExpiryDays == value)
        {
          return;
        }

        CheckWriteAccess();

        // Accepted range is 1 to 9999 days; values outside it throw before the entity is touched.
        var validationString = ValidationHelper.ValidateIntegerValue(value, 1, 9999);
        if (!string.IsNullOrEmpty(validationString))
        {
          throw new ArgumentOutOfRangeException("value", validationString);
        }

        Entity.Int1 = value;

        RegisterChange("ExpiryDays", oldExpiryDays, ExpiryDays);
      }
    }

    public ProductionMode ProductionDateMode
    {
      // A null slot means production dating is off.
      get { return ((ProductionMode?) Entity.Int2) ?? ProductionMode.Off; }
      set
      {
        ProductionMode oldProductionMode = ProductionDateMode;
        if (value == oldProductionMode)
        {
          return;
        }

        CheckWriteAccess();

        Entity.Int2 = (int) value;

        RegisterChange("ProductionDateMode", oldProductionMode, ProductionDateMode);
      }
    }

    public int FlaskVolume
    {
      // A null slot, which is how the value is cleared when the flask volume is not mandatory, is
      // read as 1.
      get { return Entity.Int3 ?? 1; }
      set
      {
        // Compares the raw slot and not the getter, so writing 1 into a cleared slot still stores
        // the value and registers a change.
        int? oldFlaskVolume = Entity.Int3;
        if (oldFlaskVolume == value)
        {
          return;
        }

        CheckWriteAccess();

        // MethodsValidation decides the allowed range using this method's current settings; a
        // failure throws and leaves Int3 unchanged.
        var validationString = MethodsValidation.ValidateFlaskVolume(this, value);
        if (!string.IsNullOrEmpty(validationString))
        {
          throw new ArgumentOutOfRangeException("value", validationString);
        }

        Entity.Int3 = value;

        RegisterChange("FlaskVolume", oldFlaskVolume + FlaskVolumeUnitSuffix, value + FlaskVolumeUnitSuffix);
      }
    }

    /// <summary>
    /// Set only by UpdateLocalProperties. Turning it off clears Int3 so the getter falls back to 1.
    /// Turning it on records the value the getter now shows as newly added.
    /// </summary>
    public bool IsFlaskVolumeMandatory
    {
      get { return _isFlaskVolumeMandatory; }
      private set
      {
        if (value != IsFlaskVolumeMandatory)
        {
          _isFlaskVolumeMandatory = value;
          if (!_isFlaskVolumeMandatory)
          {
            int oldFlaskVolume = FlaskVolume;
            Entity.Int3 = null;

            RegisterChange("FlaskVolume", oldFlaskVolume + FlaskVolumeUnitSuffix, null);
          }
          else
          {
            RegisterChange("FlaskVolume", null, FlaskVolume + FlaskVolumeUnitSuffix);
          }

          OnPropertyChanged("IsFlaskVolumeMandatory", false);
        }
      }
    }

    /// <summary>
    /// A null slot is read as Percent. Changing it recomputes the mandatory flags, because the unit
    /// decides whether molar mass, flask volume or reference weight are needed.
    /// </summary>
    public ConcentrationUnit ConcentrationUnit
    {
      get { return ((ConcentrationUnit?) Entity.Int4) ?? ConcentrationUnit.Percent; }
      set
      {
        ConcentrationUnit oldConcentrationUnit = ConcentrationUnit;
        if (oldConcentrationUnit == value)
        {
          return;
        }

        CheckWriteAccess();
        // Calculation settings can be locked; MethodsValidation returns a message in that case and
        // this call throws it as InvalidOperationException.
        ThrowIfChangingOfCalculationSettingsIsNotAllowed();

        Entity.Int4 = (int) value;

        RegisterChange("ConcentrationUnit", oldConcentrationUnit, value);
        UpdateLocalProperties();
      }
    }

    /// <summary>
    /// Set only by UpdateLocalProperties. Turning it off clears Int4, so the getter reports Percent
    /// while the change record keeps the previous unit.
    /// </summary>
    public bool IsConcentrationUnitMandatory
    {
      get { return _isConcentrationUnitMandatory; }
      private set
      {
        if (value != _isConcentrationUnitMandatory)
        {
          _isConcentrationUnitMandatory = value;
          if (!_isConcentrationUnitMandatory)
          {
            ConcentrationUnit oldConcentrationUnit = ConcentrationUnit;
            Entity.Int4 = null;

            RegisterChange("ConcentrationUnit", oldConcentrationUnit, null);
          }
          else
          {
            RegisterChange("ConcentrationUnit", null, ConcentrationUnit);
          }

          OnPropertyChanged("IsConcentrationUnitMandatory", false);
        }
      }
    }

    /// <summary>
    /// Turning this on makes both molar mass and purity mandatory, whatever the concentration
    /// settings are.
    /// </summary>
    public bool CalculateSubstanceAmount
    {
      get { return Entity.Bool2 ?? false; }
      set
      {
        var oldValue = CalculateSubstanceAmount;
        if (oldValue == value)
        {
          return;
        }

        CheckWriteAccess();
        ThrowIfChangingOfCalculationSettingsIsNotAllowed();

        Entity.Bool2 = value;

        RegisterChange("CalculateSubstanceAmount", oldValue, value);
        UpdateLocalProperties();
      }
    }

    /// <summary>
    /// Purely derived and carries no entity value of its own, so unlike the other mandatory flags
    /// it registers no change.
    /// </summary>
    public bool IsTargetConcentrationMandatory
    {
      get { return _isTargetConcentrationMandatory; }
      private set
      {
        if (value != _isTargetConcentrationMandatory)
        {
          _isTargetConcentrationMandatory = value;

          OnPropertyChanged("IsTargetConcentrationMandatory", false);
        }
      }
    }

    public bool IsMolarMassMandatory
    {
      get { return _isMolarMassMandatory; }
      private set
      {
        if (value != IsMolarMassMandatory)
        {
          _isMolarMassMandatory = value;

          OnPropertyChanged("IsMolarMassMandatory", false);
        }
      }
    }

    public bool IsPurityMandatory
    {
      get { return _isPurityMandatory; }
      private set
      {
        if (value != IsPurityMandatory)
        {
          _isPurityMandatory = value;

          OnPropertyChanged("IsPurityMandatory", false);
        }
      }
    }

    /// <summary>
    /// Each part falls back on its own: a null Int6 uses the fallback unit and a null Decimal1 uses
    /// the fallback value. If a precision is stored in Int10, the weight is created with it;
    /// otherwise the Weight.Create overload without precision is used.
    /// </summary>
    public Weight ReferenceWeight
    {
      get
      {
        var unit = (WeightUnit?) Entity.Int6 ?? _fallbackReferenceWeightUnit;
        var value = Entity.Decimal1 ?? _fallbackReferenceWeight;

        var result = Entity.Int10 != null
                       ? Weight.Create(value, Entity.Int10.Value, unit, CurrentCustomUnitDefinition)
                       : Weight.Create(value, unit, CurrentCustomUnitDefinition);

        return result;
      }
      set
      {
        var oldValue = ReferenceWeight;

        // Compared with the resolved weight, so writing a value equal to the fallback into an
        // empty entity is a no-op and leaves the slots null.
        if (value == oldValue)
        {
          return;
        }

        CheckWriteAccess();

        var validationString = MethodsValidation.ValidateReferenceWeight(this, value);
        if (!string.IsNullOrEmpty(validationString))
        {
          throw new ArgumentOutOfRangeException("value", validationString);
        }

        // Value, precision and unit are written together, so once set the getter no longer uses
        // any fallback part.
        Entity.Decimal1 = value.Value;
        Entity.Int10 = value.Precision;
        Entity.Int6 = (int) value.Unit;

        // Recorded as formatted strings, so the unit shows in the change log.
        RegisterChange("ReferenceWeight", oldValue.Format(String.Empty), value.Format(String.Empty));
      }
    }

    /// <summary>
    /// Set only by UpdateLocalProperties, which makes it true only for per-component or
    /// target-concentration calculations in Percent.
    /// </summary>
    public bool IsReferenceWeightMandatory
    {
      get { return _isReferenceWeightMandatory; }
      private set
      {
        if (value != _isReferenceWeightMandatory)
        {
          _isReferenceWeightMandatory = value;

          if (!_isReferenceWeightMandatory)
          {
            // Formatted before the slots are cleared; after clearing, the getter would already
            // return the fallback.
            var oldWeightAsString = ReferenceWeight.Format(string.Empty);

            Entity.Decimal1 = null;
            Entity.Int10 = null;
            Entity.Int6 = null;

            RegisterChange("ReferenceWeight", oldWeightAsString, null);
          }
          else
          {
            // Nothing is written to the entity when the flag turns on. The weight shown comes from
            // the fallback, which is reset to the default value in the default unit when that unit
            // is active.
            TrySetFallbackForReferenceWeightAndUnitToDefault(AvailableDisplayUnits);

            var weightAsString = ReferenceWeight.Format(string.Empty);

            RegisterChange("ReferenceWeight", null, weightAsString);
          }

          OnPropertyChanged("IsReferenceWeightMandatory", false);
        }
      }
    }

    public TargetWeightCalculationMode TargetWeightCalculationMode
    {
      // A null slot means no target weight calculation.
      get { return ((TargetWeightCalculationMode?) Entity.Int5) ?? TargetWeightCalculationMode.None; }
      set
      {
        TargetWeightCalculationMode oldTargetWeightCalculationMode = TargetWeightCalculationMode;
        if (oldTargetWeightCalculationMode == value)
        {
          return;
        }

        CheckWriteAccess();
        ThrowIfChangingOfCalculationSettingsIsNotAllowed();

        // Any mode change, including back to None, is refused while SmartTrac is off, because this
        // check runs before the entity is written.
        if (!IsSmartTracEnabled)
        {
          throw new InvalidOperationException("Target calculation setting can only be None if SmartTrac is disabled!");
        }

        Entity.Int5 = (int) value;

        RegisterChange("TargetWeightCalculationMode", oldTargetWeightCalculationMode, value);
        // Flags are recomputed before the flask volume check below, so that check already sees
        // flask volume as mandatory.
        UpdateLocalProperties();
        // Switching to flask-volume-based calculation can leave a stored volume outside the range
        // this mode allows. In that case a valid volume from MethodsValidation replaces it through
        // the FlaskVolume setter, which registers its own change.
        if (value == TargetWeightCalculationMode.FlaskVolumeBased)
        {
          var validationString = MethodsValidation.ValidateFlaskVolume(this, FlaskVolume);
          if (validationString != null)
          {
            FlaskVolume = MethodsValidation.GetValidMethodFlaskVolumeForTargetWeightCalculation(this);
          }
        }
      }
    }

    /// <summary>
    /// Needs the same item inputs as target-concentration mode; see UpdateLocalProperties.
    /// </summary>
    public bool CalculateConcentrationPerComponent
    {
      get { return Entity.Bool3 ?? false; }
      set
      {
        var oldValue = CalculateConcentrationPerComponent;
        if (value == oldValue)
        {
          return;
        }

        CheckWriteAccess();
        ThrowIfChangingOfCalculationSettingsIsNotAllowed();

        Entity.Bool3 = value;
        RegisterChange("CalculateConcentrationPerComponent", oldValue, value);
        UpdateLocalProperties();
      }
    }

    public override bool CanBeSavedAsPredefined
    {
      get { return true; }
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

    public Boolean IsAutomaticZeroTareConfigurable
    {
      get { return true; }
    }

    public AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration
    {
      get { return _automaticZeroTareConfiguration; }
      set { SetAutomaticZeroTareConfiguration(ref _automaticZeroTareConfiguration, value); }
    }

    public Boolean IsAutomaticTareAfterResultConfigurable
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

    /// <summary>
    /// Shared guard for every setter that changes a calculation input; an empty or null message
    /// means the change is allowed.
    /// </summary>
    private void ThrowIfChangingOfCalculationSettingsIsNotAllowed()
    {
      var result = MethodsValidation.ValidateCalculationSettingsChangeable(this);
      if (!String.IsNullOrEmpty(result))
      {
        throw new InvalidOperationException(result);
      }
    }

    /// <summary>
    /// A new template first has its units checked against the method's display units. It is then
    /// marked unchanged, so those adjustments do not count as user edits.
    /// </summary>
    public override IWeighingItemTemplate CreateItemTemplate()
    {
      IInternalWeighingItemTemplate newItemTemplate = _simpleFormulationMethodComponentFactory.CreateSimpleFormulationItemTemplate(this);
      newItemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
      newItemTemplate.ResetChanged();

      return newItemTemplate;
    }

    public override void AddItemTemplate(IWeighingItemTemplate itemTemplate)
    {
      // Templates of another method type are rejected with ArgumentOutOfRangeException; null
      // throws through ParameterHelper first.
      if (!(ParameterHelper.ThrowIfNull(itemTemplate, "itemTemplate") is SimpleFormulationItemTemplate))
      {
        throw new ArgumentOutOfRangeException("itemTemplate");
      }

      base.AddItemTemplate(itemTemplate);
    }

    public override Object Clone()
    {
      // Uses the private copy constructor, which shares the component factory and copies the
      // entity through the base copy.
      return new SimpleFormulationMethod(this);
    }

    protected internal override void Reset()
    {
      // After the base reset, the mandatory flags are recomputed so they match the entity values
      // the reset left behind.
      base.Reset();
      UpdateLocalProperties();
    }

    #region Entity

    /// <summary>
    /// Static because it runs as an argument to the base constructor, before this instance exists.
    /// It builds a complete entity for a new method.
    /// </summary>
    private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
    {
      var methodEntity = new MethodEntity();

      InitializeDefaultEntity(methodEntity, guiUser);
      InitializeEntityDefaultsForLabelConfiguration(methodEntity, GetDefaultTaskLabelConfiguration(), GetDefaultItemLabelConfiguration());

      methodEntity.AutoProtocol = (int) ProtocolPrinting.None;
      methodEntity.MethodName = "Simple formulation";
      methodEntity.MethodType = (int) MethodType.SimpleFormulation;
      methodEntity.TaskIdCount = 1;
      // Brace-wrapped names are kept as keys in the entity; only the first task and result
      // identifiers are active, because the counts are 1.
      methodEntity.TaskIdName1 = "{SimpleFormulationTaskIdName1}";
      methodEntity.TaskIdName2 = "{SimpleFormulationTaskIdName2}";
      methodEntity.TaskIdName3 = "{SimpleFormulationTaskIdName3}";
      methodEntity.TaskIdMode1 = (int) IdentifierSuffix.None;
      methodEntity.ResultIdCount = 1;
      methodEntity.ResultIdName1 = "{SimpleFormulationResultIdName1}";
      methodEntity.ResultIdName2 = "{SimpleFormulationResultIdName2}";
      methodEntity.ResultIdName3 = "{SimpleFormulationResultIdName3}";
      methodEntity.ResultIdMode1 = (int) IdentifierSuffix.None;

      // These initial slot values match the getters' null fallbacks, except Int1, which starts at
      // the encoded "no expiry date" value also used when Int1 is null.
      methodEntity.Int1 = -1;
      methodEntity.Int2 = (int) ProductionMode.Off;
      methodEntity.Int3 = 1;
      methodEntity.Int4 = (int) ConcentrationUnit.Percent;
      methodEntity.Int5 = (int) TargetWeightCalculationMode.None;

      return methodEntity;
    }

    /// <summary>
    /// Five text slots and five barcode slots, filled with the same fields in the same order;
    /// barcode fields are separated by a tab.
    /// </summary>
    private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
    {
      var taskLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);

      taskLabelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
      taskLabelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
      taskLabelConfiguration.SetTextFieldId(2, LabelFieldId.CurrentUser);
      taskLabelConfiguration.SetTextFieldId(3, LabelFieldId.ProductionDate);
      taskLabelConfiguration.SetTextFieldId(4, LabelFieldId.ExpiryDate);

      taskLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
      taskLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
      taskLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.CurrentUser);
      taskLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.ProductionDate);
      taskLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.ExpiryDate);

      taskLabelConfiguration.TemplateId = LabelTemplateId.Type1;
      taskLabelConfiguration.BarcodeDelimiter = '\t';

      return taskLabelConfiguration;
    }

    /// <summary>
    /// Same layout as the task label, but with the result identifier and weight in place of the
    /// production and expiry dates.
    /// </summary>
    private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
    {
      var itemLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);

      itemLabelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
      itemLabelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
      itemLabelConfiguration.SetTextFieldId(2, LabelFieldId.ResultId1);
      itemLabelConfiguration.SetTextFieldId(3, LabelFieldId.Weight);
      itemLabelConfiguration.SetTextFieldId(4, LabelFieldId.CurrentUser);

      itemLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
      itemLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
      itemLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.ResultId1);
      itemLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.Weight);
      itemLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.CurrentUser);

      itemLabelConfiguration.TemplateId = LabelTemplateId.Type1;
      itemLabelConfiguration.BarcodeDelimiter = '\t';

      return itemLabelConfiguration;
    }

    /// <summary>
    /// Method-specific fields come first and are offered only when the matching setting is active;
    /// the base fields are appended after them.
    /// </summary>
    protected override IList<LabelFieldId> GetAvailableTaskFields()
    {
      var availableFields = new List<LabelFieldId>();
      if (IsFlaskVolumeMandatory)
      {
        availableFields.Add(LabelFieldId.CurrentFlaskVolume);
      }
      if (ExpiryDateMode != ExpiryMode.Off)
      {
        availableFields.Add(LabelFieldId.ExpiryDate);
      }
      if (ProductionDateMode != ProductionMode.Off)
      {
        availableFields.Add(LabelFieldId.ProductionDate);
      }

      availableFields.AddRange(base.GetAvailableTaskFields());

      return availableFields;
    }

    /// <summary>
    /// Target, tolerance, weight and tare fields are always offered. Molar mass, purity, substance
    /// amount and concentration appear only while the matching flag or calculation setting is on.
    /// </summary>
    protected override IList<LabelFieldId> GetAvailableItemFields()
    {
      var availableFields = new List<LabelFieldId>
                              {
                                LabelFieldId.TargetWeight,
                                LabelFieldId.UpperTolerance,
                                LabelFieldId.LowerTolerance,
                                LabelFieldId.InTolerance,
                                LabelFieldId.Weight,
                                LabelFieldId.TareWeight
                              };
      if (IsMolarMassMandatory)
      {
        availableFields.Add(LabelFieldId.MolMass);
      }
      if (IsPurityMandatory)
      {
        availableFields.Add(LabelFieldId.Purity);
      }
      if (CalculateSubstanceAmount)
      {
        availableFields.Add(LabelFieldId.SubstanceAmount);
      }
      if (CalculateConcentrationPerComponent)
      {
        availableFields.Add(LabelFieldId.Concentration);
      }

      availableFields.AddRange(base.GetAvailableItemFields());

      return availableFields;
    }

    /// <summary>
    /// Unlike the label fields, the task parts are offered whatever the settings are; the base
    /// parts are appended after them.
    /// </summary>
    protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
    {
      get
      {
        var availableTaskParts = new List<MethodProtocolPartTask>
                                   {
                                     MethodProtocolPartTask.CurrentFlaskVolume,
                                     MethodProtocolPartTask.CurrentReferenceWeight,
                                     MethodProtocolPartTask.ExpiryDate,
                                     MethodProtocolPartTask.ProductionDate
                                   };

        availableTaskParts.AddRange(base.AvailableTaskParts);

        return new ReadOnlyCollection<MethodProtocolPartTask>(availableTaskParts);
      }
    }

    /// <summary>
    /// All calculation-related item parts are listed unconditionally, ahead of the base parts.
    /// </summary>
    protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
    {
      get
      {
        var availableItemParts = new List<MethodProtocolPartItem>
                                   {
                                     MethodProtocolPartItem.TargetTolerances,
                                     MethodProtocolPartItem.ToleranceState,
                                     MethodProtocolPartItem.MolMass,
                                     MethodProtocolPartItem.Purity,
                                     MethodProtocolPartItem.SubstanceAmount,
                                     MethodProtocolPartItem.Concentration,
                                   };

        availableItemParts.AddRange(base.AvailableItemParts);

        return new ReadOnlyCollection<MethodProtocolPartItem>(availableItemParts);
      }
    }

    protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
    {
      get
      {
        var availableResultParts = new List<MethodProtocolPart>();
        // The info weight part is left out on XSR terminals.
        if (!TypeDataSettings.IsXsrTerminal)
        {
          availableResultParts.Add(MethodProtocolPart.InfoWeight);
        }

        availableResultParts.AddRange(base.AvailableResultParts);

        return new ReadOnlyCollection<MethodProtocolPart>(availableResultParts);
      }
    }

    /// <summary>
    /// For a new method, the flask volume, reference weight and both date parts start switched on
    /// in the task section, and substance amount and concentration in the item section. Other
    /// sections get nothing here.
    /// </summary>
    protected override void SetProtocolSectionConfigurationToDefault(WeighingMethod.ProtocolConfigurator configurator, MethodProtocolSection section)
    {
      switch (section)
      {
        case MethodProtocolSection.Task:
          configurator.AddPart(MethodProtocolPartTask.CurrentFlaskVolume, true);
          configurator.AddPart(MethodProtocolPartTask.CurrentReferenceWeight, true);
          configurator.AddPart(MethodProtocolPartTask.ExpiryDate, true);
          configurator.AddPart(MethodProtocolPartTask.ProductionDate, true);

          break;

        case MethodProtocolSection.Item:
          configurator.AddPart(MethodProtocolPartItem.SubstanceAmount, true);
          configurator.AddPart(MethodProtocolPartItem.Concentration, true);

          break;
      }
    }

    /// <summary>
    /// Count units are removed from both display and info unit lists, so they can never become the
    /// reference weight unit.
    /// </summary>
    protected override IEnumerable<WeightUnit> BuildDisplayUnits()
    {
      return base.BuildDisplayUnits().Where(u => u != WeightUnit.LeanCount && u != WeightUnit.SegregatedCount);
    }

    protected override IEnumerable<WeightUnit> BuildInfoUnits()
    {
      return base.BuildInfoUnits().Where(u => u != WeightUnit.LeanCount && u != WeightUnit.SegregatedCount);
    }

    /// <summary>
    /// The array is built once, because the sequence is read up to three times. A set of units is
    /// refused if the base refuses it, if a mandatory reference weight's unit is missing, or if the
    /// zero tare configuration refuses it.
    /// </summary>
    public override Boolean ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
    {
      var newActiveUnitsArray = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

      Boolean result = base.ValidateActiveUnits(newActiveUnitsArray)
                      && (!IsReferenceWeightMandatory || newActiveUnitsArray.Contains(ReferenceWeight.Unit))
                      && AutomaticZeroTareConfigurationValidateActiveUnits(_automaticZeroTareConfiguration, newActiveUnitsArray);

      return result;
    }

    /// <summary>
    /// Order matters: the base updates first, then the zero tare threshold unit, and the reference
    /// weight last, since its setter validates against the current method state.
    /// </summary>
    protected override void UpdateInvalidDisplayUnits(IEnumerable<WeightUnit> activeUnits)
    {
      var newActiveUnitsArray = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

      base.UpdateInvalidDisplayUnits(newActiveUnitsArray);

      AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit(ref _automaticZeroTareConfiguration, newActiveUnitsArray);
      UpdateReferenceWeightAndUnitAccordingToActiveUnits(newActiveUnitsArray);
    }

    /// <summary>
    /// The old weight is captured first so the final comparison can decide whether to raise
    /// PropertyChanged.
    /// </summary>
    private void UpdateReferenceWeightAndUnitAccordingToActiveUnits(IEnumerable<WeightUnit> activeUnits)
    {
      var oldReferenceWeight = ReferenceWeight;
      var newActiveUnitsArray = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

      // Enumerable.Min on an empty unit array throws InvalidOperationException, here and in the
      // fallback update below.
      UpdateFallbackReferenceWeightAndUnitIfNecessary(newActiveUnitsArray);

      if (IsReferenceWeightMandatory)
      {
        // A mandatory reference weight whose unit is no longer active is converted to the lowest
        // enum value among the active units and written back through the validating setter.
        if (!newActiveUnitsArray.Contains(ReferenceWeight.Unit))
        {
          WeightUnit minimalDisplayUnit = newActiveUnitsArray.Min();
          ReferenceWeight = ReferenceWeight.ConvertTo(minimalDisplayUnit);
        }
        else if (HasReferenceWeightToBeConverted(oldReferenceWeight))
        {
          ReferenceWeight = oldReferenceWeight.ConvertTo(ReferenceWeight.Unit);
        }
      }
      else
      {
        // When the reference weight is not mandatory, the fallback goes back to the default value
        // and unit, provided that unit is active.
        TrySetFallbackForReferenceWeightAndUnitToDefault(newActiveUnitsArray);
      }

      if (ReferenceWeight != oldReferenceWeight)
      {
        OnPropertyChanged("ReferenceWeight");
      }
    }

    /// <summary>
    /// True only when the value stayed the same while the unit changed, which shows the value was
    /// carried over without conversion.
    /// </summary>
    private bool HasReferenceWeightToBeConverted(Weight oldReferenceWeight)
    {
      bool isValueWithPrecisionIdentical = oldReferenceWeight.Value == ReferenceWeight.Value;
      bool isReferenceWeightUnitDifferent = oldReferenceWeight.Unit != ReferenceWeight.Unit;
      bool result = isReferenceWeightUnitDifferent && isValueWithPrecisionIdentical;
      return result;
    }

    /// <summary>
    /// Does nothing while the fallback unit is still active. Otherwise the fallback moves to the
    /// lowest enum value among the active units. If ConvertTo returns null, the number is kept
    /// unchanged under the new unit.
    /// </summary>
    private void UpdateFallbackReferenceWeightAndUnitIfNecessary(ICollection<WeightUnit> activeUnits)
    {
      if (!activeUnits.Contains(_fallbackReferenceWeightUnit))
      {
        WeightUnit minimalDisplayUnit = activeUnits.Min();
        var oldFallbackReferenceWeight = _fallbackReferenceWeight;
        var oldFallbackReferenceWeightUnit = _fallbackReferenceWeightUnit;

        _fallbackReferenceWeightUnit = minimalDisplayUnit;
        _fallbackReferenceWeight = oldFallbackReferenceWeightUnit.ConvertTo(minimalDisplayUnit, oldFallbackReferenceWeight, true) ?? _fallbackReferenceWeight;
      }
    }

    /// <summary>
    /// Only resets when the default unit is active, so the fallback never lands in an inactive
    /// unit; otherwise it stays as it is.
    /// </summary>
    private void TrySetFallbackForReferenceWeightAndUnitToDefault(IEnumerable<WeightUnit> activeUnits)
    {
      if (activeUnits.Contains(DefaultReferenceWeightUnit))
      {
        _fallbackReferenceWeight = _defaultReferenceWeight;
        _fallbackReferenceWeightUnit = DefaultReferenceWeightUnit;
      }
    }

    /// <summary>
    /// Derives every mandatory flag from four entity values. For example, per-component
    /// concentration in MolPerLiter makes molar mass, purity, flask volume and concentration unit
    /// mandatory but not the reference weight. The same in Percent instead needs the reference
    /// weight and no flask volume. The setters called here register changes and clear entity slots
    /// when a flag turns off.
    /// </summary>
    private void UpdateLocalProperties()
    {
      var needsConcentrationCalculationItemInputs = CalculateConcentrationPerComponent || TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased;
      var usedConcentrationUnitNeedsMolarMass = ConcentrationUnit == ConcentrationUnit.MolPerLiter || ConcentrationUnit == ConcentrationUnit.MillimolPerLiter;

      IsMolarMassMandatory = CalculateSubstanceAmount || (needsConcentrationCalculationItemInputs && usedConcentrationUnitNeedsMolarMass);
      IsPurityMandatory = CalculateSubstanceAmount || needsConcentrationCalculationItemInputs;
      IsFlaskVolumeMandatory = TargetWeightCalculationMode == TargetWeightCalculationMode.FlaskVolumeBased || (needsConcentrationCalculationItemInputs && ConcentrationUnit != ConcentrationUnit.Percent);
      IsConcentrationUnitMandatory = needsConcentrationCalculationItemInputs;
      IsReferenceWeightMandatory = needsConcentrationCalculationItemInputs && ConcentrationUnit == ConcentrationUnit.Percent;
      IsTargetConcentrationMandatory = TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased;
    }

    #region Overrides of WeighingMethod

    public override bool IsSmartTracEnabled
    {
      get { return GetSmartTracEnablingFromEntityOrDefault(); }
    }

    /// <summary>
    /// The target weight calculation mode goes back to None before SmartTrac is switched, so no
    /// SmartTrac-dependent mode stays set after the switch.
    /// </summary>
    public void SetIsSmartTracEnabled(bool isEnabled)
    {
      TargetWeightCalculationMode = TargetWeightCalculationMode.None;
      SetIsSmartTracEnabledAndUpdateDependingSettings(isEnabled);
    }

    #endregion

    #endregion
  }
}
