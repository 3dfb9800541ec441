namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Repository of the "SystemSettingsEntity" table (key / value pairs of the system settings).
    /// </summary>
    public class SystemSettingsEntityRepository : EntityRepositoryBase<SystemSettingsEntity>, ISystemSettingsEntityRepository
    {
        public SystemSettingsEntityRepository(ICommandFactory commandFactory)
            : base(commandFactory, "CreatedAt", "Key", "Value")
        {
        }

        public ICollection<SystemSettingsEntity> SelectByEntityId(long? EntityId) { return Select("EntityId", EntityId, null); }

        public ICollection<SystemSettingsEntity> SelectByEntityId(long? EntityId, int count) { return Select("EntityId", EntityId, count); }

        public ICollection<SystemSettingsEntity> SelectByKey(string Key) { return Select("Key", Key, null); }

        public ICollection<SystemSettingsEntity> SelectByKey(string Key, int count) { return Select("Key", Key, count); }

        public int DeleteByEntityId(long EntityId) { return DeleteBy("EntityId", EntityId); }

        public int DeleteByKey(string Key) { return DeleteBy("Key", Key); }

        public long? Create(DateTime? CreatedAt, string Key, string Value) { return Insert(null, CreatedAt, Key, Value); }

        public void Create(long? EntityId, DateTime? CreatedAt, string Key, string Value) { Insert(EntityId, CreatedAt, Key, Value); }
    }
}
