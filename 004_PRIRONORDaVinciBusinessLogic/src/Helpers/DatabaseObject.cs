/*
 * Base for business objects that wrap a database entity: tracks whether the object has changed,
 * buffers property-changed notifications while they are suspended, and records per-property
 * old/new values as translated audit-trail parameters. Setters are expected to report through
 * RegisterChange or OnPropertyChanged, which set HasChanged, raise or queue the event, and keep
 * the earliest old value per key. SaveAll takes the new, changed or deleted objects of a batch,
 * writes their audit entries, deletes and saves their entities inside a lock transaction scope,
 * and then enlists a DatabaseObjectEnlistment. That enlistment's callbacks later call Commit,
 * which clears change tracking, or Rollback, which calls Reset, on every object in the batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Database;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    public abstract class DatabaseObject<TBusiness, TEntity> : INotifyPropertyChanged, IDatabaseObject<TEntity> where TBusiness : IDatabaseObject<TEntity> where TEntity : class, new()
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DatabaseObject<TBusiness, TEntity>));
        private bool _hasChanged;
        private bool _isDeleted;
        /// <summary>
        /// Volatile enlistment for one saved batch: Prepare votes to commit only if every object
        /// reports CanCommit, and Commit and Rollback forward to each object and then drop the
        /// array.
        /// </summary>
        protected class DatabaseObjectEnlistment : IEnlistmentNotification
        {
            public DatabaseObjectEnlistment(IEnumerable<TBusiness> objects)
            {
                // SaveAll passes an array, so the cast succeeds and the enlistment holds that same
                // array instance.
                Objects = objects as TBusiness[] ?? objects.ToArray();
            }

            public TBusiness[] Objects { get; private set; }

            public void InDoubt(IEnlistment enlistment)
            {
                enlistment.Done();
            }

            public void Prepare(IPreparingEnlistment preparingEnlistment)
            {
                // The && short-circuits, so after the first false CanCommit is not read for later
                // objects; an empty array yields true.
                bool success = Objects.Aggregate(true, (current, obj) => current && obj.CanCommit);
                if (success)
                {
                    preparingEnlistment.Prepared();
                }
                else
                {
                    preparingEnlistment.ForceRollback();
                }
            }

            public void Commit(IEnlistment enlistment)
            {
                try
                {
                    foreach (TBusiness item in Objects)
                        item.Commit();

                    // If an item's Commit throws, Done is not reached, but the finally below still
                    // releases the objects.
                    enlistment.Done();
                }
                finally
                {
                    Objects = null;
                }
            }

            public void Rollback(IEnlistment enlistment)
            {
                try
                {
                    Rollback(Objects);
                    enlistment.Done();
                }
                finally
                {
                    Objects = null;
                }
            }

            /// <summary>
            /// Static so SaveAll can also roll objects back when it fails before any enlistment has
            /// been created.
            /// </summary>
            public static void Rollback(TBusiness[] objects)
            {
                foreach (TBusiness item in objects)
                    item.Rollback();
            }
        }
        /// <summary>
        /// The doubled braces are escapes, so string.Format yields a brace-wrapped key, e.g. type
        /// Balance and property Name give "{AuditTrailParameterBalanceName}", the same form as the
        /// action and boolean keys below.
        /// </summary>
        private const string AuditTrailParameterFormat = "{{AuditTrailParameter{0}{1}}}";
        private const string GlobalEnumTranslationFormat = "{{Global{0}{1}}}";
        private const string AuditTrailAdded = "{AuditTrailActionAdded}";
        private const string AuditTrailDeleted = "{AuditTrailActionDeleted}";
        private const string AuditTrailUpdated = "{AuditTrailActionUpdated}";
        private const string AuditTrailValueTrue = "{GlobalSettingActive}";
        private const string AuditTrailValueFalse = "{GlobalSettingInactive}";

        protected DatabaseObject(TEntity entity)
        {
            // Uses InternalReset rather than Reset(entity), so no PropertyChanged event is raised
            // during construction.
            InternalReset(entity);
        }

        public TEntity Entity { get; private set; }

        /// <summary>
        /// Names queued while notifications are suspended; duplicates are allowed and removed when
        /// they are replayed.
        /// </summary>
        private readonly IList<string> _suspendedProperties = new List<string>();
        /// <summary>
        /// Keyed by property name, or by the translated object for RegisterObjectChange; each entry
        /// holds the earliest old value and the latest new value.
        /// </summary>
        private readonly IDictionary<string, AuditTrailParameter> _parameterChanges = new Dictionary<string, AuditTrailParameter>();

        /// <summary>
        /// Rollback calls this overload; Reset(TEntity) below is what re-initialises the tracked
        /// state.
        /// </summary>
        protected internal abstract void Reset();

        protected void Reset(TEntity entity)
        {
            InternalReset(entity);
            // An empty name tells INotifyPropertyChanged listeners that all properties changed;
            // setChanged false keeps HasChanged false after the reset.
            OnPropertyChanged(string.Empty, false);
        }
        private void InternalReset(TEntity entity)
        {
            Entity = ParameterHelper.ThrowIfNull(entity, "entity");
            // Clearing suspension and the queued names discards notifications buffered before the
            // reset, and means the event in Reset goes out immediately.
            AreChangedNotificationsSuspended = false;
            _suspendedProperties.Clear();
            IsDeleted = false;
            _parameterChanges.Clear();
            // Set last so that, if the object was changed, the HasChanged and IsTemporary events
            // fire only after the rest of the state is clean.
            HasChanged = false;
        }

        protected bool AreChangedNotificationsSuspended { get; private set; }

        protected internal IEnumerable<string> SuspendedProperties { get { return _suspendedProperties; } }

        /// <summary>
        /// Runs the action with notifications suspended and then raises at most one all-properties
        /// event, even when the action throws.
        /// </summary>
        public void DelayPropertyChangedNotificationFor(Action action)
        {
            if (action != null)
            {
                SuspendChangedNotifications();
                try
                {
                    action();
                }
                finally
                {
                    ResumeChangedNotificationsBulked();
                }
            }
        }

        public void SuspendChangedNotifications()
        {
            AreChangedNotificationsSuspended = true;
            Logger.DebugFormat(CultureInfo.InvariantCulture, "'Changed notifications are suspended");
        }

        public void ResumeChangedNotifications()
        {
            Logger.Debug("Changed notifications are resumed");
            AreChangedNotificationsSuspended = false;
            NotifySuspendedNotifications(false);
            _suspendedProperties.Clear();
        }

        public void ResumeChangedNotificationsBulked()
        {
            Logger.Debug("Changed notifications bulked are resumed");
            AreChangedNotificationsSuspended = false;
            NotifySuspendedNotifications(true);
            _suspendedProperties.Clear();
        }

        protected virtual void NotifySuspendedNotifications(bool sendSingleEvent)
        {
            // With nothing queued, a bulked resume falls through to the loop over an empty list,
            // so no event is raised.
            if (sendSingleEvent && _suspendedProperties.Any())
            {
                // A null name signals to listeners that every property may have changed.
                OnPropertyChanged(null, false);
            }
            else
            {
                string[] suspendedProperties = _suspendedProperties.Distinct().ToArray();
                foreach (string p in suspendedProperties)
                {
                    // setChanged false: replaying does not mark the object changed again, because
                    // HasChanged was already set when each name was queued.
                    OnPropertyChanged(p, false);
                }
            }
        }

        public virtual bool HasChanged
        {
            get
            {
                return _hasChanged;
            }
            internal set
            {
                if (value != _hasChanged)
                {
                    // IsTemporary depends on HasChanged, so it is captured before and compared
                    // after; e.g. a new unchanged object has IsTemporary true, and setting
                    // HasChanged to true makes it false, so both events fire.
                    bool temporary = IsTemporary;
                    _hasChanged = value;
                    // setChanged false here, because setChanged true would set HasChanged again
                    // from inside this setter.
                    OnPropertyChanged("HasChanged", false);
                    if (temporary != IsTemporary)
                    {
                        OnPropertyChanged("IsTemporary", false);
                    }
                }
            }
        }

        public virtual bool IsTemporary
        {
            get { return IsNew && !HasChanged; }
        }

        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            protected internal set
            {
                if (value != _isDeleted)
                {
                    _isDeleted = value;
                    // Uses the default setChanged true, so marking an object deleted also sets
                    // HasChanged.
                    OnPropertyChanged("IsDeleted");
                }
            }
        }

        public abstract bool IsNew { get; }

        public abstract long SortOrder { get; set; }

        protected virtual void RegisterChange(string propertyName, object oldValue, object newValue)
        {
            RegisterChange(propertyName, oldValue, newValue, true);
        }

        protected virtual void RegisterChange(string propertyName, object oldValue, object newValue, bool notifyPropertyChanged)
        {
            if (IsAuditTrailEnabled)
            {
                AuditTrailParameter existing;
                // Keeps the first old value across repeated changes: Name A→B then B→C stores old
                // A, new C; changing back to A makes old and new equal, and ParameterChanges then
                // drops the entry.
                if (_parameterChanges.TryGetValue(propertyName, out existing))
                {
                    oldValue = existing.OldValue;
                }
                _parameterChanges[propertyName] = new AuditTrailParameter(
                        TranslatePropertyName(propertyName),
                        TranslateValue(oldValue),
                        TranslateValue(newValue));
            }

            // With false, neither the event is raised nor HasChanged set; only the audit parameter
            // is recorded.
            if (notifyPropertyChanged)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Records an audit parameter only; unlike RegisterChange it never raises a notification or
        /// sets HasChanged.
        /// </summary>
        protected virtual void RegisterObjectChange(object changedObject, object oldValue, object newValue)
        {
            if (IsAuditTrailEnabled)
            {
                AuditTrailParameter existing;
                // The key is the translated object, so objects that translate to the same string
                // share one entry.
                string objectKey = TranslateValue(changedObject);
                if (_parameterChanges.TryGetValue(objectKey, out existing))
                {
                    oldValue = existing.OldValue;
                }
                _parameterChanges[objectKey] = new AuditTrailParameter(objectKey, TranslateValue(oldValue), TranslateValue(newValue));
            }
        }

        protected virtual string TranslatePropertyName(string propertyName)
        {
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, GetType().Name, propertyName);
        }

        protected virtual string TranslateValue(object value)
        {
            if (value == null)
                return null;

            Type type = value.GetType();
            // Enums are checked first so that they get translation keys instead of their plain
            // names.
            if (type.IsEnum)
            {
                return TranslateEnumValue(value);
            }
            if (value is bool)
            {
                // translate boolean value
                return (bool)value ? AuditTrailValueTrue : AuditTrailValueFalse;
            }
            if (value is DateTime)
            {
                return TranslateDateTimeValue(value);
            }
            if (value is TimeSpan)
            {
                return TranslateTimeSpanValue(value);
            }
            // Other values are formatted with the invariant culture, e.g. 1.5 becomes "1.5"
            // whatever the current culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        protected virtual string TranslateEnumValue(object value)
        {
            ParameterHelper.ThrowIfNull(value, "value");

            // The three weighing enums use their own mappers; other enums go to the flags handling
            // or to a "{Global<Type><Value>}" key.
            if (value is WeightUnit)
            {
                return WeightUnitStringMapper.GetStringValue((WeightUnit)value);
            }
            if (value is WeightClass)
            {
                return WeightClassStringMapper.GetTranslation((WeightClass)value);
            }
            if (value is Readability)
            {
                return ReadabilityStringMapper.GetStringValue((Readability)value);
            }
            if (AttributeHelper.IsDefined<FlagsAttribute>(value.GetType()))
            {
                return TranslateFlagsEnum(value);
            }
            return string.Format(CultureInfo.InvariantCulture, GlobalEnumTranslationFormat, value.GetType().Name, value);
        }

        private static string TranslateFlagsEnum(object value)
        {
            var type = value.GetType();
            var result = new StringBuilder();
            foreach (var item in EnumHelper.GetValues(type))
            {
                // Unboxing to int expects an int-backed enum; a zero-valued member never matches,
                // and a combined member matches whenever any of its bits is set, e.g. with A=1,
                // B=2, AB=3, the value A lists both A and AB.
                if (((int)value & (int)item) != 0)
                {
                    result.Append(string.Format(CultureInfo.InvariantCulture, GlobalEnumTranslationFormat, type.Name, item)).Append(", ");
                }
            }
            // Trims the trailing ", "; when no bit matched, the result is an empty string.
            if (result.Length > 2)
                return result.ToString(0, result.Length - 2);
            return string.Empty;
        }

        protected virtual string TranslateDateTimeValue(object value)
        {
            var time = (DateTime)value;
            // A value exactly at midnight is shown as a date only; any other time of day also
            // shows the time.
            return time.TimeOfDay == TimeSpan.FromSeconds(0)
                       ? time.ToDateString()
                       : time.ToDateTimeString();
        }

        protected virtual string TranslateTimeSpanValue(object value)
        {
            var timeSpan = (TimeSpan)value;
            DateTime now = DateTime.Now;
            // The span is added to today's date only to format it as a time of day, so 25 hours
            // shows the same time as 1 hour.
            return now.Date.Add(timeSpan).ToTimeString();
        }

        protected virtual ActionType AuditTrailActionType
        {
            get
            {
                // New takes precedence over deleted, so a new object that is deleted is still
                // reported as Added; SaveAll writes no audit entry for such an object.
                if (IsNew)
                {
                    return ActionType.Added;
                }
                if (IsDeleted)
                {
                    return ActionType.Deleted;
                }
                return ActionType.Updated;
            }
        }

        protected virtual string TranslateAction(ActionType action)
        {
            switch (action)
            {
                case ActionType.Added:
                    return AuditTrailAdded;
                case ActionType.Deleted:
                    return AuditTrailDeleted;
                case ActionType.Updated:
                    return AuditTrailUpdated;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, @"ActionType '{0}' is not supported.", action));
            }
        }

        public virtual bool IsAuditTrailEnabled
        {
            get
            {
                // Provider is checked first, so General settings are not read when no settings
                // provider is present.
                return HistorySettings.Provider != null && HistorySettings.General.AuditTrailEnabled;
            }
        }

        public virtual bool HasAuditTrailRelevantChanges
        {
            // A new or deleted object counts as relevant even when no property change was
            // recorded.
            get { return IsNew || IsDeleted || ParameterChanges.Any(); }
        }

        internal virtual IEnumerable<AuditTrailParameter> ParameterChanges
        {
            // Ordinal comparison of the translated strings; entries whose value ended up
            // unchanged, including null to null, are left out.
            get { return _parameterChanges.Values.Where(p => !string.Equals(p.OldValue, p.NewValue, StringComparison.Ordinal)).ToList(); }
        }

        public virtual void WriteAuditTrail()
        {
            // SaveAll calls this parameterless overload for every audited object, so types saved
            // that way with the audit trail enabled must override it, for example by using the
            // protected overload below.
            throw new InvalidOperationException();
        }

        protected virtual void WriteAuditTrail(string objectName, string objectKey)
        {
            if (!IsAuditTrailEnabled || !HasAuditTrailRelevantChanges)
            {
                return;
            }
            ActionType actionType = AuditTrailActionType;
            // Only updates carry property parameters; Added and Deleted entries are written
            // without any.
            IEnumerable<AuditTrailParameter> parameters = actionType == ActionType.Updated ? ParameterChanges : new AuditTrailParameter[0];
            var entry = new AuditTrailEntry(TranslateAction(actionType), actionType, objectName, objectKey, parameters);
            var service = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            service.AddEntry(entry);
        }

        public virtual void ResetChanged()
        {
            HasChanged = false;
            // Clearing the history means the next change records the then-current value as its old
            // value.
            _parameterChanges.Clear();
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, true);
        }

        protected virtual void OnPropertyChanged(string propertyName, bool setChanged)
        {
            if (setChanged)
            {
                // HasChanged is set even while notifications are suspended; only the event itself
                // is deferred.
                HasChanged = true;
            }

            if (!AreChangedNotificationsSuspended)
            {
                PropertyChangedEventHandler propertyChangedHandler = PropertyChanged;
                if (propertyChangedHandler != null)
                {
                    propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            else
            {
                _suspendedProperties.Add(propertyName);
            }
        }

        public virtual bool CanCommit
        {
            get { return true; }
        }

        /// <summary>
        /// The enlistment calls this once the transaction commits, which clears the change state of
        /// the saved object.
        /// </summary>
        public virtual void Commit()
        {
            ResetChanged();
        }

        public virtual void Rollback()
        {
            Reset();
        }

        public static void SaveAll(IEnumerable<TBusiness> objects, IRepository<TEntity> repository)
        {
            ParameterHelper.ThrowIfNull(repository, "repository");

            if (objects == null)
                return;

            // A deferred filter; the ToArray below evaluates it once, so every later query works
            // on the same set.
            objects = objects.Where(i => i.HasChanged || i.IsNew || i.IsDeleted);

            var saveObjects = objects as TBusiness[] ?? objects.ToArray();
            if (saveObjects.Length <= 0)
                return;

            DatabaseObjectEnlistment enlistment = null;
            try
            {
                var factory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                // If anything below throws, the scope is disposed without Complete.
                using (ITransactionScope scope = factory.CreateLockTransactionScope())
                {
                    // An object that is both new and deleted never reached the database, so it
                    // gets no audit entry, no delete and, being deleted, no save.
                    foreach (TBusiness obj in saveObjects.Where(obj => obj.IsAuditTrailEnabled && !(obj.IsNew && obj.IsDeleted)))
                    {
                        obj.WriteAuditTrail();
                    }

                    // Only entities that already exist, i.e. not new, are passed to Delete.
                    repository.Delete(saveObjects.Where(i => !i.IsNew && i.IsDeleted).Select(i => i.Entity));
                    repository.Save(saveObjects.Where(i => !i.IsDeleted).Select(i => i.Entity));

                    // Enlisted only after both repository calls have succeeded; from then on the
                    // enlistment's callbacks update the objects' tracked state.
                    enlistment = new DatabaseObjectEnlistment(saveObjects);
                    factory.CurrentTransaction.EnlistVolatile(enlistment, EnlistmentOptions.None);

                    scope.Complete();
                }
            }
            catch (Exception)
            {
                // Before the enlistment exists, no transaction callback can reach the objects, so
                // they are rolled back here; once enlisted, they are left alone, and the exception
                // is rethrown in both cases.
                if (enlistment == null)
                {
                    DatabaseObjectEnlistment.Rollback(saveObjects);
                }
                throw;
            }
        }
    }
}
