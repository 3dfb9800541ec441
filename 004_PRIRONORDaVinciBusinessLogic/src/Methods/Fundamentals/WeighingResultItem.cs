/*
 * Models a weighing item that holds at most one weighing result, together with the target weight,
 * tolerances, display unit and three result identifiers that go with that result. Each
 * configuration value is read from the item's entity first and, while the item has no result,
 * falls back to the item template. Setters pass SaveProperty one action for the entity and one for
 * the template. Setting a result first copies the effective display unit, target weight and
 * tolerances onto the entity and freezes the result IDs, so later template edits no longer move
 * them. A QuickState summary is recomputed from the result, the exclusion flag and a balance
 * setting, and ItemCompleted is raised once the item is complete, deferred while change
 * notifications are suspended.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  internal abstract partial class WeighingResultItem : WeighingItem, IInternalWeighingResultItem, IWeighingInConfiguration
  {
    #region DnD

    /// <summary>
    /// Raised by NotifyItemCompleted when the item has results for all steps or is excluded; while
    /// change notifications are suspended it is postponed until NotifySuspendedNotifications runs.
    /// </summary>
    public event EventHandler ItemCompleted;

    #endregion

    #region Private Fields

    /// <summary>
    /// Starts true, so target weight and tolerances stay settable until
    /// ApplyIsSmartTracAvailable(false) is called; CanTargetWeightBeSet and
    /// CanTargetTolerancesBeSet return this flag.
    /// </summary>
    private bool _isSmartTracAvailable = true;
    /// <summary>
    /// Backing field for QuickState; only the QuickState setter writes it, and that setter raises
    /// PropertyChanged only when the value actually differs.
    /// </summary>
    private QuickState _quickState;
    /// <summary>
    /// True only inside UpdateInvalidDisplayUnits and UpdateInvalidToleranceUnits, so
    /// ThrowIfChangingIsNotAllowed lets unit corrections through on items that already have a
    /// result; both methods reset it in a finally block.
    /// </summary>
    private bool _suspendResultCheck;
    /// <summary>
    /// Remembers an ItemCompleted that came up while notifications were suspended, so
    /// NotifySuspendedNotifications can raise it exactly once afterwards.
    /// </summary>
    private bool _isItemCompletedNotificationSuspended;

    /// <summary>
    /// Drawn once from the task's counter at construction and passed to BuildResultId for all three
    /// IDs, so items created one after another for the same task get consecutive counter values.
    /// </summary>
    private int _resultIdCounter;
    /// <summary>
    /// Cache used by the TargetWeight getter ahead of entity and template. Only
    /// ConvertTargetWeightToDisplayUnit fills it, so it is set only after a unit conversion took
    /// place. It is cleared on every display unit, target weight or template change, because a
    /// stale value would otherwise keep being returned.
    /// </summary>
    private Weight _targetWeightConvertedToDisplayUnit;

    #endregion

    #region Construction

    /// <summary>
    /// Both constructors run the same steps: check the factory, seed a new entity and subscribe to
    /// balance settings, then draw a result ID counter value from the task. The base constructor
    /// must already have set ItemTemplate, because InitializeInstance reads it.
    /// </summary>
    protected WeighingResultItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
      : base(entity, task, weighingMethodService)
    {
      // A null factory throws here, before the settings subscription is added, so a failed
      // construction leaves no event handler behind.
      ItemComponentFactory = ParameterHelper.ThrowIfNull(weighingItemComponentFactory, "weighingItemComponentFactory");

      InitializeInstance(entity);

      // Each construction increments the task's counter, even if the item is never used
      // afterwards.
      InitializeResultIdCounter(task);
    }

    /// <summary>
    /// Same sequence as the other constructor; only the template is passed to the base explicitly.
    /// </summary>
    protected WeighingResultItem(ItemEntity entity, IWeighingTask task, IWeighingItemTemplate template, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
      : base(entity, task, template, weighingMethodService)
    {
      ItemComponentFactory = ParameterHelper.ThrowIfNull(weighingItemComponentFactory, "weighingItemComponentFactory");

      InitializeInstance(entity);

      InitializeResultIdCounter(task);
    }

    /// <summary>
    /// Reads ItemTemplate.Method, so the base constructor must have set ItemTemplate. The settings
    /// subscription added here is removed again in ReleaseResources.
    /// </summary>
    private void InitializeInstance(ItemEntity entity)
    {
      bool isPredefined = ItemTemplate.Method.PredefinedItems;
      // The template is cast to IWeighingInConfiguration; a template that does not implement it
      // makes this cast throw InvalidCastException.
      InitializeEntityIfNecessary(entity, (IWeighingInConfiguration) ItemTemplate, isPredefined);

      // We need notifications in case of changed settings
      SystemSettings.Balance.PropertyChanged += SettingsPropertyChanged;
    }

    /// <summary>
    /// Requires the task to be an IInternalWeighingTask; any other implementation makes the cast
    /// throw InvalidCastException.
    /// </summary>
    private void InitializeResultIdCounter(IWeighingTask task)
    {
      _resultIdCounter = ((IInternalWeighingTask) task).IncrementResultIdCounter();
    }

    /// <summary>
    /// Only new entities of non-predefined methods are seeded; loaded entities keep their stored
    /// units. The display unit comes from the configuration's TargetWeight unit and the target unit
    /// from the template's stored target weight; both become null when no weight is set. Missing
    /// tolerances set their unit to 0 instead. Example: a template target of 10 g with no lower
    /// tolerance gives DisplayUnit = (int)g and LowerToleranceUnit = 0.
    /// </summary>
    private void InitializeEntityIfNecessary(ItemEntity entity, IWeighingInConfiguration config, bool isPredefined)
    {
      if (entity.IsNew && !isPredefined)
      {
        var templateWithTargetWeight = (IInternalWeighingResultItemTemplate) ItemTemplate;
        Weight targetWeight = templateWithTargetWeight.TargetWeightFromEntity;

        // Set initial values in entity
        entity.DisplayUnit = config.TargetWeight != null ? (int) config.TargetWeight.Unit : (int?) null;
        entity.TargetWeightUnit = targetWeight != null ? (int) targetWeight.Unit : (int?) null;
        entity.LowerToleranceUnit = config.LowerTargetTolerance != null ? (int) config.LowerTargetTolerance.Unit : 0;
        entity.UpperToleranceUnit = config.UpperTargetTolerance != null ? (int) config.UpperTargetTolerance.Unit : 0;
      }
    }

    #endregion
    
    #region Result aggregation

    /// <summary>
    /// A single-step item counts as complete as soon as it has one result.
    /// CheckAndNotifyItemCompletedDelayedIfSuspended and
    /// EnsureResetOfDisplayUnitWhenPredefinedAndNoResult rely on this.
    /// </summary>
    public virtual bool HasResultForAllWeighingSteps
    {
      get { return HasResult; }
    }

    /// <summary>
    /// Only the first entity with WeighingStepNumber 1 is used and any others are ignored. With no
    /// such entity, Result is left as it was, a predefined item's stored display unit is cleared,
    /// and QuickState is still recalculated.
    /// </summary>
    public virtual void LoadResultForAllWeighingSteps(IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
    {
      ResultEntity step1ResultEntity = resultEntities.FirstOrDefault(entity => entity.WeighingStepNumber == 1);
      if (step1ResultEntity == null)
      {
        EnsureResetOfDisplayUnitWhenPredefinedAndNoResult();
        UpdateCalculatedProperties();
        return;
      }

      // Create result
      Result =
        CreateResult(
          step1ResultEntity,
          dosingHeadResultEntities.FirstOrDefault(d => d.ResultId == step1ResultEntity.EntityId));

      // Recomputes QuickState from the result just loaded.
      UpdateCalculatedProperties();
    }

    /// <summary>
    /// This implementation ignores dosingHeadResultEntity, which may be null when no dosing-head
    /// row matched; overrides receive it.
    /// </summary>
    protected virtual IInternalWeighingResult CreateResult(ResultEntity resultEntity, DosingHeadResultEntity dosingHeadResultEntity)
    {
      IInternalWeighingResult result = ItemComponentFactory.CreateResult((IWeighingResultItem) this, resultEntity);
      return result;
    }

    /// <summary>
    /// Returns a result not yet tied to any item; SetResultForCurrentWeighingStep later attaches it
    /// via SetItem and sets its step number.
    /// </summary>
    public virtual IWeighingResult CreateNewResult()
    {
      IInternalWeighingResult weighingResult = ItemComponentFactory.CreateResult();
      return weighingResult;
    }

    /// <summary>
    /// For predefined methods, a display unit stored on the entity is dropped when the item has no
    /// result, so no leftover stored unit remains for an item that was never weighed.
    /// </summary>
    private void EnsureResetOfDisplayUnitWhenPredefinedAndNoResult()
    {
      IWeighingMethod method = ItemTemplate.Method;
      if (method.PredefinedItems && Entity.DisplayUnit.HasValue && !HasResultForAllWeighingSteps)
      {
        // predefined items have a WeighingInConfiguration, since the Predefined weighingMethods are created with a Standard WeighingTemplate
        Entity.DisplayUnit = null;
      }
    }

    #endregion

    #region Task

    /// <summary>
    /// The setter recalculates QuickState whenever a non-null task is assigned, because the static
    /// detection check in CalculateQuickState reads Task.Method.
    /// </summary>
    public override IWeighingTask Task
    {
      get { return base.Task; }
      protected set
      {
        base.Task = value;
        if (Task != null)
        {
          UpdateCalculatedProperties();
        }
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Assigned once in the constructors and used to create results.
    /// </summary>
    protected IWeighingItemComponentFactory ItemComponentFactory { get; private set; }

    #endregion

    #region Result Ids

    /// <summary>
    /// One-based position in parentheses, formatted with the invariant culture: SortOrder 0 gives
    /// "(1)" and SortOrder 4 gives "(5)".
    /// </summary>
    public string ResultIdDefault
    {
      get
      {
        string resultId = (SortOrder + 1).ToString(CultureInfo.InvariantCulture);
        return "(" + resultId + ")";
      }
    }

    /// <summary>
    /// Recomputed on every read from the method's ID count, mode and default for slot 1, this
    /// item's counter value, the template value and the entity value; returns null when there is no
    /// template.
    /// </summary>
    public string ResultIdValue1
    {
      get
      {
        string result = null;
        if (ItemTemplate != null)
        {
          IWeighingMethod method = ItemTemplate.Method;
          result =
            ResultIdBuilderAndValidator.BuildResultId(1, method.ResultIdCount, _resultIdCounter, method.ResultIdMode1,
              method.ResultIdDefault1, ((IWeighingResultItemTemplate)ItemTemplate).ResultIdValue1, Entity.ResultIdValue1);
        }

        return result;
      }
      set
      {
        // Compares with the computed ID, not the raw entity value, so assigning the value already
        // shown writes nothing to entity or template.
        string oldValue = ResultIdValue1;
        if (oldValue == value)
        {
          return;
        }

        // The entity action validates and raises PropertyChanged; the template action stores the
        // raw value without validation.
        SaveProperty(() => SetResultIdValue1OnEntity(value), template => ((IWeighingResultItemTemplate)template).ResultIdValue1 = value);
      }
    }

    /// <summary>
    /// Validation runs before the entity is written, so if ValidateResultIdValue throws, the entity
    /// keeps its old value and no notification is raised.
    /// </summary>
    protected void SetResultIdValue1OnEntity(string newResultIdValue1)
    {
      IWeighingMethod method = ItemTemplate.Method;
      ResultIdBuilderAndValidator.ValidateResultIdValue(1, method.ResultIdCount, method.ResultIdMode1, newResultIdValue1);

      Entity.ResultIdValue1 = newResultIdValue1;

      OnPropertyChanged("ResultIdValue1");
    }

    /// <summary>
    /// Same scheme as ResultIdValue1, using slot 2 with the method's ResultIdMode2 and
    /// ResultIdDefault2.
    /// </summary>
    public string ResultIdValue2
    {
      get
      {
        string result = null;
        if (ItemTemplate != null)
        {
          IWeighingMethod method = ItemTemplate.Method;
          result =
            ResultIdBuilderAndValidator.BuildResultId(2, method.ResultIdCount, _resultIdCounter, method.ResultIdMode2,
              method.ResultIdDefault2, ((IWeighingResultItemTemplate)ItemTemplate).ResultIdValue2, Entity.ResultIdValue2);
        }

        return result;
      }
      set
      {
        string oldValue = ResultIdValue2;
        if (oldValue == value)
        {
          return;
        }

        SaveProperty(() => SetResultIdValue2OnEntity(value), template => ((IWeighingResultItemTemplate)template).ResultIdValue2 = value);
      }
    }

    protected void SetResultIdValue2OnEntity(string newResultIdValue2)
    {
      IWeighingMethod method = ItemTemplate.Method;
      ResultIdBuilderAndValidator.ValidateResultIdValue(2, method.ResultIdCount, method.ResultIdMode2, newResultIdValue2);

      Entity.ResultIdValue2 = newResultIdValue2;

      OnPropertyChanged("ResultIdValue2");
    }

    /// <summary>
    /// Same scheme as ResultIdValue1, using slot 3 with the method's ResultIdMode3 and
    /// ResultIdDefault3.
    /// </summary>
    public string ResultIdValue3
    {
      get
      {
        string result = null;
        if (ItemTemplate != null)
        {
          IWeighingMethod method = ItemTemplate.Method;
          result =
            ResultIdBuilderAndValidator.BuildResultId(3, method.ResultIdCount, _resultIdCounter, method.ResultIdMode3,
              method.ResultIdDefault3, ((IWeighingResultItemTemplate)ItemTemplate).ResultIdValue3, Entity.ResultIdValue3);
        }

        return result;
      }
      set
      {
        string oldValue = ResultIdValue3;
        if (oldValue == value)
        {
          return;
        }

        SaveProperty(() => SetResultIdValue3OnEntity(value), template => ((IWeighingResultItemTemplate)template).ResultIdValue3 = value);
      }
    }

    protected void SetResultIdValue3OnEntity(string newResultIdValue3)
    {
      IWeighingMethod method = ItemTemplate.Method;
      ResultIdBuilderAndValidator.ValidateResultIdValue(3, method.ResultIdCount, method.ResultIdMode3, newResultIdValue3);

      Entity.ResultIdValue3 = newResultIdValue3;

      OnPropertyChanged("ResultIdValue3");
    }

    #endregion

    #region Exclusion

    /// <summary>
    /// Excluding copies the currently shown result IDs onto the entity; including the item again
    /// does not undo that. The setter always recalculates QuickState, which becomes Excluded while
    /// the flag is set. It may also raise ItemCompleted, because exclusion counts as completion.
    /// </summary>
    public override bool Excluded
    {
      get { return base.Excluded; }
      set
      {
        base.Excluded = value;

        if (value)
        {
          FreezeResultIds();
        }

        UpdateCalculatedProperties();

        CheckAndNotifyItemCompletedDelayedIfSuspended();
      }
    }

    #endregion

    #region Freezing

    /// <summary>
    /// Writes the values currently shown into the entity, so later counter or template changes no
    /// longer change the stored IDs. HasChanged is set, so HasRecursiveChanged reports the item as
    /// changed.
    /// </summary>
    protected void FreezeResultIds()
    {
      Entity.ResultIdValue1 = ResultIdValue1;
      Entity.ResultIdValue2 = ResultIdValue2;
      Entity.ResultIdValue3 = ResultIdValue3;

      HasChanged = true;
    }

    #endregion

    #region DisplayUnit

    /// <summary>
    /// The conversion cache is cleared first, so the next TargetWeight read converts to the new
    /// unit. The entity action returns early when the entity already stores that unit; the template
    /// action always assigns.
    /// </summary>
    public override WeightUnit DisplayUnit
    {
      get { return base.DisplayUnit; }
      set
      {
        _targetWeightConvertedToDisplayUnit = null;

        SaveProperty(
          () =>
          {
            // The stored int? is cast through ushort? to WeightUnit?; a null stored unit never
            // equals the incoming unit, so it is always overwritten.
            WeightUnit? entityDisplayUnit = (WeightUnit?) (ushort?) Entity.DisplayUnit;
            if (value == entityDisplayUnit)
            {
              return;
            }

            SetDisplayUnitOnEntity(value);
          }, template => template.DisplayUnit = value);
      }
    }

    #endregion

    #region ResultId setter

    /// <summary>
    /// All three IDs are applied in one SaveProperty call. The entity action touches only IDs whose
    /// computed value differs, validating and notifying each one separately, so if slot 2 fails
    /// validation, slot 1 is already written. The template action assigns all three
    /// unconditionally.
    /// </summary>
    public void SetResultIdValues(string resultIdValue1, string resultIdValue2, string resultIdValue3)
    {
      SaveProperty(
        () =>
        {
          if (ResultIdValue1 != resultIdValue1)
          {
            SetResultIdValue1OnEntity(resultIdValue1);
          }
          if (ResultIdValue2 != resultIdValue2)
          {
            SetResultIdValue2OnEntity(resultIdValue2);
          }
          if (ResultIdValue3 != resultIdValue3)
          {
            SetResultIdValue3OnEntity(resultIdValue3);
          }
        }, t =>
        {
          var template = (IWeighingResultItemTemplate) t;
          template.ResultIdValue1 = resultIdValue1;
          template.ResultIdValue2 = resultIdValue2;
          template.ResultIdValue3 = resultIdValue3;
        });
    }

    #endregion

    #region TargetWeight

    /*
     * The getter of the TargetWeight returns:
     * - the entity target weight if it is set
     * - otherwise, the template target weight if the item has no result
     */
    public virtual Weight TargetWeight
    {
      // Lookup order is cache, then the entity value converted to the display unit, then the
      // template value, which is used only while there is no result. With a result, a missing
      // entity target stays null. Example: no entity target, template 5 g, display unit mg, no
      // result: 5000 mg is returned and cached.
      get
      {
        if (_targetWeightConvertedToDisplayUnit != null)
        {
          return _targetWeightConvertedToDisplayUnit;
        }

        Weight targetWeight = GetTargetWeightFromEntityConvertedToDisplayUnit();
        if (targetWeight != null || HasResult)
        {
          return targetWeight;
        }
        
        Weight templateTargetWeight = GetTargetWeightFromTemplateConvertedToDisplayUnit();
        return templateTargetWeight;
      }
      set
      {
        // This check comes before anything else; ApplyIsSmartTracAvailable clears the target while
        // the flag is still true, because afterwards even assigning null would throw here.
        if (!CanTargetWeightBeSet)
        {
          throw new InvalidOperationException("Target weight can not be set!");
        }

        _targetWeightConvertedToDisplayUnit = null;

        SaveProperty(() => SetTargetWeightOnEntity(value), template => ((IWeighingResultItemTemplate)template).TargetWeight = value);
      }
    }

    /// <summary>
    /// Builds a Weight from the entity columns and converts it only when the stored unit is known
    /// and differs from DisplayUnit; a conversion also fills the cache.
    /// </summary>
    private Weight GetTargetWeightFromEntityConvertedToDisplayUnit()
    {
      decimal? entityTargetWeight = Entity.TargetWeight;
      int? entityTargetWeightPrecision = Entity.TargetWeightPrecision;
      WeightUnit? entityTargetWeightUnit = (WeightUnit?)(ushort?)Entity.TargetWeightUnit;

      Weight targetWeight = CreateWeight(entityTargetWeight, entityTargetWeightPrecision, entityTargetWeightUnit);

      if (targetWeight != null && entityTargetWeightUnit != null && entityTargetWeightUnit != DisplayUnit)
      {
        Weight targetWeightConvertedToDisplayUnit = ConvertTargetWeightToDisplayUnit(targetWeight, DisplayUnit);
        return targetWeightConvertedToDisplayUnit;
      }

      return targetWeight;
    }

    /// <summary>
    /// Takes the template's stored target weight and converts it to DisplayUnit only when the units
    /// differ; unconverted values are not cached.
    /// </summary>
    private Weight GetTargetWeightFromTemplateConvertedToDisplayUnit()
    {
      var weighingInItemTemplate = (IInternalWeighingResultItemTemplate)ItemTemplate;
      var templateTargetWeight = weighingInItemTemplate.TargetWeightFromEntity;

      if (templateTargetWeight != null && templateTargetWeight.Unit != DisplayUnit)
      {
        Weight targetWeightConvertedToDisplayUnit = ConvertTargetWeightToDisplayUnit(templateTargetWeight, DisplayUnit);
        return targetWeightConvertedToDisplayUnit;
      }

      return templateTargetWeight;
    }

    /// <summary>
    /// The conversion gets CustomUnit so custom-unit definitions can take part. The result is moved
    /// to the nearest valid target when out of range, so the shown value can differ from the exact
    /// conversion. Storing it in the cache is a side effect that the TargetWeight getter relies on.
    /// </summary>
    private Weight ConvertTargetWeightToDisplayUnit(Weight targetWeight, WeightUnit displayUnit)
    {
      Weight convertedWeight = targetWeight.ConvertTo(displayUnit, CustomUnit);
      _targetWeightConvertedToDisplayUnit = ValidationHelper.GetNearestValidTargetWeightIfOutOfRange(convertedWeight);
      return _targetWeightConvertedToDisplayUnit;
    }

    /// <summary>
    /// The explicit-precision overload is used only when a precision is stored; otherwise
    /// Weight.Create is called without one.
    /// </summary>
    private Weight CreateWeight(decimal? value, int? precision, WeightUnit? unit)
    {
      Weight targetWeight = precision != null
                              ? Weight.Create(value, precision.Value, unit, CustomUnit)
                              : Weight.Create(value, unit, CustomUnit);
      return targetWeight;
    }

    /// <summary>
    /// Compares against the current entity target first and returns before
    /// ThrowIfChangingIsNotAllowed, so re-assigning an unchanged value is accepted even when a
    /// result exists. A new target must use one of Task.AvailableDisplayUnits and pass
    /// ValidateTargetWeight before the entity is written. When display-unit changes are supported,
    /// the display unit then follows the target's unit.
    /// </summary>
    protected void SetTargetWeightOnEntity(Weight newTargetWeight)
    {
      Weight oldTargetWeight = GetTargetWeightFromEntityConvertedToDisplayUnit();
      _targetWeightConvertedToDisplayUnit = null;
      if (newTargetWeight == oldTargetWeight)
      {
        return;
      }

      // Captured before the entity is written, so DisplayUnit is notified only when the unit
      // really moves. Example: display unit g and a new target of 2 mg set Entity.DisplayUnit to
      // mg and raise both TargetWeight and DisplayUnit.
      WeightUnit oldDisplayUnit = DisplayUnit;
      ThrowIfChangingIsNotAllowed();

      if (newTargetWeight != null)
      {
        IEnumerable<WeightUnit> requiredDisplayUnits = Task.AvailableDisplayUnits;
        if (!requiredDisplayUnits.Contains(newTargetWeight.Unit))
        {
          // A unit outside the task's available display units is rejected before value validation
          // runs.
          throw new ArgumentOutOfRangeException("newTargetWeight");
        }

        string validateTargetWeightResult = ValidateTargetWeight(newTargetWeight);
        if (!string.IsNullOrEmpty(validateTargetWeightResult))
        {
          throw new ArgumentOutOfRangeException("newTargetWeight", validateTargetWeightResult);
        }

        Entity.TargetWeight = newTargetWeight.Value;
        Entity.TargetWeightPrecision = newTargetWeight.Precision;
        Entity.TargetWeightUnit = (int) newTargetWeight.Unit;
        if (IsDisplayUnitChangeSupported)
        {
          Entity.DisplayUnit = (int) newTargetWeight.Unit;
        }
      }
      else
      {
        // A null target clears value, precision, unit and the cache; the stored display unit is
        // kept.
        ResetTargetWeight();
      }

      OnPropertyChanged("TargetWeight");

      if (IsDisplayUnitChangeSupported && newTargetWeight != null && newTargetWeight.Unit != oldDisplayUnit)
      {
        OnPropertyChanged("DisplayUnit");
      }
    }

    /// <summary>
    /// Overridable check; a non-empty message becomes the text of the ArgumentOutOfRangeException
    /// thrown by SetTargetWeightOnEntity.
    /// </summary>
    protected virtual string ValidateTargetWeight(Weight newTargetWeight)
    {
      var result = ValidationHelper.ValidateTargetWeight(newTargetWeight.Value, newTargetWeight.Unit, CustomUnit);
      return result;
    }

    private void ResetTargetWeight()
    {
      Entity.TargetWeight = null;
      Entity.TargetWeightPrecision = null;
      Entity.TargetWeightUnit = null;
      _targetWeightConvertedToDisplayUnit = null;
    }

    #endregion

    #region Tolerances

    /// <summary>
    /// The getter recalculates on each read: entity first, template only while there is no result.
    /// The setter uses the same availability guard pattern as TargetWeight.
    /// </summary>
    public Weight LowerTolerance
    {
      get { return CalculateLowerTolerance(); }
      set
      {
        if (!CanTargetTolerancesBeSet)
        {
          throw new InvalidOperationException("Lower tolerance can not be set!");
        }
        SaveProperty(() => SetLowerToleranceOnEntity(value), template => ((IWeighingResultItemTemplate)template).LowerTolerance = value);
      }
    }

    /// <summary>
    /// Clears value and precision only; LowerToleranceUnit keeps its stored unit.
    /// </summary>
    private void ResetLowerTolerance()
    {
      Entity.LowerTolerance = null;
      Entity.LowerTolerancePrecision = null;
    }

    public Weight UpperTolerance
    {
      get { return CalculateUpperTolerance(); }
      set
      {
        if (!CanTargetTolerancesBeSet)
        {
          throw new InvalidOperationException("Upper tolerance can not be set!");
        }
        SaveProperty(() => SetUpperToleranceOnEntity(value), template => ((IWeighingResultItemTemplate)template).UpperTolerance = value);
      }
    }

    /// <summary>
    /// Clears value and precision only; UpperToleranceUnit keeps its stored unit.
    /// </summary>
    private void ResetUpperTolerance()
    {
      Entity.UpperTolerance = null;
      Entity.UpperTolerancePrecision = null;
    }

    /// <summary>
    /// Returns ValidationHelper's message for the tolerance's value and unit, using the current
    /// CustomUnit definition.
    /// </summary>
    protected virtual string ValidateTolerance(Weight tolerance)
    {
      return ValidationHelper.ValidateTolerance(tolerance.Value, tolerance.Unit, CustomUnit);
    }

    #endregion

    #region Validation indicating changes

    /// <summary>
    /// Also reports changes made only on the attached result, so editing the result alone marks the
    /// item as changed.
    /// </summary>
    public bool HasRecursiveChanged
    {
      get { return HasChanged || (Result != null && ((IDatabaseObject<ResultEntity>) Result).HasChanged); }
    }

    #endregion

    #region SmartTrac availability

    /// <summary>
    /// On a non-predefined item that allows it, disabling clears lower tolerance, upper tolerance
    /// and target weight through their public setters. This runs before the flag is lowered, since
    /// those setters throw once it is false. Re-enabling restores nothing.
    /// </summary>
    public void ApplyIsSmartTracAvailable(bool isAvailable)
    {
      if (!isAvailable && !ItemTemplate.Method.PredefinedItems && CanSmartTracAvailabilityBeChanged)
      {
        LowerTolerance = null;
        UpperTolerance = null;
        TargetWeight = null;
      }

      _isSmartTracAvailable = isAvailable;
    }

    /// <summary>
    /// Determines whether this instance can change <see cref="SmartTracAvailable"/> state.
    /// </summary>
    /// <value>
    /// Returns true if this instance can change <see cref="SmartTracAvailable"/> state; otherwise, false.
    /// </value>
    /// <remarks>
    /// <see cref="ApplyIsSmartTracAvailable"/> uses this property.
    /// </remarks>
    protected virtual bool CanSmartTracAvailabilityBeChanged
    {
      // The base class always allows the change; overrides can return false so
      // ApplyIsSmartTracAvailable keeps the current values.
      get { return true; }
    }

    #endregion

    #region Target Weight or Tolerance

    public virtual bool CanTargetWeightBeSet
    {
      get { return _isSmartTracAvailable; }
    }

    public virtual bool CanTargetTolerancesBeSet
    {
      get { return _isSmartTracAvailable; }
    }

    #endregion

    #region Quickstate

    /// <summary>
    /// The base class reports no item-specific quick state.
    /// </summary>
    public virtual bool SupportsItemSpecificQuickState
    {
      get { return false; }
    }

    #endregion

    #region CustomUnit

    /// <summary>
    /// Null without a template; otherwise the method's current definition, read on every access, so
    /// a changed custom unit affects later conversions and validations.
    /// </summary>
    public virtual CustomUnitDefinition CustomUnit
    {
      get
      {
        IWeighingItemTemplate template = ItemTemplate;

        return template != null ? template.Method.CurrentCustomUnitDefinition : null;
      }
    }

    #endregion

    #region Result

    /// <summary>
    /// Set by LoadResultForAllWeighingSteps and SetResultForCurrentWeighingStep; ReleaseResources
    /// disposes it and sets it back to null.
    /// </summary>
    public IWeighingResult Result { get; private set; }

    public bool HasResult
    {
      get { return (Result != null); }
    }

    /// <summary>
    /// Null without a result; otherwise the result's own value, which may itself be null.
    /// </summary>
    public bool? InTolerance
    {
      get { return Result != null ? Result.InTolerance : null; }
    }

    public virtual bool? InLevel
    {
      get { return (Result != null) ? Result.InLevel : null; }
    }

    public virtual bool? BelowMinWeigh
    {
      get { return (Result != null) ? Result.BelowMinWeigh : null; }
    }

    public virtual bool? GwpApproved
    {
      get { return (Result != null) ? Result.GwpApproved : null; }
    }

    /// <summary>
    /// Changes only through UpdateQuickState and raises PropertyChanged only when the value
    /// differs.
    /// </summary>
    public QuickState QuickState
    {
      get { return _quickState; }
      protected set
      {
        if (value != QuickState)
        {
          _quickState = value;
          OnPropertyChanged("QuickState", false);
        }
      }
    }

    #endregion

    #region Value calculation

    /// <summary>
    /// A stored entity tolerance wins. With a result, a missing one stays null instead of falling
    /// back to the template. The template is used only if it implements IWeighingInConfiguration,
    /// and unlike the target weight it is not converted to the display unit.
    /// </summary>
    private Weight CalculateLowerTolerance()
    {
      Weight tolerance = GetLowerToleranceFromEntity();
      if (tolerance != null || HasResult)
      {
        return tolerance;
      }

      var template = ItemTemplate as IWeighingInConfiguration;

      if (template == null)
      {
        return null;
      }

      return template.LowerTargetTolerance;
    }

    private Weight GetLowerToleranceFromEntity()
    {
      decimal? value = Entity.LowerTolerance;
      int? precision = Entity.LowerTolerancePrecision;
      WeightUnit? unit = (WeightUnit?) (ushort?) Entity.LowerToleranceUnit;

      Weight tolerance = CreateWeight(value, precision, unit);
      return tolerance;
    }

    private Weight CalculateUpperTolerance()
    {
      Weight tolerance = GetUpperToleranceFromEntity();
      if (tolerance != null || HasResult)
      {
        return tolerance;
      }

      var template = ItemTemplate as IWeighingInConfiguration;

      if (template == null)
      {
        return null;
      }

      return template.UpperTargetTolerance;
    }
    
    private Weight GetUpperToleranceFromEntity()
    {
      decimal? value = Entity.UpperTolerance;
      int? precision = Entity.UpperTolerancePrecision;
      WeightUnit? unit = (WeightUnit?) (ushort?) Entity.UpperToleranceUnit;

      Weight tolerance = CreateWeight(value, precision, unit);
      return tolerance;
    }

    #endregion

    #region Quickstate calculation
    
    /// <summary>
    /// Checks run in order: Excluded, then Undefined without a result, then NotOk on an invalid
    /// timestamp, a failed tolerance or a failed static check. A non-null GWP verdict then decides
    /// alone; otherwise min-weigh, leveling and adjustment/test checks must all pass. Example:
    /// valid data, GwpApproved null and BelowMinWeigh true give NotOk.
    /// </summary>
    protected QuickState CalculateQuickState(IWeighingResult result)
    {
      if (Excluded)
      {
        return QuickState.Excluded;
      }

      if (result == null)
      {
        return QuickState.Undefined;
      }

      bool isAdjustmentAndTestStateOk;
      bool isMinWeighStateOk;
      bool isLevelingStateOk;

      // Check InTolerance, timestamp, static detection state
      bool isInToleranceOk = result.InTolerance ?? true;
      bool isStaticDetectionStateIconOk = CheckStaticDetectionStateIsOk(result);
      bool isDataOk = result.IsResultTimestampValid && isInToleranceOk && isStaticDetectionStateIconOk;
      if (!isDataOk)
      {
        return QuickState.NotOk;
      }

      // Check either GWP or all other conditions
      if (result.GwpApproved != null)
      {
        // A GWP verdict overrides the min-weigh, leveling and adjustment checks in both
        // directions.
        if (result.GwpApproved == false)
        {
          return QuickState.NotOk;
        }
        return QuickState.Ok;
      }
      
      // GWP not available
      isMinWeighStateOk = CheckMinWeighIsOk(result);
      isLevelingStateOk = CheckLevelingStateIsOk(result);
      isAdjustmentAndTestStateOk = CheckAdjustmentsAndTestsStateIsOk(result);

      bool checkIsOk = isMinWeighStateOk && isLevelingStateOk && isAdjustmentAndTestStateOk;
      if (!checkIsOk)
      {
        return QuickState.NotOk;
      }

      return QuickState.Ok;
    }

    /// <summary>
    /// An unknown min-weigh state counts as passed.
    /// </summary>
    private static bool CheckMinWeighIsOk(IWeighingResult result)
    {
      if (result.BelowMinWeigh == null)
      {
        return true;
      }

      return !(bool)result.BelowMinWeigh;
    }

    /// <summary>
    /// Unknown adjustment or test states count as passed; a result that is not adjusted fails
    /// regardless of its tests.
    /// </summary>
    private static bool CheckAdjustmentsAndTestsStateIsOk(IWeighingResult result)
    {
      bool isAdjustmentStateOk = result.IsAdjusted != null ? result.IsAdjusted.Value : true;
      bool isTestsStateOk = result.AreAllTestsPassed == null || result.AreAllTestsPassed.Value;

      if (isAdjustmentStateOk == false)
      {
        return false;
      }

      return isTestsStateOk;
    }

    /// <summary>
    /// Unlike the other checks, an unknown level counts as not level. Not being level is accepted
    /// only when the balance's leveling warning mode is Off. Example: InLevel null with warnings on
    /// gives false, so QuickState becomes NotOk.
    /// </summary>
    private static bool CheckLevelingStateIsOk(IWeighingResult result)
    {
      bool isBalanceAndWeighingPlatformLevelState = result.InLevel ?? false;
      bool isLevelingReactionConfigured = SystemSettings.Balance.GetLevelingWarningMode() == LevelingWarningMode.Off;

      if (isBalanceAndWeighingPlatformLevelState == false)
      {
        return isLevelingReactionConfigured;
      }

      return true;
    }

    /// <summary>
    /// Applies only when the task's method supplies an antistatic configuration with
    /// StaticDetectMode.Enabled; a detection state must then be present and equal to Ok. Without
    /// that configuration the check passes.
    /// </summary>
    private bool CheckStaticDetectionStateIsOk(IWeighingResult result)
    {
      IAntistaticConfigurationProvider antistaticConfigurationProvider = Task.Method as IAntistaticConfigurationProvider;
      bool isHighLineAntistaticAvailable = antistaticConfigurationProvider != null && antistaticConfigurationProvider.AntistaticConfiguration != null &&
                                           antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode == StaticDetectMode.Enabled;

      bool isHighLineAntistaticState = result.StaticDetectionState != null && Result.StaticDetectionState == StaticDetectionResultState.Ok;

      if (isHighLineAntistaticAvailable)
      {
        return isHighLineAntistaticState;
      }

      return true; // A non state is available, so its state is ok.
    }
    
    #endregion

    #region Changing state

    /// <summary>
    /// Once a result exists, values are locked against change; only the unit correction methods
    /// bypass this by setting _suspendResultCheck. The method is virtual, so subclasses can add
    /// conditions.
    /// </summary>
    protected virtual void ThrowIfChangingIsNotAllowed()
    {
      if (!_suspendResultCheck && HasResult)
      {
        throw new InvalidOperationException("The item already has results!");
      }
    }

    #endregion

    #region Result Sets

    /// <exception cref="InvalidResultTypeException"><paramref name="result"/> is not valid for this weighing item</exception>
    public virtual void SetResultForCurrentWeighingStep(IWeighingResult result)
    {
      // Must run before Result is assigned. While HasResult is false, the getters still fall back
      // to the template; afterwards, values missing on the entity would read as null.
      EnsureDisplayUnitAndWeighingInConfigurationAreSetOnEntity();
      FreezeResultIds();

      var internalWeighingResult = (IInternalWeighingResult)result;
      // The direct cast lets null through, which clears Result after the IDs were frozen; a result
      // of another type throws InvalidCastException.
      if (internalWeighingResult != null)
      {
        internalWeighingResult.SetItem(this);
        // A single-step item always stores its result as step 1, which is the step
        // LoadResultForAllWeighingSteps reads back.
        internalWeighingResult.WeighingStepNumber = 1;
      }

      Result = internalWeighingResult;

      OnPropertyChanged("Result");
      UpdateCalculatedProperties();
      // Raises ItemCompleted now, or records it for later if notifications are suspended.
      CheckAndNotifyItemCompletedDelayedIfSuspended();
    }
    
    /// <summary>
    /// A single-step item's current result is simply Result.
    /// </summary>
    public virtual IWeighingResult GetResultForCurrentWeighingStep()
    {
      return Result;
    }

    /// <summary>
    /// Copies each effective value onto the entity. When a tolerance is null, only its value and
    /// precision are cleared and the stored unit stays; the target weight is written through an
    /// overridable hook.
    /// </summary>
    private void EnsureDisplayUnitAndWeighingInConfigurationAreSetOnEntity()
    {
      // editable display unit is only one example where the weighing item should store the change itself, 
      // until the item gets completed and is frozen the item template is deprecated
      Entity.DisplayUnit = (int)(IsDisplayUnitChangeSupported ? DisplayUnit : ItemTemplate.DisplayUnit);

      EnsureTargetWeightIsSetOnEntity();

      Weight lowerTargetTolerance = CalculateLowerTolerance();
      if (lowerTargetTolerance == null)
      {
        Entity.LowerTolerance = null;
        Entity.LowerTolerancePrecision = null;
      }
      else
      {
        Entity.LowerTolerance = lowerTargetTolerance.Value;
        Entity.LowerTolerancePrecision = lowerTargetTolerance.Precision;
        Entity.LowerToleranceUnit = (int)lowerTargetTolerance.Unit;
      }

      Weight upperTargetTolerance = CalculateUpperTolerance();
      if (upperTargetTolerance == null)
      {
        Entity.UpperTolerance = null;
        Entity.UpperTolerancePrecision = null;
      }
      else
      {
        Entity.UpperTolerance = upperTargetTolerance.Value;
        Entity.UpperTolerancePrecision = upperTargetTolerance.Precision;
        Entity.UpperToleranceUnit = (int)upperTargetTolerance.Unit;
      }
    }

    /// <summary>
    /// Reads the TargetWeight getter, so a template target is stored already converted and
    /// range-adjusted. Example: template 5 g with display unit mg stores 5000 mg.
    /// </summary>
    protected virtual void EnsureTargetWeightIsSetOnEntity()
    {
      if (TargetWeight == null)
      {
        Entity.TargetWeight = null;
        Entity.TargetWeightPrecision = null;
        Entity.TargetWeightUnit = null;
      }
      else
      {
        Entity.TargetWeight = TargetWeight.Value;
        Entity.TargetWeightPrecision = TargetWeight.Precision;
        Entity.TargetWeightUnit = (int)TargetWeight.Unit;
      }
    }
    #endregion

    #region Apply Item Template Changes

    /// <summary>
    /// An item with a result is never deleted by a template change, even when the base class would
    /// delete it.
    /// </summary>
    protected override bool HasItemToBeDeletedWhenItemTemplateChanges(IWeighingItemTemplate newTemplate)
    {
      return base.HasItemToBeDeletedWhenItemTemplateChanges(newTemplate) && !HasResult;
    }

    /// <summary>
    /// ID configuration changes and QuickState are propagated for every item; target and tolerance
    /// handling stops for deleted, completed or excluded items, so recorded configuration stays
    /// untouched. At most one of the three branches runs: a target change resets target, display
    /// unit and both tolerances. On predefined methods the branches only send notifications.
    /// </summary>
    protected override void ApplyItemTemplateChanges(IWeighingItemTemplate oldTemplate, IWeighingItemTemplate newTemplate)
    {
      base.ApplyItemTemplateChanges(oldTemplate, newTemplate);

      // Reset cached values
      _targetWeightConvertedToDisplayUnit = null;

      var oldResultItemTemplate = (IWeighingResultItemTemplate)oldTemplate;
      var newResultItemTemplate = (IWeighingResultItemTemplate)newTemplate;

      EnsureResultIdConfigurationChangesArePropagated(oldResultItemTemplate, newResultItemTemplate);

      // Update cached calculated properties
      UpdateCalculatedProperties();

      if (IsDeleted || HasResult || Excluded)
      {
        return;
      }

      // Decided by the old template's method, not the new one.
      bool updateMethodValues = !oldTemplate.Method.PredefinedItems;
      // DisplayUnit and LowerTolerance and UpperTolerance
      if (oldResultItemTemplate.TargetWeight != newResultItemTemplate.TargetWeight)
      {
        if (updateMethodValues)
        {
          ResetTargetWeight();
          
          Entity.DisplayUnit = null;
          ResetLowerTolerance();
          ResetUpperTolerance();
        }
        OnPropertyChanged("DisplayUnit");
        OnPropertyChanged("TargetWeight");
        OnPropertyChanged("LowerTolerance");
        OnPropertyChanged("UpperTolerance");
      }
      // LowerTolerance
      else if (oldResultItemTemplate.LowerTolerance != newResultItemTemplate.LowerTolerance)
      {
        if (updateMethodValues)
        {
          ResetLowerTolerance();
        }
        OnPropertyChanged("LowerTolerance");
      }
      // UpperTolerance
      else if (oldResultItemTemplate.UpperTolerance != newResultItemTemplate.UpperTolerance)
      {
        if (updateMethodValues)
        {
          ResetUpperTolerance();
        }
        OnPropertyChanged("UpperTolerance");
      }
    }

    /// <summary>
    /// A changed ID count clears the slots that are no longer used. Mode, default or template value
    /// changes only notify, because the getters recompute the IDs; the same slot can be notified
    /// twice.
    /// </summary>
    private void EnsureResultIdConfigurationChangesArePropagated(IWeighingResultItemTemplate oldTemplate, IWeighingResultItemTemplate newTemplate)
    {
      IWeighingMethod oldMethod = oldTemplate.Method;
      IWeighingMethod newMethod = newTemplate.Method;

      if (oldMethod.ResultIdCount != newMethod.ResultIdCount)
      {
        ApplyNewResultIdCount(newMethod.ResultIdCount);
      }
      if (oldMethod.ResultIdMode1 != newMethod.ResultIdMode1)
      {
        NotifyResultIdValueChange(1);
      }
      if (oldMethod.ResultIdMode2 != newMethod.ResultIdMode2)
      {
        NotifyResultIdValueChange(2);
      }
      if (oldMethod.ResultIdMode3 != newMethod.ResultIdMode3)
      {
        NotifyResultIdValueChange(3);
      }
      if (oldMethod.ResultIdDefault1 != newMethod.ResultIdDefault1 || oldTemplate.ResultIdValue1 != newTemplate.ResultIdValue1)
      {
        NotifyResultIdValueChange(1);
      }
      if (oldMethod.ResultIdDefault2 != newMethod.ResultIdDefault2 || oldTemplate.ResultIdValue2 != newTemplate.ResultIdValue2)
      {
        NotifyResultIdValueChange(2);
      }
      if (oldMethod.ResultIdDefault3 != newMethod.ResultIdDefault3 || oldTemplate.ResultIdValue3 != newTemplate.ResultIdValue3)
      {
        NotifyResultIdValueChange(3);
      }
    }

    /// <summary>
    /// Example: a count of 1 clears IDs 2 and 3 through their setters, which skip values already
    /// null; 3 or more clears nothing. Items with a result then freeze the new IDs onto the entity.
    /// </summary>
    private void ApplyNewResultIdCount(byte resultIdCount)
    {
      switch (resultIdCount)
      {
        case 0:
          ResultIdValue1 = null;
          ResultIdValue2 = null;
          ResultIdValue3 = null;
          break;
        case 1:
          ResultIdValue2 = null;
          ResultIdValue3 = null;
          break;
        case 2:
          ResultIdValue3 = null;
          break;
        case 3:
          break;
      }

      if (HasResult)
      {
        FreezeResultIds();
      }
    }

    /// <summary>
    /// The property name is built from the slot number, e.g. 2 gives "ResultIdValue2".
    /// </summary>
    private void NotifyResultIdValueChange(int resultIdNumber)
    {
      OnPropertyChanged("ResultIdValue" + resultIdNumber, false);
    }

    #endregion

    #region Write back

    /// <summary>
    /// Result IDs are written back only for slots whose mode is IdentifierSuffix.None, as the
    /// computed values. Both tolerances are always written back; the target weight only when the
    /// hook allows it.
    /// </summary>
    public override void WriteBackToItemTemplate(IInternalWeighingItemTemplate template)
    {
      base.WriteBackToItemTemplate(ParameterHelper.ThrowIfNull(template, "template"));

      IWeighingMethod method = template.Method;
      var resultTemplate = (IWeighingResultItemTemplate) template;
      if (method.ResultIdMode1 == IdentifierSuffix.None)
      {
        resultTemplate.ResultIdValue1 = ResultIdValue1;
      }
      if (method.ResultIdMode2 == IdentifierSuffix.None)
      {
        resultTemplate.ResultIdValue2 = ResultIdValue2;
      }
      if (method.ResultIdMode3 == IdentifierSuffix.None)
      {
        resultTemplate.ResultIdValue3 = ResultIdValue3;
      }

      resultTemplate.UpperTolerance = UpperTolerance;
      resultTemplate.LowerTolerance = LowerTolerance;
      if (HasTargetWeightToBeWrittenBackToTemplate)
      {
        resultTemplate.TargetWeight = TargetWeight;
      }
    }

    /// <summary>
    /// Overridable; the base class always writes the target weight back.
    /// </summary>
    protected virtual bool HasTargetWeightToBeWrittenBackToTemplate
    {
      get { return true; }
    }

    #endregion

    #region Calculated properties

    /// <summary>
    /// Called after result, exclusion, task and template changes; the base class refreshes only
    /// QuickState, and overrides can add more cached values.
    /// </summary>
    protected virtual void UpdateCalculatedProperties()
    {
      UpdateQuickState();
    }

    protected virtual void UpdateQuickState()
    {
      QuickState = CalculateQuickState(Result);
    }

    #endregion

    #region DisplayUnit Handling

    /// <summary>
    /// Collects the units the item depends on: the display unit only when it can change, plus each
    /// present tolerance's unit. Custom1 is ignored, and any remaining unit missing from
    /// activeUnits makes the result false. The target weight's unit is not checked. Example: lower
    /// tolerance in mg with active {g, kg} gives false.
    /// </summary>
    public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
    {
      var validteUnits = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();
      var necessaryUnits = new List<WeightUnit>();
      if (IsDisplayUnitChangeSupported)
      {
        necessaryUnits.Add(DisplayUnit);
      }
      if (LowerTolerance != null)
      {
        necessaryUnits.Add(LowerTolerance.Unit);
      }
      if (UpperTolerance != null)
      {
        necessaryUnits.Add(UpperTolerance.Unit);
      }

      bool invalidUnitFound = necessaryUnits.Where(unit => unit != WeightUnit.Custom1).Distinct()
                                            .Except(validteUnits).Any();
      return !invalidUnitFound;
    }

    /// <summary>
    /// Replaces an unavailable display unit with the lowest available one.
    /// </summary>
    public override void ApplyDisplayUnitChanges(IList<WeightUnit> availableDisplayUnits)
    {
      UpdateInvalidDisplayUnits(availableDisplayUnits);
    }
    
    #endregion

    #region ToleranceUnit Handling

    /// <summary>
    /// Runs the tolerance unit correction inside DelayPropertyChangedNotificationFor, so change
    /// notifications are delayed while it runs.
    /// </summary>
    public void ApplyToleranceUnitChanges(IList<WeightUnit> availableToleranceUnits)
    {
      DelayPropertyChangedNotificationFor(() =>
        {
          UpdateInvalidToleranceUnits(availableToleranceUnits);
        });
    }

    #endregion

    #region DnD

    public virtual IEnumerable<IWeighingResult> AllResults
    {
      get
      {
        if (Result == null)
        {
          return new IWeighingResult[0];
        }

        return new[]
        {
          Result
        };
      }
    }

    /// <summary>
    /// Returns unless the item has results for all steps or is excluded; under suspended
    /// notifications, only sets a flag for NotifySuspendedNotifications.
    /// </summary>
    protected void CheckAndNotifyItemCompletedDelayedIfSuspended()
    {
      if (!HasResultForAllWeighingSteps && !Excluded)
      {
        return;
      }

      if (AreChangedNotificationsSuspended)
      {
        _isItemCompletedNotificationSuspended = true;
        return;
      }

      NotifyItemCompleted();
    }

    private void NotifyItemCompleted()
    {
      // Invokes the handler with this item as sender and empty event args.
      ItemCompleted.WhenNotNull(handler => handler(this, EventArgs.Empty));
    }

    /// <summary>
    /// After the base class flushes its notifications, a deferred ItemCompleted is raised once; the
    /// flag is cleared before the event fires.
    /// </summary>
    protected override void NotifySuspendedNotifications(bool sendSignleEvent)
    {
      base.NotifySuspendedNotifications(sendSignleEvent);

      if (_isItemCompletedNotificationSuspended)
      {
        _isItemCompletedNotificationSuspended = false;
        NotifyItemCompleted();
      }
    }

    #endregion

    #region Fields called directly from 'ApplyDisplayUnitChanges' and 'DelayPropertyChangedNotificationFor'

    /// <summary>
    /// If the current display unit is not available, the lowest enum value in the list is chosen;
    /// an empty list makes Min throw. The result check is suspended so items that already have
    /// results can be corrected too.
    /// </summary>
    private void UpdateInvalidDisplayUnits(IList<WeightUnit> displayUnits)
    {
      _suspendResultCheck = true;
      try
      {
        if (IsDisplayUnitChangeSupported && !displayUnits.Contains(DisplayUnit))
        {
          DisplayUnit = displayUnits.Min();
        }
      }
      finally
      {
        _suspendResultCheck = false;
      }
    }

    /// <summary>
    /// Tolerances in Custom1 are left alone; any other tolerance in a unit not in the list is
    /// converted to the lowest unit in the list. Min is taken before any check, so an empty list
    /// throws even when no tolerance needs converting.
    /// </summary>
    private void UpdateInvalidToleranceUnits(IList<WeightUnit> toleranceUnits)
    {
      const WeightUnit invalidUnit = WeightUnit.Custom1;

      _suspendResultCheck = true;
      try
      {
        WeightUnit minWeightUnit = toleranceUnits.Min();
        if (LowerTolerance != null && LowerTolerance.Unit != invalidUnit && !toleranceUnits.Contains(LowerTolerance.Unit))
        {
          LowerTolerance = LowerTolerance.ConvertTo(minWeightUnit);
        }
        if (UpperTolerance != null && UpperTolerance.Unit != invalidUnit && !toleranceUnits.Contains(UpperTolerance.Unit))
        {
          UpperTolerance = UpperTolerance.ConvertTo(minWeightUnit);
        }
      }
      finally
      {
        _suspendResultCheck = false;
      }
    }

    #endregion

    #region React an Settings change

    /// <summary>
    /// Runs under ServiceLock and ignores events once the template or its method is gone. Only the
    /// LevelingWarning property, matched case-insensitively, triggers a QuickState update, because
    /// CheckLevelingStateIsOk reads that setting.
    /// </summary>
    private void SettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      using (new LockScope(ServiceLock.Instance))
      {
        if (IsConfigurationAvailable() == false)
        {
          return;
        }

        // React on LevelingWarning change
        if (string.Equals(e.PropertyName, "LevelingWarning", StringComparison.OrdinalIgnoreCase))
        {
          UpdateQuickState();
        }
      }
    }

    private bool IsConfigurationAvailable()
    {
      return ItemTemplate != null && ItemTemplate.Method != null;
    }
    #endregion

    #region Resource Management

    /// <summary>
    /// Unsubscribes from the balance settings so they no longer hold this item, then disposes and
    /// clears the result; the result must implement IDisposable or the cast throws.
    /// </summary>
    protected override void ReleaseResources()
    {
      base.ReleaseResources();

      SystemSettings.Balance.PropertyChanged -= SettingsPropertyChanged;

      if (Result != null)
      {
        ((IDisposable) Result).Dispose();
        Result = null;
      }
    }
    #endregion

    #region Local interface implementations

    #region IWeighingInConfiguration

    /// <summary>
    /// These explicit interface reads take ServiceLock and return null once the item is disposed,
    /// so other code reading this item as a weighing configuration gets null after disposal.
    /// </summary>
    Weight IWeighingInConfiguration.TargetWeight
    {
      get { return ServiceLock.Instance.DoSafe<Weight>(() => IsDisposed ? null : TargetWeight); }
    }

    Weight IWeighingInConfiguration.UpperTargetTolerance
    {
      get { return ServiceLock.Instance.DoSafe<Weight>(() => IsDisposed ? null : UpperTolerance); }
    }

    Weight IWeighingInConfiguration.LowerTargetTolerance
    {
      get { return ServiceLock.Instance.DoSafe<Weight>(() => IsDisposed ? null : LowerTolerance); }
    }

    CustomUnitDefinition IWeighingInConfiguration.CustomUnit
    {
      get { return ServiceLock.Instance.DoSafe<CustomUnitDefinition>(() => IsDisposed ? null : CustomUnit); }
    }

    #endregion

    #endregion
  }
}
