namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Repository of the "GroupPermissionEntity" table (permissions granted to a user group).
    /// </summary>
    public class GroupPermissionEntityRepository : EntityRepositoryBase<GroupPermissionEntity>, IGroupPermissionEntityRepository
    {
        public GroupPermissionEntityRepository(ICommandFactory commandFactory)
            : base(commandFactory, "GroupId", "PermissionId", "CreatedAt")
        {
        }

        public ICollection<GroupPermissionEntity> SelectByEntityId(long? EntityId) { return Select("EntityId", EntityId, null); }

        public ICollection<GroupPermissionEntity> SelectByEntityId(long? EntityId, int count) { return Select("EntityId", EntityId, count); }

        public ICollection<GroupPermissionEntity> SelectByGroupId(long? GroupId) { return Select("GroupId", GroupId, null); }

        public ICollection<GroupPermissionEntity> SelectByGroupId(long? GroupId, int count) { return Select("GroupId", GroupId, count); }

        public int DeleteByEntityId(long EntityId) { return DeleteBy("EntityId", EntityId); }

        public int DeleteByGroupId(long GroupId) { return DeleteBy("GroupId", GroupId); }

        public long? Create(long? GroupId, long? PermissionId, DateTime? CreatedAt) { return Insert(null, GroupId, PermissionId, CreatedAt); }

        public void Create(long? EntityId, long? GroupId, long? PermissionId, DateTime? CreatedAt) { Insert(EntityId, GroupId, PermissionId, CreatedAt); }
    }
}
