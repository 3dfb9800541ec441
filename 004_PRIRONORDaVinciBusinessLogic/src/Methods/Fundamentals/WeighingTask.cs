/*
 * Models one weighing task as an ordered list of weighing items tied to a weighing method and to
 * that method's active tolerance profile, and, while the task is executing, keeps the loadcell's
 * readability, units, pretare and automatic zero/tare triggers in line with them. Items are loaded
 * lazily from the item, result and dosing-head repositories the first time the list is read, and
 * the code picks a current item at that point. Removed items wait in a second list until Save
 * writes them and ResetChanged disposes them. Setting IsExecuting runs UpdateExecutionState, which
 * subscribes to or drops the leveling monitor, loadcell state and zero-action events, and
 * recomputes IsMeasuringAllowed. Version switching and extraction swap in a new method and remap
 * items onto its templates by template group. Derived classes create items, supply the tolerance
 * profile, and handle loading and selection for predefined items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using TareMode = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.TareMode;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Derived classes must implement item creation from an entity, a template or from nothing, and
    /// the tolerance profile lookup. The predefined-item loader and the predefined selection in
    /// this base throw, so any subclass whose method uses predefined items has to override both.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal abstract class WeighingTask : DatabaseObject<IInternalWeighingTask, TaskEntity>, IInternalWeighingTask
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTask));

        /// <summary>
        /// Guards the item lists in DeleteItem, MarkAsDeleted and Save, and is handed to subclasses
        /// through AccessLock. The Items, LoadedItems and AllItems getters do not take it.
        /// </summary>
        private readonly object _accessLock = new object();
        /// <summary>
        /// Serializes activation and deactivation of the zero-action handler with the handler
        /// itself, and with every change to the two suspend-id lists.
        /// </summary>
        private readonly object _suspendLock = new object();
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILoadcell _loadcell;
        /// <summary>
        /// The live, ordered item list. OnItemsCollectionChanged rewrites each item's SortOrder to
        /// its index here, so list position is the persisted order.
        /// </summary>
        private readonly List<IInternalWeighingItem> _items;
        // List with items removed from collection, so that these item can be permanently deleted when saved.
        private readonly List<IInternalWeighingItem> _deleted;
        /// <summary>
        /// Each Requested zero action pushes one id into each list. Succeeded or NotExecuted
        /// resumes the most recent one. Deactivating the handler resumes whatever is left, so no
        /// suspension outlives execution.
        /// </summary>
        private readonly List<Guid> _automaticZeroSuspendIds = new List<Guid>();
        private readonly List<Guid> _automaticTareSuspendIds = new List<Guid>();

        private IWeighingSettings _weighingSettings;
        /// <summary>
        /// Stays true once any collection change was reported with setChanged true. Only
        /// ResetChanged or a fresh load from the database clears it.
        /// </summary>
        private bool _listChanged;
        private IWeighingMethod _method;
        private IToleranceProfile _activeToleranceProfile;
        private IInternalWeighingItem _currentItem;
        /// <summary>
        /// Changed only through Interlocked. UnloadItems sets it back to 0, so the first
        /// IncrementResultIdCounter after a reload returns 1.
        /// </summary>
        private int _resultIdCounter;

        private bool _isExecuting;
        /// <summary>
        /// Volatile so that getters called from other threads see disposal. Once it is set, the
        /// TaskIdValue getters return an empty string and OnPropertyChanged stops raising events.
        /// </summary>
        private volatile bool _disposed;
        private bool _isMeasuringAllowed;

        /// <summary>
        /// Set when an ItemsCollectionChanged event falls into a period of suspended notifications.
        /// NotifySuspendedNotifications then delivers one event and clears the flag.
        /// </summary>
        private bool _isItemCollectionChangedNotificationSuspended;
        private Action _pretareResetFailedHandler;
        /// <summary>
        /// Remembers a pretare-reset failure that happened before any handler was registered, so
        /// SetPretareResetFailedHandler can deliver it once.
        /// </summary>
        private bool _pretareResetFailedNotificationPending;

        /// <summary>
        /// Checked under _suspendLock, so zero-action events that arrive just after deactivation
        /// are dropped instead of suspending the automatic services again.
        /// </summary>
        private bool _zeroActionStateChangeHandlingActivated;

        /// <summary>
        /// The action to run once the environment-aware weighing has been cancelled. A non-null
        /// value means a cancel is already under way, and later requests only replace the action.
        /// </summary>
        private Action _pendingWeighingActionAfterCancel;

        /// <summary>
        /// Lazily built cache of AvailableDisplayUnits. It is rebuilt when the method changes or
        /// when one of its properties changes.
        /// </summary>
        private IEnumerable<WeightUnit> _availableDisplayUnits;

        /// <summary>
        /// The Method setter has to run first: it subscribes to the method's PropertyChanged, and
        /// the next line reads _method to take the initial tolerance profile. Every other
        /// dependency is checked for null.
        /// </summary>
        protected WeighingTask(TaskEntity entity, IWeighingMethod method, IAdjustmentService adjustmentService,
            IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer,
            ILoadcell loadcell, ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor)
            : base(entity)
        {
            Method = method.ThrowIfNull("method");
            // Takes the method's own profile here. Later method updates go through UpdateMethod,
            // which asks the derived class via GetActiveToleranceProfile instead.
            ActiveToleranceProfile = _method.ToleranceProfile;
            AdjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
            AutomaticWeighingService = automaticWeighingService.ThrowIfNull("automaticWeighingService");
            EnvironmentAwareWeighingService = environmentAwareWeighingService.ThrowIfNull("environmentAwareWeighingService");
            LockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            MethodDataAccessLayer = methodDataAccessLayer.ThrowIfNull("methodDataAccessLayer");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcell");
            _loadcell = loadcell.ThrowIfNull("loadcellSettings");
            LevelingMonitor = levelingMonitor.ThrowIfNull("loadcellSettings");

            _items = new List<IInternalWeighingItem>();
            _deleted = new List<IInternalWeighingItem>();

            // A method without an id is stored as -1. Save applies the same mapping again before
            // each write.
            entity.MethodId = method.MethodId ?? -1;

            // Per-instance handle, available before the task has any database id.
            TaskHandle = Guid.NewGuid();
        }

        public abstract Boolean? InLevel { get; }

        // The item collection has been changed in any way (added, removed, sorted).
        public event EventHandler ItemsCollectionChanged;

        // A property of an item has been changed. The property-change event is forwarded to the
        // application to keep it up-to-date.
        public event PropertyChangedEventHandler PropertyOfItemChanged;

        /// <summary>
        /// Toggling raises a notification that does not mark the task changed, then reconfigures
        /// loadcell, events and IsMeasuringAllowed. Assigning the current value does nothing, so
        /// repeated sets do not resubscribe anything.
        /// </summary>
        public bool IsExecuting
        {
            get
            {
                return _isExecuting;
            }

            private set
            {
                if (value == _isExecuting)
                {
                    return;
                }

                _isExecuting = value;
                OnPropertyChanged("IsExecuting", false);

                UpdateExecutionState();
            }
        }

        public void SetIsExecuting(Boolean isExecuting)
        {
            IsExecuting = isExecuting;
        }

        /// <summary>
        /// Hook for callers acting on a user trigger. The base class treats it exactly like
        /// SetIsExecuting.
        /// </summary>
        public virtual void SetIsExecutingOnUserTrigger(Boolean isExecuting)
        {
            SetIsExecuting(isExecuting);
        }

        public override Boolean IsNew
        {
            get
            {
                return Entity.IsNew;
            }
        }

        /// <summary>
        /// Reading Items here loads the items from the database when they are not in memory yet. A
        /// task with no items counts as temporary if the base says so, because All is true on an
        /// empty list.
        /// </summary>
        public override Boolean IsTemporary
        {
            get
            {
                return base.IsTemporary && Items.All(i => i.IsTemporary);
            }
        }

        public Int64? TaskId
        {
            get
            {
                return Entity.EntityId;
            }
        }

        /// <summary>
        /// Compares by reference. The tolerance profile is fetched again from the derived class
        /// even when the same method is passed, but OnMethodChanged runs only for a different
        /// instance. A null method clears the profile and with it the weighing settings
        /// subscription.
        /// </summary>
        private void UpdateMethod(IWeighingMethod method)
        {
            var methodReplaced = (Method != method);
            Method = method;
            ActiveToleranceProfile = method == null ? null : GetActiveToleranceProfile();
            if (methodReplaced)
            {
                OnMethodChanged();
            }
        }

        /// <summary>
        /// Also runs for every property change on the current method through
        /// MethodOnPropertyChanged, so the display unit list is rebuilt whenever the method is
        /// edited.
        /// </summary>
        protected virtual void OnMethodChanged()
        {
            UpdateAvailableDisplayUnits();
        }

        public IWeighingMethod Method
        {
            get
            {
                return _method;
            }

            // Moves the PropertyChanged subscription from the old method to the new one, so only
            // the current method's edits reach the task. Assigning null, as Dispose does, just
            // unsubscribes.
            private set
            {
                if (_method != value)
                {
                    if (_method != null)
                    {
                        _method.PropertyChanged -= MethodOnPropertyChanged;
                    }

                    _method = value;

                    if (_method != null)
                    {
                        _method.PropertyChanged += MethodOnPropertyChanged;
                    }
                }
            }
        }

        private void MethodOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            OnMethodChanged();
        }

        /// <summary>
        /// The setter rejects items that are not in the loaded list. Null is accepted.
        /// HandleUpdateOfCurrentItem then raises the notification and pushes the item's display
        /// unit to the loadcell.
        /// </summary>
        public IWeighingItem CurrentItem
        {
            get
            {
                return _currentItem;
            }

            private set
            {
                if (_currentItem != value)
                {
                    var iwi = (IInternalWeighingItem)value;
                    if (iwi != null && !_items.Contains(iwi))
                    {
                        throw new ArgumentOutOfRangeException("value", @"Item is not part of this task!");
                    }
                    HandleUpdateOfCurrentItem(iwi);
                }
            }
        }

        public void SetCurrentItem(IWeighingItem weighingItem)
        {
            CurrentItem = weighingItem;
        }

        public override Int64 SortOrder
        {
            get
            {
                return Entity.SortOrder;
            }

            // Marks the task changed but raises no property notification.
            set
            {
                if (Entity.SortOrder != value)
                {
                    Entity.SortOrder = value;
                    HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Converted with ToLocalTime on every read. The timestamp task ids are built from this
        /// value.
        /// </summary>
        public DateTime CreatedAt
        {
            get
            {
                return Entity.CreatedAt.ToLocalTime();
            }
        }

        public String CreatedBy
        {
            get
            {
                return Entity.CreatedBy;
            }
        }

        /// <summary>
        /// Sets the Task as changed or not (HasChanged property).
        /// Use with care as no change notification are raised!
        /// Changed-notifications are suspended (see <see cref="HasChanged"/>).
        /// Normally this flag is only used during the saving process, in all other cases
        /// until now it was not really required to set it explicitly unless the collection
        /// (<see cref="_items"/>) had been cleared.
        /// </summary>
        public void SetHasChanged(Boolean hasChanged)
        {
            HasChanged = hasChanged;
        }

        /// <summary>
        /// List and item changes count only once the items are in memory. Thanks to the &amp;&amp;
        /// short circuit, reading this property never starts a database load.
        /// </summary>
        public virtual Boolean HasRecursiveChanged
        {
            get
            {
                // IsNew is already evaluated in WeighngTaskFlow and TemplateTask (Rx).
                var listChanged = ItemsLoaded && _listChanged;
                var itemsChanged = ItemsLoaded && Items.Any(item => item.HasChanged);
                return HasChanged || listChanged || itemsChanged;
            }
        }

        /// <summary>
        /// Stored as an int on the entity. The setter raises a notification only when the value
        /// actually differs.
        /// </summary>
        public TaskStatus Status
        {
            get
            {
                return (TaskStatus)Entity.Status;
            }

            set
            {
                var oldValue = Status;
                if (oldValue != value)
                {
                    Entity.Status = (int)value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// The getter returns null when id 1 lies beyond TaskIdCount, a generated timestamp string
        /// in Timestamp mode, and otherwise the stored value. After disposal, Method is null, so
        /// the getter returns an empty string first.
        /// </summary>
        public String TaskIdValue1
        {
            get
            {
                return _disposed ? String.Empty : BuildTaskId(1, Method.TaskIdCount, Method.TaskIdMode1, Method.TaskIdDefault1, Entity.TaskIdValue1);
            }

            set
            {
                // The comparison is made against the built value. In Timestamp mode that is a
                // timestamp string, so assigning null gets past this check, passes validation and
                // stores null in the entity.
                var currentValue = TaskIdValue1;
                if (currentValue == value)
                {
                    // Nothing to do, ignore (important for bulked updates)
                    return;
                }
                ValidateTaskIdValue(1, Method.TaskIdCount, Method.TaskIdMode1, value);
                Entity.TaskIdValue1 = value;
                OnPropertyChanged("TaskIdValue1");
            }
        }

        /// <summary>
        /// Same rules as TaskIdValue1, applied to the second id slot and its mode and default.
        /// </summary>
        public String TaskIdValue2
        {
            get
            {
                return _disposed ? String.Empty : BuildTaskId(2, Method.TaskIdCount, Method.TaskIdMode2, Method.TaskIdDefault2, Entity.TaskIdValue2);
            }

            set
            {
                var currentValue = TaskIdValue2;
                if (currentValue == value)
                {
                    // Nothing to do, ignore (important for bulked updates)
                    return;
                }
                ValidateTaskIdValue(2, Method.TaskIdCount, Method.TaskIdMode2, value);
                Entity.TaskIdValue2 = value;
                OnPropertyChanged("TaskIdValue2");
            }
        }

        /// <summary>
        /// Same rules as TaskIdValue1, applied to the third id slot and its mode and default.
        /// </summary>
        public String TaskIdValue3
        {
            get
            {
                return _disposed ? String.Empty : BuildTaskId(3, Method.TaskIdCount, Method.TaskIdMode3, Method.TaskIdDefault3, Entity.TaskIdValue3);
            }

            set
            {
                var currentValue = TaskIdValue3;
                if (currentValue == value)
                {
                    // Nothing to do, ignore (important for bulked updates)
                    return;
                }
                ValidateTaskIdValue(3, Method.TaskIdCount, Method.TaskIdMode3, value);
                Entity.TaskIdValue3 = value;
                OnPropertyChanged("TaskIdValue3");
            }
        }

        /// <summary>
        /// Like the TaskIdValue1 getter, but a timestamp id is formatted with the given date format
        /// instead of the default one.
        /// </summary>
        public String GetTaskIdValue1(String dateFormat)
        {
            return _disposed ? String.Empty : BuildTaskId(1, Method.TaskIdCount, Method.TaskIdMode1, Method.TaskIdDefault1, Entity.TaskIdValue1, dateFormat);
        }

        public String GetTaskIdValue2(String dateFormat)
        {
            return _disposed ? String.Empty : BuildTaskId(2, Method.TaskIdCount, Method.TaskIdMode2, Method.TaskIdDefault2, Entity.TaskIdValue2, dateFormat);
        }

        public String GetTaskIdValue3(String dateFormat)
        {
            return _disposed ? String.Empty : BuildTaskId(3, Method.TaskIdCount, Method.TaskIdMode3, Method.TaskIdDefault3, Entity.TaskIdValue3, dateFormat);
        }

        /// <summary>
        /// Get the item that should be selected after the item list has
        /// been loaded. Does not fulfil more than a recommendation!
        /// </summary>
        protected IWeighingItem DefaultItem
        {
            get
            {
                return ItemsLoaded ? GetNextSelectableItem(null) : null;
            }
        }

        /// <summary>
        /// Each call loads the items if needed and returns a new list, so callers cannot add to or
        /// remove from the task's own list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<IWeighingItem> Items
        {
            get
            {
                LoadItemsIfNecessary();
                var copy = new List<IWeighingItem>(_items.Count);
                copy.AddRange(_items.Cast<IWeighingItem>());

                return copy;
            }
        }

        /// <summary>
        /// Returns the live list without copying, after the same lazy load.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Exposed for performance reasons.")]
        protected List<IInternalWeighingItem> LoadedItems
        {
            get
            {
                LoadItemsIfNecessary();
                return _items;
            }
        }

        /// <summary>
        /// Loads the weighing items of this task into the memory if not loaded already.
        /// </summary>
        private void LoadItemsIfNecessary()
        {
            // Skipped after disposal, so a late read does not pull items back from the database
            // into a disposed task.
            if (!ItemsLoaded && !_disposed)
            {
                LoadItemsIfNecessaryAndGetItemWhichShouldBeSelected(true);
            }
        }

        /// <summary>
        /// Get the items of this weighing task including the (temporarily) deleted items.
        /// </summary>
        protected ReadOnlyCollection<IInternalWeighingItem> AllItems
        {
            get
            {
                LoadItemsIfNecessary();
                var clonedItems = new List<IInternalWeighingItem>(_items.Count + _deleted.Count);
                clonedItems.AddRange(_items);
                clonedItems.AddRange(_deleted);
                return clonedItems.AsReadOnly();
            }
        }

        protected object AccessLock
        {
            get
            {
                return _accessLock;
            }
        }

        protected ILoadcell Loadcell
        {
            get
            {
                return _loadcell;
            }
        }

        protected ILoadcellSettings LoadcellSettings
        {
            get
            {
                return _loadcellSettings;
            }
        }

        /// <summary>
        /// Flags whether the items have been successfully loaded into the memory.
        /// </summary>
        protected Boolean ItemsLoaded { get; private set; }

        /// <summary>
        /// Changes raise a notification that does not mark the task changed. Only
        /// UpdateIsMeasuringAllowed writes it.
        /// </summary>
        public Boolean IsMeasuringAllowed
        {
            get
            {
                return _isMeasuringAllowed;
            }

            private set
            {
                if (value == _isMeasuringAllowed)
                {
                    return;
                }

                _isMeasuringAllowed = value;
                OnPropertyChanged("IsMeasuringAllowed", false);
            }
        }

        protected ILevelingMonitor LevelingMonitor { get; private set; }

        protected IAdjustmentService AdjustmentService { get; private set; }

        protected IAutomaticWeighingService AutomaticWeighingService { get; private set; }

        protected IEnvironmentAwareWeighingService EnvironmentAwareWeighingService { get; private set; }

        protected ILockTransactionScopeFactory LockTransactionScopeFactory { get; private set; }

        protected IMethodDal MethodDataAccessLayer { get; private set; }

        /// <summary>
        /// The new method must belong to the same method group, must not have a lower version and
        /// must be active. The model, task ids and items are switched first, then loadcell
        /// settings, and the latter only while executing.
        /// </summary>
        public void SwitchToVersion(IWeighingMethod method)
        {
            if (method.ThrowIfNull("method").MethodGroup != Method.MethodGroup)
            {
                throw new ArgumentOutOfRangeException("method", @"New method has to be of the same MethodGroup!");
            }
            if (method.Version < Method.Version)
            {
                throw new ArgumentOutOfRangeException("method", @"New method version has to be higher or equal to the old one!");
            }
            if (method.Status != MethodStatus.Active)
            {
                throw new ArgumentOutOfRangeException("method", @"New method has to be active!");
            }

            SwitchModelToVersion(method);

            SwitchBehaviorToVersion();
        }

        /// <summary>
        /// Old display units are snapshotted before UpdateMethod, because UpdateMethod triggers
        /// OnMethodChanged, which replaces the cached list.
        /// </summary>
        protected virtual void SwitchModelToVersion(IWeighingMethod method)
        {
            var oldMethod = Method;
            var oldAvailableDisplayUnits = AvailableDisplayUnits.ToList();
            UpdateMethod(method);
            OnPropertyChanged("Method");
            ApplyMethodChanges(oldMethod, method);
            ApplyItemTemplateChanges(oldMethod, method);

            var newAvailableDisplayUnits = AvailableDisplayUnits.ToList();
            // Only units that were removed trigger the call. For example, old {g, mg} and new {g}
            // calls ApplyDisplayUnitChanges because mg is gone, while old {g} and new {g, mg} does
            // not.
            if (oldAvailableDisplayUnits.Except(newAvailableDisplayUnits).Any())
            {
                // At least one display unit which was already in use is no longer part
                // of the new list of available display units. Until the switching logic
                // is completed the new display units are not available in the items, so
                // the change will be automatically applied after this step is completed.
                ApplyDisplayUnitChanges(newAvailableDisplayUnits);
            }
        }

        /// <summary>
        /// Both calls return at once when the task is not executing.
        /// </summary>
        protected virtual void SwitchBehaviorToVersion()
        {
            UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);
            UpdateLoadcellUnits(Loadcell, LoadcellSettings);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal virtual void SwitchToExtracted(IWeighingMethod method)
        {
            var fallBackMethod = Method;
            var wasAdhoc = !fallBackMethod.PredefinedItems;

            if (method.ThrowIfNull("method").Status != MethodStatus.Active)
            {
                throw new InvalidOperationException("New method has to be active");
            }
            if (!method.PredefinedItems)
            {
                throw new InvalidOperationException("New method has to be predefined");
            }

            var lastItem = LoadedItems.Last();
            var lastItemResult = lastItem as IInternalWeighingResultItem;
            var hasResult = lastItemResult != null && lastItemResult.HasResult;
            var count = method.ItemTemplates.Count;
            if (wasAdhoc)
            {
                // A trailing item without a result is not expected to have a template. For
                // example, 4 non-excluded items whose last one has no result expect 3 templates.
                // Math.Max lifts a lone empty item from 0 to 1.
                var expItems = LoadedItems.Count(i => !i.Excluded) - (hasResult ? 0 : 1);
                var expCount = Math.Max(1, expItems);
                if (count != expCount)
                {
                    var error = StringHelper.Format("Item templates count wrong: {0} (expected = {1}", count, expCount);
                    throw new InvalidOperationException(error);
                }
            }
            else
            {
                // Predefined to predefined requires the same total template count, including
                // deleted ones. The error reports, for each method, all templates and the number
                // not counted as active.
                var allCount = method.AllItemTemplates.Count;
                var allOldCount = fallBackMethod.AllItemTemplates.Count;
                if (allCount != allOldCount)
                {
                    var templateDiff = allCount - count;
                    var templateOldDiff = allOldCount - fallBackMethod.ItemTemplates.Count;
                    var error = StringHelper.Format("All item templates count changed: old = {0} ({1} deleted), new = {2} ({3} deleted)",
                        allOldCount, templateOldDiff, allCount, templateDiff);
                    throw new InvalidOperationException(error);
                }
            }

            UpdateMethod(method);
            OnPropertyChanged("Method");

            // last items always into new method
            if (wasAdhoc && Items.Count > 1)
            {
                if (!hasResult)
                {
                    DeleteItem(lastItem);
                }

                var itemIndex = 0;
                foreach (var adHocItem in Items.Where(i => !i.Excluded).Cast<IInternalWeighingItem>())
                {
                    adHocItem.SwitchToExtracted(method.ItemTemplates[itemIndex]);
                    itemIndex++;
                }

                // All excluded items share the last template that is deleted or hidden. If there
                // is none, they keep their current template.
                var lastExcludedTemplate = method.AllItemTemplates.LastOrDefault(it => it.IsDeleted || it.Status == ItemTemplateStatus.HiddenActive);
                if (lastExcludedTemplate != null)
                {
                    foreach (var excludedItem in Items.Where(i => i.Excluded).Cast<IInternalWeighingItem>())
                    {
                        excludedItem.SwitchToExtracted(lastExcludedTemplate);
                    }
                }
            }
            else
            {
                // Otherwise each item is bound to the new template with the same
                // ItemTemplateGroup. First throws if a group has no match in the new method.
                foreach (var item in Items.Cast<IInternalWeighingItem>())
                {
                    item.SwitchToExtracted(method.AllItemTemplates.Cast<IInternalWeighingItemTemplate>().First(it => it.ItemTemplateGroup == ((IInternalWeighingItemTemplate)item.ItemTemplate).ItemTemplateGroup));
                }
            }

            // The items were rebound, so the selection is recomputed from the new state.
            CurrentItem = DefaultItem;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected virtual void UpdateLoadcellEnvironment(ILoadcell loadcell, ILoadcellSettings settings)
        {
            if (!IsExecuting)
            {
                return;
            }

            Logger.Debug("UpdateLoadcellEnvironment");
            // Set the new active profile in the service so it can be retrieved from there
            var activeProfile = ActiveToleranceProfile;
            EnvironmentAwareWeighingService.CurrentToleranceProfile = activeProfile;

            if (loadcell != null)
            {
                // Set the new readability in the loadcell
                var newReadability = Readability.U;
                if (activeProfile != null)
                {
                    newReadability = activeProfile.WeighingSettings.Readability;
                }
                loadcell.Readability = newReadability;
            }

            var autoTareProvider = Method as IAutomaticZeroTareConfigurationProvider;
            if (autoTareProvider == null)
            {
                AutomaticWeighingService.DeactivateTareTrigger();
                AutomaticWeighingService.DeactivateZeroTrigger();
                return;
            }

            // In AutomaticTare mode, the decimal threshold is converted to double. The first
            // callback starts an environment-aware tare only if the loadcell reports no tare (null
            // or TareNo). The second callback clears the tare after any running environment-aware
            // weighing has been cancelled.
            if (autoTareProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.AutomaticTare)
            {
                var automaticTareThreshold = new WeightValue{ Weight = (Double)autoTareProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold.Value, Unit = autoTareProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold.Unit };
                Logger.Debug("Automatic tare trigger activated.");
                AutomaticWeighingService.ActivateTareTrigger(automaticTareThreshold,
                    () =>
                    {
                        var tare = EnvironmentAwareWeighingService.GetTare();
                        if (tare == null || tare.TareWeight == null || tare.TareWeight.Status == TareStatus.TareNo)
                        {
                            var tareProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>((progress, outcome) => HandleStartAutomaticTareOrZeroFinished(progress, outcome, "AutomaticTare"));
                            EnvironmentAwareWeighingService.StartTareEnvironmentAware(tareProgress, Devices.Loadcell.Initiator.User);
                        }
                    },
                    () => CancelEnvironmentAwareWeighingAndExecuteWeighingAction(EnvironmentAwareWeighingService.ClearTare));
            }
            else
            {
                Logger.Debug("Automatic tare trigger deactivated.");
                AutomaticWeighingService.DeactivateTareTrigger();
            }

            /* AutomaticZero is used to measure lowest values and zero them regularly. The dynamic behaviour avoids any noise emissions by mechanical 
             * vibrations (HVAC device). After LF 2.0 use this value just in loadcell.
             */
            if (!LoadcellSettings.IsLegalForTrade && autoTareProvider.AutomaticZeroTareConfiguration.AutomaticZero)
            {
                var zeroThreshold = new WeightValue { Weight = (Double)autoTareProvider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold.Value, Unit = autoTareProvider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold.Unit };
                Logger.Debug("Automatic zero trigger activated.");
                AutomaticWeighingService.ActivateZeroTrigger(zeroThreshold, () => CancelEnvironmentAwareWeighingAndExecuteWeighingAction(StartAutomaticZero));
            }
            else
            {
                Logger.Debug("Automatic zero trigger deactivated.");
                AutomaticWeighingService.DeactivateZeroTrigger();
            }
        }

        private void StartAutomaticZero()
        {
            // Completion goes to HandleStartAutomaticTareOrZeroFinished, which swallows only
            // refusals from the loadcell.
            var zeroProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>((progress, outcome) => HandleStartAutomaticTareOrZeroFinished(progress, outcome, "AutomaticZero"));
            EnvironmentAwareWeighingService.StartZeroEnvironmentAware(zeroProgress, Devices.Loadcell.Initiator.User);
        }

        /// <summary>
        /// Only the Exception outcome is handled. An OperationRefusedException is logged at debug
        /// level because the loadcell may reject an automatic request in its current state. Any
        /// other exception is thrown again from the progress callback, and all other outcomes are
        /// ignored.
        /// </summary>
        private static void HandleStartAutomaticTareOrZeroFinished(IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress, ProcessOutcome outcome, string functionName)
        {
            if (outcome == ProcessOutcome.Exception)
            {
                if (progress.Exception is OperationRefusedException)
                { // It can happen that the automatic method gets called at a time that does not allow this ... not a fatal error
                    Logger.DebugFormat("Loadcell refused start {0} request: {1}", functionName, progress.Exception.Message);
                }
                else
                {
                    throw progress.Exception;
                }
            }
        }

        /// <summary>
        /// Cancels the environment aware weighing and executes the given action
        /// as soon as the weighing has been cancelled.
        /// </summary>
        /// <param name="weighingAction">The weighing action which shall be executed after cancelling.</param>
        protected void CancelEnvironmentAwareWeighingAndExecuteWeighingAction(Action weighingAction)
        {
            weighingAction.ThrowIfNull("weighingAction");
            using (new LockScope(ServiceLock.Instance))
            {
                var newRequest = _pendingWeighingActionAfterCancel == null;
                _pendingWeighingActionAfterCancel = weighingAction;
                if (newRequest)
                {
                    EnvironmentAwareWeighingService.CancelEnvironmentAwareWeighing(HandleEnvironmentAwareWeighingCanceledAndExecuteWeighingAction);
                }
            }
        }

        /// <summary>
        /// The pending action is cleared in finally, so an action that throws still lets the next
        /// request start a fresh cancel.
        /// </summary>
        private void HandleEnvironmentAwareWeighingCanceledAndExecuteWeighingAction()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                try
                {
                    _pendingWeighingActionAfterCancel();
                }
                finally
                {
                    _pendingWeighingActionAfterCancel = null;
                }
            }
        }

        /// <summary>
        /// Sets the flag and subscribes under _suspendLock, so an event can only be handled after
        /// activation is complete.
        /// </summary>
        private void ActivateZeroActionStateChangeHandler()
        {
            lock (_suspendLock)
            {
                _zeroActionStateChangeHandlingActivated = true;
                EnvironmentAwareWeighingService.ZeroActionStateChanged += OnZeroActionStateChanged;
            }
        }

        /// <summary>
        /// Clears the flag, unsubscribes, and then resumes every outstanding suspension through the
        /// virtual hook, all under the same lock.
        /// </summary>
        private void DeactivateZeroActionStateChangeHandler()
        {
            lock (_suspendLock)
            {
                _zeroActionStateChangeHandlingActivated = false;
                EnvironmentAwareWeighingService.ZeroActionStateChanged -= OnZeroActionStateChanged;
                OnZeroActionStateChangeHandlingDeactivated();
            }
        }

        /// <summary>
        /// Resumes every zero and tare suspension that has not been resumed yet, in the order they
        /// were taken, and then empties both lists.
        /// </summary>
        protected virtual void OnZeroActionStateChangeHandlingDeactivated()
        {
            foreach (var automaticZeroSuspendId in _automaticZeroSuspendIds)
            {
                AutomaticWeighingService.ResumeAutomaticZero(automaticZeroSuspendId);
            }
            _automaticZeroSuspendIds.Clear();

            foreach (var automaticTareSuspendId in _automaticTareSuspendIds)
            {
                AutomaticWeighingService.ResumeAutomaticTare(automaticTareSuspendId);
            }
            _automaticTareSuspendIds.Clear();
        }

        /// <summary>
        /// The flag check drops events that race with deactivation. The nested lock in the overload
        /// is reentrant, because Monitor locks are.
        /// </summary>
        private void OnZeroActionStateChanged(Object sender, ZeroActionStateChangedEventArgs args)
        {
            lock (_suspendLock)
            {
                if (!_zeroActionStateChangeHandlingActivated)
                {
                    return;
                }

                OnZeroActionStateChanged(args.State);
            }
        }

        /// <summary>
        /// Requested suspends automatic zero and tare and records both ids. Succeeded resets both
        /// trigger positions before resuming, while NotExecuted only resumes. Any other state
        /// throws.
        /// </summary>
        protected virtual void OnZeroActionStateChanged(ZeroActionState zeroActionState)
        {
            lock (_suspendLock)
            {
                switch (zeroActionState)
                {
                    case ZeroActionState.Requested:
                    {
                        // Suspend the automatic zero service.
                        var zeroSuspendId = AutomaticWeighingService.SuspendAutomaticZero();
                        _automaticZeroSuspendIds.Add(zeroSuspendId);

                        // Suspend the automatic tare service.
                        var tareSuspendId = AutomaticWeighingService.SuspendAutomaticTare();
                        _automaticTareSuspendIds.Add(tareSuspendId);
                    }
                        break;
                    case ZeroActionState.Succeeded:
                    {
                        // Reset the position of the automatic zero and tare triggers.
                        AutomaticWeighingService.ResetZeroTrigger();
                        AutomaticWeighingService.ResetTareTrigger();

                        ResumeAutomaticZeroAndTare();
                    }
                        break;
                    case ZeroActionState.NotExecuted:
                    {
                        ResumeAutomaticZeroAndTare();
                    }
                        break;
                    default:
                        throw new InvalidOperationException("Unknown ZeroActionState: " + zeroActionState);
                }
            }
        }

        /// <summary>
        /// Resumes the id that TryRemoveLast hands back for each list, if there is one. A Succeeded
        /// or NotExecuted without an earlier Requested therefore resumes nothing.
        /// </summary>
        private void ResumeAutomaticZeroAndTare()
        {
            // If not yet done resume the encapsulated automatic zero.
            Guid zeroSuspendId;
            if (_automaticZeroSuspendIds.TryRemoveLast(out zeroSuspendId))
            {
                AutomaticWeighingService.ResumeAutomaticZero(zeroSuspendId);
            }

            // If not yet done resume the encapsulated automatic tare.
            Guid tareSuspendIdId;
            if (_automaticTareSuspendIds.TryRemoveLast(out tareSuspendIdId))
            {
                AutomaticWeighingService.ResumeAutomaticTare(tareSuspendIdId);
            }
        }

        /// <summary>
        /// Returns early when not executing or when there is no loadcell. If the current item is a
        /// result item with a custom unit, that unit is written into custom unit slot 1 of the
        /// task's own LoadcellSettings. The item's display unit is always pushed, but the info unit
        /// only when the method defines one.
        /// </summary>
        protected virtual void UpdateLoadcellUnits(ILoadcell loadcell, ILoadcellSettings settings)
        {
            if (!IsExecuting)
            {
                return;
            }

            Logger.Debug("UpdateLoadcellUnits");

            if (loadcell == null)
            {
                return;
            }

            if (settings != null && CurrentItem is IWeighingResultItem)
            {
                var customUnit = ((IWeighingResultItem)CurrentItem).CustomUnit;
                if (customUnit != null)
                {
                    // Update the loadcell setting to allows a measurement will be dosed.
                    LoadcellSettings.SetCustomUnit(CustomUnit.CustomUnit1, customUnit);
                }
            }

            var displayUnit = CurrentItem.DisplayUnit;
            var infoUnit = Method.InfoUnit;

            loadcell.DisplayUnit = displayUnit;

            if (infoUnit.HasValue)
            {
                loadcell.InfoUnit = infoUnit.Value;
            }
        }

        /// <summary>
        /// Reset the internal state while leaving this object unchanged.
        /// </summary>
        public void UnloadItems()
        {
            try
            {
                RemoveAllItemsFromCollection();
            }
            finally
            {
                // Dispose of all items in any case as this implicitly discards all changes made to the items.
                Interlocked.Exchange(ref _resultIdCounter, 0);
                _currentItem = null;
                ItemsLoaded = false;
            }
        }

        /// <summary>
        /// Returns the item to select. That is the previous current item when nothing was loaded,
        /// otherwise the default item for the freshly loaded list. A task without a database id
        /// simply becomes loaded with no items.
        /// </summary>
        private IWeighingItem LoadItemsIfNecessaryAndGetItemWhichShouldBeSelected(Boolean updateCurrentItem)
        {
            var selectedItemOrDefault = CurrentItem;

            if (!ItemsLoaded)
            {
                if (TaskId != null)
                {
                    // Items and results are ordered by SortOrder before they reach the loaders.
                    // Dosing-head results are passed on unordered.
                    var itemEntities = MethodDataAccessLayer.ItemEntityRepository.SelectByTaskId(TaskId).OrderBy(i => i.SortOrder);
                    var resultEntities = MethodDataAccessLayer.ResultEntityRepository.SelectByTaskId(TaskId).OrderBy(r => r.SortOrder);
                    var dosingheadResultEntities = MethodDataAccessLayer.DosingHeadResultEntityRepository.SelectByTaskId(TaskId);

                    try
                    {
                        RemoveAllItemsFromCollection();

                        // Set before loading because the loaders and DefaultItem read LoadedItems,
                        // which would otherwise start the load again. OnItemsCollectionChanged
                        // also renumbers only when this flag is true.
                        ItemsLoaded = true;
                        _listChanged = false;

                        if (Method.PredefinedItems)
                        {
                            var templateEntites = MethodDataAccessLayer.ItemTemplateEntityRepository.SelectByMethodId(Method.MethodId).OrderBy(it => it.SortOrder);
                            LoadItemsOfPredefinedMethod(itemEntities, resultEntities, dosingheadResultEntities, templateEntites);
                        }
                        else
                        {
                            LoadItemsOfAdHocMethod(itemEntities, resultEntities, dosingheadResultEntities);
                        }

                        // The current item is invalid after the new items have been loaded.
                        selectedItemOrDefault = null;
                    }
                    finally
                    {
                        // State the task has been fully loaded even in the case some exception occurred
                        ItemsLoaded = true;
                        if (updateCurrentItem)
                        {
                            selectedItemOrDefault = DefaultItem;
                            HandleUpdateOfCurrentItem(selectedItemOrDefault);
                        }

                        OnItemsCollectionChanged(false);
                    }
                }
            }

            // Also reached for tasks without a database id, which are treated as loaded and empty.
            ItemsLoaded = true;

            // When updateCurrentItem is false after a fresh load, the result is the DefaultItem
            // computed from the new list, and the caller applies it.
            return selectedItemOrDefault ?? DefaultItem;
        }

        /// <summary>
        /// For cloning methods which use an existing task (release and
        /// tare after container full) the task id must preserved.
        /// </summary>
        public virtual Boolean PreserveTaskId
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Can only be used on a task which is new AND has no items yet.
        /// Used for initial population of StandardWeighing.
        ///
        /// CAUTION: This method does not set the dosing and session indices of items but
        ///          assumes that values 0 and 1 shall be used.
        /// </summary>
        public void CreateAndAddItemFromEachTemplateAndSelectDefaultItem()
        {
            if (_items.Any())
            {
                throw new InvalidOperationException("Task already has items!");
            }

            // Note: method does not change list but returns a new one at any rate
            var items =
                Method.ItemTemplates.Select(
                    it => CreateItemFromTemplate(it)).ToList();
            AddMultipleItemsToCollection(items);

            ItemsLoaded = true;
            _listChanged = false;

            OnItemsCollectionChanged(false);
            CurrentItem = DefaultItem;
        }

        /// <summary>
        /// Creates a TaskEntity and does the basic initializing (initialize properties that
        /// are not defined in _weighingTask but the database)
        /// </summary>
        protected static TaskEntity CreateTaskEntityAndInitWithBasicValues(IWeighingMethod method, IUser user)
        {
            var taskIdCount = method.ThrowIfNull("method").TaskIdCount;
            return new TaskEntity
            {
                CreatedBy = user == null ? "Example Vendor" : user.Name,
                Status = (int) TaskStatus.New,
                TaskIdValue1 = taskIdCount > 0 && method.TaskIdMode1 == IdentifierSuffix.None ? method.TaskIdDefault1 : null,
                TaskIdValue2 = taskIdCount > 1 && method.TaskIdMode2 == IdentifierSuffix.None ? method.TaskIdDefault2 : null,
                TaskIdValue3 = taskIdCount > 2 && method.TaskIdMode3 == IdentifierSuffix.None ? method.TaskIdDefault3 : null
            };
        }

        /// <summary>
        /// The base task cannot load predefined items. Subclasses with predefined methods must
        /// override this.
        /// </summary>
        protected virtual void LoadItemsOfPredefinedMethod(IEnumerable<ItemEntity> itemsEntities, IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities, IEnumerable<ItemTemplateEntity> templateEntities)
        {
            throw new InvalidOperationException("Weighing tasks without results are never predefined");
        }

        /// <summary>
        /// Creates one item per entity, in the given order. The base class ignores result and
        /// dosing-head entities.
        /// </summary>
        protected virtual void LoadItemsOfAdHocMethod(IEnumerable<ItemEntity> itemsEntities, IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
        {
            if (itemsEntities != null)
            {
                var items = new List<IInternalWeighingItem>();
                foreach (var entity in itemsEntities)
                {
                    var item = CreateItemFromEntity(entity);
                    items.Add(item);
                }

                AddItems(items);
            }
        }

        /// <summary>
        /// Null or empty input does nothing. Otherwise the items are appended, subscribed and
        /// renumbered, and the collection is not marked changed.
        /// </summary>
        protected void AddItems(IList<IInternalWeighingItem> items)
        {
            if (items != null && items.Any())
            {
                AddMultipleItemsToCollection(items);
                OnItemsCollectionChanged(false);
            }
        }

        /// <summary>
        /// Allowed only for ad hoc methods. The new item is appended at the end, so after
        /// renumbering its SortOrder equals the old item count.
        /// </summary>
        protected IInternalWeighingItem AddNewAdHocItem()
        {
            if (Method.PredefinedItems)
            {
                throw new InvalidOperationException("Method with predefined items cannot have ad hoc items!");
            }

            // If some result item are present and the last loaded elements (which is basically the struct the last time
            // the loading completed successfully) are already used take these one as model for the new item.
            // Otherwise (last item is current or empty) some item should be around when not predefined (however for
            // static ad hoc could be discussed... but better take the last (see issue below)
            // getting into the following condition (current element take the newly added for the new item) seemed to be
            // wrong as this new added element (markes as temporary) it is the one which shall be replaced... getting
            // some situation where two temporary items came up.
            LoadItemsIfNecessary();
            // The last non-excluded item, or else the last item, or null on an empty list. The
            // base InitializeNewAdHocItem ignores it.
            var lastItem = _items.LastOrDefault(item => !item.Excluded) ?? _items.LastOrDefault();
            var newItem = CreateNewAdHocItem();
            InitializeNewAdHocItem(newItem, lastItem);

            AddSingleItemToCollection(newItem);
            // Do a proper cleanup, as this item is not constructed using Reset*() methods.
            newItem.ResetChanged();

            OnItemsCollectionChanged(false);

            // As new items are automatically created at construction of a new weighing task and all changed notifications
            // are suspended then, the changed notifications are still suspended in most cases. Additionally the active
            // weighing task view does not know when an item changed notification has to be propagated because the same item
            // can be added multiple times and strangely always with a new temporary item at the end. The view then has it
            // complete without need for any event.
            // To overcome this we delay the notification of new items when we are currently suspended to get them delivered
            // later on resume as bulked (with the item collection changed notification). When we are not suspended the new
            // item is created only after a user interaction which will generate a view refresh anyway and shall not be
            // suppressed by itself.
            NotifyItemsCollectionChangedDelayedIfSuspended();

            return newItem;
        }

        /// <summary>
        /// Defines how the newly created ad hoc item will be initialized (might
        /// be changed by derived classes). Depending on last item argument the
        /// new item will be appended on current or on the last item.
        /// </summary>
        protected virtual void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
        {
            // Create ad hoc item right at the end of currently known items
            if (null != _currentItem)
            {
                newItem.SortOrder = _currentItem.SortOrder + 1;
            }
            else
            {
                newItem.SortOrder = 0;
            }
        }

        /// <summary>
        /// Chooses the predefined or ad hoc rule according to the method. DefaultItem calls this
        /// with null.
        /// </summary>
        protected IWeighingItem GetNextSelectableItem(IWeighingItem currentItem)
        {
            IWeighingItem nextSelectableItem;

            if (Method.PredefinedItems)
            {
                nextSelectableItem = GetNextSelectablePredefinedItem(currentItem);
            }
            else
            {
                nextSelectableItem = GetNextSelectableAdhocItem(currentItem);
            }

            return nextSelectableItem;
        }

        protected virtual IWeighingItem GetNextSelectablePredefinedItem(IWeighingItem currentItem)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// With a current item, choosing the next item appends a brand-new ad hoc item and returns
        /// it. With null, it returns the last loaded item, or null on an empty list.
        /// </summary>
        protected virtual IWeighingItem GetNextSelectableAdhocItem(IWeighingItem currentItem)
        {
            var nextSelectableItem = (currentItem != null) ? AddNewAdHocItem() : LoadedItems.LastOrDefault();
            return nextSelectableItem;
        }

        /// <summary>
        /// Renumbers SortOrder as 0 to n-1 in list order. Temporary items get their change flags
        /// reset so renumbering alone does not mark them changed. The list flag can only become
        /// true here, never false.
        /// </summary>
        protected virtual void OnItemsCollectionChanged(Boolean setChanged)
        {
            if (ItemsLoaded)
            {
                var currentIndex = 0;
                foreach (var item in _items)
                {
                    var isTemporary = item.IsTemporary;
                    item.SortOrder = currentIndex++;
                    if (isTemporary)
                    {
                        item.ResetChanged();
                    }
                }
            }

            _listChanged = _listChanged ? true : setChanged;

            NotifyItemsCollectionChangedDelayedIfSuspended();
        }

        /// <summary>
        /// While notifications are suspended, only the pending flag is set, so many changes
        /// collapse into one event on resume.
        /// </summary>
        private void NotifyItemsCollectionChangedDelayedIfSuspended()
        {
            if (AreChangedNotificationsSuspended)
            {
                _isItemCollectionChangedNotificationSuspended = true;
            }
            else
            {
                NotifyItemsCollectionChanged();
            }
        }

        private void NotifyItemsCollectionChanged()
        {
            var eh = ItemsCollectionChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Base notifications go out first, then at most one pending collection event.
        /// </summary>
        protected override void NotifySuspendedNotifications(Boolean sendSignleEvent)
        {
            base.NotifySuspendedNotifications(sendSignleEvent);

            if (_isItemCollectionChangedNotificationSuspended)
            {
                _isItemCollectionChangedNotificationSuspended = false;
                NotifyItemsCollectionChanged();
            }
        }

        /// <summary>
        /// Clones the current method, unlocks the clone, makes it predefined, copies task and item
        /// data into it and its templates, and clears the clone's change flags so it starts
        /// unmodified.
        /// </summary>
        public virtual IWeighingMethod ExtractNewMethod()
        {
            var clonedMethod = (IInternalWeighingMethod)Method.Clone();
            clonedMethod.SetLocked(false);
            clonedMethod.PredefinedItems = true;

            WriteBackToMethod(clonedMethod);
            WriteBackToItemTemplates(clonedMethod);
            clonedMethod.ResetChanged();

            return clonedMethod;
        }

        /// <summary>
        /// Hook for subclasses to copy task-level values into the extracted method. The base copies
        /// nothing.
        /// </summary>
        protected virtual void WriteBackToMethod(IWeighingMethod method)
        {
            // Nothing to do in base class
        }

        /// <summary>
        /// Writes every item into a template of the target method and adjusts the hidden or deleted
        /// state of those templates. If the items were not in memory beforehand, they are unloaded
        /// again at the end.
        /// </summary>
        private void WriteBackToItemTemplates(IWeighingMethod method)
        {
            // Captured before Items is read, because reading Items loads the list.
            var wasLoaded = ItemsLoaded;
            var index = 0;
            var itemCount = Items.Count;
            foreach (var item in Items.Cast<IInternalWeighingItem>())
            {
                IInternalWeighingItemTemplate template;
                // predefined method just overwrites old templates
                if (Method.PredefinedItems || index == 0)
                {
                    // For predefined methods, and for the first ad hoc item, the target is the
                    // clone's existing template of the same group.
                    var oldItem = item;
                    template = method.AllItemTemplates.Cast<IInternalWeighingItemTemplate>().First(t => t.ItemTemplateGroup == ((IInternalWeighingItemTemplate)oldItem.ItemTemplate).ItemTemplateGroup);
                }
                // create first template from old first template
                else
                {
                    // Each further ad hoc item gets a clone of the current method's first active
                    // template, added to the target method.
                    template = Method.ItemTemplates.Cast<IInternalWeighingItemTemplate>().First().Clone(method, true);
                    method.AddItemTemplate(template);
                }

                // set values
                item.WriteBackToItemTemplate(template);

                // the last two operations must be done in this order, otherwise the new template cannot be set completely
                if (template.IsDeleted || template.Status == ItemTemplateStatus.HiddenActive)
                {
                    // The last item's hidden or deleted template is reactivated. Any earlier one
                    // is deleted from the method and marked hidden, then its deleted mark is
                    // cleared. For example, with 3 items, a hidden template at index 2 becomes
                    // Active and one at index 0 becomes hidden.
                    if (index == itemCount - 1)
                    {
                        // use the last template for unhidden
                        template.SetStatus(ItemTemplateStatus.Active);
                    }
                    else
                    {
                        method.DeleteItemTemplate(template);
                        template.SetStatus(ItemTemplateStatus.HiddenActive);
                    }
                    // restore correct behaviour when saving (and tampering) templates
                    template.MarkAsNotDeleted();
                }

                index++;
            }

            // remove template, if the last item has no result
            var lastResultItem = Items.Last() as IWeighingResultItem;
            var lastItemHasResults = lastResultItem != null && lastResultItem.HasResult;

            // For ad hoc tasks, the template made for a trailing item without a result is dropped
            // when more than one exists. For example, 3 items whose last one is empty give 3
            // templates, then 2.
            if (!Method.PredefinedItems &&
                method.ItemTemplates.Count > 1 &&
                !lastItemHasResults)
            {
                method.DeleteItemTemplate(method.ItemTemplates.Last());
            }

            if (!wasLoaded)
            {
                UnloadItems();
            }
        }

        /// <summary>
        /// Marks the task and every item deleted under AccessLock. Setting Status raises a
        /// notification, and reading Items loads the items first if needed.
        /// </summary>
        internal virtual void MarkAsDeleted()
        {
            IsDeleted = true;
            Status = TaskStatus.Deleted;
            lock (AccessLock)
            {
                foreach (var item in Items.Cast<IInternalWeighingItem>())
                {
                    // Propagate deleted state to items
                    item.MarkAsDeleted();
                }
            }
        }

        /// <summary>
        /// Everything runs in one lock transaction scope. A live task is saved before its items so
        /// that TaskId exists for their foreign key. A deleted task is saved only after its items.
        /// Complete is reached only when every save returned without an exception.
        /// </summary>
        public virtual void Save()
        {
            using (var transaction = LockTransactionScopeFactory.CreateLockTransactionScope())
            {
                // Save task metadata first
                if (!IsDeleted)
                {
                    Entity.MethodId = Method.MethodId ?? -1;
                    DatabaseObject<IInternalWeighingTask, TaskEntity>.SaveAll(new[] { this }, MethodDataAccessLayer.TaskEntityRepository);
                }

                long taskId;
                lock (AccessLock)
                {
                    // Requires a database id. A deleted task therefore has to have been saved
                    // before, or Value throws.
                    taskId = TaskId.Value;
                    SetForeignIdsOnItems(taskId);

                    // Both the live and the removed items are saved. Results of deleted items go
                    // through the subclass hook before the item rows are written.
                    var allItems = _items.Concat(_deleted);
                    var deletedItems = allItems.Where(item => item.IsDeleted);

                    SaveResultsOfItems(deletedItems);
                    DatabaseObject<IInternalWeighingItem, ItemEntity>.SaveAll(allItems, MethodDataAccessLayer.ItemEntityRepository);
                }

                if (IsDeleted)
                {
                    DatabaseObject<IInternalWeighingTask, TaskEntity>.SaveAll(new[] { this }, MethodDataAccessLayer.TaskEntityRepository);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Hook for subclasses to persist results of deleted items. The base class does nothing.
        /// </summary>
        protected virtual void SaveResultsOfItems(IEnumerable<IInternalWeighingItem> items)
        {
            // Nothing to do in base class
        }

        /// <summary>
        /// Atomic, so concurrent result creation never gets the same id. The returned value is the
        /// one after incrementing.
        /// </summary>
        public int IncrementResultIdCounter()
        {
            return Interlocked.Increment(ref _resultIdCounter);
        }

        /// <summary>
        /// Returns null for ids beyond the count and the stored value in other modes. In Timestamp
        /// mode the default acts as a prefix cut to 31 minus the timestamp length. For example, a
        /// 40-character prefix with a 19-character timestamp keeps 12 characters, plus a space and
        /// the timestamp. An empty prefix yields the timestamp alone.
        /// </summary>
        protected virtual String BuildTaskId(Int32 id, Int32 count, IdentifierSuffix suffixMode, String prefix, String value)
        {
            if (id > count)
            {
                return null;
            }
            if (suffixMode == IdentifierSuffix.Timestamp)
            {
                var timestamp = CreatedAt.ToDateTimeString();
                if (!String.IsNullOrEmpty(prefix))
                {
                    return prefix.Substring(0, Math.Min(31 - timestamp.Length, prefix.Length)) + " " + timestamp;
                }
                return timestamp;
            }

            return value;
        }

        /// <summary>
        /// Same rules as the other overload, but with the timestamp formatted using the given date
        /// format.
        /// </summary>
        protected virtual String BuildTaskId(Int32 id, Int32 count, IdentifierSuffix suffixMode, String prefix, String value, String dateFormat)
        {
            if (id > count)
            {
                return null;
            }
            if (suffixMode == IdentifierSuffix.Timestamp)
            {
                var timestamp = CreatedAt.ToDateTimeString(dateFormat);
                if (!String.IsNullOrEmpty(prefix))
                {
                    return prefix.Substring(0, Math.Min(31 - timestamp.Length, prefix.Length)) + " " + timestamp;
                }
                return timestamp;
            }

            return value;
        }

        /// <summary>
        /// Inactive ids and Timestamp ids accept only null or empty values. Every other value is
        /// checked by ValidationHelper, and any non-empty error message becomes an
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected virtual void ValidateTaskIdValue(Int32 id, Int32 count, IdentifierSuffix suffixMode, String value)
        {
            // check if the correct taskId is updated
            if (id > count)
            {
                if (!String.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Value of inactive id cannot be set!");
                }
            }
            else if (suffixMode == IdentifierSuffix.Timestamp)
            {
                if (!String.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Automatic id cannot be manually changed!");
                }
            }
            else
            {
                var errorMessage = ValidationHelper.ValidateIdentifierValue(value);
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }
            }
        }

        /// <summary>
        /// Checks count, names, modes and defaults in that order. Later steps can overwrite what
        /// earlier ones set, for example a name change and a mode change on the same id both
        /// reassign it. Pretare is reapplied only when both methods have a zero/tare configuration
        /// and the pretare weight differs.
        /// </summary>
        protected virtual void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            if (oldMethod.TaskIdCount != newMethod.TaskIdCount)
            {
                ApplyTaskIdCountChange();
            }
            if (oldMethod.TaskIdName1 != newMethod.TaskIdName1)
            {
                ApplyTaskIdNameChange(1, newMethod.TaskIdMode1);
            }
            if (oldMethod.TaskIdName2 != newMethod.TaskIdName2)
            {
                ApplyTaskIdNameChange(2, newMethod.TaskIdMode2);
            }
            if (oldMethod.TaskIdName3 != newMethod.TaskIdName3)
            {
                ApplyTaskIdNameChange(3, newMethod.TaskIdMode3);
            }
            if (oldMethod.TaskIdMode1 != newMethod.TaskIdMode1)
            {
                ApplyTaskIdModeChange(1, newMethod.TaskIdMode1);
            }
            if (oldMethod.TaskIdMode2 != newMethod.TaskIdMode2)
            {
                ApplyTaskIdModeChange(2, newMethod.TaskIdMode2);
            }
            if (oldMethod.TaskIdMode3 != newMethod.TaskIdMode3)
            {
                ApplyTaskIdModeChange(3, newMethod.TaskIdMode3);
            }
            if (oldMethod.TaskIdDefault1 != newMethod.TaskIdDefault1)
            {
                ApplyTaskIdDefaultChange(1, newMethod.TaskIdMode1);
            }
            if (oldMethod.TaskIdDefault2 != newMethod.TaskIdDefault2)
            {
                ApplyTaskIdDefaultChange(2, newMethod.TaskIdMode2);
            }
            if (oldMethod.TaskIdDefault3 != newMethod.TaskIdDefault3)
            {
                ApplyTaskIdDefaultChange(3, newMethod.TaskIdMode3);
            }

            var oldAutoTareProvider = oldMethod as IAutomaticZeroTareConfigurationProvider;
            var newAutoTareProvider = newMethod as IAutomaticZeroTareConfigurationProvider;
            if (oldAutoTareProvider != null && newAutoTareProvider != null &&
                oldAutoTareProvider.AutomaticZeroTareConfiguration.PreTareWeight != newAutoTareProvider.AutomaticZeroTareConfiguration.PreTareWeight)
            {
                UpdatePretareSettings();
            }
        }

        /// <summary>
        /// For ad hoc methods, every item, deleted ones included, moves to the first active
        /// template. For predefined methods, items are matched by template group, newly added
        /// groups get new items, and the list is re-sorted.
        /// </summary>
        protected virtual void ApplyItemTemplateChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            if (!newMethod.PredefinedItems)
            {
                foreach (var item in AllItems)
                {
                    item.SwitchToVersion(newMethod.ItemTemplates.First());
                }
            }
            else
            {
                // handle existing items
                foreach (var item in AllItems)
                {
                    var wasDeleted = item.IsDeleted;
                    var oldIt = (IInternalWeighingItemTemplate)item.ItemTemplate;
                    var newIt = newMethod.AllItemTemplates.
                        Cast<IInternalWeighingItemTemplate>().
                        First(it => it.ItemTemplateGroup == oldIt.ItemTemplateGroup);

                    item.SwitchToVersion(newIt);
                    // An item that became deleted through the switch is moved to the removed list.
                    // DeleteItem ignores items that are already there.
                    if (item.IsDeleted && !wasDeleted)
                    {
                        DeleteItem(item);
                    }
                }

                // handle new templates
                var newTemplates = newMethod.AllItemTemplates.
                    Cast<IInternalWeighingItemTemplate>().
                    Where(it => oldMethod.AllItemTemplates.
                        Cast<IInternalWeighingItemTemplate>().
                        All(it2 => it2.ItemTemplateGroup != it.ItemTemplateGroup));

                var newItems = newTemplates.Select(it => CreateItemFromTemplate(it)).ToList();
                AddItems(newItems);
                // AddItems has already numbered the items in their pre-sort order. The call after
                // sorting renumbers them and marks the list changed.
                _items.Sort(ItemTemplateComparer);
                OnItemsCollectionChanged(true);

                var cIn = CurrentItem as IInternalWeighingItem;
                // If the current item was deleted during the switch, the default item takes its
                // place.
                if (!_items.Contains(cIn))
                {
                    CurrentItem = DefaultItem;
                }
            }
        }

        /// <summary>
        /// Visible templates sort before hidden or deleted ones, because false sorts before true.
        /// Within each group, template SortOrder decides. For example, visible templates at 3 and 1
        /// and a hidden one at 0 give the order 1, 3, 0.
        /// </summary>
        private static Int32 ItemTemplateComparer(IWeighingItem i1, IWeighingItem i2)
        {
            var i1Hidden = i1.ItemTemplate.IsDeleted || i1.ItemTemplate.Status == ItemTemplateStatus.HiddenActive;
            var i2Hidden = i2.ItemTemplate.IsDeleted || i2.ItemTemplate.Status == ItemTemplateStatus.HiddenActive;
            return i1Hidden == i2Hidden ?
                       ((IInternalWeighingItemTemplate)i1.ItemTemplate).SortOrder.CompareTo(((IInternalWeighingItemTemplate)i2.ItemTemplate).SortOrder) :
                       i1Hidden.CompareTo(i2Hidden);
        }

        /// <summary>
        /// Clears stored values beyond the new count and fills in defaults for active ids that are
        /// empty. Counts outside 0 to 3 change nothing.
        /// </summary>
        protected virtual void ApplyTaskIdCountChange()
        {
            var method = Method;
            switch (method.TaskIdCount)
            {
                case 0:
                    Entity.TaskIdValue1 = null;
                    Entity.TaskIdValue2 = null;
                    Entity.TaskIdValue3 = null;
                    break;
                case 1:
                    CheckDefaultValue(1, method.TaskIdMode1);
                    Entity.TaskIdValue2 = null;
                    Entity.TaskIdValue3 = null;
                    break;
                case 2:
                    CheckDefaultValue(1, method.TaskIdMode1);
                    CheckDefaultValue(2, method.TaskIdMode2);
                    Entity.TaskIdValue3 = null;
                    break;
                case 3:
                    CheckDefaultValue(1, method.TaskIdMode1);
                    CheckDefaultValue(2, method.TaskIdMode2);
                    CheckDefaultValue(3, method.TaskIdMode3);
                    break;
            }
        }

        /// <summary>
        /// Fills in the default only when the id is active, not a timestamp and currently null. An
        /// existing user value is kept.
        /// </summary>
        protected virtual void CheckDefaultValue(Int32 id, IdentifierSuffix mode)
        {
            var method = Method;
            var isTimestamp = mode == IdentifierSuffix.Timestamp;
            var isInsideCount = method.TaskIdCount >= id;
            if (!isTimestamp && isInsideCount)
            {
                // use the default value only if the id shouldn't include a timestamp and the count is greater than the id
                switch (id)
                {
                    case 1:
                        TaskIdValue1 = TaskIdValue1 ?? method.TaskIdDefault1;
                        break;
                    case 2:
                        TaskIdValue2 = TaskIdValue2 ?? method.TaskIdDefault2;
                        break;
                    case 3:
                        TaskIdValue3 = TaskIdValue3 ?? method.TaskIdDefault3;
                        break;
                }
            }
        }

        /// <summary>
        /// A renamed id is reset to the method's default, and any value entered earlier is
        /// discarded.
        /// </summary>
        protected virtual void ApplyTaskIdNameChange(Int32 id, IdentifierSuffix mode)
        {
            var method = Method;
            var isTimestamp = mode == IdentifierSuffix.Timestamp;
            var isInsideCount = method.TaskIdCount >= id;
            if (!isTimestamp && isInsideCount)
            {
                switch (id)
                {
                    case 1:
                        TaskIdValue1 = method.TaskIdDefault1;
                        break;
                    case 2:
                        TaskIdValue2 = method.TaskIdDefault2;
                        break;
                    case 3:
                        TaskIdValue3 = method.TaskIdDefault3;
                        break;
                }
            }
        }

        /// <summary>
        /// Timestamp mode clears the stored value. Otherwise an active id gets the default and an
        /// inactive one keeps its value.
        /// </summary>
        protected virtual void ApplyTaskIdModeChange(Int32 id, IdentifierSuffix mode)
        {
            var method = Method;
            var isTimestamp = mode == IdentifierSuffix.Timestamp;
            var isInsideCount = method.TaskIdCount >= id;
            switch (id)
            {
                case 1:
                    TaskIdValue1 = isTimestamp ? null : isInsideCount ? method.TaskIdDefault1 : TaskIdValue1;
                    break;
                case 2:
                    TaskIdValue2 = isTimestamp ? null : isInsideCount ? method.TaskIdDefault2 : TaskIdValue2;
                    break;
                case 3:
                    TaskIdValue3 = isTimestamp ? null : isInsideCount ? method.TaskIdDefault3 : TaskIdValue3;
                    break;
            }
        }

        /// <summary>
        /// Only a notification is needed. In Timestamp mode the default is the prefix of the built
        /// id, so the displayed value changes while nothing stored does.
        /// </summary>
        protected virtual void ApplyTaskIdDefaultChange(Int32 id, IdentifierSuffix mode)
        {
            if (Method.TaskIdCount >= id && mode != IdentifierSuffix.None)
            {
                OnPropertyChanged("TaskIdValue" + id, false);
            }
        }

        /// <summary>
        /// Covers removed items as well, so deleted rows are written with the right task id.
        /// </summary>
        protected void SetForeignIdsOnItems(Int64 taskId)
        {
            foreach (var item in AllItems)
            {
                item.SetTaskId(taskId);
            }
        }

        /// <summary>
        /// Finished, canceled and deleted tasks drop their items after the commit.
        /// </summary>
        public override void Commit()
        {
            // commit changes
            base.Commit();

            if (IsDeleted || Status == TaskStatus.Complete || Status == TaskStatus.Canceled)
            {
                // doing this because method
                // - unlocks itself
                // - is not needed later because task is removed from workspace
                UnloadItems();
            }
        }

        /// <summary>
        /// The removed items are copied and the list emptied before disposing them, so each is
        /// disposed once even if disposal touches the task.
        /// </summary>
        public override void ResetChanged()
        {
            base.ResetChanged();

            // Make sure to dispose of the deleted items on the list
            var items = _deleted.ToList();
            _deleted.Clear();
            foreach (var item in items)
            {
                item.Dispose();
            }

            _listChanged = false;
        }

        /// <summary>
        /// New tasks are rebuilt from the method's templates. Saved tasks are reloaded from the
        /// database.
        /// </summary>
        protected internal override void Reset()
        {
            // Reset the internal state of this weighing task.
            if (IsNew)
            {
                ResetFromMethod();
                return;
            }

            ResetFromDatabase();
        }

        /// <summary>
        /// Everything is done with notifications suspended. UpdateExecutionState runs again so the
        /// loadcell matches the new current item. The empty property name at the end tells
        /// listeners that every property may have changed.
        /// </summary>
        private void ResetFromMethod()
        {
            SuspendChangedNotifications();

            try
            {
                UnloadItems();
                CreateAndAddItemFromEachTemplateAndSelectDefaultItem();
                UpdateExecutionState();
            }
            finally
            {
                // all properties may have been changed, raise notification for object
                ResumeChangedNotificationsBulked();
            }
            OnPropertyChanged(string.Empty, false);
        }

        /// <summary>
        /// Items are reloaded while notifications are suspended. The task entity is then read again
        /// by id and handed to the base Reset.
        /// </summary>
        private void ResetFromDatabase()
        {
            SuspendChangedNotifications();

            try
            {
                UnloadItems();

                // Load the new items before the task isn't resetted, so that the notification can be sent when all
                // data is available.
                LoadItemsIfNecessaryAndGetItemWhichShouldBeSelected(true);
            }
            finally
            {
                // all properties may have been changed, raise notification for object
                ResumeChangedNotificationsBulked();
            }

            var taskEntity = MethodDataAccessLayer.TaskEntityRepository.SelectByEntityId(TaskId).FirstOrDefault();
            Reset(taskEntity);
        }

        /// <summary>
        /// The leveling subscription is always removed first, so repeated calls never add it twice.
        /// When executing, it activates the zero handler, the environment, the current item and the
        /// pretare. Otherwise it drops any pending pretare retry and resumes suspended automatic
        /// services. IsMeasuringAllowed is recomputed in both cases.
        /// </summary>
        protected virtual void UpdateExecutionState()
        {
            LevelingMonitor.PropertyChanged -= OnLevelingMonitorPropertyChanged;

            // Do not serve the loadcell or the gui!
            // If PRIRONOR method does nothing to manipulate environment
            // then do likewise in this case.
            if (IsExecuting)
            {
                ActivateZeroActionStateChangeHandler();

                // Reactivate the automatic environment management.
                UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);

                // Update the current item ... is important if items are loaded after an environment change
                var currentItemToSelect = LoadItemsIfNecessaryAndGetItemWhichShouldBeSelected(false);
                // Goes through HandleUpdateOfCurrentItem, which raises CurrentItem and pushes the
                // item's units to the loadcell.
                HandleUpdateOfCurrentItem(currentItemToSelect);

                UpdatePretareSettings();
                LevelingMonitor.PropertyChanged += OnLevelingMonitorPropertyChanged;
            }
            else
            {
                Loadcell.StateChanged -= OnLoadcellStateChanged;

                DeactivateZeroActionStateChangeHandler();
            }

            UpdateIsMeasuringAllowed();
        }

        /// <summary>
        /// False whenever the task is not executing. Otherwise the leveling monitor must allow
        /// results, and the last user adjustment must be absent, have no limits, have passed, or be
        /// non-blocking. For example, a failed adjustment with BlockOnError set gives false, and
        /// the same failure without it gives true.
        /// </summary>
        protected virtual void UpdateIsMeasuringAllowed()
        {
            if (!IsExecuting)
            {
                IsMeasuringAllowed = false;
                return;
            }

            var levelingMonitorResultCreationAllowed = LevelingMonitor.ResultCreationAllowed;
            var latestUserAdjustmentResultData = AdjustmentService.LatestNotCanceledUserAdjustmentResultData;
            var adjustmentResultCreationAllowed = latestUserAdjustmentResultData == null ||
                                               latestUserAdjustmentResultData.Result == AdjustmentOutcome.NoLimitationsDefined ||
                                               latestUserAdjustmentResultData.Result == AdjustmentOutcome.Passed ||
                                               !AdjustmentService.AdjustmentConfiguration.BlockOnError;

            IsMeasuringAllowed = levelingMonitorResultCreationAllowed &&
                                 adjustmentResultCreationAllowed;
        }

        /// <summary>
        /// Does not check membership, which the CurrentItem setter already did. The notification
        /// does not mark the task changed.
        /// </summary>
        protected virtual void HandleUpdateOfCurrentItem(IWeighingItem newCurrentItem)
        {
            _currentItem = (IInternalWeighingItem)newCurrentItem;
            OnPropertyChanged("CurrentItem", false);

            UpdateLoadcellUnits(Loadcell, LoadcellSettings);
        }

        /// <summary>
        /// Null throws, and items not in the live list are ignored. The item is marked deleted and
        /// kept in the removed list until Save and ResetChanged, and the list counts as changed.
        /// </summary>
        protected virtual void DeleteItem(IInternalWeighingItem item)
        {
            lock (AccessLock)
            {
                if (_items.Contains(item.ThrowIfNull("item")))
                {
                    item.MarkAsDeleted();
                    _deleted.Add(item);

                    RemoveSingleItemFromCollection(item);
                    OnItemsCollectionChanged(true);
                }
            }
        }

        /// <summary>
        /// Applies the current pretare settings (if any) on the loadcell.
        /// </summary>
        public void ApplyPretare()
        {
            var method = Method as IAutomaticZeroTareConfigurationProvider;
            if (method == null)
            {
                throw new InvalidOperationException("No pretare configuration is provided");
            }

            var tareMode = method.AutomaticZeroTareConfiguration.TareMode;

            if (tareMode != TareMode.PreTare)
            {
                throw new InvalidOperationException("Current tare mode is " + tareMode);
            }

            UpdatePretareSettings();
        }

        /// <summary>
        /// Outside the Weighing state, the work waits for the next loadcell state change. In the
        /// Weighing state, PreTare sets the configured weight as tare, and any other mode clears
        /// the tare only if the loadcell reports TareDone.
        /// </summary>
        private void UpdatePretareSettings()
        {
            // The pretare can only be applied when the loadcell is in Weighing. Otherwise
            // a single state-change subscription retries later: removing before adding prevents a
            // second one.
            if (_loadcell.OperatingState != OperatingState.Weighing)
            {
                _loadcell.StateChanged -= OnLoadcellStateChanged;
                _loadcell.StateChanged += OnLoadcellStateChanged;
                return;
            }

            var method = Method as IAutomaticZeroTareConfigurationProvider;
            // If pretare should be used, apply the defined pretare.
            if (method != null && method.AutomaticZeroTareConfiguration.TareMode == TareMode.PreTare)
            {
                var tare = new WeightValue {Weight = (Double)method.AutomaticZeroTareConfiguration.PreTareWeight.Value, Unit = method.AutomaticZeroTareConfiguration.PreTareWeight.Unit};
                _loadcell.SetTare(tare);
            }
            // Otherwise ensure to clear the pretare (if any) from the loadcell.
            else if (IsPretareSetOnLoadcell())
            {
                _loadcell.ClearTare();
            }
        }

        /// <summary>
        /// A one-shot handler: it unsubscribes itself before retrying, and the retry subscribes
        /// again if the loadcell is still not weighing.
        /// </summary>
        private void OnLoadcellStateChanged(Object sender, StateChangedEventArgs stateChangedEventArgs)
        {
            _loadcell.StateChanged -= OnLoadcellStateChanged;
            UpdatePretareSettings();
        }

        /// <summary>
        /// A refusal from the loadcell counts as no pretare. It is logged and reported to the
        /// reset-failed handler, or kept pending when none is set.
        /// </summary>
        private Boolean IsPretareSetOnLoadcell()
        {
            var result = false;
            try
            {
                var tare = _loadcell.GetTare();
                if (tare != null && tare.TareWeight != null)
                {
                    result = tare.TareWeight.Status == TareStatus.TareDone;
                }
            }
            catch (OperationRefusedException ex)
            {
                Logger.Error("Pretare could not be reset because loadcell was not ready.", ex);
                CallPretareResetFailedHandler();
            }
            return result;
        }

        /// <summary>
        /// Replaces any earlier handler and, if a failure is pending, calls the new handler once
        /// right away.
        /// </summary>
        public void SetPretareResetFailedHandler(Action handler)
        {
            _pretareResetFailedHandler = handler;

            if (_pretareResetFailedNotificationPending)
            {
                _pretareResetFailedNotificationPending = false;
                _pretareResetFailedHandler();
            }
        }

        private void CallPretareResetFailedHandler()
        {
            if (_pretareResetFailedHandler != null)
            {
                _pretareResetFailedHandler();
            }
            else
            {
                _pretareResetFailedNotificationPending = true;
            }
        }

        /// <summary>
        /// Moves the profile subscription and makes the weighing settings subscription follow the
        /// profile's settings. A null profile drops both.
        /// </summary>
        protected IToleranceProfile ActiveToleranceProfile
        {
            get
            {
                return _activeToleranceProfile;
            }

            set
            {
                if (_activeToleranceProfile == value)
                {
                    return;
                }

                if (_activeToleranceProfile != null)
                {
                    _activeToleranceProfile.PropertyChanged -= ProfilePropertyChanged;
                }

                _activeToleranceProfile = value;

                if (_activeToleranceProfile != null)
                {
                    _activeToleranceProfile.PropertyChanged += ProfilePropertyChanged;
                    WeighingSettings = _activeToleranceProfile.WeighingSettings;
                }
                else
                {
                    WeighingSettings = null;
                }
            }
        }

        /// <summary>
        /// Write-only. It moves the PropertyChanged subscription from the old settings to the new
        /// ones.
        /// </summary>
        private IWeighingSettings WeighingSettings
        {
            set
            {
                if (_weighingSettings == value)
                {
                    return;
                }

                if (_weighingSettings != null)
                {
                    _weighingSettings.PropertyChanged -= WeighingSettingsPropertyChanged;
                }

                _weighingSettings = value;

                if (_weighingSettings != null)
                {
                    _weighingSettings.PropertyChanged += WeighingSettingsPropertyChanged;
                }
            }
        }

        /// <summary>
        /// An empty property name means everything changed, which refreshes settings, environment
        /// and units. TareWeight and SmallestNetWeight properties, matched by case-insensitive
        /// prefix, refresh the environment only. The handler reads the current profile, not the
        /// sender.
        /// </summary>
        private void ProfilePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "WeighingSettings")
            {
                WeighingSettings = _activeToleranceProfile.WeighingSettings;
            }

            if (string.IsNullOrEmpty(e.PropertyName) ||
                e.PropertyName == "WeighingSettings" ||
                e.PropertyName.StartsWith("TareWeight", StringComparison.OrdinalIgnoreCase) ||
                e.PropertyName.StartsWith("SmallestNetWeight", StringComparison.OrdinalIgnoreCase))
            {
                UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);
            }

            if (string.IsNullOrEmpty(e.PropertyName))
            {
                UpdateLoadcellUnits(Loadcell, LoadcellSettings);
            }
        }

        /// <summary>
        /// Only these settings affect the loadcell environment. An empty name is treated as all of
        /// them.
        /// </summary>
        private void WeighingSettingsPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) ||
                e.PropertyName == "EnvironmentMode" ||
                e.PropertyName == "WeighingMode" ||
                e.PropertyName == "ValueReleaseMode" ||
                e.PropertyName == "Readability" ||
                e.PropertyName == "AutomaticZeroDriftCompensation")
            {
                UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);
            }
        }

        /// <summary>
        /// Creates an unsaved item for AddNewAdHocItem.
        /// </summary>
        protected abstract IInternalWeighingItem CreateNewAdHocItem();

        /// <summary>
        /// Builds an item from a stored row during the ad hoc load.
        /// </summary>
        protected abstract IInternalWeighingItem CreateItemFromEntity(ItemEntity entity);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "template")]
        protected abstract IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template);

        /// <summary>
        /// Used by UpdateMethod to find the profile that drives readability and automatic weighing.
        /// </summary>
        protected abstract IToleranceProfile GetActiveToleranceProfile();

        #region Handled Item Collection

        #region Item collection maintenance

        /// <summary>
        /// These helpers keep the PropertyChanged subscription tied to list membership.
        /// </summary>
        private void AddSingleItemToCollection(IInternalWeighingItem item)
        {
            _items.Add(item);
            RegisterItemNotifications(item);
        }

        private void AddMultipleItemsToCollection(IList<IInternalWeighingItem> items)
        {
            _items.AddRange(items);
            foreach (var item in items)
            {
                RegisterItemNotifications(item);
            }
        }

        private void RemoveSingleItemFromCollection(IInternalWeighingItem item)
        {
            _items.Remove(item);
            UnregisterItemNotifications(item);
        }

        private void RemoveAllItemsFromCollection()
        {
            //We cannot clear because we need to remove the event delegates
            var itemsToRemove = _items.ToList();
            _items.Clear();
            foreach (var item in itemsToRemove)
            {
                UnregisterItemNotifications(item);
                item.Dispose();
            }
        }

        #endregion

        #region Item-handling

        protected virtual void RegisterItemNotifications(IInternalWeighingItem item)
        {
            item.PropertyChanged += HandleItemPropertyChanged;
        }

        protected virtual void UnregisterItemNotifications(IInternalWeighingItem item)
        {
            item.PropertyChanged -= HandleItemPropertyChanged;
        }

        /// <summary>
        /// The task reacts first, then forwards the event with the item as sender to
        /// PropertyOfItemChanged.
        /// </summary>
        private void HandleItemPropertyChanged(Object sender, PropertyChangedEventArgs eventArgs)
        {
            ApplyItemChanges((IWeighingItem)sender, eventArgs.PropertyName);
            PropertyOfItemChanged.Raise(sender, eventArgs);
        }

        /// <summary>
        /// A display unit change on any item refreshes the loadcell, which always uses the current
        /// item's unit.
        /// </summary>
        protected virtual void ApplyItemChanges(IWeighingItem weighingItem, String propertyName)
        {
            switch (propertyName)
            {
                case "DisplayUnit":
                    UpdateLoadcellUnits(Loadcell, LoadcellSettings);
                    break;
            }
        }

        #endregion // Item-handling

        #endregion

        #region DatabaseObject<IWeighingTask, TaskEntity> implementation

        /// <summary>
        /// Audit trail is off for this base task.
        /// </summary>
        public override Boolean IsAuditTrailEnabled
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Display unit management implementation

        /// <summary>
        /// True only when every non-deleted, non-excluded item accepts the units. Once one item
        /// refuses, the &amp;&amp; stops further item calls. No eligible items gives true.
        /// </summary>
        public virtual Boolean ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var units = activeUnits.ThrowIfNull("activeUnits").ToArray();
            return AllItems.Where(item => !item.IsDeleted && !item.Excluded).Aggregate(true, (current, item) => current && item.ValidateActiveUnits(units));
        }

        /// <summary>
        /// Built once from the method and cached as an array until UpdateAvailableDisplayUnits
        /// replaces it.
        /// </summary>
        public IEnumerable<WeightUnit> AvailableDisplayUnits
        {
            get
            {
                return _availableDisplayUnits ?? (_availableDisplayUnits = BuildAvailableDisplayUnits(Method).ToArray());
            }
        }

        /// <summary>
        /// The new array is never the cached reference, so the decision rests on SequenceEqual,
        /// which is order-sensitive: {g, mg} against {mg, g} counts as a change and raises the
        /// notification.
        /// </summary>
        protected void UpdateAvailableDisplayUnits()
        {
            var currentUnits = BuildAvailableDisplayUnits(Method).ToArray();
            if (_availableDisplayUnits == null || (_availableDisplayUnits != currentUnits && !_availableDisplayUnits.SequenceEqual(currentUnits)))
            {
                _availableDisplayUnits = currentUnits;

                OnPropertyChanged("AvailableDisplayUnits", false);
            }
        }

        /// <summary>
        /// The base returns the method's own units. Subclasses may narrow them.
        /// </summary>
        protected virtual IEnumerable<WeightUnit> BuildAvailableDisplayUnits(IWeighingMethod method)
        {
            return method.AvailableDisplayUnits;
        }

        protected virtual IEnumerable<WeightUnit> BuildAvailableTargetUnits(IWeighingMethod method)
        {
            return method.AvailableDisplayUnits;
        }

        /// <summary>
        /// Computes the units for any method without touching the cache.
        /// </summary>
        public IEnumerable<WeightUnit> GetAvailableDisplayUnitsForMethod(IWeighingMethod method)
        {
            return BuildAvailableDisplayUnits(method).ToArray();
        }

        public IEnumerable<WeightUnit> GetAvailableTargetUnitsForMethod(IWeighingMethod method)
        {
            return BuildAvailableTargetUnits(method).ToArray();
        }

        /// <summary>
        /// Removed items are updated too, so they save with a valid unit.
        /// </summary>
        protected virtual void ApplyDisplayUnitChanges(IList<WeightUnit> availableDisplayUnits)
        {
            foreach (var item in AllItems)
            {
                item.ApplyDisplayUnitChanges(availableDisplayUnits);
            }
        }

        #endregion

        /// <summary>
        /// After disposal no property notifications are raised at all.
        /// </summary>
        protected override void OnPropertyChanged(String propertyName, Boolean setChanged)
        {
            if (_disposed)
            {
                return;
            }

            base.OnPropertyChanged(propertyName, setChanged);
        }

        /// <summary>
        /// Reacts to ResultCreationAllowed or to a change of all properties, and recomputes under
        /// ServiceLock.
        /// </summary>
        private void OnLevelingMonitorPropertyChanged(System.Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ResultCreationAllowed" || string.IsNullOrEmpty(e.PropertyName))
            {
                using (new LockScope(ServiceLock.Instance)) // Lock while updating to ensure visibility of the latest adjustment result
                {
                    UpdateIsMeasuringAllowed();
                }
            }
        }

        #region IDisposable implementation

        public Boolean IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. The disposed flag is set first so teardown raises no notifications.
        /// IsExecuting false runs UpdateExecutionState, which still needs LevelingMonitor and
        /// Loadcell, so those are cleared only afterwards. Nulling Method, profile and settings
        /// removes their subscriptions.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                if (_loadcell != null)
                {
                    _loadcell.StateChanged -= OnLoadcellStateChanged;
                }

                IsExecuting = false;

                UnloadItems();

                Method = null;
                ActiveToleranceProfile = null;
                WeighingSettings = null;

                AdjustmentService = null;
                LevelingMonitor = null;
            }
        }

        #endregion // IDisposable implementation

        #region Info mode

        /// <summary>
        /// A new default provider on each read.
        /// </summary>
        public virtual IInfoValueProvider GetInfoValueProvider
        {
            get
            {
                return new DefaultInfoValueProvider();
            }
        }

        /// <summary>
        /// False once Method is null, as after disposal. Otherwise true only when the method
        /// defines an info unit.
        /// </summary>
        public virtual Boolean IsInfoValueEnabled
        {
            get
            {
                if (Method == null)
                {
                    return false;
                }
                return Method.InfoUnit != null;
            }
        }

        #endregion //Info mode

        #region Task identification

        /// <summary>
        /// Set once in the constructor. It is separate from TaskId, which exists only after saving.
        /// </summary>
        public Guid TaskHandle { get; private set; }

        #endregion

        /// <summary>
        /// Hook for subclasses. The base class does nothing here.
        /// </summary>
        public virtual void FinalizeTask()
        {
            // Nothing to do in base class
        }
    }
}
