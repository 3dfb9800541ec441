/*
 * Runs one interval-weighing task. A new task copies the interval (value and precision) and the
 * measurement count from its method into the task entity, and derives the actual interval,
 * effective duration and stream down-sampling ratio from the stored interval. Items are created
 * only from entities or templates through the component factory; the ad-hoc item hooks throw
 * NotSupportedException. Leveling at the start and end of the process and the process start
 * timestamp are kept only in fields, not in the entity, and InLevel combines the two leveling
 * states. When loading finds no items, one item is created from each template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
  /// <summary>
  /// Task type paired with IIntervalWeighingMethod, whose items are IIntervalWeighingItem
  /// instances.
  /// </summary>
  class IntervalWeighingTask
     : WeighingTask, IIntervalWeighingTask
  {
    #region Fields

    private readonly IIntervalWeighingTaskComponentFactory _intervalWeighingTaskComponentFactory;

    /// <summary>
    /// These three fields are not written to the task entity. Each is null until set, and their
    /// setters notify only on a real change.
    /// </summary>
    private Boolean? _inLevelAtEnd;
    private Boolean? _inLevelAtStart;

    private DateTime? _processStartTimestamp;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Creates a new task. The two static helpers run before the base constructor: the first sets
    /// the basic values, and the second copies the interval into Decimal1 and Int3 and the count
    /// into Int2.
    /// </summary>
    public IntervalWeighingTask(
      IIntervalWeighingMethod method,
      IIntervalWeighingTaskComponentFactory intervalWeighingTaskComponentFactory,
      IAdjustmentService adjustmentService,
      IAutomaticWeighingService automaticWeighingService,
      IEnvironmentAwareWeighingService environmentAwareWeighingService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILoadcell loadcell,
      ILoadcellSettings loadcellSettings,
      ILevelingMonitor levelingMonitor,
      IUser guiUser)
      : base(
        InitTaskEntityWithAdditionalValues(CreateTaskEntityAndInitWithBasicValues(method, guiUser), method),
        method, adjustmentService, automaticWeighingService, environmentAwareWeighingService,
        lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor)
    {
      _intervalWeighingTaskComponentFactory
        = ParameterHelper.ThrowIfNull(intervalWeighingTaskComponentFactory, "intervalWeighingTaskComponentFactory");
    }

    /// <summary>
    /// Rebuilds a task from an existing entity. The interval and count are taken from the entity as
    /// stored, not copied from the method.
    /// </summary>
    internal IntervalWeighingTask(
      TaskEntity entity,
      IWeighingMethod method,
      IIntervalWeighingTaskComponentFactory intervalWeighingTaskComponentFactory,
      IAdjustmentService adjustmentService,
      IAutomaticWeighingService automaticWeighingService,
      IEnvironmentAwareWeighingService environmentAwareWeighingService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILoadcell loadcell,
      ILoadcellSettings loadcellSettings,
      ILevelingMonitor levelingMonitor)
      : base(
        entity, method, adjustmentService, automaticWeighingService, environmentAwareWeighingService,
        lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor)
    {
      _intervalWeighingTaskComponentFactory
        = ParameterHelper.ThrowIfNull(intervalWeighingTaskComponentFactory, "intervalWeighingTaskComponentFactory");
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Ad-hoc items are not supported, so both of these hooks throw.
    /// </summary>
    protected override IInternalWeighingItem CreateNewAdHocItem()
    {
      throw new NotSupportedException();
    }

    protected override void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
    {
      throw new NotSupportedException();
    }

    protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
    {
      IInternalWeighingItem intervalWeighingItem
        = _intervalWeighingTaskComponentFactory.CreateIntervalWeighingItemFromEntity(entity, this);

      return intervalWeighingItem;
    }

    /// <summary>
    /// The cast throws InvalidCastException for a template of another type. A null template passes
    /// the cast, and ThrowIfNull then rejects it.
    /// </summary>
    protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
    {
      IInternalWeighingItem intervalWeighingItem
        = _intervalWeighingTaskComponentFactory.CreateIntervalWeighingItemFromTemplate(
          this, ParameterHelper.ThrowIfNull((IIntervalWeighingItemTemplate)template, "template"));
      return intervalWeighingItem;
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// The task keeps the precision in Int3, whereas the method uses Int10. A null Decimal1 is
    /// passed to Create as it is, with no default value.
    /// </summary>
    public ValueWithPrecision ApproximateIntervalBetweenWeights
    {
      get
      {
        Decimal? value = Entity.Decimal1;
        Int32? precision = Entity.Int3;

        ValueWithPrecision valueWithPrecision = precision.HasValue
                                                  ? ValueWithPrecision.Create(value, precision.Value)
                                                  : ValueWithPrecision.Create(value);

        return valueWithPrecision;
      }
      set
      {
        ValueWithPrecision oldValue = ApproximateIntervalBetweenWeights;
        if (oldValue != value)
        {
          // A null or empty message means the value is valid; anything else is thrown as the
          // exception message.
          String message = MethodsValidation.ValidateApproximateIntervalBetweenWeights(value.Value);
          if (!String.IsNullOrEmpty(message))
          {
            throw new ArgumentOutOfRangeException("value", message);
          }

          Entity.Decimal1 = value.Value;
          Entity.Int3 = value.Precision;
          OnPropertyChanged("ApproximateIntervalBetweenWeights");
          // All three derived values depend on the interval, so each one is refreshed.
          OnPropertyChanged("CalculatedActualIntervalBetweenWeights", false);
          OnPropertyChanged("EffectiveDuration", false);
          OnPropertyChanged("LoadcellStreamDownSamplingRatio", false);
        }
      }
    }

    public ValueWithPrecision CalculatedActualIntervalBetweenWeights
    {
      get
      {
        ValueWithPrecision intervalBetweenWeights
          = IntervalWeighingCalculator.CalculateActualIntervalBetweenWeights(ApproximateIntervalBetweenWeights);

        return intervalBetweenWeights;
      }
    }

    public Int32 EffectiveDuration
    {
      get
      {
        Int32 effectiveDuration
          = IntervalWeighingCalculator.CalculateEffectiveDuration(ApproximateIntervalBetweenWeights,
                                                                  RequestedNumberOfMeasurements);

        return effectiveDuration;
      }
    }

    public Int32 RequestedNumberOfMeasurements
    {
      // Requires Int2 to hold a value; for new tasks, InitTaskEntityWithAdditionalValues sets it.
      // Reading it while Int2 is null throws InvalidOperationException.
      get { return Entity.Int2.Value; }
      set
      {
        Int32 oldValue = RequestedNumberOfMeasurements;

        if (oldValue != value)
        {
          String message = MethodsValidation.ValidateNumberOfMeasurements(value);
          if (!String.IsNullOrEmpty(message))
          {
            throw new ArgumentOutOfRangeException("value", message);
          }

          Entity.Int2 = value;
          OnPropertyChanged("RequestedNumberOfMeasurements");
          OnPropertyChanged("EffectiveDuration", false);
        }
      }
    }

    /// <summary>
    /// Only the interval's value is used here; its precision does not affect the ratio.
    /// </summary>
    public Int32 LoadcellStreamDownSamplingRatio
    {
      get
      {
        Int32 downSamplingRatio
          = IntervalWeighingCalculator.CalculateLoadcellStreamDownSamplingRatio(ApproximateIntervalBetweenWeights.Value);

        return downSamplingRatio;
      }    
    }

    /// <summary>
    /// Counts the capture results of the current item. The count is 0 when there is no current item
    /// or when it is not an interval-weighing item.
    /// </summary>
    public Int32 CurrentNumberOfMeasurements
    {
      get
      {
        IIntervalWeighingItem currentIntervalWeighingItem = CurrentItem as IIntervalWeighingItem;
        if (currentIntervalWeighingItem != null)
        {
          return currentIntervalWeighingItem.IntervalWeighingCaptureResults.Count();
        }

        return 0;
      }
    }

    /// <summary>
    /// A false at either end wins, then any null, then true. For example, start true and end null
    /// gives null, while start null and end false gives false.
    /// </summary>
    public override Boolean? InLevel
    {
      get
      {
        if ((InLevelAtStart == false) || (InLevelAtEnd == false))
        {
          return false;
        }

        if (InLevelAtStart == null || InLevelAtEnd == null)
        {
          return null;
        }

        return true;
      }
    }

    public Boolean? InLevelAtEnd
    {
      get { return _inLevelAtEnd; }
      set
      {
        Boolean? oldValue = _inLevelAtEnd;

        // Null and false count as different values. Changing from null to false fails the first
        // test (false equals false) but passes the null test, so the value is stored and the event
        // is raised. Setting true over true raises nothing.
        if ((oldValue ?? false) != (value ?? false) || oldValue == null != (value == null))
        {
          _inLevelAtEnd = value;
          OnPropertyChanged("InLevelAtEnd", false);
        }
      }
    }

    public Boolean? InLevelAtStart
    {
      get { return _inLevelAtStart; }
      set
      {
        Boolean? oldValue = _inLevelAtStart;

        if ((oldValue ?? false) != (value ?? false) || oldValue == null != (value == null))
        {
          _inLevelAtStart = value;
          OnPropertyChanged("InLevelAtStart", false);
        }
      }
    }

    public DateTime? ProcessStartTimestamp
    {
      get { return _processStartTimestamp; }
      set
      {
        DateTime? oldValue = _processStartTimestamp;

        // An event is raised when the value is set or cleared, or when both old and new values
        // exist and differ.
        if (oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.Value != value.Value))
        {
          _processStartTimestamp = value;
          OnPropertyChanged("ProcessStartTimestamp", false);
        }
      }
    }

    #endregion Properties

    #region Non-public methods

    /// <summary>
    /// The tolerance profile always comes from the owning method; the task holds no profile of its
    /// own.
    /// </summary>
    protected override IToleranceProfile GetActiveToleranceProfile()
    {
      return Method.ToleranceProfile;
    }

    private static TaskEntity InitTaskEntityWithAdditionalValues(
      TaskEntity taskEntity, IIntervalWeighingMethod intervalWeighingMethod)
    {
      taskEntity.Decimal1 = intervalWeighingMethod.ApproximateIntervalBetweenWeights.Value;
      taskEntity.Int3 = intervalWeighingMethod.ApproximateIntervalBetweenWeights.Precision;
      taskEntity.Int2 = intervalWeighingMethod.NumberOfMeasurements;

      return taskEntity;
    }

    /// <summary>
    /// The base class loads the stored items first. Only if that yields nothing is one item created
    /// from each template and the default item selected.
    /// </summary>
    protected override void LoadItemsOfAdHocMethod(IEnumerable<ItemEntity> itemsEntities,
                                                   IEnumerable<ResultEntity> resultEntities,
                                                   IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
    {
      ParameterHelper.ThrowIfNull(itemsEntities, "itemsEntities");

      base.LoadItemsOfAdHocMethod(itemsEntities, resultEntities, dosingHeadResultEntities);

      Boolean hasNoItem = HasNoItem();
      if (hasNoItem)
      {
        CreateAndAddItemFromEachTemplateAndSelectDefaultItem();
      }
    }

    private Boolean HasNoItem()
    {
      // LastOrDefault returns null when LoadedItems is empty, which counts as having no item.
      IInternalWeighingItem existingItem = LoadedItems.LastOrDefault();
      Boolean hasNoItem = existingItem == null;

      return hasNoItem;
    }

    #endregion Non-public methods
  }
}
