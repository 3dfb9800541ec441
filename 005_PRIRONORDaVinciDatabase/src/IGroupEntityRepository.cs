using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IGroupEntityRepository : IRepository<GroupEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupEntity> SelectByGroupName(String GroupName);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupEntity> SelectByGroupName(String GroupName, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByGroupName(String GroupName);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(DateTime ? CreatedAt, String GroupName);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, DateTime ? CreatedAt, String GroupName);
    }
}
