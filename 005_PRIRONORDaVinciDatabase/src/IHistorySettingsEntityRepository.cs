using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IHistorySettingsEntityRepository : IRepository<HistorySettingsEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<HistorySettingsEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<HistorySettingsEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<HistorySettingsEntity> SelectByKey(String Key);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<HistorySettingsEntity> SelectByKey(String Key, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByKey(String Key);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(DateTime ? CreatedAt, String Key, String Value);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, DateTime ? CreatedAt, String Key, String Value);
    }
}
