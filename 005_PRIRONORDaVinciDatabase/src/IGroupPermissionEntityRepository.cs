using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IGroupPermissionEntityRepository : IRepository<GroupPermissionEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupPermissionEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupPermissionEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupPermissionEntity> SelectByGroupId(Int64 ? GroupId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<GroupPermissionEntity> SelectByGroupId(Int64 ? GroupId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByGroupId(Int64 GroupId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(Int64 ? GroupId, Int64 ? PermissionId, DateTime ? CreatedAt);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, Int64 ? GroupId, Int64 ? PermissionId, DateTime ? CreatedAt);
    }
}
