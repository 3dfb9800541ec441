using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IItemTemplateEntityRepository : IRepository<ItemTemplateEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemTemplateEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemTemplateEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemTemplateEntity> SelectByMethodId(Int64 ? MethodId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<ItemTemplateEntity> SelectByMethodId(Int64 ? MethodId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByMethodId(Int64 MethodId);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(Int64 ? MethodId, Int64 ? SortOrder, DateTime ? CreatedAt, Int32 ? Status, Int32 ? ItemType, String ResultIdValue1, String ResultIdValue2, String ResultIdValue3, Decimal ? TargetWeight, Int32 ? TargetWeightUnit, Int32 ? DisplayUnit, Int32 ? TargetWeightPrecision, Decimal ? LowerTolerance, Decimal ? UpperTolerance, Int32 ? LowerToleranceUnit, Int32 ? UpperToleranceUnit, Int32 ? LowerTolerancePrecision, Int32 ? UpperTolerancePrecision, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, Decimal ? Decimal4, Decimal ? Decimal5, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, String String1, String String2, Int32 ? Int6, Int32 ? Int7, Int32 ? Int8, Boolean ? Bool1, Int32 ? Int9, Int32 ? Int10);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, Int64 ? MethodId, Int64 ? SortOrder, DateTime ? CreatedAt, Int32 ? Status, Int32 ? ItemType, String ResultIdValue1, String ResultIdValue2, String ResultIdValue3, Decimal ? TargetWeight, Int32 ? TargetWeightUnit, Int32 ? DisplayUnit, Int32 ? TargetWeightPrecision, Decimal ? LowerTolerance, Decimal ? UpperTolerance, Int32 ? LowerToleranceUnit, Int32 ? UpperToleranceUnit, Int32 ? LowerTolerancePrecision, Int32 ? UpperTolerancePrecision, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, Decimal ? Decimal4, Decimal ? Decimal5, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, String String1, String String2, Int32 ? Int6, Int32 ? Int7, Int32 ? Int8, Boolean ? Bool1, Int32 ? Int9, Int32 ? Int10);
        int DeleteByMethodGroup(long methodGroup);
    }
}
