namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Repository of the "SoftwareHistory" table (installed software versions).
    /// </summary>
    public class SoftwareHistoryRepository : EntityRepositoryBase<SoftwareHistory>, ISoftwareHistoryRepository
    {
        public SoftwareHistoryRepository(ICommandFactory commandFactory)
            : base(commandFactory, "CreatedAt", "Name", "Number", "Version", "UserName", "Mode", "HardwareId")
        {
        }

        public ICollection<SoftwareHistory> SelectByEntityId(long? EntityId) { return Select("EntityId", EntityId, null); }

        public ICollection<SoftwareHistory> SelectByEntityId(long? EntityId, int count) { return Select("EntityId", EntityId, count); }

        public int DeleteByEntityId(long EntityId) { return DeleteBy("EntityId", EntityId); }

        public long? Create(DateTime? CreatedAt, string Name, string Number, string Version, string UserName, int? Mode, string HardwareId)
        {
            return Insert(null, CreatedAt, Name, Number, Version, UserName, Mode, HardwareId);
        }

        public void Create(long? EntityId, DateTime? CreatedAt, string Name, string Number, string Version, string UserName, int? Mode, string HardwareId)
        {
            Insert(EntityId, CreatedAt, Name, Number, Version, UserName, Mode, HardwareId);
        }
    }
}
