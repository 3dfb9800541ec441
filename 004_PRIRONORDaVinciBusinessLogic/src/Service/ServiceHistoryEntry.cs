/*
 * Wraps one stored service-history record so callers can read it, edit it and persist it. Every
 * property reads from or writes to the wrapped Entity. While the record has no id, EntityId
 * reports 0 and SortOrder reports -1, and the creation time is returned converted to local time.
 * The three editable setters write to Entity only when the new value differs, and then set
 * HasChanged. Save resolves the service repository and writes this single object through the base
 * SaveAll inside a lock transaction scope.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using  PRIRONOR.Spectra.BaseFramework.Transactions;
namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public class ServiceHistoryEntry : DatabaseObject<ServiceHistoryEntry, ServiceHistory>
    {
        public ServiceHistoryEntry()
            :this(new ServiceHistory())
        {
        } 

        /// <summary>
        /// Wraps an existing record, such as one read by the repository; a null entity is rejected
        /// by ThrowIfNull before the base constructor runs.
        /// </summary>
        internal ServiceHistoryEntry(ServiceHistory entity)
            :base(ParameterHelper.ThrowIfNull(entity, "entity"))
        {
        }

        public long EntityId
        {
            get 
            {
                var value = Entity.EntityId;
                // A record without an id yet, such as one made by the parameterless constructor,
                // reports 0 here.
                return value == null ? 0 : value.Value;
            }
        }

        public DateTime CreatedAt
        {
            get { return Entity.CreatedAt.ToLocalTime(); }
        }

        public DateTime? LastServiceDate
        {
            get
            {
                return Entity.LastServiceDate;
            }
            set 
            {
                // Assigning an equal value, including null over null, leaves HasChanged untouched.
                if(Entity.LastServiceDate != value)
                {
                    Entity.LastServiceDate = value;
                    HasChanged = true;
                }
            }
        }

        public DateTime? NextServiceDate
        {
            get
            {
                return Entity.NextServiceDate;
            }
            set
            {
                if (Entity.NextServiceDate != value)
                {
                    Entity.NextServiceDate = value;
                    HasChanged = true;
                }
            }
        }

        public string UserName
        {
            get
            {
                return Entity.UserName;
            }
            set
            {
                if (Entity.UserName != value)
                {
                    Entity.UserName = value;
                    HasChanged = true;
                }
            }
        }

        public void Save()
        {
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().ServiceDal;
            using (var transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                SaveAll(new[]{this}, dal.ServiceHistoryRepository);
                // Reached only after SaveAll returns, so an exception from SaveAll skips Complete.
                transaction.Complete();
            }
        }

        protected internal override void Reset()
        {
        }

        public override bool IsNew { get { return Entity.IsNew; } }
        public override bool IsAuditTrailEnabled { get { return false; } }
        public override long SortOrder
        {
            get
            {
                var value = Entity.EntityId;
                // An unsaved record sorts as -1, and the setter ignores assignments, so the order
                // always follows the stored id.
                return value == null ? -1 : value.Value;
            }
            set { }
        }
    }
}
