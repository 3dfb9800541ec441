using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.BaseFramework.Data;
using PRIRONOR.DaVinci.Base.Common;

#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Database
{
    public partial class MethodEntityRepository : IMethodEntityRepository
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<MethodEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (var cmd = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.CreatedBy != null && item.CreatedBy.Length > 32) throw new ArgumentException("Max length for CreatedBy is 32");
                    if (item.LastEditedBy != null && item.LastEditedBy.Length > 32) throw new ArgumentException("Max length for LastEditedBy is 32");
                    if (item.MethodName != null && item.MethodName.Length > 32) throw new ArgumentException("Max length for MethodName is 32");
                    if (item.Comment != null && item.Comment.Length > 512) throw new ArgumentException("Max length for Comment is 512");
                    if (item.TaskIdName1 != null && item.TaskIdName1.Length > 32) throw new ArgumentException("Max length for TaskIdName1 is 32");
                    if (item.TaskIdName2 != null && item.TaskIdName2.Length > 32) throw new ArgumentException("Max length for TaskIdName2 is 32");
                    if (item.TaskIdName3 != null && item.TaskIdName3.Length > 32) throw new ArgumentException("Max length for TaskIdName3 is 32");
                    if (item.TaskIdDefault1 != null && item.TaskIdDefault1.Length > 32) throw new ArgumentException("Max length for TaskIdDefault1 is 32");
                    if (item.TaskIdDefault2 != null && item.TaskIdDefault2.Length > 32) throw new ArgumentException("Max length for TaskIdDefault2 is 32");
                    if (item.TaskIdDefault3 != null && item.TaskIdDefault3.Length > 32) throw new ArgumentException("Max length for TaskIdDefault3 is 32");
                    if (item.ResultIdName1 != null && item.ResultIdName1.Length > 32) throw new ArgumentException("Max length for ResultIdName1 is 32");
                    if (item.ResultIdName2 != null && item.ResultIdName2.Length > 32) throw new ArgumentException("Max length for ResultIdName2 is 32");
                    if (item.ResultIdName3 != null && item.ResultIdName3.Length > 32) throw new ArgumentException("Max length for ResultIdName3 is 32");
                    if (item.ResultIdDefault1 != null && item.ResultIdDefault1.Length > 32) throw new ArgumentException("Max length for ResultIdDefault1 is 32");
                    if (item.ResultIdDefault2 != null && item.ResultIdDefault2.Length > 32) throw new ArgumentException("Max length for ResultIdDefault2 is 32");
                    if (item.ResultIdDefault3 != null && item.ResultIdDefault3.Length > 32) throw new ArgumentException("Max length for ResultIdDefault3 is 32");
                    if (item.ProtocolConfiguration != null && item.ProtocolConfiguration.Length > 256) throw new ArgumentException("Max length for ProtocolConfiguration is 256");
                    if (item.TaskLabelText != null && item.TaskLabelText.Length > 512) throw new ArgumentException("Max length for TaskLabelText is 512");
                    if (item.TaskLabelBarcode != null && item.TaskLabelBarcode.Length > 256) throw new ArgumentException("Max length for TaskLabelBarcode is 256");
                    if (item.String1 != null && item.String1.Length > 512) throw new ArgumentException("Max length for String1 is 512");
                    if (item.String2 != null && item.String2.Length > 512) throw new ArgumentException("Max length for String2 is 512");
                    if (item.String3 != null && item.String3.Length > 512) throw new ArgumentException("Max length for String3 is 512");
                    if (item.ProtocolConfigurationTask != null && item.ProtocolConfigurationTask.Length > 256) throw new ArgumentException("Max length for ProtocolConfigurationTask is 256");
                    if (item.ProtocolConfigurationItem != null && item.ProtocolConfigurationItem.Length > 256) throw new ArgumentException("Max length for ProtocolConfigurationItem is 256");
                    if (item.ItemLabelText != null && item.ItemLabelText.Length > 512) throw new ArgumentException("Max length for ItemLabelText is 512");
                    if (item.ItemLabelBarcode != null && item.ItemLabelBarcode.Length > 256) throw new ArgumentException("Max length for ItemLabelBarcode is 256");
                    if (item.ProtocolTitle != null && item.ProtocolTitle.Length > 32) throw new ArgumentException("Max length for ProtocolTitle is 32");
                }
                cmd.Parameters.Clear();
                cmd.CommandText = "INSERT INTO \"MethodEntity\" (\"SortOrder\", \"CreatedAt\", \"CreatedBy\", \"Status\", \"LastEditedAt\", \"LastEditedBy\", \"Version\", \"MethodType\", \"MethodName\", \"MethodGroup\", \"Comment\", \"PredefinedItems\", \"TaskIdCount\", \"TaskIdName1\", \"TaskIdName2\", \"TaskIdName3\", \"TaskIdDefault1\", \"TaskIdDefault2\", \"TaskIdDefault3\", \"TaskIdMode1\", \"TaskIdMode2\", \"TaskIdMode3\", \"ResultIdCount\", \"ResultIdName1\", \"ResultIdName2\", \"ResultIdName3\", \"ResultIdDefault1\", \"ResultIdDefault2\", \"ResultIdDefault3\", \"ResultIdMode1\", \"ResultIdMode2\", \"ResultIdMode3\", \"ToleranceProfileId\", \"InfoUnit\", \"Locked\", \"LftStartup\", \"PreTareWeight\", \"PreTareWeightUnit\", \"AutoZeroThreshold\", \"AutoZeroThresholdUnit\", \"AutoTareThreshold\", \"AutoTareThresholdUnit\", \"AutoProtocol\", \"AutoTaskLabel\", \"AutoExport\", \"AutoWeightTransfer\", \"ProtocolConfiguration\", \"TaskLabelTemplate\", \"TaskLabelText\", \"TaskLabelBarcode\", \"TaskLabelBarcodeDelimiter\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"Int6\", \"Int7\", \"Bool1\", \"Bool2\", \"Bool3\", \"String1\", \"String2\", \"String3\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"ProtocolConfigurationTask\", \"ProtocolConfigurationItem\", \"AutoItemLabel\", \"ItemLabelTemplate\", \"ItemLabelText\", \"ItemLabelBarcode\", \"ItemLabelBarcodeDelimiter\", \"Int8\", \"Int9\", \"BarcodeScannerDataDestination\", \"PreTareWeightPrecision\", \"AutoZeroThresholdPrecision\", \"AutoTareThresholdPrecision\", \"Int10\", \"Int11\", \"AntistaticStaticDetectMode\", \"AntistaticStaticDetectDisplayApprWeighingError\", \"AntistaticStaticDetectDetectionThreshold\", \"AntistaticIonizerState\", \"AntistaticIonizerDuration\", \"ProtocolTitle\", \"IsAutomaticTaskCompletionEnabled\", \"IsSmartTracEnabled\", \"TaskLabelCount\", \"ItemLabelCount\", \"Bool5\", \"LabelCuttingMode\", \"Bool4\", \"Int12\", \"Int13\") VALUES (@SortOrder, @CreatedAt, @CreatedBy, @Status, @LastEditedAt, @LastEditedBy, @Version, @MethodType, @MethodName, @MethodGroup, @Comment, @PredefinedItems, @TaskIdCount, @TaskIdName1, @TaskIdName2, @TaskIdName3, @TaskIdDefault1, @TaskIdDefault2, @TaskIdDefault3, @TaskIdMode1, @TaskIdMode2, @TaskIdMode3, @ResultIdCount, @ResultIdName1, @ResultIdName2, @ResultIdName3, @ResultIdDefault1, @ResultIdDefault2, @ResultIdDefault3, @ResultIdMode1, @ResultIdMode2, @ResultIdMode3, @ToleranceProfileId, @InfoUnit, @Locked, @LftStartup, @PreTareWeight, @PreTareWeightUnit, @AutoZeroThreshold, @AutoZeroThresholdUnit, @AutoTareThreshold, @AutoTareThresholdUnit, @AutoProtocol, @AutoTaskLabel, @AutoExport, @AutoWeightTransfer, @ProtocolConfiguration, @TaskLabelTemplate, @TaskLabelText, @TaskLabelBarcode, @TaskLabelBarcodeDelimiter, @Int1, @Int2, @Int3, @Int4, @Int5, @Int6, @Int7, @Bool1, @Bool2, @Bool3, @String1, @String2, @String3, @Decimal1, @Decimal2, @Decimal3, @ProtocolConfigurationTask, @ProtocolConfigurationItem, @AutoItemLabel, @ItemLabelTemplate, @ItemLabelText, @ItemLabelBarcode, @ItemLabelBarcodeDelimiter, @Int8, @Int9, @BarcodeScannerDataDestination, @PreTareWeightPrecision, @AutoZeroThresholdPrecision, @AutoTareThresholdPrecision, @Int10, @Int11, @AntistaticStaticDetectMode, @AntistaticStaticDetectDisplayApprWeighingError, @AntistaticStaticDetectDetectionThreshold, @AntistaticIonizerState, @AntistaticIonizerDuration, @ProtocolTitle, @IsAutomaticTaskCompletionEnabled, @IsSmartTracEnabled, @TaskLabelCount, @ItemLabelCount, @Bool5, @LabelCuttingMode, @Bool4, @Int12, @Int13)";
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Double);
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(cmd, "@CreatedBy", DbType.String);
                _commandFactory.AddParameter(cmd, "@Status", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@LastEditedAt", DbType.DateTime);
                _commandFactory.AddParameter(cmd, "@LastEditedBy", DbType.String);
                _commandFactory.AddParameter(cmd, "@Version", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@MethodType", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@MethodName", DbType.String);
                _commandFactory.AddParameter(cmd, "@MethodGroup", DbType.Double);
                _commandFactory.AddParameter(cmd, "@Comment", DbType.String);
                _commandFactory.AddParameter(cmd, "@PredefinedItems", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@TaskIdCount", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@TaskIdName1", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdName2", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdName3", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdDefault1", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdDefault2", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdDefault3", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskIdMode1", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@TaskIdMode2", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@TaskIdMode3", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ResultIdCount", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ResultIdName1", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdName2", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdName3", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdDefault1", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdDefault2", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdDefault3", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdMode1", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ResultIdMode2", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ResultIdMode3", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ToleranceProfileId", DbType.Double);
                _commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Locked", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@LftStartup", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@PreTareWeight", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@PreTareWeightUnit", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoZeroThreshold", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@AutoZeroThresholdUnit", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoTareThreshold", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@AutoTareThresholdUnit", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoProtocol", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoTaskLabel", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@AutoExport", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@AutoWeightTransfer", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@ProtocolConfiguration", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskLabelTemplate", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@TaskLabelText", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskLabelBarcode", DbType.String);
                _commandFactory.AddParameter(cmd, "@TaskLabelBarcodeDelimiter", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@Bool2", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@Bool3", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                _commandFactory.AddParameter(cmd, "@String3", DbType.String);
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@ProtocolConfigurationTask", DbType.String);
                _commandFactory.AddParameter(cmd, "@ProtocolConfigurationItem", DbType.String);
                _commandFactory.AddParameter(cmd, "@AutoItemLabel", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@ItemLabelTemplate", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ItemLabelText", DbType.String);
                _commandFactory.AddParameter(cmd, "@ItemLabelBarcode", DbType.String);
                _commandFactory.AddParameter(cmd, "@ItemLabelBarcodeDelimiter", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@BarcodeScannerDataDestination", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@PreTareWeightPrecision", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoZeroThresholdPrecision", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AutoTareThresholdPrecision", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int11", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AntistaticStaticDetectMode", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AntistaticStaticDetectDisplayApprWeighingError", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@AntistaticStaticDetectDetectionThreshold", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@AntistaticIonizerState", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@AntistaticIonizerDuration", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ProtocolTitle", DbType.String);
                _commandFactory.AddParameter(cmd, "@IsAutomaticTaskCompletionEnabled", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@IsSmartTracEnabled", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@TaskLabelCount", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@ItemLabelCount", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Bool5", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@LabelCuttingMode", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Bool4", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@Int12", DbType.Byte);
                _commandFactory.AddParameter(cmd, "@Int13", DbType.Byte);
                foreach (var item in items)
                {
                    ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)cmd.Parameters["@CreatedBy"]).Value = item.CreatedBy == null ? (object)DBNull.Value : item.CreatedBy;
                    ((IDataParameter)cmd.Parameters["@Status"]).Value = item.Status;
                    ((IDataParameter)cmd.Parameters["@LastEditedAt"]).Value = item.LastEditedAt;
                    ((IDataParameter)cmd.Parameters["@LastEditedBy"]).Value = item.LastEditedBy == null ? (object)DBNull.Value : item.LastEditedBy;
                    ((IDataParameter)cmd.Parameters["@Version"]).Value = item.Version;
                    ((IDataParameter)cmd.Parameters["@MethodType"]).Value = item.MethodType;
                    ((IDataParameter)cmd.Parameters["@MethodName"]).Value = item.MethodName == null ? (object)DBNull.Value : item.MethodName;
                    ((IDataParameter)cmd.Parameters["@MethodGroup"]).Value = item.MethodGroup;
                    ((IDataParameter)cmd.Parameters["@Comment"]).Value = item.Comment == null ? (object)DBNull.Value : item.Comment;
                    ((IDataParameter)cmd.Parameters["@PredefinedItems"]).Value = item.PredefinedItems;
                    ((IDataParameter)cmd.Parameters["@TaskIdCount"]).Value = item.TaskIdCount;
                    ((IDataParameter)cmd.Parameters["@TaskIdName1"]).Value = item.TaskIdName1 == null ? (object)DBNull.Value : item.TaskIdName1;
                    ((IDataParameter)cmd.Parameters["@TaskIdName2"]).Value = item.TaskIdName2 == null ? (object)DBNull.Value : item.TaskIdName2;
                    ((IDataParameter)cmd.Parameters["@TaskIdName3"]).Value = item.TaskIdName3 == null ? (object)DBNull.Value : item.TaskIdName3;
                    ((IDataParameter)cmd.Parameters["@TaskIdDefault1"]).Value = item.TaskIdDefault1 == null ? (object)DBNull.Value : item.TaskIdDefault1;
                    ((IDataParameter)cmd.Parameters["@TaskIdDefault2"]).Value = item.TaskIdDefault2 == null ? (object)DBNull.Value : item.TaskIdDefault2;
                    ((IDataParameter)cmd.Parameters["@TaskIdDefault3"]).Value = item.TaskIdDefault3 == null ? (object)DBNull.Value : item.TaskIdDefault3;
                    ((IDataParameter)cmd.Parameters["@TaskIdMode1"]).Value = item.TaskIdMode1;
                    ((IDataParameter)cmd.Parameters["@TaskIdMode2"]).Value = item.TaskIdMode2;
                    ((IDataParameter)cmd.Parameters["@TaskIdMode3"]).Value = item.TaskIdMode3;
                    ((IDataParameter)cmd.Parameters["@ResultIdCount"]).Value = item.ResultIdCount;
                    ((IDataParameter)cmd.Parameters["@ResultIdName1"]).Value = item.ResultIdName1 == null ? (object)DBNull.Value : item.ResultIdName1;
                    ((IDataParameter)cmd.Parameters["@ResultIdName2"]).Value = item.ResultIdName2 == null ? (object)DBNull.Value : item.ResultIdName2;
                    ((IDataParameter)cmd.Parameters["@ResultIdName3"]).Value = item.ResultIdName3 == null ? (object)DBNull.Value : item.ResultIdName3;
                    ((IDataParameter)cmd.Parameters["@ResultIdDefault1"]).Value = item.ResultIdDefault1 == null ? (object)DBNull.Value : item.ResultIdDefault1;
                    ((IDataParameter)cmd.Parameters["@ResultIdDefault2"]).Value = item.ResultIdDefault2 == null ? (object)DBNull.Value : item.ResultIdDefault2;
                    ((IDataParameter)cmd.Parameters["@ResultIdDefault3"]).Value = item.ResultIdDefault3 == null ? (object)DBNull.Value : item.ResultIdDefault3;
                    ((IDataParameter)cmd.Parameters["@ResultIdMode1"]).Value = item.ResultIdMode1;
                    ((IDataParameter)cmd.Parameters["@ResultIdMode2"]).Value = item.ResultIdMode2;
                    ((IDataParameter)cmd.Parameters["@ResultIdMode3"]).Value = item.ResultIdMode3;
                    ((IDataParameter)cmd.Parameters["@ToleranceProfileId"]).Value = item.ToleranceProfileId;
                    ((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = item.InfoUnit == null ? (object)DBNull.Value : item.InfoUnit;
                    ((IDataParameter)cmd.Parameters["@Locked"]).Value = item.Locked;
                    ((IDataParameter)cmd.Parameters["@LftStartup"]).Value = item.LftStartup;
                    ((IDataParameter)cmd.Parameters["@PreTareWeight"]).Value = item.PreTareWeight == null ? (object)DBNull.Value : item.PreTareWeight;
                    ((IDataParameter)cmd.Parameters["@PreTareWeightUnit"]).Value = item.PreTareWeightUnit == null ? (object)DBNull.Value : item.PreTareWeightUnit;
                    ((IDataParameter)cmd.Parameters["@AutoZeroThreshold"]).Value = item.AutoZeroThreshold == null ? (object)DBNull.Value : item.AutoZeroThreshold;
                    ((IDataParameter)cmd.Parameters["@AutoZeroThresholdUnit"]).Value = item.AutoZeroThresholdUnit == null ? (object)DBNull.Value : item.AutoZeroThresholdUnit;
                    ((IDataParameter)cmd.Parameters["@AutoTareThreshold"]).Value = item.AutoTareThreshold == null ? (object)DBNull.Value : item.AutoTareThreshold;
                    ((IDataParameter)cmd.Parameters["@AutoTareThresholdUnit"]).Value = item.AutoTareThresholdUnit == null ? (object)DBNull.Value : item.AutoTareThresholdUnit;
                    ((IDataParameter)cmd.Parameters["@AutoProtocol"]).Value = item.AutoProtocol == null ? (object)DBNull.Value : item.AutoProtocol;
                    ((IDataParameter)cmd.Parameters["@AutoTaskLabel"]).Value = item.AutoTaskLabel;
                    ((IDataParameter)cmd.Parameters["@AutoExport"]).Value = item.AutoExport;
                    ((IDataParameter)cmd.Parameters["@AutoWeightTransfer"]).Value = item.AutoWeightTransfer;
                    ((IDataParameter)cmd.Parameters["@ProtocolConfiguration"]).Value = item.ProtocolConfiguration == null ? (object)DBNull.Value : item.ProtocolConfiguration;
                    ((IDataParameter)cmd.Parameters["@TaskLabelTemplate"]).Value = item.TaskLabelTemplate == null ? (object)DBNull.Value : item.TaskLabelTemplate;
                    ((IDataParameter)cmd.Parameters["@TaskLabelText"]).Value = item.TaskLabelText == null ? (object)DBNull.Value : item.TaskLabelText;
                    ((IDataParameter)cmd.Parameters["@TaskLabelBarcode"]).Value = item.TaskLabelBarcode == null ? (object)DBNull.Value : item.TaskLabelBarcode;
                    ((IDataParameter)cmd.Parameters["@TaskLabelBarcodeDelimiter"]).Value = item.TaskLabelBarcodeDelimiter == null ? (object)DBNull.Value : item.TaskLabelBarcodeDelimiter;
                    ((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1 == null ? (object)DBNull.Value : item.Int1;
                    ((IDataParameter)cmd.Parameters["@Int2"]).Value = item.Int2 == null ? (object)DBNull.Value : item.Int2;
                    ((IDataParameter)cmd.Parameters["@Int3"]).Value = item.Int3 == null ? (object)DBNull.Value : item.Int3;
                    ((IDataParameter)cmd.Parameters["@Int4"]).Value = item.Int4 == null ? (object)DBNull.Value : item.Int4;
                    ((IDataParameter)cmd.Parameters["@Int5"]).Value = item.Int5 == null ? (object)DBNull.Value : item.Int5;
                    ((IDataParameter)cmd.Parameters["@Int6"]).Value = item.Int6 == null ? (object)DBNull.Value : item.Int6;
                    ((IDataParameter)cmd.Parameters["@Int7"]).Value = item.Int7 == null ? (object)DBNull.Value : item.Int7;
                    ((IDataParameter)cmd.Parameters["@Bool1"]).Value = item.Bool1 == null ? (object)DBNull.Value : item.Bool1;
                    ((IDataParameter)cmd.Parameters["@Bool2"]).Value = item.Bool2 == null ? (object)DBNull.Value : item.Bool2;
                    ((IDataParameter)cmd.Parameters["@Bool3"]).Value = item.Bool3 == null ? (object)DBNull.Value : item.Bool3;
                    ((IDataParameter)cmd.Parameters["@String1"]).Value = item.String1 == null ? (object)DBNull.Value : item.String1;
                    ((IDataParameter)cmd.Parameters["@String2"]).Value = item.String2 == null ? (object)DBNull.Value : item.String2;
                    ((IDataParameter)cmd.Parameters["@String3"]).Value = item.String3 == null ? (object)DBNull.Value : item.String3;
                    ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = item.Decimal1 == null ? (object)DBNull.Value : item.Decimal1;
                    ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = item.Decimal2 == null ? (object)DBNull.Value : item.Decimal2;
                    ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = item.Decimal3 == null ? (object)DBNull.Value : item.Decimal3;
                    ((IDataParameter)cmd.Parameters["@ProtocolConfigurationTask"]).Value = item.ProtocolConfigurationTask == null ? (object)DBNull.Value : item.ProtocolConfigurationTask;
                    ((IDataParameter)cmd.Parameters["@ProtocolConfigurationItem"]).Value = item.ProtocolConfigurationItem == null ? (object)DBNull.Value : item.ProtocolConfigurationItem;
                    ((IDataParameter)cmd.Parameters["@AutoItemLabel"]).Value = item.AutoItemLabel;
                    ((IDataParameter)cmd.Parameters["@ItemLabelTemplate"]).Value = item.ItemLabelTemplate == null ? (object)DBNull.Value : item.ItemLabelTemplate;
                    ((IDataParameter)cmd.Parameters["@ItemLabelText"]).Value = item.ItemLabelText == null ? (object)DBNull.Value : item.ItemLabelText;
                    ((IDataParameter)cmd.Parameters["@ItemLabelBarcode"]).Value = item.ItemLabelBarcode == null ? (object)DBNull.Value : item.ItemLabelBarcode;
                    ((IDataParameter)cmd.Parameters["@ItemLabelBarcodeDelimiter"]).Value = item.ItemLabelBarcodeDelimiter == null ? (object)DBNull.Value : item.ItemLabelBarcodeDelimiter;
                    ((IDataParameter)cmd.Parameters["@Int8"]).Value = item.Int8 == null ? (object)DBNull.Value : item.Int8;
                    ((IDataParameter)cmd.Parameters["@Int9"]).Value = item.Int9 == null ? (object)DBNull.Value : item.Int9;
                    ((IDataParameter)cmd.Parameters["@BarcodeScannerDataDestination"]).Value = item.BarcodeScannerDataDestination == null ? (object)DBNull.Value : item.BarcodeScannerDataDestination;
                    ((IDataParameter)cmd.Parameters["@PreTareWeightPrecision"]).Value = item.PreTareWeightPrecision == null ? (object)DBNull.Value : item.PreTareWeightPrecision;
                    ((IDataParameter)cmd.Parameters["@AutoZeroThresholdPrecision"]).Value = item.AutoZeroThresholdPrecision == null ? (object)DBNull.Value : item.AutoZeroThresholdPrecision;
                    ((IDataParameter)cmd.Parameters["@AutoTareThresholdPrecision"]).Value = item.AutoTareThresholdPrecision == null ? (object)DBNull.Value : item.AutoTareThresholdPrecision;
                    ((IDataParameter)cmd.Parameters["@Int10"]).Value = item.Int10 == null ? (object)DBNull.Value : item.Int10;
                    ((IDataParameter)cmd.Parameters["@Int11"]).Value = item.Int11 == null ? (object)DBNull.Value : item.Int11;
                    ((IDataParameter)cmd.Parameters["@AntistaticStaticDetectMode"]).Value = item.AntistaticStaticDetectMode == null ? (object)DBNull.Value : item.AntistaticStaticDetectMode;
                    ((IDataParameter)cmd.Parameters["@AntistaticStaticDetectDisplayApprWeighingError"]).Value = item.AntistaticStaticDetectDisplayApprWeighingError == null ? (object)DBNull.Value : item.AntistaticStaticDetectDisplayApprWeighingError;
                    ((IDataParameter)cmd.Parameters["@AntistaticStaticDetectDetectionThreshold"]).Value = item.AntistaticStaticDetectDetectionThreshold == null ? (object)DBNull.Value : item.AntistaticStaticDetectDetectionThreshold;
                    ((IDataParameter)cmd.Parameters["@AntistaticIonizerState"]).Value = item.AntistaticIonizerState;
                    ((IDataParameter)cmd.Parameters["@AntistaticIonizerDuration"]).Value = item.AntistaticIonizerDuration == null ? (object)DBNull.Value : item.AntistaticIonizerDuration;
                    ((IDataParameter)cmd.Parameters["@ProtocolTitle"]).Value = item.ProtocolTitle == null ? (object)DBNull.Value : item.ProtocolTitle;
                    ((IDataParameter)cmd.Parameters["@IsAutomaticTaskCompletionEnabled"]).Value = item.IsAutomaticTaskCompletionEnabled == null ? (object)DBNull.Value : item.IsAutomaticTaskCompletionEnabled;
                    ((IDataParameter)cmd.Parameters["@IsSmartTracEnabled"]).Value = item.IsSmartTracEnabled == null ? (object)DBNull.Value : item.IsSmartTracEnabled;
                    ((IDataParameter)cmd.Parameters["@TaskLabelCount"]).Value = item.TaskLabelCount == null ? (object)DBNull.Value : item.TaskLabelCount;
                    ((IDataParameter)cmd.Parameters["@ItemLabelCount"]).Value = item.ItemLabelCount == null ? (object)DBNull.Value : item.ItemLabelCount;
                    ((IDataParameter)cmd.Parameters["@Bool5"]).Value = item.Bool5 == null ? (object)DBNull.Value : item.Bool5;
                    ((IDataParameter)cmd.Parameters["@LabelCuttingMode"]).Value = item.LabelCuttingMode == null ? (object)DBNull.Value : item.LabelCuttingMode;
                    ((IDataParameter)cmd.Parameters["@Bool4"]).Value = item.Bool4 == null ? (object)DBNull.Value : item.Bool4;
                    ((IDataParameter)cmd.Parameters["@Int12"]).Value = item.Int12 == null ? (object)DBNull.Value : item.Int12;
                    ((IDataParameter)cmd.Parameters["@Int13"]).Value = item.Int13 == null ? (object)DBNull.Value : item.Int13;
                    cmd.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
    }
}
