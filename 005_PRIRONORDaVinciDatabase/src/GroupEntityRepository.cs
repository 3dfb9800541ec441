namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Repository of the "GroupEntity" table (user groups).
    /// </summary>
    public class GroupEntityRepository : EntityRepositoryBase<GroupEntity>, IGroupEntityRepository
    {
        public GroupEntityRepository(ICommandFactory commandFactory)
            : base(commandFactory, "CreatedAt", "GroupName")
        {
        }

        public ICollection<GroupEntity> SelectByEntityId(long? EntityId) { return Select("EntityId", EntityId, null); }

        public ICollection<GroupEntity> SelectByEntityId(long? EntityId, int count) { return Select("EntityId", EntityId, count); }

        public ICollection<GroupEntity> SelectByGroupName(string GroupName) { return Select("GroupName", GroupName, null); }

        public ICollection<GroupEntity> SelectByGroupName(string GroupName, int count) { return Select("GroupName", GroupName, count); }

        public int DeleteByEntityId(long EntityId) { return DeleteBy("EntityId", EntityId); }

        public int DeleteByGroupName(string GroupName) { return DeleteBy("GroupName", GroupName); }

        public long? Create(DateTime? CreatedAt, string GroupName) { return Insert(null, CreatedAt, GroupName); }

        public void Create(long? EntityId, DateTime? CreatedAt, string GroupName) { Insert(EntityId, CreatedAt, GroupName); }
    }
}
