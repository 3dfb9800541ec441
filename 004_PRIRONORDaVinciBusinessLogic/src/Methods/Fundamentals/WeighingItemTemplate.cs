/*
 * Base for item templates stored as ItemTemplateEntity rows and tied to one weighing method. Every
 * template gets a group number: its entity ID once stored, or a temporary negative number from a
 * static counter shared by all instances. Property setters run CheckWriteAccess against the
 * method's lock, status and the user's permission, then register the change for the audit trail.
 * The audit action, its text and whether an entry is written depend on Registered, Status,
 * IsDeleted and the method's PredefinedItems and MethodGroup, and Commit refreshes Registered. The
 * template listens to the method's PropertyChanged until disposal sets Method to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    internal abstract class WeighingItemTemplate : DatabaseObject<IInternalWeighingItemTemplate, ItemTemplateEntity>, IInternalWeighingItemTemplate
    {
        /// <summary>
        /// Doubled braces survive string.Format, so the property name "SortOrder" yields
        /// "{MethodAuditTrailItemTemplateParameterSortOrder}".
        /// </summary>
        private const string AuditTrailParameterFormat = "{{MethodAuditTrailItemTemplateParameter{0}}}";
        private const string AuditTrailAdded = "{MethodAuditTrailItemTemplateActionAdded}";
        private const string AuditTrailDeleted = "{MethodAuditTrailItemTemplateActionDeleted}";
        private const string AuditTrailUpdated = "{MethodAuditTrailItemTemplateActionUpdated}";
        private const string AuditTrailAdHocUpdated = "{MethodAuditTrailActionUpdated}";
        protected const string AuditTrailObjectName = "{MethodAuditTrailItemTemplateObjectName}";

        protected const string AuditTrailAdHocObjectName = "{MethodSettingsItemDefaultConfiguration}";

        private static readonly object LockObj = new object();
        /// <summary>
        /// Int32.MinValue marks that no temporary group has been handed out yet.
        /// </summary>
        private static int _groupCounter = Int32.MinValue;

        private IWeighingMethod _method;
        private bool _disposed;

        public abstract IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup);

        protected WeighingItemTemplate(ItemTemplateEntity entity, IWeighingMethod method)
            : base(entity)
        {
            Method = ParameterHelper.ThrowIfNull(method, "method");

            Int64 group;
            // A stored entity uses its ID as group; new or ID-less entities take the next
            // temporary negative group.
            if (!entity.IsNew && entity.EntityId.HasValue)
            {
                group = entity.EntityId.Value;
            }
            else
            {
                group = NextItemTemplateGroup();
            }
            ItemTemplateGroup = group;
        }

        protected static ItemTemplateEntity CreateAndInitializeDefaultEntity(ILoadcellSettings loadcellSettings)
        {
            // Starts with MethodId -1, Editing status and the loadcell's definition unit as
            // display unit.
            var entity = new ItemTemplateEntity
            {
                MethodId = -1,
                Status = (Int32)ItemTemplateStatus.Editing,
                DisplayUnit = (int)loadcellSettings.DefinitionUnit
            };
            return entity;
        }

        public virtual WeightUnit DisplayUnit
        {
            get { return (WeightUnit)Entity.DisplayUnit; }
            set
            {
                var currentValue = DisplayUnit;
                // An unchanged unit returns before the access check, so reassigning it never
                // throws.
                if (currentValue == value)
                {
                    return;
                }
                CheckWriteAccess();

                var availableDisplayUnits = Method.AvailableDisplayUnits;
                // Units outside the method's available display units are rejected before the
                // entity changes.
                if (!availableDisplayUnits.Contains(value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                Entity.DisplayUnit = (int)value;

                // Both units are rendered through the method's current custom unit definition so
                // the audit entry shows readable unit strings.
                var oldUnitString = currentValue.GetStringValue(CustomUnit);
                var newUnitString = value.GetStringValue(CustomUnit);
                RegisterChange("DisplayUnit", oldUnitString, newUnitString);
            }
        }

        public virtual CustomUnitDefinition CustomUnit
        {
            get { return Method.CurrentCustomUnitDefinition; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        public virtual Int64? ItemTemplateId
        {
            get { return Entity.EntityId; }
        }

        public Int64 ItemTemplateGroup { get; set; }

        public Int64 MethodId
        {
            get { return Entity.MethodId; }
            internal set { Entity.MethodId = value; }
        }

        public IWeighingMethod Method
        {
            get { return _method; }
            internal set
            {
                // Moves the PropertyChanged subscription to the new method so only the current
                // method drives ApplyMethodChanges; null just detaches.
                if (value != _method)
                {
                    if (_method != null)
                    {
                        _method.PropertyChanged -= MethodPropertyChanged;
                    }
                    _method = value;
                    if (_method != null)
                    {
                        _method.PropertyChanged += MethodPropertyChanged;
                    }
                }
            }
        }

        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                Int64 oldValue = SortOrder;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    Entity.SortOrder = value;
                    RegisterChange("SortOrder", oldValue, value);

                    //Update of the SortOrder (TemplateGroup) can affect the default IDs if the identifier pattern contains the counter suffix
                    OnPropertyChanged("ResultIdDefault", false);
                    // Only result IDs whose mode uses the Counter suffix are re-notified, and
                    // these notifications pass false so they do not mark the object as changed.
                    var method = Method;
                    if (method.ResultIdMode1 == IdentifierSuffix.Counter)
                    {
                        OnPropertyChanged("ResultIdValue1", false);
                    }
                    if (method.ResultIdMode2 == IdentifierSuffix.Counter)
                    {
                        OnPropertyChanged("ResultIdValue2", false);
                    }
                    if (method.ResultIdMode3 == IdentifierSuffix.Counter)
                    {
                        OnPropertyChanged("ResultIdValue3", false);
                    }
                }
            }
        }


        public DateTime CreatedAt
        {
            get { return Entity.CreatedAt.ToLocalTime(); }
        }

        public ItemTemplateStatus Status
        {
            get { return (ItemTemplateStatus)Entity.Status; }
            // Reached only through SetStatus and runs no write-access check, unlike DisplayUnit
            // and SortOrder.
            private set
            {
                var oldStatus = Status;
                if (value != oldStatus)
                {
                    Entity.Status = (Int32)value;
                    RegisterChange("Status", oldStatus, value);
                }
            }
        }

        //we use negative numbers as groups for items templates which do not yet exist in the database
        //so far they do not have an id which could be used as group. Therefore we use temporary
        //the negative value stored in this field
        private static int NextItemTemplateGroup()
        {
            // The lock keeps concurrent callers from getting the same number; the first call
            // returns -100, the next -101, then -102.
            lock (LockObj)
            {
                _groupCounter = _groupCounter == Int32.MinValue ? -100 : _groupCounter - 1;
                return _groupCounter;
            }
        }

        protected virtual void CheckWriteAccess()
        {
            // Checks run in order: lock, then editing status, then permission.
            if (Method.Locked)
            {
                throw new InvalidOperationException("Locked method cannot be edited!");
            }
            if (Method.Status != MethodStatus.Editing)
            {
                throw new InvalidOperationException("Method must be in editing state! Use service to start edit operation!");
            }
            // The ConfigureMethods permission is required only when the method's PredefinedItems
            // is false; it is fetched from the service locator on each call.
            if (!Method.PredefinedItems && !Base.Ioc.ServiceLocator.Default.GetInstance<UserManagement.IPermissionService>()
                                                .IsPermitted(UserManagement.Operation.ConfigureMethods))
            {
                throw new InvalidOperationException("User has no permission to configure methods!");
            }
        }

        public void MarkAsDeleted()
        {
            IsDeleted = true;
        }

        public void MarkAsNotDeleted()
        {
            IsDeleted = false;
        }

        public void SetMethodId(Int64 methodId)
        {
            MethodId = methodId;
        }

        public void SetStatus(ItemTemplateStatus status)
        {
            Status = status;
        }

        public virtual bool Registered { get; set; }

        public override bool IsAuditTrailEnabled
        {
            get
            {
                // Requires a method whose own audit trail is on, which is not deleted, whose group
                // is not -1 and which is Active or Editing.
                bool auditTrailEnabled = Method != null && ((IDatabaseObject<MethodEntity>)Method).IsAuditTrailEnabled && !Method.IsDeleted && Method.MethodGroup != -1
                                         && (Method.Status == MethodStatus.Active || Method.Status == MethodStatus.Editing);
                return auditTrailEnabled;
            }
        }

        protected override ActionType AuditTrailActionType
        {
            get
            {
                // Only Add and Change are remapped, and only when the method's group is not -1;
                // other actions pass through unchanged.
                var actionType = base.AuditTrailActionType;
                if (actionType == ActionType.Add || actionType == ActionType.Change)
                {
                    if (Method.MethodGroup != -1)
                    {
                        if (Registered)
                        {
                            // A registered template reports Change even for a base Add, or
                            // DeleteMark once deprecated.
                            actionType = Status == ItemTemplateStatus.Deprecated ? ActionType.DeleteMark : ActionType.Change;
                        }
                        else if (Status == ItemTemplateStatus.Deprecated || IsDeleted)
                        {
                            // An unregistered template that is deprecated or deleted reports
                            // DeleteMark instead of Add or Change.
                            actionType = ActionType.DeleteMark;
                        }
                    }
                }
                return actionType;
            }
        }

        protected override string TranslatePropertyName(string propertyName)
        {
            var translatedAction = string.Format(System.Globalization.CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
            return translatedAction;
        }

        protected override string TranslateAction(ActionType action)
        {
            // When PredefinedItems is false, every action is reported as a plain update.
            if (!Method.PredefinedItems)
            {
                //Ad hoc methods perform only an update of its configuration (item template)
                return AuditTrailAdHocUpdated;
            }
            switch (action)
            {
                case ActionType.Add:
                    return AuditTrailAdded;
                case ActionType.DeleteMark:
                    return AuditTrailDeleted;
                case ActionType.Change:
                    return AuditTrailUpdated;
                default:
                    // Any action other than Add, DeleteMark or Change throws
                    // NotSupportedException.
                    var message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "ActionType '{0}' is not supported", action);
                    throw new NotSupportedException(message);
            }
        }
        
        public override void WriteAuditTrail()
        {
            // A Change with no recorded parameter changes writes nothing, and DeleteMark is
            // written only for a registered template.
            if (AuditTrailActionType == ActionType.Add
                || (AuditTrailActionType == ActionType.Change && ParameterChanges.Any())
                || (AuditTrailActionType == ActionType.DeleteMark && Registered))
            {
                var methodSortOrder = Method.PredefinedItems;
                // The entry value is the invariant-culture sort order when PredefinedItems is
                // true, otherwise the method name.
                var value = methodSortOrder ? SortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture) : Method.MethodName;
                var objectName = methodSortOrder ? AuditTrailObjectName : AuditTrailAdHocObjectName;
                WriteAuditTrail(objectName, value);
            }
        }

        public override void Commit()
        {
            base.Commit();
            // After a commit, a template counts as registered unless it is deprecated, which later
            // steers AuditTrailActionType.
            Registered = Status != ItemTemplateStatus.Deprecated;
        }

        protected internal override void Reset()
        {
            
        }

        public virtual void ResetItemTemplate(ItemTemplateEntity entity)
        {
            // Only stored templates can be reset from an entity; new ones throw.
            if (IsNew)
            {
                throw new InvalidOperationException("New item template cannot be reset!");
            }
            Reset(entity);
        }

        public virtual bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var units = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();
            // True only when DisplayUnit is among the active units, so an empty list gives false.
            var isValid = !new List<WeightUnit> { DisplayUnit }.Except(units).Any();
            return isValid;
        }

        public virtual void UpdateInvalidUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var units = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();
            // Picks the unit with the lowest enum value; an empty list makes Min throw
            // InvalidOperationException.
            var best = units.Min();
            if (!units.Contains(DisplayUnit))
            {
                // Goes through the DisplayUnit setter, so write access and the method's available
                // units are still enforced.
                DisplayUnit = best;
            }
        }

        private void MethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards each method property change by name to ApplyMethodChanges.
            ApplyMethodChanges(e.PropertyName);
        }

        /// <summary>
        /// Does nothing by default; derived templates override it to react to method changes.
        /// </summary>
        protected virtual void ApplyMethodChanges(string propertyName)
        {
            
        }

        protected override void OnPropertyChanged(string propertyName, bool setChanged)
        {
            //if the object has been disposed, the event must not be propagated (would cause an exception)
            if (_disposed)
            {
                return;
            }
            base.OnPropertyChanged(propertyName, setChanged);
        }


        public virtual object Clone()
        {
            // Clones onto the same method and requests a new template group.
            return Clone(Method, true);
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before detaching, so later property notifications are dropped and
            // repeated calls do nothing.
            if (disposing && !_disposed)
            {
                _disposed = true;
                Method = null;
            }
        }
    }
}
