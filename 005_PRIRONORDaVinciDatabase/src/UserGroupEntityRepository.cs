namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Repository of the "UserGroupEntity" table (membership of users in groups).
    /// </summary>
    public class UserGroupEntityRepository : EntityRepositoryBase<UserGroupEntity>, IUserGroupEntityRepository
    {
        public UserGroupEntityRepository(ICommandFactory commandFactory)
            : base(commandFactory, "UserId", "GroupId", "CreatedAt")
        {
        }

        public ICollection<UserGroupEntity> SelectByEntityId(long? EntityId) { return Select("EntityId", EntityId, null); }

        public ICollection<UserGroupEntity> SelectByEntityId(long? EntityId, int count) { return Select("EntityId", EntityId, count); }

        public ICollection<UserGroupEntity> SelectByUserId(long? UserId) { return Select("UserId", UserId, null); }

        public ICollection<UserGroupEntity> SelectByUserId(long? UserId, int count) { return Select("UserId", UserId, count); }

        public ICollection<UserGroupEntity> SelectByGroupId(long? GroupId) { return Select("GroupId", GroupId, null); }

        public ICollection<UserGroupEntity> SelectByGroupId(long? GroupId, int count) { return Select("GroupId", GroupId, count); }

        public int DeleteByEntityId(long EntityId) { return DeleteBy("EntityId", EntityId); }

        public int DeleteByUserId(long UserId) { return DeleteBy("UserId", UserId); }

        public int DeleteByGroupId(long GroupId) { return DeleteBy("GroupId", GroupId); }

        public long? Create(long? UserId, long? GroupId, DateTime? CreatedAt) { return Insert(null, UserId, GroupId, CreatedAt); }

        public void Create(long? EntityId, long? UserId, long? GroupId, DateTime? CreatedAt) { Insert(EntityId, UserId, GroupId, CreatedAt); }
    }
}
