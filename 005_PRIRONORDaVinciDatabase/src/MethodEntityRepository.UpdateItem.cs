using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Data.Common;
using System.Globalization;
using PRIRONOR.DaVinci;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
    {
        /// <summary>
        /// Updates the existing <see cref="MethodEntity"/> in the database.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(MethodEntity item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"MethodEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"CreatedBy\" = @CreatedBy, \"Status\" = @Status, \"LastEditedAt\" = @LastEditedAt, \"LastEditedBy\" = @LastEditedBy, \"Version\" = @Version, \"MethodType\" = @MethodType, \"MethodName\" = @MethodName, \"MethodGroup\" = @MethodGroup, \"Comment\" = @Comment, \"PredefinedItems\" = @PredefinedItems, \"TaskIdCount\" = @TaskIdCount, \"TaskIdName1\" = @TaskIdName1, \"TaskIdName2\" = @TaskIdName2, \"TaskIdName3\" = @TaskIdName3, \"TaskIdDefault1\" = @TaskIdDefault1, \"TaskIdDefault2\" = @TaskIdDefault2, \"TaskIdDefault3\" = @TaskIdDefault3, \"TaskIdMode1\" = @TaskIdMode1, \"TaskIdMode2\" = @TaskIdMode2, \"TaskIdMode3\" = @TaskIdMode3, \"ResultIdCount\" = @ResultIdCount, \"ResultIdName1\" = @ResultIdName1, \"ResultIdName2\" = @ResultIdName2, \"ResultIdName3\" = @ResultIdName3, \"ResultIdDefault1\" = @ResultIdDefault1, \"ResultIdDefault2\" = @ResultIdDefault2, \"ResultIdDefault3\" = @ResultIdDefault3, \"ResultIdMode1\" = @ResultIdMode1, \"ResultIdMode2\" = @ResultIdMode2, \"ResultIdMode3\" = @ResultIdMode3, \"ToleranceProfileId\" = @ToleranceProfileId, \"InfoUnit\" = @InfoUnit, \"Locked\" = @Locked, \"LftStartup\" = @LftStartup, \"PreTareWeight\" = @PreTareWeight, \"PreTareWeightUnit\" = @PreTareWeightUnit, \"AutoZeroThreshold\" = @AutoZeroThreshold, \"AutoZeroThresholdUnit\" = @AutoZeroThresholdUnit, \"AutoTareThreshold\" = @AutoTareThreshold, \"AutoTareThresholdUnit\" = @AutoTareThresholdUnit, \"AutoProtocol\" = @AutoProtocol, \"AutoTaskLabel\" = @AutoTaskLabel, \"AutoExport\" = @AutoExport, \"AutoWeightTransfer\" = @AutoWeightTransfer, \"ProtocolConfiguration\" = @ProtocolConfiguration, \"TaskLabelTemplate\" = @TaskLabelTemplate, \"TaskLabelText\" = @TaskLabelText, \"TaskLabelBarcode\" = @TaskLabelBarcode, \"TaskLabelBarcodeDelimiter\" = @TaskLabelBarcodeDelimiter, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"Int6\" = @Int6, \"Int7\" = @Int7, \"Bool1\" = @Bool1, \"Bool2\" = @Bool2, \"Bool3\" = @Bool3, \"String1\" = @String1, \"String2\" = @String2, \"String3\" = @String3, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"ProtocolConfigurationTask\" = @ProtocolConfigurationTask, \"ProtocolConfigurationItem\" = @ProtocolConfigurationItem, \"AutoItemLabel\" = @AutoItemLabel, \"ItemLabelTemplate\" = @ItemLabelTemplate, \"ItemLabelText\" = @ItemLabelText, \"ItemLabelBarcode\" = @ItemLabelBarcode, \"ItemLabelBarcodeDelimiter\" = @ItemLabelBarcodeDelimiter, \"Int8\" = @Int8, \"Int9\" = @Int9, \"BarcodeScannerDataDestination\" = @BarcodeScannerDataDestination, \"PreTareWeightPrecision\" = @PreTareWeightPrecision, \"AutoZeroThresholdPrecision\" = @AutoZeroThresholdPrecision, \"AutoTareThresholdPrecision\" = @AutoTareThresholdPrecision, \"Int10\" = @Int10, \"Int11\" = @Int11, \"AntistaticStaticDetectMode\" = @AntistaticStaticDetectMode, \"AntistaticStaticDetectDisplayApprWeighingError\" = @AntistaticStaticDetectDisplayApprWeighingError, \"AntistaticStaticDetectDetectionThreshold\" = @AntistaticStaticDetectDetectionThreshold, \"AntistaticIonizerState\" = @AntistaticIonizerState, \"AntistaticIonizerDuration\" = @AntistaticIonizerDuration, \"ProtocolTitle\" = @ProtocolTitle, \"IsAutomaticTaskCompletionEnabled\" = @IsAutomaticTaskCompletionEnabled, \"IsSmartTracEnabled\" = @IsSmartTracEnabled, \"TaskLabelCount\" = @TaskLabelCount, \"ItemLabelCount\" = @ItemLabelCount, \"Bool5\" = @Bool5, \"LabelCuttingMode\" = @LabelCuttingMode, \"Bool4\" = @Bool4, \"Int12\" = @Int12, \"Int13\" = @Int13 WHERE \"EntityId\" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)item.EntityId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = (object)item.SortOrder;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                _commandFactory.AddParameter(command, "@CreatedBy", DbType.String);
                ((IDataParameter)command.Parameters["@CreatedBy"]).Value = item.CreatedBy != null ? (object)item.CreatedBy : DBNull.Value;
                _commandFactory.AddParameter(command, "@Status", DbType.Int32);
                ((IDataParameter)command.Parameters["@Status"]).Value = (object)item.Status;
                _commandFactory.AddParameter(command, "@LastEditedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@LastEditedAt"]).Value = (object)item.LastEditedAt;
                _commandFactory.AddParameter(command, "@LastEditedBy", DbType.String);
                ((IDataParameter)command.Parameters["@LastEditedBy"]).Value = item.LastEditedBy != null ? (object)item.LastEditedBy : DBNull.Value;
                _commandFactory.AddParameter(command, "@Version", DbType.Int32);
                ((IDataParameter)command.Parameters["@Version"]).Value = (object)item.Version;
                _commandFactory.AddParameter(command, "@MethodType", DbType.Int32);
                ((IDataParameter)command.Parameters["@MethodType"]).Value = (object)item.MethodType;
                _commandFactory.AddParameter(command, "@MethodName", DbType.String);
                ((IDataParameter)command.Parameters["@MethodName"]).Value = item.MethodName != null ? (object)item.MethodName : DBNull.Value;
                _commandFactory.AddParameter(command, "@MethodGroup", DbType.Int64);
                ((IDataParameter)command.Parameters["@MethodGroup"]).Value = (object)item.MethodGroup;
                _commandFactory.AddParameter(command, "@Comment", DbType.String);
                ((IDataParameter)command.Parameters["@Comment"]).Value = item.Comment != null ? (object)item.Comment : DBNull.Value;
                _commandFactory.AddParameter(command, "@PredefinedItems", DbType.Boolean);
                ((IDataParameter)command.Parameters["@PredefinedItems"]).Value = (object)item.PredefinedItems;
                _commandFactory.AddParameter(command, "@TaskIdCount", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskIdCount"]).Value = (object)item.TaskIdCount;
                _commandFactory.AddParameter(command, "@TaskIdName1", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdName1"]).Value = item.TaskIdName1 != null ? (object)item.TaskIdName1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdName2", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdName2"]).Value = item.TaskIdName2 != null ? (object)item.TaskIdName2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdName3", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdName3"]).Value = item.TaskIdName3 != null ? (object)item.TaskIdName3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdDefault1", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdDefault1"]).Value = item.TaskIdDefault1 != null ? (object)item.TaskIdDefault1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdDefault2", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdDefault2"]).Value = item.TaskIdDefault2 != null ? (object)item.TaskIdDefault2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdDefault3", DbType.String);
                ((IDataParameter)command.Parameters["@TaskIdDefault3"]).Value = item.TaskIdDefault3 != null ? (object)item.TaskIdDefault3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskIdMode1", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskIdMode1"]).Value = (object)item.TaskIdMode1;
                _commandFactory.AddParameter(command, "@TaskIdMode2", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskIdMode2"]).Value = (object)item.TaskIdMode2;
                _commandFactory.AddParameter(command, "@TaskIdMode3", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskIdMode3"]).Value = (object)item.TaskIdMode3;
                _commandFactory.AddParameter(command, "@ResultIdCount", DbType.Int32);
                ((IDataParameter)command.Parameters["@ResultIdCount"]).Value = (object)item.ResultIdCount;
                _commandFactory.AddParameter(command, "@ResultIdName1", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdName1"]).Value = item.ResultIdName1 != null ? (object)item.ResultIdName1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdName2", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdName2"]).Value = item.ResultIdName2 != null ? (object)item.ResultIdName2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdName3", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdName3"]).Value = item.ResultIdName3 != null ? (object)item.ResultIdName3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdDefault1", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdDefault1"]).Value = item.ResultIdDefault1 != null ? (object)item.ResultIdDefault1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdDefault2", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdDefault2"]).Value = item.ResultIdDefault2 != null ? (object)item.ResultIdDefault2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdDefault3", DbType.String);
                ((IDataParameter)command.Parameters["@ResultIdDefault3"]).Value = item.ResultIdDefault3 != null ? (object)item.ResultIdDefault3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultIdMode1", DbType.Int32);
                ((IDataParameter)command.Parameters["@ResultIdMode1"]).Value = (object)item.ResultIdMode1;
                _commandFactory.AddParameter(command, "@ResultIdMode2", DbType.Int32);
                ((IDataParameter)command.Parameters["@ResultIdMode2"]).Value = (object)item.ResultIdMode2;
                _commandFactory.AddParameter(command, "@ResultIdMode3", DbType.Int32);
                ((IDataParameter)command.Parameters["@ResultIdMode3"]).Value = (object)item.ResultIdMode3;
                _commandFactory.AddParameter(command, "@ToleranceProfileId", DbType.Int64);
                ((IDataParameter)command.Parameters["@ToleranceProfileId"]).Value = (object)item.ToleranceProfileId;
                _commandFactory.AddParameter(command, "@InfoUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@InfoUnit"]).Value = item.InfoUnit.HasValue ? (object)item.InfoUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@Locked", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Locked"]).Value = (object)item.Locked;
                _commandFactory.AddParameter(command, "@LftStartup", DbType.Boolean);
                ((IDataParameter)command.Parameters["@LftStartup"]).Value = (object)item.LftStartup;
                _commandFactory.AddParameter(command, "@PreTareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@PreTareWeight"]).Value = item.PreTareWeight.HasValue ? (object)item.PreTareWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@PreTareWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@PreTareWeightUnit"]).Value = item.PreTareWeightUnit.HasValue ? (object)item.PreTareWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoZeroThreshold", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AutoZeroThreshold"]).Value = item.AutoZeroThreshold.HasValue ? (object)item.AutoZeroThreshold : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoZeroThresholdUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AutoZeroThresholdUnit"]).Value = item.AutoZeroThresholdUnit.HasValue ? (object)item.AutoZeroThresholdUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoTareThreshold", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AutoTareThreshold"]).Value = item.AutoTareThreshold.HasValue ? (object)item.AutoTareThreshold : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoTareThresholdUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AutoTareThresholdUnit"]).Value = item.AutoTareThresholdUnit.HasValue ? (object)item.AutoTareThresholdUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoProtocol", DbType.Int32);
                ((IDataParameter)command.Parameters["@AutoProtocol"]).Value = item.AutoProtocol.HasValue ? (object)item.AutoProtocol : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoTaskLabel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@AutoTaskLabel"]).Value = (object)item.AutoTaskLabel;
                _commandFactory.AddParameter(command, "@AutoExport", DbType.Boolean);
                ((IDataParameter)command.Parameters["@AutoExport"]).Value = (object)item.AutoExport;
                _commandFactory.AddParameter(command, "@AutoWeightTransfer", DbType.Boolean);
                ((IDataParameter)command.Parameters["@AutoWeightTransfer"]).Value = (object)item.AutoWeightTransfer;
                _commandFactory.AddParameter(command, "@ProtocolConfiguration", DbType.String);
                ((IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = item.ProtocolConfiguration != null ? (object)item.ProtocolConfiguration : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskLabelTemplate", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskLabelTemplate"]).Value = item.TaskLabelTemplate.HasValue ? (object)item.TaskLabelTemplate : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskLabelText", DbType.String);
                ((IDataParameter)command.Parameters["@TaskLabelText"]).Value = item.TaskLabelText != null ? (object)item.TaskLabelText : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskLabelBarcode", DbType.String);
                ((IDataParameter)command.Parameters["@TaskLabelBarcode"]).Value = item.TaskLabelBarcode != null ? (object)item.TaskLabelBarcode : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskLabelBarcodeDelimiter", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskLabelBarcodeDelimiter"]).Value = item.TaskLabelBarcodeDelimiter.HasValue ? (object)item.TaskLabelBarcodeDelimiter : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int1", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int2", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int3", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int4", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int5", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int6", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int7", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int7"]).Value = item.Int7.HasValue ? (object)item.Int7 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Bool1", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Bool1"]).Value = item.Bool1.HasValue ? (object)item.Bool1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Bool2", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Bool2"]).Value = item.Bool2.HasValue ? (object)item.Bool2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Bool3", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Bool3"]).Value = item.Bool3.HasValue ? (object)item.Bool3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@String1", DbType.String);
                ((IDataParameter)command.Parameters["@String1"]).Value = item.String1 != null ? (object)item.String1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@String2", DbType.String);
                ((IDataParameter)command.Parameters["@String2"]).Value = item.String2 != null ? (object)item.String2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@String3", DbType.String);
                ((IDataParameter)command.Parameters["@String3"]).Value = item.String3 != null ? (object)item.String3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ProtocolConfigurationTask", DbType.String);
                ((IDataParameter)command.Parameters["@ProtocolConfigurationTask"]).Value = item.ProtocolConfigurationTask != null ? (object)item.ProtocolConfigurationTask : DBNull.Value;
                _commandFactory.AddParameter(command, "@ProtocolConfigurationItem", DbType.String);
                ((IDataParameter)command.Parameters["@ProtocolConfigurationItem"]).Value = item.ProtocolConfigurationItem != null ? (object)item.ProtocolConfigurationItem : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoItemLabel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@AutoItemLabel"]).Value = (object)item.AutoItemLabel;
                _commandFactory.AddParameter(command, "@ItemLabelTemplate", DbType.Int32);
                ((IDataParameter)command.Parameters["@ItemLabelTemplate"]).Value = item.ItemLabelTemplate.HasValue ? (object)item.ItemLabelTemplate : DBNull.Value;
                _commandFactory.AddParameter(command, "@ItemLabelText", DbType.String);
                ((IDataParameter)command.Parameters["@ItemLabelText"]).Value = item.ItemLabelText != null ? (object)item.ItemLabelText : DBNull.Value;
                _commandFactory.AddParameter(command, "@ItemLabelBarcode", DbType.String);
                ((IDataParameter)command.Parameters["@ItemLabelBarcode"]).Value = item.ItemLabelBarcode != null ? (object)item.ItemLabelBarcode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ItemLabelBarcodeDelimiter", DbType.Int32);
                ((IDataParameter)command.Parameters["@ItemLabelBarcodeDelimiter"]).Value = item.ItemLabelBarcodeDelimiter.HasValue ? (object)item.ItemLabelBarcodeDelimiter : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int8", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int8"]).Value = item.Int8.HasValue ? (object)item.Int8 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int9", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int9"]).Value = item.Int9.HasValue ? (object)item.Int9 : DBNull.Value;
                _commandFactory.AddParameter(command, "@BarcodeScannerDataDestination", DbType.Int32);
                ((IDataParameter)command.Parameters["@BarcodeScannerDataDestination"]).Value = item.BarcodeScannerDataDestination.HasValue ? (object)item.BarcodeScannerDataDestination : DBNull.Value;
                _commandFactory.AddParameter(command, "@PreTareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@PreTareWeightPrecision"]).Value = item.PreTareWeightPrecision.HasValue ? (object)item.PreTareWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoZeroThresholdPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@AutoZeroThresholdPrecision"]).Value = item.AutoZeroThresholdPrecision.HasValue ? (object)item.AutoZeroThresholdPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@AutoTareThresholdPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@AutoTareThresholdPrecision"]).Value = item.AutoTareThresholdPrecision.HasValue ? (object)item.AutoTareThresholdPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int10", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int10"]).Value = item.Int10.HasValue ? (object)item.Int10 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int11", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int11"]).Value = item.Int11.HasValue ? (object)item.Int11 : DBNull.Value;
                _commandFactory.AddParameter(command, "@AntistaticStaticDetectMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@AntistaticStaticDetectMode"]).Value = item.AntistaticStaticDetectMode.HasValue ? (object)item.AntistaticStaticDetectMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@AntistaticStaticDetectDisplayApprWeighingError", DbType.Boolean);
                ((IDataParameter)command.Parameters["@AntistaticStaticDetectDisplayApprWeighingError"]).Value = item.AntistaticStaticDetectDisplayApprWeighingError.HasValue ? (object)item.AntistaticStaticDetectDisplayApprWeighingError : DBNull.Value;
                _commandFactory.AddParameter(command, "@AntistaticStaticDetectDetectionThreshold", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AntistaticStaticDetectDetectionThreshold"]).Value = item.AntistaticStaticDetectDetectionThreshold.HasValue ? (object)item.AntistaticStaticDetectDetectionThreshold : DBNull.Value;
                _commandFactory.AddParameter(command, "@AntistaticIonizerState", DbType.Int32);
                ((IDataParameter)command.Parameters["@AntistaticIonizerState"]).Value = (object)item.AntistaticIonizerState;
                _commandFactory.AddParameter(command, "@AntistaticIonizerDuration", DbType.Int32);
                ((IDataParameter)command.Parameters["@AntistaticIonizerDuration"]).Value = item.AntistaticIonizerDuration.HasValue ? (object)item.AntistaticIonizerDuration : DBNull.Value;
                _commandFactory.AddParameter(command, "@ProtocolTitle", DbType.String);
                ((IDataParameter)command.Parameters["@ProtocolTitle"]).Value = item.ProtocolTitle != null ? (object)item.ProtocolTitle : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsAutomaticTaskCompletionEnabled", DbType.Boolean);
                ((IDataParameter)command.Parameters["@IsAutomaticTaskCompletionEnabled"]).Value = item.IsAutomaticTaskCompletionEnabled.HasValue ? (object)item.IsAutomaticTaskCompletionEnabled : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsSmartTracEnabled", DbType.Boolean);
                ((IDataParameter)command.Parameters["@IsSmartTracEnabled"]).Value = item.IsSmartTracEnabled.HasValue ? (object)item.IsSmartTracEnabled : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskLabelCount", DbType.Int32);
                ((IDataParameter)command.Parameters["@TaskLabelCount"]).Value = item.TaskLabelCount.HasValue ? (object)item.TaskLabelCount : DBNull.Value;
                _commandFactory.AddParameter(command, "@ItemLabelCount", DbType.Int32);
                ((IDataParameter)command.Parameters["@ItemLabelCount"]).Value = item.ItemLabelCount.HasValue ? (object)item.ItemLabelCount : DBNull.Value;
                _commandFactory.AddParameter(command, "@Bool5", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Bool5"]).Value = item.Bool5.HasValue ? (object)item.Bool5 : DBNull.Value;
                _commandFactory.AddParameter(command, "@LabelCuttingMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@LabelCuttingMode"]).Value = item.LabelCuttingMode.HasValue ? (object)item.LabelCuttingMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@Bool4", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Bool4"]).Value = item.Bool4.HasValue ? (object)item.Bool4 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int12", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int12"]).Value = item.Int12.HasValue ? (object)item.Int12 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int13", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int13"]).Value = item.Int13.HasValue ? (object)item.Int13 : DBNull.Value;

                int numAffected = command.ExecuteNonQuery();
                if (numAffected == 0)
                {
                    Create(item);
                }
                else if (numAffected != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", numAffected));
                }
            }
        }
    }
}
