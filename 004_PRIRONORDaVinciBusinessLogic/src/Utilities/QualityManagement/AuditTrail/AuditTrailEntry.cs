using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    /// <summary>
    /// A single audit record whose data lives in an AuditTrailHistory entity. Once saved it cannot
    /// be saved again, and its changed parameters are kept as child rows.
    /// </summary>
    public class AuditTrailEntry : DatabaseObject<AuditTrailEntry, AuditTrailHistory>
    {
        #region Fields

        private WeakReference _loaded;
        private IList<AuditTrailParameter> _parameters;
        /// <summary>
        /// The numeric values of every ActionType member, used so that an unknown stored integer
        /// reads back as ActionType.Unknown instead of an undefined enum value.
        /// </summary>
        private readonly int[] _knownTypes = EnumHelper.GetValues(typeof(ActionType)).Cast<ActionType>().Select(t => (int)t).ToArray();


        #endregion Fields

        #region Constructors

        internal AuditTrailEntry(AuditTrailHistory entity)
            : base(entity.ThrowIfNull("entity"))
        {
            // Only new entries get a timestamp here; entries loaded from the database keep the one
            // they were stored with.
            if (entity.IsNew)
            {
                Timestamp = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        public AuditTrailEntry(string action, ActionType actionType,  IEnumerable<AuditTrailParameter> changedParameters)
            :this(CurrentUserId, action, actionType, changedParameters)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        public AuditTrailEntry(string userId, string action, ActionType actionType, IEnumerable<AuditTrailParameter> changedParameters)
            :this(userId, action, actionType, null, null, changedParameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="objectKey">The object key.</param>
        public AuditTrailEntry(string action, ActionType actionType, string objectName, string objectKey)
            :this(CurrentUserId, action, actionType, objectName, objectKey, new List<AuditTrailParameter>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="objectKey">The object key.</param>
        public AuditTrailEntry(string userId, string action, ActionType actionType, string objectName, string objectKey)
            :this(userId, action, actionType, objectName, objectKey, new List<AuditTrailParameter>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        public AuditTrailEntry(string action, ActionType actionType, string objectName, string objectKey, IEnumerable<AuditTrailParameter> changedParameters)
            :this(CurrentUserId, action, actionType, objectName, objectKey, changedParameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailEntry"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="action">The action.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        public AuditTrailEntry(string userId, string action, ActionType actionType, string objectName, string objectKey, IEnumerable<AuditTrailParameter> changedParameters)
            : this(new AuditTrailHistory())
        {
            Action = action;
            ActionType = actionType;
            // UserId rejects null, so a CurrentUserId of string.Empty still passes.
            UserId = userId;
            ObjectName = objectName;
            ObjectKey = objectKey;
            // The parameters are copied into a list, so a null sequence throws at this point.
            ChangedParameters = changedParameters;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether audit trail is enabled or not for DatabaseObjects
        /// </summary>
        public override bool IsAuditTrailEnabled
        {
            get
            {
                // This is false so that writing an audit entry does not itself produce another
                // audit entry.
                return false;
            }
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        public string UserId
        {
            get
            {
                return Entity.UserName;
            }
            private set
            {
                Entity.UserName = value.ThrowIfNull("value");
            }
        }

        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        public DateTime Timestamp
        {
            get
            {
                // The value is stored in UTC and returned in local time, so a round trip through
                // the setter keeps the same instant.
                return Entity.Timestamp.ToLocalTime();
            }
            private set
            {
                Entity.Timestamp = value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public string Action
        {
            get
            {
                return Entity.Action;
            }
            private set
            {
                // Action must be a translation key wrapped in braces, for example "{Key}". Null or
                // empty values throw from ThrowIfNullOrEmpty before this check runs.
                if ((!value.ThrowIfNullOrEmpty("value").StartsWith("{", StringComparison.InvariantCultureIgnoreCase) || !value.EndsWith("}", StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new ArgumentOutOfRangeException("value", "Action must be a translation key!");
                }
                Entity.Action = value;
            }
        }

        /// <summary>
        /// Gets the type of the action.
        /// </summary>
        public ActionType ActionType
        {
            get
            {
                var returnValue = ActionType.Unknown;
                // Unrecognised integers from the database map to Unknown instead of being cast
                // blindly.
                if (_knownTypes.Contains(Entity.ActionType))
                {
                    returnValue = (ActionType) Entity.ActionType;
                }
                return returnValue;
            }
            private set
            {
                Entity.ActionType = (int) value;
            }
        }

        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        /// <value>
        /// The name of the object.
        /// </value>
        public string ObjectName
        {
            get
            {
                return Entity.ObjectName;
            }
            private set
            {
                // Null or empty is allowed here; any other value must be a braced translation key.
                if (!string.IsNullOrEmpty(value) && (!value.ThrowIfNullOrEmpty("value").StartsWith("{", StringComparison.InvariantCultureIgnoreCase) || !value.EndsWith("}", StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new ArgumentOutOfRangeException("value", "ObjectName must be a translation key!");
                }
                Entity.ObjectName = value;
            }
        }

        /// <summary>
        /// Gets the object key.
        /// </summary>
        /// <value>
        /// The object key.
        /// </value>
        public string ObjectKey
        {
            get
            {
                return Entity.ObjectKey;
            }
            private set
            {
                Entity.ObjectKey = value;
            }
        }

        /// <summary>
        /// Gets the changed parameters.
        /// </summary>
        /// <value>
        /// The changed parameters.
        /// </value>
        public IEnumerable<AuditTrailParameter> ChangedParameters
        {
            get
            {
                // Saved entries load their parameters on demand. A WeakReference caches the list
                // so it can be reclaimed by the GC, and a later read may query the database again.
                if (_parameters == null && !IsNew)
                {
                    var result = _loaded == null ? null : _loaded.Target as IEnumerable<AuditTrailParameter>;
                    if (result == null)
                    {
                        var service = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
                        result = service.AuditTrailParameterHistoryRepository.SelectByAuditTrailId(this.Entity.EntityId).Select(e => new AuditTrailParameter(e)).ToList();
                        _loaded = new WeakReference(result);
                    }
                    return result;
                }
                return _parameters;
            }
            private set
            {
                _parameters = value.ToList();
            }
        }
        #endregion Properties

        #region DatabaseObject Implementation

        private static string CurrentUserId
        {
            get
            {
                // A user id set through AuditTrailUserScope on this thread takes precedence over
                // the GUI user.
                var userId = AuditTrailUserScope.ThreadScopeUserId ?? string.Empty;
                // only use current user id, if user id has not been overriden previously by user scope acquired username!
                if (!string.IsNullOrEmpty(userId))
                {
                    return userId;
                }
                var user = ServiceLocator.Default.GetInstance<Application.IDaVinciApplication>().GuiUser;
                // The local default user is recorded as an empty id, not by its name.
                if (user != null && user != DefaultAuthenticatedUser.LocalUser)
                {
                    userId = user.Name;
                }
                return userId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// Gets the sort order value for an entity.
        /// </summary>
        public override long SortOrder
        {
            get
            {
                // The database identifier doubles as the sort order, so saved entries sort in
                // insertion order and unsaved ones report 0.
                return this.EntityId;
            }
            set
            {
                // do noting! This is an entity which transports itself the sort order in the identifier.
            }
        }

        /// <summary>
        /// Gets the entity id.
        /// </summary>
        public long EntityId
        {
            get
            {
                return Entity.EntityId ?? 0L;
            }
        }

        /// <summary>
        /// Saves the entry!
        /// </summary>
        internal void Save()
        {
            // Entries are write-once, which keeps the trail append-only.
            if (!IsNew)
            {
                throw new InvalidOperationException("Audit trail entries can only be saved once!");
            }
            var service = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
            // The entry and its parameters are saved in one lock transaction, so a failure leaves
            // neither row stored.
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                AuditTrailEntry[] array = {this};
                SaveAll(array, service.AuditTrailHistoryRepository);
#pragma warning disable 612,618
                foreach (var changedParameter in ChangedParameters)
#pragma warning restore 612,618
                {
                    // The parent must be saved first, because each parameter needs the entity id
                    // it receives from that save.
                    changedParameter.AuditTrailId = Entity.EntityId.Value;
                }
                DatabaseObject<AuditTrailParameter, AuditTrailParameterHistory>.SaveAll(ChangedParameters, service.AuditTrailParameterHistoryRepository);
                scope.Complete();
            }
        }

        /// <summary>
        /// Resets the changed state of this instance. After the <see cref="ResetChanged" /> method has been called
        /// the <c>IsChanged</c> property will be false until another change has been performed.
        /// </summary>
        public override void ResetChanged()
        {
            base.ResetChanged();
            
            foreach (var parameter in ChangedParameters)
            {
                parameter.ResetChanged();
            }
        }

        /// <summary>
        /// Resets the entity.
        /// </summary>
        protected internal override void Reset()
        {
            // Do nothing
        }
        #endregion
    }
}
