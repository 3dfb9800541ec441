/*
 * Defines the interval-weighing method: a weighing-method configuration that keeps an approximate
 * interval between weights and a number of measurements in generic entity slots, and derives an
 * effective duration from them. There are three constructors: a copy constructor, one that builds
 * a fresh default entity, and one that loads a persisted entity with templates. Each builds the
 * tolerance profile configuration, takes AllowedUnitsProvider from that configuration's profile,
 * and ends with EnsureUnchangedRecursively. Both property setters follow the same order: check
 * write access, validate through MethodsValidation, write the entity, register the change, then
 * raise a notification for EffectiveDuration. Predefined items, SmartTrac and result IDs are fixed
 * off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
  /// <summary>
  /// Method type whose items come only from interval-weighing templates built by the component
  /// factory.
  /// </summary>
  class IntervalWeighingMethod
     : WeighingMethod, IIntervalWeighingMethod
  {
    #region Fields

    /// <summary>
    /// Appended to the old and new interval values when a change is registered, so a value of 2 is
    /// recorded as "2 s".
    /// </summary>
    private const string ApproximateIntervalBetweenWeightsUnitSuffix = " s";

    private readonly IIntervalWeighingMethodComponentFactory _intervalWeighingMethodComponentFactory;
    /// <summary>
    /// The ToleranceProfile setter does not edit this configuration in place. It derives a new one
    /// with ChangeToleranceProfile and passes it to SetToleranceProfileConfiguration.
    /// </summary>
    private ToleranceProfileConfiguration _toleranceProfileConfiguration;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Used by Clone. The null check on original runs inside the base call, before
    /// original.IsSmartTracEnabled is read. The copy takes over the original's component factory
    /// and tolerance profile configuration.
    /// </summary>
    public IntervalWeighingMethod(IntervalWeighingMethod original)
      : base(ParameterHelper.ThrowIfNull(original, "original"), original.IsSmartTracEnabled)
    {
      _intervalWeighingMethodComponentFactory = original._intervalWeighingMethodComponentFactory;

      _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      // Kept as the last step, so it runs on the fully initialised copy.
      EnsureUnchangedRecursively();
    }

    /// <summary>
    /// Creates a new method on a default entity. The suppression covers calls into inherited,
    /// overridable members made while the constructor is still running.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public IntervalWeighingMethod(
      IIntervalWeighingMethodComponentFactory intervalWeighingMethodComponentFactory,
      IMethodConfigurationFactory methodConfigurationFactory,
      IAlibiMemoryService alibiMemoryService,
      ILoadcellSettings loadcellSettings,
      IDaVinciApplication daVinciApplication,
      IPermissionService permissionService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILocalization localization)
      : base(
        CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
        methodConfigurationFactory, alibiMemoryService, loadcellSettings,
        daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
    {
      _intervalWeighingMethodComponentFactory
        = ParameterHelper.ThrowIfNull(intervalWeighingMethodComponentFactory, "intervalWeighingMethodComponentFactory");

      // Entity is only available after the base constructor has run. AllowedUnitsProvider on the
      // next line depends on this configuration.
      _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      IInternalWeighingItemTemplate intervalWeighingItemTemplate
        = _intervalWeighingMethodComponentFactory.CreateIntervalWeighingItemTemplate(this);

      // IsSmartTracEnabled is always false for this type.
      InitializeItemTemplates(IsSmartTracEnabled, intervalWeighingItemTemplate);
      UpdateInvalidUnits();

      EnsureUnchangedRecursively();
    }

    /// <summary>
    /// Loads a persisted method. When templates is null, no item templates are initialised.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public IntervalWeighingMethod(
      MethodEntity entity,
      IEnumerable<ItemTemplateEntity> templates,
      IIntervalWeighingMethodComponentFactory intervalWeighingMethodComponentFactory,
      IMethodConfigurationFactory methodConfigurationFactory,
      IAlibiMemoryService alibiMemoryService,
      ILoadcellSettings loadcellSettings,
      IDaVinciApplication daVinciApplication,
      IPermissionService permissionService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILocalization localization)
      : base(entity, methodConfigurationFactory, alibiMemoryService, loadcellSettings,
             daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
    {
      _intervalWeighingMethodComponentFactory
        = ParameterHelper.ThrowIfNull(intervalWeighingMethodComponentFactory, "intervalWeighingMethodComponentFactory");

      _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
      AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

      if (templates != null)
      {
        IInternalWeighingItemTemplate[] intervalWeighingItemTemplates
          = templates.Select(templateEntity
                             => _intervalWeighingMethodComponentFactory
                                .CreateIntervalWeighingItemTemplate(templateEntity, this))
            .ToArray();

        InitializeItemTemplates(IsSmartTracEnabled, intervalWeighingItemTemplates);
      }

      EnsureUnchangedRecursively();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Reads through ToleranceProfileConfiguration. Writing replaces the whole configuration rather
    /// than only the profile.
    /// </summary>
    public override IToleranceProfile ToleranceProfile
    {
      get { return ToleranceProfileConfiguration.ToleranceProfile; }
      set
      {
        ToleranceProfileConfiguration toleranceProfileConfiguration
          = ToleranceProfileConfiguration.ChangeToleranceProfile(value);

        SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, toleranceProfileConfiguration);
      }
    }

    /// <summary>
    /// Always reports false. Setting true throws, and setting false does nothing.
    /// </summary>
    public sealed override Boolean PredefinedItems
    {
      get { return false; }
      set
      {
        if (value)
        {
          throw new InvalidOperationException("Interval weighing method can not have predefined items.");
        }
      }
    }

    public sealed override Boolean IsSmartTracEnabled
    {
      get { return false; }
    }

    public override Boolean CanBeSavedAsPredefined
    {
      get { return false; }
    }

    public ToleranceProfileConfiguration ToleranceProfileConfiguration
    {
      get { return _toleranceProfileConfiguration; }
      set { SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value); }
    }

    public override Byte MaxResultIdCount
    {
      get { return 0; }
    }

    /// <summary>
    /// The value is stored in Decimal1 and its precision in Int10. When Decimal1 is null, the value
    /// defaults to 1. When Int10 is null, the overload without precision is used.
    /// </summary>
    public ValueWithPrecision ApproximateIntervalBetweenWeights
    {
      get
      {
        Decimal value = Entity.Decimal1 ?? 1;
        Int32? precision = Entity.Int10;

        ValueWithPrecision valueWithPrecision = precision.HasValue
                                                  ? ValueWithPrecision.Create(value, precision.Value)
                                                  : ValueWithPrecision.Create(value);

        return valueWithPrecision;
      }
      set
      {
        ValueWithPrecision oldValue = ApproximateIntervalBetweenWeights;
        // Assigning an equal value skips the access check, the validation and the change record,
        // so it never throws.
        if (value != oldValue)
        {
          CheckWriteAccess();

          // A null or empty message means the value passed validation.
          String message = MethodsValidation.ValidateApproximateIntervalBetweenWeights(value.Value);
          if (!String.IsNullOrEmpty(message))
          {
            throw new ArgumentOutOfRangeException("value", message);
          }

          Entity.Decimal1 = value.Value;
          Entity.Int10 = value.Precision;
          RegisterChange("ApproximateIntervalBetweenWeights", oldValue + ApproximateIntervalBetweenWeightsUnitSuffix, value + ApproximateIntervalBetweenWeightsUnitSuffix);
          // EffectiveDuration is derived from this value, so bindings to it must be told to
          // refresh.
          OnPropertyChanged("EffectiveDuration", false);
        }
      }
    }

    /// <summary>
    /// Computed on every read from the interval and NumberOfMeasurements; it is never stored.
    /// </summary>
    public Int32 EffectiveDuration
    {
      get
      {
        Int32 effectiveDuration
          = IntervalWeighingCalculator.CalculateEffectiveDuration(ApproximateIntervalBetweenWeights,
                                                                  NumberOfMeasurements);

        return effectiveDuration;
      }
    }

    public Int32 NumberOfMeasurements
    {
      // Stored in Int1. When Int1 is null, the count defaults to 3600.
      get { return Entity.Int1 ?? 3600; }
      set
      {
        Int32 oldValue = NumberOfMeasurements;
        if (value != oldValue)
        {
          CheckWriteAccess();

          String message = MethodsValidation.ValidateNumberOfMeasurements(value);
          if (!String.IsNullOrEmpty(message))
          {
            throw new ArgumentOutOfRangeException("value", message);
          }

          Entity.Int1 = value;
          RegisterChange("NumberOfMeasurements", oldValue, value);
          OnPropertyChanged("EffectiveDuration", false);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The new template's units are checked against AvailableDisplayUnits. ResetChanged then clears
    /// any change state those steps set, so the template starts out unmodified.
    /// </summary>
    public override IWeighingItemTemplate CreateItemTemplate()
    {
      IInternalWeighingItemTemplate intervalWeighingItemTemplate
        = _intervalWeighingMethodComponentFactory.CreateIntervalWeighingItemTemplate(this);

      intervalWeighingItemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
      intervalWeighingItemTemplate.ResetChanged();

      return intervalWeighingItemTemplate;
    }

    public override Object Clone()
    {
      IntervalWeighingMethod clone = new IntervalWeighingMethod(this);

      // Newly created clone is in changeable state, so set the
      // HasChanged value back to false
      clone.HasChanged = false;

      return clone;
    }

    /// <summary>
    /// Both unit lists drop WeightUnit.None and None2 from whatever the base class offers.
    /// </summary>
    protected override IEnumerable<WeightUnit> BuildDisplayUnits()
    {
      return
        base.BuildDisplayUnits()
          .Where(u => u != WeightUnit.None && u != WeightUnit.None2);
    }

    protected override IEnumerable<WeightUnit> BuildInfoUnits()
    {
      return
        base.BuildInfoUnits()
          .Where(u => u != WeightUnit.None && u != WeightUnit.None2);
    }

    #endregion Methods

    #region Static methods

    /// <summary>
    /// Runs before the base constructor, so only static helpers can be used. ResultIdCount 0 agrees
    /// with MaxResultIdCount. TaskIdCount is 1, although three task ID names are filled in.
    /// </summary>
    private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
    {
      MethodEntity entity = new MethodEntity();
      InitializeDefaultEntity(entity, guiUser);

      entity.MethodName = "Interval Weighing";
      entity.MethodType = 3;
      entity.ResultIdCount = 0;

      entity.TaskIdCount = 1;
      entity.TaskIdName1 = "{IntervalWeighingTaskIdName1}";
      entity.TaskIdName2 = "{IntervalWeighingTaskIdName2}";
      entity.TaskIdName3 = "{IntervalWeighingTaskIdName3}";

      entity.AutoExport = true;

      return entity;
    }

    #endregion Static methods
  }
}
