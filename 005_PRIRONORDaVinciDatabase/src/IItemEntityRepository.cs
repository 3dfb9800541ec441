using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IItemEntityRepository : IRepository<ItemEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByTaskId(Int64 ? TaskId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByTaskId(Int64 ? TaskId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByItemTemplateId(Int64 ? ItemTemplateId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemEntity> SelectByItemTemplateId(Int64 ? ItemTemplateId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByTaskId(Int64 TaskId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByItemTemplateId(Int64 ItemTemplateId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(Int64 ? TaskId, Int64 ? ItemTemplateId, Int64 ? SortOrder, DateTime ? CreatedAt, String ResultIdValue1, String ResultIdValue2, String ResultIdValue3, Boolean ? Excluded, String Comment, Decimal ? TargetWeight, Int32 ? TargetWeightUnit, Int32 ? DisplayUnit, Int32 ? TargetWeightPrecision, Decimal ? LowerTolerance, Decimal ? UpperTolerance, Int32 ? LowerToleranceUnit, Int32 ? UpperToleranceUnit, Int32 ? LowerTolerancePrecision, Int32 ? UpperTolerancePrecision, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, Decimal ? Decimal4, Decimal ? Decimal5, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, String String1, String String2, Int32 ? Int6);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, Int64 ? TaskId, Int64 ? ItemTemplateId, Int64 ? SortOrder, DateTime ? CreatedAt, String ResultIdValue1, String ResultIdValue2, String ResultIdValue3, Boolean ? Excluded, String Comment, Decimal ? TargetWeight, Int32 ? TargetWeightUnit, Int32 ? DisplayUnit, Int32 ? TargetWeightPrecision, Decimal ? LowerTolerance, Decimal ? UpperTolerance, Int32 ? LowerToleranceUnit, Int32 ? UpperToleranceUnit, Int32 ? LowerTolerancePrecision, Int32 ? UpperTolerancePrecision, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, Decimal ? Decimal4, Decimal ? Decimal5, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, String String1, String String2, Int32 ? Int6);
        int DeleteByMethodGroup(long methodGroup);
    }
}
