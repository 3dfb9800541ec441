using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// A user group stored in the user management database: its name and the operations its
    /// members may execute (one GroupPermissionEntity per operation). Changes are recorded in the
    /// audit trail when it is enabled.
    /// </summary>
    internal class LocalGroup : DatabaseObject<LocalGroup, GroupEntity>, IGroup
    {
        private const string AuditTrailParameterFormat = "{{GroupAuditTrailParameter{0}}}";

        private const string AuditTrailObjectName = "{GroupAuditTrailObjectName}";

        private const string AuditTrailPermissionAllowed = "{GroupAuditTrailParameterPermissionAllowed}";

        private const string AuditTrailPermissionDenied = "{GroupAuditTrailParameterPermissionDenied}";

        private const string AuditTrailAdded = "{GroupAuditTrailActionAdded}";

        private const string AuditTrailDeleted = "{GroupAuditTrailActionDeleted}";

        private const string AuditTrailUpdated = "{GroupAuditTrailActionUpdated}";

        private readonly List<Operation> _permissions;

        public LocalGroup(GroupEntity group, IEnumerable<Operation> permissions)
            : base(group.ThrowIfNull("group"))
        {
            _permissions = new List<Operation>(permissions ?? Enumerable.Empty<Operation>());
        }

        public long GroupId
        {
            get { return Entity.EntityId ?? -1; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        public override long SortOrder
        {
            get { return Entity.EntityId ?? -1; }
            set { }
        }

        public string Name
        {
            get { return Entity.GroupName; }
            set
            {
                var oldValue = Entity.GroupName;
                if (oldValue != value)
                {
                    string message;
                    if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateGroupName(this, value)))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    Entity.GroupName = value;
                    RegisterChange("Name", oldValue, value);
                }
            }
        }

        public IEnumerable<Operation> Permissions
        {
            get { return _permissions; }
        }

        public bool AllowPermissionModification
        {
            get { return true; }
        }

        public void AllowOperation(Operation toAllow)
        {
            if (_permissions.Contains(toAllow))
            {
                return;
            }

            string message;
            if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateAllowOperation(this, toAllow)))
            {
                throw new ArgumentOutOfRangeException("toAllow", message);
            }

            _permissions.Add(toAllow);
            RegisterObjectChange(toAllow, AuditTrailPermissionDenied, AuditTrailPermissionAllowed);
            OnPropertyChanged("Permissions");
        }

        public void DenyOperation(Operation toDeny)
        {
            if (!_permissions.Contains(toDeny))
            {
                return;
            }

            string message;
            if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateDenyOperation(this, toDeny)))
            {
                throw new ArgumentOutOfRangeException("toDeny", message);
            }

            _permissions.Remove(toDeny);
            RegisterObjectChange(toDeny, AuditTrailPermissionAllowed, AuditTrailPermissionDenied);
            OnPropertyChanged("Permissions");
        }

        /// <summary>
        /// Writes the group and its permissions (or deletes them) in one lock transaction.
        /// </summary>
        public bool Save()
        {
            if (IsNew && IsDeleted)
            {
                return true;
            }

            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().UserManagementDal;
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                var permissionRepository = dal.GroupPermissionEntityRepository;
                if (!IsNew)
                {
                    permissionRepository.DeleteByGroupId(GroupId);
                }

                SaveAll(new[] { this }, dal.GroupEntityRepository);

                if (!IsDeleted)
                {
                    foreach (var operation in _permissions)
                    {
                        permissionRepository.Create(GroupId, (long)operation, DateTime.Now);
                    }
                }

                scope.Complete();
            }

            return true;
        }

        public override void WriteAuditTrail()
        {
            WriteAuditTrail(AuditTrailObjectName, Name);
        }

        protected internal override void Reset()
        {
            // A group that was never saved has no database row to reload from.
            if (IsNew)
            {
                return;
            }

            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().UserManagementDal;
            var group = dal.GroupEntityRepository.SelectByEntityId(Entity.EntityId).FirstOrDefault();
            _permissions.Clear();
            _permissions.AddRange(dal.GroupPermissionEntityRepository.SelectByGroupId(Entity.EntityId).Select(entity => (Operation)entity.PermissionId));
            Reset(group);
        }

        protected override string TranslatePropertyName(string propertyName)
        {
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        protected override string TranslateAction(ActionType action)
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
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }
    }
}
