/*
 * Runs a density-determination weighing task on top of WeighingTaskWithResults. Item creation (ad
 * hoc, from templates and from stored entities) goes through a component factory, and the base
 * statistics are exposed through this class's own event and property. In ad hoc mode,
 * GetNextSelectableAdhocItem either keeps the current item selected while its second weighing step
 * is pending or adds a new item. InitializeNewAdHocItem then copies values the template leaves
 * unset over from the previous item. Cancelling runs under the service lock: a measured item is
 * excluded and saved, while a stored but unmeasured item is deleted and the task is reset.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
  internal class DensityDeterminationTask : WeighingTaskWithResults, IDensityDeterminationTask, ITaskStatisticsProvider
  {
    /// <summary>
    /// Builds density items from templates and entities; all three item-creation overrides depend
    /// on it.
    /// </summary>
    private readonly IDensityDeterminationTaskComponentFactory _densityDeterminationTaskComponentFactory;
    /// <summary>
    /// Held with its density-specific type and handed to the base class through the
    /// TaskStatisticsCalculator override.
    /// </summary>
    private readonly ITaskStatisticsCalculatorForDensityDetermination _taskStatisticsCalculator;

    /// <summary>
    /// Creates a fresh task: the entity passed to the base is built from the method and the GUI
    /// user instead of being supplied by the caller.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public DensityDeterminationTask(
      IWeighingMethod method,
      ITaskStatisticsCalculatorForDensityDetermination taskStatisticsCalculator,
      ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
      IDensityDeterminationTaskComponentFactory densityDeterminationTaskComponentFactory,
      Factory<IWeighingInCalculator> weighingInCalculatorFactory,
      IAdjustmentService adjustmentService,
      IAdjustmentTriggerHandler adjustmentTriggerHandler,
      IAutomaticWeighingService automaticWeighingService,
      IEnvironmentAwareWeighingService environmentAwareWeighingService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILoadcell loadcell,
      ILoadcellSettings loadcellSettings,
      ILevelingMonitor levelingMonitor,
      IRoutineTestService routineTestService,
      IPermissionService permissionService,
      IItemChangeFinishedHandler itemChangeFinishedHandler,
      IQualityStateService qualityStateService,
      IDateTimeAccess dateTimeAccess,
      IWorker blockableBusinessWorker,
      IAlibiMemoryService alibiMemoryService,
      IUser guiUser) :
        base(
          CreateTaskEntityAndInitWithBasicValues(method, guiUser),
          method,
          weighingInCalculatorFactory,
          adjustmentService,
          adjustmentTriggerHandler,
          automaticWeighingService,
          environmentAwareWeighingService,
          lockTransactionScopeFactory,
          methodDataAccessLayer,
          loadcell,
          loadcellSettings,
          levelingMonitor,
          routineTestService,
          permissionService,
          itemChangeFinishedHandler,
          qualityStateService,
          dateTimeAccess,
          blockableBusinessWorker,
          alibiMemoryService,
          null)
    {
      // These assignments run only after the base constructor has finished, so until here the
      // TaskStatisticsCalculator override returns null.
      _densityDeterminationTaskComponentFactory = densityDeterminationTaskComponentFactory.ThrowIfNull("densityDeterminationTaskComponentFactory");
      _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
      TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");

      // Called last so the calculator and configuration provider are already set when
      // UpdateStatistics runs.
      InitializeStatistics();
    }

    /// <summary>
    /// Rebuilds a task around an existing TaskEntity; unlike the public constructor it takes no
    /// user.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    internal DensityDeterminationTask(
      TaskEntity entity,
      IWeighingMethod method,
      ITaskStatisticsCalculatorForDensityDetermination taskStatisticsCalculator,
      ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
      IDensityDeterminationTaskComponentFactory densityDeterminationTaskComponentFactory,
      Factory<IWeighingInCalculator> weighingInCalculatorFactory,
      IAdjustmentService adjustmentService,
      IAdjustmentTriggerHandler adjustmentTriggerHandler,
      IAutomaticWeighingService automaticWeighingService,
      IEnvironmentAwareWeighingService environmentAwareWeighingService,
      ILockTransactionScopeFactory lockTransactionScopeFactory,
      IMethodDal methodDataAccessLayer,
      ILoadcell loadcell,
      ILoadcellSettings loadcellSettings,
      ILevelingMonitor levelingMonitor,
      IRoutineTestService routineTestService,
      IPermissionService permissionService,
      IItemChangeFinishedHandler itemChangeFinishedHandler,
      IQualityStateService qualityStateService,
      IDateTimeAccess dateTimeAccess,
      IWorker blockableBusinessWorker,
      IAlibiMemoryService alibiMemoryService) :
        base(
          entity,
          method,
          weighingInCalculatorFactory,
          adjustmentService,
          adjustmentTriggerHandler,
          automaticWeighingService,
          environmentAwareWeighingService,
          lockTransactionScopeFactory,
          methodDataAccessLayer,
          loadcell,
          loadcellSettings,
          levelingMonitor,
          routineTestService,
          permissionService,
          itemChangeFinishedHandler,
          qualityStateService,
          dateTimeAccess,
          blockableBusinessWorker,
          alibiMemoryService,
          null)
    {
      _densityDeterminationTaskComponentFactory = densityDeterminationTaskComponentFactory.ThrowIfNull("densityDeterminationTaskComponentFactory");
      _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
      TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");

      InitializeStatistics();
    }

    #region Public events

    /// <summary>
    /// Has no backing field of its own: subscribers are attached to and removed from the base
    /// TaskStatisticsBaseHasChanged event directly.
    /// </summary>
    public event EventHandler TaskStatisticsHasChanged
    {
      add { TaskStatisticsBaseHasChanged += value; }
      remove { TaskStatisticsBaseHasChanged -= value; }
    }

    #endregion Public events

    #region Public properties

    public StatisticsData TaskStatistics
    {
      // Returns whatever the base currently holds, so callers see the most recent statistics
      // without copying.
      get { return TaskStatisticsBase; }
    }

    #endregion Public properties

    protected override ITaskStatisticsCalculator TaskStatisticsCalculator
    {
      // Lets the base statistics logic use the density-specific calculator given in the
      // constructor.
      get { return _taskStatisticsCalculator; }
    }

    #region Public Methods

    public void CancelCurrentItemAndExcludeIfHasAlreadyResult()
    {
      // The whole cancel runs under the service lock, so the current item cannot be switched
      // between the check, the save and the reselection.
      using (new LockScope(ServiceLock.Instance))
      {
        // The cast assumes the current item is a result item; any other type throws
        // InvalidCastException.
        IInternalWeighingResultItem itemToCancel = (IInternalWeighingResultItem)CurrentItem;

        // A measured item is kept but excluded, so its result stays in storage while the task
        // moves on.
        if (itemToCancel.HasResult)
        {
          itemToCancel.Excluded = true;
          itemToCancel.Comment = "{WeighingItemExclusionCommentDensityDeterminationCanceled}";
          // The exclusion flag and comment are persisted inside a lock transaction scope before
          // selection changes.
          DoActionInsideLockTransactionScope(() => SaveItemIfNewOrHasChanged(itemToCancel));

          // Picks the item that follows the excluded one and makes it current, instead of
          // resetting the task.
          IWeighingItem newCurrentItem = GetNextSelectableItem(itemToCancel);
          HandleUpdateOfCurrentItem(newCurrentItem);
        }
        else
        {
          // An item that is still new has never been saved, so there is nothing to delete and only
          // Reset is needed.
          if (!CurrentItem.IsNew)
          {
            // Item was loaded and not yet measured -> irrelevant -> will be deleted
            itemToCancel.MarkAsDeleted();
            DoActionInsideLockTransactionScope(() => SaveItemIfNewOrHasChanged(itemToCancel));
          }

          // Runs for both unmeasured cases, whether the item was deleted or was still new.
          Reset();
        }
      }
    }

    protected override IToleranceProfile GetActiveToleranceProfile()
    {
      // The tolerance profile always comes from the method, never from an item.
      return Method.ToleranceProfile;
    }

    protected override IInternalWeighingItem CreateNewAdHocItem()
    {
      // Ad hoc items always use the method's first template. First throws if the method has no
      // templates, and the cast throws if that template is not a density template.
      IDensityDeterminationItemTemplate itemTemplate = Method.ItemTemplates.Cast<IDensityDeterminationItemTemplate>().First();

      IInternalWeighingResultItem newItem = _densityDeterminationTaskComponentFactory.CreateDensityDeterminationItemFromTemplate(this, itemTemplate);

      return newItem;
    }

    protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
    {
      // Only the factory knows how to turn a stored ItemEntity into a density item bound to this
      // task.
      IInternalWeighingItem item = _densityDeterminationTaskComponentFactory.CreateDensityDeterminationItemFromEntity(entity, this);

      return item;
    }

    protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
    {
      // A null template passes the cast and is then rejected by ThrowIfNull; a template of the
      // wrong type throws InvalidCastException instead.
      IInternalWeighingResultItem newItem = _densityDeterminationTaskComponentFactory.CreateDensityDeterminationItemFromTemplate(
        this,
        ((IDensityDeterminationItemTemplate)template).ThrowIfNull("template"));

      return newItem;
    }

    protected override IWeighingItem GetNextSelectableAdhocItem(IWeighingItem currentItem)
    {
      // With no current item, the last loaded item is reused if it is still open, so resuming a
      // task does not leave an unfinished item behind.
      if (currentItem == null)
      {
        // Enable last item if not excluded and not filled
        IDensityDeterminationItem lastItem = LoadedItems.LastOrDefault() as IDensityDeterminationItem;

        // Also returns null when LoadedItems is empty, because LastOrDefault yields null.
        if (lastItem == null)
        {
          // No last item of type IDensityDeterminationItem.
          return null;
        }

        // A last item that already has a density, or was excluded, is finished, so a new ad hoc
        // item is appended. For example, Density = 0.998 leads to a new item, while Density = null
        // and not excluded reselects the last item.
        if (lastItem.Density.HasValue || lastItem.Excluded)
        {
          return AddNewAdHocItem();
        }

        return lastItem;
      }

      IDensityDeterminationItem typedCurrentItem = (IDensityDeterminationItem)currentItem;

      // An item needing a second weighing step stays selected until that step has a result, unless
      // it was excluded.
      if (typedCurrentItem.IsSecondWeighingStepRequired &&
          typedCurrentItem.ResultOfSecondWeighingStep == null &&
          !typedCurrentItem.Excluded)
      {
        // The current item has no result of the second step yet and isn't excluded -> it stays selected
        return currentItem;
      }

      // In every other case the finished current item is left and a new ad hoc item becomes
      // current.
      return AddNewAdHocItem();
    }

    protected override void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
    {
      // Base initialization runs first; the density-specific carry-over below may override what it
      // set.
      base.InitializeNewAdHocItem(newItem, lastItem);

      IDensityDeterminationItem newTypedItem = (IDensityDeterminationItem)newItem;
      IDensityDeterminationItem lastTypedItem = (IDensityDeterminationItem)lastItem;
      IDensityDeterminationItemTemplate typedItemTemplate = (IDensityDeterminationItemTemplate)newItem.ItemTemplate;

      // For the first ad hoc item, or an item without a template, nothing is inherited.
      if (lastTypedItem == null || typedItemTemplate == null)
      {
        return;
      }

      // A null value in the template means "not predefined", so the previous item's value is
      // carried over; a template value is never overwritten.
      if (typedItemTemplate.Temperature == null)
      {
        newTypedItem.Temperature = lastTypedItem.Temperature;
      }
      if (typedItemTemplate.SinkerVolume == null)
      {
        newTypedItem.SinkerVolume = lastTypedItem.SinkerVolume;
      }
      if (typedItemTemplate.PycnometerVolume == null)
      {
        newTypedItem.PycnometerVolume = lastTypedItem.PycnometerVolume;
      }
      if (typedItemTemplate.PycnometerWeight == null)
      {
        newTypedItem.PycnometerWeight = lastTypedItem.PycnometerWeight;
      }
      // The custom liquid name and density are copied only when both the template and the previous
      // item use a custom liquid, so values from a predefined liquid never leak into a custom one.
      if (typedItemTemplate.AuxiliaryLiquid == AuxiliaryLiquid.Custom &&
          typedItemTemplate.AuxiliaryLiquid == lastTypedItem.AuxiliaryLiquid)
      {
        // An empty name counts as unset here, just like null.
        if (string.IsNullOrEmpty(typedItemTemplate.AuxiliaryLiquidName))
        {
          newTypedItem.AuxiliaryLiquidName = lastTypedItem.AuxiliaryLiquidName;
        }
        if (typedItemTemplate.AuxiliaryLiquidDensity == null)
        {
          newTypedItem.AuxiliaryLiquidDensity = lastTypedItem.AuxiliaryLiquidDensity;
        }
      }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Both constructors call this to compute the statistics once the density-specific calculator
    /// is set.
    /// </summary>
    private void InitializeStatistics()
    {
      UpdateStatistics();
    }

    #endregion Private Methods
  }
}
