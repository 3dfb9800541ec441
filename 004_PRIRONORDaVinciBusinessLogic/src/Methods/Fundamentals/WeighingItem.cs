using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Base class for weighing order items. Those items can be either a <see cref="WeighingMaterial"/> or a <see cref="WeighingScale"/>
    /// </summary>
    internal abstract partial class WeighingItem : DatabaseObject<IInternalWeighingItem, ItemEntity>, IInternalWeighingItem, INotifyPropertyChanged
    {
        private readonly IWeighingMethodService _weighingMethodService;
        
        /// <summary>
        /// The <see cref="IWeighingTask"/> this item belongs to.
        /// </summary>
        private IWeighingTask _task;
        /// <summary>
        /// The <see cref="IWeighingItemTemplate"/> this item originates from.
        /// </summary>
        private IWeighingItemTemplate _itemTemplate;


        protected WeighingItem(ItemEntity entity, IWeighingTask task, IWeighingItemTemplate template, IWeighingMethodService weighingMethodService) : base(entity)
        {
            _task = task.ThrowIfNull("task");
            // A task that has no id yet is stored as -1 until SetTaskId writes the real id.
            entity.TaskId = task.TaskId ?? -1;
            ItemTemplate = template.ThrowIfNull("template");

            // This handler is detached only when Task is replaced or the item is disposed. Until
            // then the task keeps a reference to this item.
            _task.PropertyChanged += TaskPropertyChanged;
            _weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
        }

        public override bool IsNew => Entity.IsNew;

        public void MarkAsDeleted()
        {
            IsDeleted = true;
        }

        /// <inheritdoc />
        public long? ItemId
        {
            get { return Entity.EntityId; }
        }

        /// <inheritdoc />
        public long TaskId
        {
            get { return Entity.TaskId; }
        }

        /// <inheritdoc />
        public void SetTaskId(long taskId)
        {
            Entity.TaskId = taskId;
        }

        /// <inheritdoc />
        public long ItemTemplateId
        {
            get { return Entity.ItemTemplateId; }
        }

        /// <inheritdoc />
        public virtual IWeighingTask Task
        {
            get
            {
                return _task;
            }

            protected set
            {
                if (_task != null)
                    _task.PropertyChanged -= TaskPropertyChanged;
                // Only a WeighingTask or null can be assigned; any other IWeighingTask
                // implementation fails the cast.
                _task = (WeighingTask)value;

                if (_task != null)
                    _task.PropertyChanged += TaskPropertyChanged;
            }
        }

        /// <inheritdoc />
        public IWeighingItemTemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }

            internal set
            {
                // Assigning the same instance again leaves the stored template id untouched.
                if (ReferenceEquals(_itemTemplate, value))
                    return;

                _itemTemplate = value;
                if (_itemTemplate == null)
                {
                    // Clearing the template, as ReleaseResources does, stores -1 as its id.
                    Entity.ItemTemplateId = -1;
                    return;
                }

                Entity.ItemTemplateId = _itemTemplate.ItemTemplateId ?? -1;
            }
        }

        /// <inheritdoc />
        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                if (Entity.SortOrder != value)
                {
                    Entity.SortOrder = value;
                }
            }
        }

        /// <inheritdoc />
        public DateTime CreatedAt
        {
            // The stored time is converted with ToLocalTime, which treats an unspecified Kind as
            // UTC.
            get { return Entity.CreatedAt.ToLocalTime(); }
        }

        /// <inheritdoc />
        public virtual bool Excluded
        {
            get { return Entity.Excluded; }
            set
            {
                var oldValue = Excluded;
                if (oldValue != value)
                {
                    Entity.Excluded = value;
                    OnPropertyChanged("Excluded");
                }
            }
        }

        /// <inheritdoc />
        public virtual string Comment
        {
            get { return Entity.Comment; }
            set
            {
                var oldValue = Entity.Comment;
                if (value != oldValue)
                {
                    // Comments may be up to 500 characters. A longer text throws before the entity
                    // is touched, so the old comment stays.
                    var validationError = ValidationHelper.ValidateTextLength(value, 0, 500);
                    if (!string.IsNullOrEmpty(validationError))
                    {
                        throw new ArgumentOutOfRangeException("value", validationError);
                    }

                    Entity.Comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        /// <inheritdoc />
        public virtual WeightUnit DisplayUnit
        {
            get
            {
                // A null unit on the entity means the item has none of its own and falls back to
                // its template's unit.
                return (WeightUnit?)Entity.DisplayUnit ?? ItemTemplate.DisplayUnit;
            }

            set
            {
                // For predefined methods the unit goes to the method's template and the entity
                // stays unset, so the getter keeps reading the template's unit.
                SaveProperty(() => SetDisplayUnitOnEntity(value),
                            template => template.DisplayUnit = value);
            }
        }

        /// <summary>
        /// Applies the <paramref name="newDisplayUnit"/> through the <see cref="Entity"/> onto the underlying weighing item.
        /// </summary>
        protected void SetDisplayUnitOnEntity(WeightUnit newDisplayUnit)
        {
            if (!IsDisplayUnitChangeSupported)
                throw new NotSupportedException(
                    "IsDisplayUnitChangeSupported is disabled, it is not allowed to set a new display unit on the weighing item");
            
            // The comparison is against the entity's own value, not the inherited one. With no
            // unit stored and the template on a given unit, setting that same unit still stores
            // it, and the item stops following the template from then on.
            if (newDisplayUnit == (WeightUnit?)Entity.DisplayUnit)
                return;
            
            // The unit must be one of the task's available units. Otherwise the call throws and
            // nothing is stored.
            var availableDisplayUnits = Task.AvailableDisplayUnits;

            if (!availableDisplayUnits.Contains(newDisplayUnit))
            {
                throw new ArgumentOutOfRangeException("newDisplayUnit");
            }
            
            Entity.DisplayUnit = (int)newDisplayUnit;
            OnPropertyChanged("DisplayUnit");
        }

        /// <summary>
        /// A static helper used to deal with some basic entity initialization
        /// </summary>
        protected static ItemEntity CreateAndInitDefaultEntity()
        {
            return new ItemEntity
            {
                Excluded = false
            };
        }

        /// <inheritdoc />
        protected internal override void Reset()
        {
            
        }
        
        /// <summary>
        /// Edits both <see cref="ItemTemplate">item template</see> and item in order to save the <paramref name="saveToItem"/>, <paramref name="saveToTemplate"/>
        /// delegate onto the database.
        /// </summary>
        /// <remarks>
        /// Not only also <see cref="IWeighingMethod"/> changes are possible. Those changes are moved onto the database
        /// as well.
        /// </remarks>
        /// <param name="saveToItem">The delegate performing item specific changes</param>
        /// <param name="saveToTemplate">>The delegate performing item template specific changes</param>
        protected void SaveProperty([NotNull]Action saveToItem, [NotNull]Action<IWeighingItemTemplate> saveToTemplate)
        {
            var method = ItemTemplate.Method;
            if (method.PredefinedItems)
            {
                // The edit copy is opened on the method, and the item's template is looked up in
                // it by its position in the original method's list. This relies on the edit copy
                // listing its templates in the same order.
                var editMethod = _weighingMethodService.StartEdit(method);
                var itemTemplateIndex = method.ItemTemplates.IndexOf(ItemTemplate);
                var itemTemplate = editMethod.ItemTemplates[itemTemplateIndex];

                saveToTemplate(itemTemplate);

                // The edit is saved only when the template delegate left changes in the edit copy.
                // Otherwise it is cancelled, so no edit session stays open.
                if (editMethod.HasRecursiveChanged)
                    _weighingMethodService.SaveChanges(new[]{editMethod});
                else
                    _weighingMethodService.CancelEdit(editMethod);
            }
            else
            {
                saveToItem();
            }
        }

        /// <summary>
        /// Applies those changes performed on <paramref name="task"/> onto the internal item.
        /// </summary>
        /// <param name="task">The task that changed</param>
        /// <param name="propertyName">The changed properties name</param>
        protected virtual void ApplyTaskChanges(IWeighingTask task, string propertyName)
        {
        }

        /// <summary>
        /// Applied when the <paramref name="newTemplate"/> is to be moved onto the item.
        /// </summary>
        /// <param name="newTemplate">The new template the item originates from</param>
        /// <returns>True if the item has to be deleted, otherwise false</returns>
        protected virtual bool HasItemToBeDeletedWhenItemTemplateChanges(IWeighingItemTemplate newTemplate)
        {
            return IsTemplateDeleted(newTemplate);
        }

        private static bool IsTemplateDeleted(IWeighingItemTemplate newTemplate)
        {
            return newTemplate.IsDeleted || newTemplate.Status == ItemTemplateStatus.DISCARDED;
        }
        
        /// <summary>
        /// Applies those changes performed on <paramref name="oldTemplate"/> or other templates siblings onto the internal item
        /// The changes are applied to <see cref="ItemTemplate"/> that is replaced with the new <paramref name="newTemplate"/>.
        /// </summary>
        /// <param name="oldTemplate">The template that changed</param>
        /// <param name="newTemplate">The siblings named that changed</param>
        protected virtual void ApplyItemTemplateChanges(IWeighingItemTemplate oldTemplate, IWeighingItemTemplate newTemplate)
        {
            // The deletion check comes first. In this class a discarded or deleted template always
            // deletes the item, so the exclusion below is reached only when an override keeps the
            // item.
            if (HasItemToBeDeletedWhenItemTemplateChanges(newTemplate))
            {
                IsDeleted = true;
            }
            
            if (IsDeleted)
            {
                return;
            }
            
            // if the item template is no longer valid, communicate this by a excluded entry. Note that the item
            // remains in the weighing task.
            if (IsTemplateDeleted(newTemplate))
            {
                Excluded = true;
                Comment = "{WeighingItemExclusionCommentDefault}";
            }
        }

        /// <summary>
        /// Being called when the task published any changes on any of its property
        /// </summary>
        private void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyTaskChanges((WeighingTask) sender, e.PropertyName);
        }

        /// <inheritdoc />
        public virtual void SwitchToVersion(IWeighingItemTemplate template)
        {
            template.ThrowIfNull("template");

            var oldTemplate = ItemTemplate;
            ItemTemplate = template;

            // A new item is not marked as changed. The event is raised before deletion or
            // exclusion is applied, so listeners first see the new template on a still-active
            // item.
            OnPropertyChanged("ItemTemplate", !IsNew);

            ApplyItemTemplateChanges(oldTemplate, template);
        }

        /// <inheritdoc />
        public virtual void SwitchToExtracted(IWeighingItemTemplate template)
        {
            ItemTemplate = template.ThrowIfNull("template");
            if (!IsNew)
            {
                // mark the item as changed, so it is saved with the extracted item template
                HasChanged = true;
            }
        }
        
        /// <summary>
        /// Writes back the values of the changed item (e.g. comment) to the <paramref name="template"/>.
        /// </summary>
        /// <param name="template">The item template to write back to</param>
        public virtual void WriteBackToItemTemplate(IInternalWeighingItemTemplate template)
        {
            if (Excluded)
                template.ThrowIfNull("template").SetStatus(ItemTemplateStatus.DISCARDED);

            // When unit changes are not supported, the template keeps the unit of the current
            // template instead of the item's.
            template.DisplayUnit = IsDisplayUnitChangeSupported ? DisplayUnit : ItemTemplate.DisplayUnit;
        }

        /// <inheritdoc />
        public override bool IsAuditTrailEnabled => false;

        /// <inheritdoc />
        public virtual bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            if (!IsDisplayUnitChangeSupported)
                return true;

            var activeUnitsArray = activeUnits.ThrowIfNull("activeUnits").ToArray();

            // The result is true only when the display unit is among the active units. For
            // example, Milligram against {Gram} gives false.
            return new List<WeightUnit>() { DisplayUnit }.Except(activeUnitsArray).Any() == false;
        }

        /// <inheritdoc />
        public virtual void ApplyDisplayUnitChanges(IList<WeightUnit> availableDisplayUnits)
        {
            // Min picks the lowest enum value. It runs before the check below, so an empty list
            // throws InvalidOperationException even when unit changes are not supported.
            var defaultUnit = availableDisplayUnits.Min();

            if (IsDisplayUnitChangeSupported && availableDisplayUnits.Contains(DisplayUnit) == false)
            {
                // This goes through the DisplayUnit setter, so in predefined methods the method's
                // template is changed instead of the item.
                DisplayUnit = defaultUnit;
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string propertyName, bool setChanged)
        {
            // After disposal, property changes neither notify listeners nor mark the item as
            // changed.
            if (IsDisposed)
            {
                return;
            }

            base.OnPropertyChanged(propertyName, setChanged);
        }

        /// <inheritdoc />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public virtual bool IsDisplayUnitChangeSupported => true;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // if disposing equals true, dispose all managed
            // and unmanaged resources
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                ReleaseResources();
            }
        }

        protected virtual void ReleaseResources()
        {
            // This stores -1 as the template id on the entity and detaches the task event handler.
            ItemTemplate = null;
            Task = null;
        }
    }

}
