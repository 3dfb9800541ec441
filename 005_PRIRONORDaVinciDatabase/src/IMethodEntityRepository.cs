using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public interface IMethodEntityRepository : IRepository<MethodEntity>
    {
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByEntityId(Int64 ? EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByEntityId(Int64 ? EntityId, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByStatus(Int32 ? Status);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByStatus(Int32 ? Status, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByMethodName(String MethodName);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByMethodName(String MethodName, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByMethodGroup(Int64 ? MethodGroup);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        ICollection<MethodEntity> SelectByMethodGroup(Int64 ? MethodGroup, int count);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(Int64 EntityId);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByStatus(Int32 Status);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByMethodName(String MethodName);

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByMethodGroup(Int64 MethodGroup);


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        Int64 ? Create(Int64 ? SortOrder, DateTime ? CreatedAt, String CreatedBy, Int32 ? Status, DateTime ? LastEditedAt, String LastEditedBy, Int32 ? Version, Int32 ? MethodType, String MethodName, Int64 ? MethodGroup, String Comment, Boolean ? PredefinedItems, Int32 ? TaskIdCount, String TaskIdName1, String TaskIdName2, String TaskIdName3, String TaskIdDefault1, String TaskIdDefault2, String TaskIdDefault3, Int32 ? TaskIdMode1, Int32 ? TaskIdMode2, Int32 ? TaskIdMode3, Int32 ? ResultIdCount, String ResultIdName1, String ResultIdName2, String ResultIdName3, String ResultIdDefault1, String ResultIdDefault2, String ResultIdDefault3, Int32 ? ResultIdMode1, Int32 ? ResultIdMode2, Int32 ? ResultIdMode3, Int64 ? ToleranceProfileId, Int32 ? InfoUnit, Boolean ? Locked, Boolean ? LftStartup, Decimal ? PreTareWeight, Int32 ? PreTareWeightUnit, Decimal ? AutoZeroThreshold, Int32 ? AutoZeroThresholdUnit, Decimal ? AutoTareThreshold, Int32 ? AutoTareThresholdUnit, Int32 ? AutoProtocol, Boolean ? AutoTaskLabel, Boolean ? AutoExport, Boolean ? AutoWeightTransfer, String ProtocolConfiguration, Int32 ? TaskLabelTemplate, String TaskLabelText, String TaskLabelBarcode, Int32 ? TaskLabelBarcodeDelimiter, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, Int32 ? Int6, Int32 ? Int7, Boolean ? Bool1, Boolean ? Bool2, Boolean ? Bool3, String String1, String String2, String String3, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, String ProtocolConfigurationTask, String ProtocolConfigurationItem, Boolean ? AutoItemLabel, Int32 ? ItemLabelTemplate, String ItemLabelText, String ItemLabelBarcode, Int32 ? ItemLabelBarcodeDelimiter, Int32 ? Int8, Int32 ? Int9, Int32 ? BarcodeScannerDataDestination, Int32 ? PreTareWeightPrecision, Int32 ? AutoZeroThresholdPrecision, Int32 ? AutoTareThresholdPrecision, Int32 ? Int10, Int32 ? Int11, Int32 ? AntistaticStaticDetectMode, Boolean ? AntistaticStaticDetectDisplayApprWeighingError, Decimal ? AntistaticStaticDetectDetectionThreshold, Int32 ? AntistaticIonizerState, Int32 ? AntistaticIonizerDuration, String ProtocolTitle, Boolean ? IsAutomaticTaskCompletionEnabled, Boolean ? IsSmartTracEnabled, Int32 ? TaskLabelCount, Int32 ? ItemLabelCount, Boolean ? Bool5, Int32 ? LabelCuttingMode, Boolean ? Bool4, Int32 ? Int12, Int32 ? Int13);		

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(Int64 ? EntityId, Int64 ? SortOrder, DateTime ? CreatedAt, String CreatedBy, Int32 ? Status, DateTime ? LastEditedAt, String LastEditedBy, Int32 ? Version, Int32 ? MethodType, String MethodName, Int64 ? MethodGroup, String Comment, Boolean ? PredefinedItems, Int32 ? TaskIdCount, String TaskIdName1, String TaskIdName2, String TaskIdName3, String TaskIdDefault1, String TaskIdDefault2, String TaskIdDefault3, Int32 ? TaskIdMode1, Int32 ? TaskIdMode2, Int32 ? TaskIdMode3, Int32 ? ResultIdCount, String ResultIdName1, String ResultIdName2, String ResultIdName3, String ResultIdDefault1, String ResultIdDefault2, String ResultIdDefault3, Int32 ? ResultIdMode1, Int32 ? ResultIdMode2, Int32 ? ResultIdMode3, Int64 ? ToleranceProfileId, Int32 ? InfoUnit, Boolean ? Locked, Boolean ? LftStartup, Decimal ? PreTareWeight, Int32 ? PreTareWeightUnit, Decimal ? AutoZeroThreshold, Int32 ? AutoZeroThresholdUnit, Decimal ? AutoTareThreshold, Int32 ? AutoTareThresholdUnit, Int32 ? AutoProtocol, Boolean ? AutoTaskLabel, Boolean ? AutoExport, Boolean ? AutoWeightTransfer, String ProtocolConfiguration, Int32 ? TaskLabelTemplate, String TaskLabelText, String TaskLabelBarcode, Int32 ? TaskLabelBarcodeDelimiter, Int32 ? Int1, Int32 ? Int2, Int32 ? Int3, Int32 ? Int4, Int32 ? Int5, Int32 ? Int6, Int32 ? Int7, Boolean ? Bool1, Boolean ? Bool2, Boolean ? Bool3, String String1, String String2, String String3, Decimal ? Decimal1, Decimal ? Decimal2, Decimal ? Decimal3, String ProtocolConfigurationTask, String ProtocolConfigurationItem, Boolean ? AutoItemLabel, Int32 ? ItemLabelTemplate, String ItemLabelText, String ItemLabelBarcode, Int32 ? ItemLabelBarcodeDelimiter, Int32 ? Int8, Int32 ? Int9, Int32 ? BarcodeScannerDataDestination, Int32 ? PreTareWeightPrecision, Int32 ? AutoZeroThresholdPrecision, Int32 ? AutoTareThresholdPrecision, Int32 ? Int10, Int32 ? Int11, Int32 ? AntistaticStaticDetectMode, Boolean ? AntistaticStaticDetectDisplayApprWeighingError, Decimal ? AntistaticStaticDetectDetectionThreshold, Int32 ? AntistaticIonizerState, Int32 ? AntistaticIonizerDuration, String ProtocolTitle, Boolean ? IsAutomaticTaskCompletionEnabled, Boolean ? IsSmartTracEnabled, Int32 ? TaskLabelCount, Int32 ? ItemLabelCount, Boolean ? Bool5, Int32 ? LabelCuttingMode, Boolean ? Bool4, Int32 ? Int12, Int32 ? Int13);
    }
}
