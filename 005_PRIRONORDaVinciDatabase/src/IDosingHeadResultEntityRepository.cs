using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IDosingHeadResultEntityRepository : IRepository<DosingHeadResultEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByTaskId(Int64 ? TaskId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByTaskId(Int64 ? TaskId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByItemId(Int64 ? ItemId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByItemId(Int64 ? ItemId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByResultId(Int64 ? ResultId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<DosingHeadResultEntity> SelectByResultId(Int64 ? ResultId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByTaskId(Int64 TaskId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByItemId(Int64 ItemId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByResultId(Int64 ResultId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(DateTime ? CreatedAt, Int64 ? TaskId, Int64 ? ItemId, Int64 ? ResultId, String SubstanceName, String LotId, DateTime ? HeadFillingDate, DateTime ? ExpiryDate, String Id1Name, String Id1Value, String Id2Name, String Id2Value, String Id3Name, String Id3Value, Decimal ? MolarMass, Decimal ? Purity, Decimal ? Density, Byte[] HeadId, String HeadType, Boolean ? IsLiquidHead);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, DateTime ? CreatedAt, Int64 ? TaskId, Int64 ? ItemId, Int64 ? ResultId, String SubstanceName, String LotId, DateTime ? HeadFillingDate, DateTime ? ExpiryDate, String Id1Name, String Id1Value, String Id2Name, String Id2Value, String Id3Name, String Id3Value, Decimal ? MolarMass, Decimal ? Purity, Decimal ? Density, Byte[] HeadId, String HeadType, Boolean ? IsLiquidHead);
    }
}
