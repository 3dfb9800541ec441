using System;
using System.Data;

using log4net;

using PRIRONOR.Spectra.Database;

using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.Database
{
	public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public System.Nullable<long> Create(System.Nullable<long>SortOrder , System.Nullable<System.DateTime>CreatedAt , string CreatedBy , System.Nullable<int>Status , System.Nullable<System.DateTime>LastEditedAt , string LastEditedBy , System.Nullable<int>Version , System.Nullable<int>MethodType , string MethodName , System.Nullable<long>MethodGroup , string Comment , System.Nullable<bool>PredefinedItems , System.Nullable<int>TaskIdCount , string TaskIdName1 , string TaskIdName2 , string TaskIdName3 , string TaskIdDefault1 , string TaskIdDefault2 , string TaskIdDefault3 , System.Nullable<int>TaskIdMode1 , System.Nullable<int>TaskIdMode2 , System.Nullable<int>TaskIdMode3 , System.Nullable<int>ResultIdCount , string ResultIdName1 , string ResultIdName2 , string ResultIdName3 , string ResultIdDefault1 , string ResultIdDefault2 , string ResultIdDefault3 , System.Nullable<int>ResultIdMode1 , System.Nullable<int>ResultIdMode2 , System.Nullable<int>ResultIdMode3 , System.Nullable<long>ToleranceProfileId , System.Nullable<int>InfoUnit , System.Nullable<bool>Locked , System.Nullable<bool>LftStartup , System.Nullable<decimal>PreTareWeight , System.Nullable<int>PreTareWeightUnit , System.Nullable<decimal>AutoZeroThreshold , System.Nullable<int>AutoZeroThresholdUnit , System.Nullable<decimal>AutoTareThreshold , System.Nullable<int>AutoTareThresholdUnit , System.Nullable<int>AutoProtocol , System.Nullable<bool>AutoTaskLabel , System.Nullable<bool>AutoExport , System.Nullable<bool>AutoWeightTransfer , string ProtocolConfiguration , System.Nullable<int>TaskLabelTemplate , string TaskLabelText , string TaskLabelBarcode , System.Nullable<int>TaskLabelBarcodeDelimiter , System.Nullable<int>Int1 , System.Nullable<int>Int2 , System.Nullable<int>Int3 , System.Nullable<int>Int4 , System.Nullable<int>Int5 , System.Nullable<int>Int6 , System.Nullable<int>Int7 , System.Nullable<bool>Bool1 , System.Nullable<bool>Bool2 , System.Nullable<bool>Bool3 , string String1 , string String2 , string String3 , System.Nullable<decimal>Decimal1 , System.Nullable<decimal>Decimal2 , System.Nullable<decimal>Decimal3 , string ProtocolConfigurationTask , string ProtocolConfigurationItem , System.Nullable<bool>AutoItemLabel , System.Nullable<int>ItemLabelTemplate , string ItemLabelText , string ItemLabelBarcode , System.Nullable<int>ItemLabelBarcodeDelimiter , System.Nullable<int>Int8 , System.Nullable<int>Int9 , System.Nullable<int>BarcodeScannerDataDestination , System.Nullable<int>PreTareWeightPrecision , System.Nullable<int>AutoZeroThresholdPrecision , System.Nullable<int>AutoTareThresholdPrecision , System.Nullable<int>Int10 , System.Nullable<int>Int11 , System.Nullable<int>AntistaticStaticDetectMode , System.Nullable<bool>AntistaticStaticDetectDisplayApprWeighingError , System.Nullable<decimal>AntistaticStaticDetectDetectionThreshold , System.Nullable<int>AntistaticIonizerState , System.Nullable<int>AntistaticIonizerDuration , string ProtocolTitle , System.Nullable<bool>IsAutomaticTaskCompletionEnabled , System.Nullable<bool>IsSmartTracEnabled , System.Nullable<int>TaskLabelCount , System.Nullable<int>ItemLabelCount, System.Nullable<bool>Bool5 , System.Nullable<int>LabelCuttingMode , System.Nullable<bool>Bool4 , System.Nullable<int>Int12 , System.Nullable<int>Int13)
		{
			if ( CreatedBy!=null && CreatedBy.Length > 32 )
						{
							throw new ArgumentException("Max length for CreatedBy is 32");
						}
			if ( LastEditedBy!=null && LastEditedBy.Length > 32 )
						{
							throw new ArgumentException("Max length for LastEditedBy is 32");
						}
			if ( MethodName!=null && MethodName.Length > 32 )
						{
							throw new ArgumentException("Max length for MethodName is 32");
						}
			if ( Comment!=null && Comment.Length > 512 )
						{
							throw new ArgumentException("Max length for Comment is 512");
						}
			if ( TaskIdName1!=null && TaskIdName1.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdName1 is 32");
						}
			if ( TaskIdName2!=null && TaskIdName2.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdName2 is 32");
						}
			if ( TaskIdName3!=null && TaskIdName3.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdName3 is 32");
						}
			if ( TaskIdDefault1!=null && TaskIdDefault1.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdDefault1 is 32");
						}
			if ( TaskIdDefault2!=null && TaskIdDefault2.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdDefault2 is 32");
						}
			if ( TaskIdDefault3!=null && TaskIdDefault3.Length > 32 )
						{
							throw new ArgumentException("Max length for TaskIdDefault3 is 32");
						}
			if ( ResultIdName1!=null && ResultIdName1.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdName1 is 32");
						}
			if ( ResultIdName2!=null && ResultIdName2.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdName2 is 32");
						}
			if ( ResultIdName3!=null && ResultIdName3.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdName3 is 32");
						}
			if ( ResultIdDefault1!=null && ResultIdDefault1.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdDefault1 is 32");
						}
			if ( ResultIdDefault2!=null && ResultIdDefault2.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdDefault2 is 32");
						}
			if ( ResultIdDefault3!=null && ResultIdDefault3.Length > 32 )
						{
							throw new ArgumentException("Max length for ResultIdDefault3 is 32");
						}
			if ( ProtocolConfiguration!=null && ProtocolConfiguration.Length > 256 )
						{
							throw new ArgumentException("Max length for ProtocolConfiguration is 256");
						}
			if ( TaskLabelText!=null && TaskLabelText.Length > 512 )
						{
							throw new ArgumentException("Max length for TaskLabelText is 512");
						}
			if ( TaskLabelBarcode!=null && TaskLabelBarcode.Length > 256 )
						{
							throw new ArgumentException("Max length for TaskLabelBarcode is 256");
						}
			if ( String1!=null && String1.Length > 512 )
						{
							throw new ArgumentException("Max length for String1 is 512");
						}
			if ( String2!=null && String2.Length > 512 )
						{
							throw new ArgumentException("Max length for String2 is 512");
						}
			if ( String3!=null && String3.Length > 512 )
						{
							throw new ArgumentException("Max length for String3 is 512");
						}
			if ( ProtocolConfigurationTask!=null && ProtocolConfigurationTask.Length > 256 )
						{
							throw new ArgumentException("Max length for ProtocolConfigurationTask is 256");
						}
			if ( ProtocolConfigurationItem!=null && ProtocolConfigurationItem.Length > 256 )
						{
							throw new ArgumentException("Max length for ProtocolConfigurationItem is 256");
						}
			if ( ItemLabelText!=null && ItemLabelText.Length > 512 )
						{
							throw new ArgumentException("Max length for ItemLabelText is 512");
						}
			if ( ItemLabelBarcode!=null && ItemLabelBarcode.Length > 256 )
						{
							throw new ArgumentException("Max length for ItemLabelBarcode is 256");
						}
			if ( ProtocolTitle!=null && ProtocolTitle.Length > 32 )
						{
							throw new ArgumentException("Max length for ProtocolTitle is 32");
						}
			long ?Result = null;
			using(IDbCommand Command = _commandFactory.CreateCommand())
			{
				Command.CommandText = "INSERT INTO \"MethodEntity\" (\"SortOrder\", \"CreatedAt\", \"CreatedBy\", \"Status\", \"LastEditedAt\", \"LastEditedBy\", \"Version\", \"MethodType\", \"MethodName\", \"MethodGroup\", \"Comment\", \"PredefinedItems\", \"TaskIdCount\", \"TaskIdName1\", \"TaskIdName2\", \"TaskIdName3\", \"TaskIdDefault1\", \"TaskIdDefault2\", \"TaskIdDefault3\", \"TaskIdMode1\", \"TaskIdMode2\", \"TaskIdMode3\", \"ResultIdCount\", \"ResultIdName1\", \"ResultIdName2\", \"ResultIdName3\", \"ResultIdDefault1\", \"ResultIdDefault2\", \"ResultIdDefault3\", \"ResultIdMode1\", \"ResultIdMode2\", \"ResultIdMode3\", \"ToleranceProfileId\", \"InfoUnit\", \"Locked\", \"LftStartup\", \"PreTareWeight\", \"PreTareWeightUnit\", \"AutoZeroThreshold\", \"AutoZeroThresholdUnit\", \"AutoTareThreshold\", \"AutoTareThresholdUnit\", \"AutoProtocol\", \"AutoTaskLabel\", \"AutoExport\", \"AutoWeightTransfer\", \"ProtocolConfiguration\", \"TaskLabelTemplate\", \"TaskLabelText\", \"TaskLabelBarcode\", \"TaskLabelBarcodeDelimiter\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"Int6\", \"Int7\", \"Bool1\", \"Bool2\", \"Bool3\", \"String1\", \"String2\", \"String3\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"ProtocolConfigurationTask\", \"ProtocolConfigurationItem\", \"AutoItemLabel\", \"ItemLabelTemplate\", \"ItemLabelText\", \"ItemLabelBarcode\", \"ItemLabelBarcodeDelimiter\", \"Int8\", \"Int9\", \"BarcodeScannerDataDestination\", \"PreTareWeightPrecision\", \"AutoZeroThresholdPrecision\", \"AutoTareThresholdPrecision\", \"Int10\", \"Int11\", \"AntistaticStaticDetectMode\", \"AntistaticStaticDetectDisplayApprWeighingError\", \"AntistaticStaticDetectDetectionThreshold\", \"AntistaticIonizerState\", \"AntistaticIonizerDuration\", \"ProtocolTitle\", \"IsAutomaticTaskCompletionEnabled\", \"IsSmartTracEnabled\", \"TaskLabelCount\", \"ItemLabelCount\", \"Bool5\", \"LabelCuttingMode\", \"Bool4\", \"Int12\", \"Int13\")  VALUES (@SortOrder, @CreatedAt, @CreatedBy, @Status, @LastEditedAt, @LastEditedBy, @Version, @MethodType, @MethodName, @MethodGroup, @Comment, @PredefinedItems, @TaskIdCount, @TaskIdName1, @TaskIdName2, @TaskIdName3, @TaskIdDefault1, @TaskIdDefault2, @TaskIdDefault3, @TaskIdMode1, @TaskIdMode2, @TaskIdMode3, @ResultIdCount, @ResultIdName1, @ResultIdName2, @ResultIdName3, @ResultIdDefault1, @ResultIdDefault2, @ResultIdDefault3, @ResultIdMode1, @ResultIdMode2, @ResultIdMode3, @ToleranceProfileId, @InfoUnit, @Locked, @LftStartup, @PreTareWeight, @PreTareWeightUnit, @AutoZeroThreshold, @AutoZeroThresholdUnit, @AutoTareThreshold, @AutoTareThresholdUnit, @AutoProtocol, @AutoTaskLabel, @AutoExport, @AutoWeightTransfer, @ProtocolConfiguration, @TaskLabelTemplate, @TaskLabelText, @TaskLabelBarcode, @TaskLabelBarcodeDelimiter, @Int1, @Int2, @Int3, @Int4, @Int5, @Int6, @Int7, @Bool1, @Bool2, @Bool3, @String1, @String2, @String3, @Decimal1, @Decimal2, @Decimal3, @ProtocolConfigurationTask, @ProtocolConfigurationItem, @AutoItemLabel, @ItemLabelTemplate, @ItemLabelText, @ItemLabelBarcode, @ItemLabelBarcodeDelimiter, @Int8, @Int9, @BarcodeScannerDataDestination, @PreTareWeightPrecision, @AutoZeroThresholdPrecision, @AutoTareThresholdPrecision, @Int10, @Int11, @AntistaticStaticDetectMode, @AntistaticStaticDetectDisplayApprWeighingError, @AntistaticStaticDetectDetectionThreshold, @AntistaticIonizerState, @AntistaticIonizerDuration, @ProtocolTitle, @IsAutomaticTaskCompletionEnabled, @IsSmartTracEnabled, @TaskLabelCount, @ItemLabelCount, @Bool5, @LabelCuttingMode, @Bool4, @Int12, @Int13)";
_commandFactory.AddParameter(Command, "@SortOrder", DbType.Int64);
				((IDataParameter)Command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;

_commandFactory.AddParameter(Command, "@CreatedAt", DbType.DateTime);
				((IDataParameter)Command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;

_commandFactory.AddParameter(Command, "@CreatedBy", DbType.String);
				((IDataParameter)Command.Parameters["@CreatedBy"]).Value = CreatedBy ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@Status", DbType.Int32);
				((IDataParameter)Command.Parameters["@Status"]).Value = Status.HasValue ? (object)Status : DBNull.Value;

_commandFactory.AddParameter(Command, "@LastEditedAt", DbType.DateTime);
				((IDataParameter)Command.Parameters["@LastEditedAt"]).Value = LastEditedAt.HasValue ? (object)LastEditedAt : DBNull.Value;

_commandFactory.AddParameter(Command, "@LastEditedBy", DbType.String);
				((IDataParameter)Command.Parameters["@LastEditedBy"]).Value = LastEditedBy ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@Version", DbType.Int32);
				((IDataParameter)Command.Parameters["@Version"]).Value = Version.HasValue ? (object)Version : DBNull.Value;

_commandFactory.AddParameter(Command, "@MethodType", DbType.Int32);
				((IDataParameter)Command.Parameters["@MethodType"]).Value = MethodType.HasValue ? (object)MethodType : DBNull.Value;

_commandFactory.AddParameter(Command, "@MethodName", DbType.String);
				((IDataParameter)Command.Parameters["@MethodName"]).Value = MethodName ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@MethodGroup", DbType.Int64);
				((IDataParameter)Command.Parameters["@MethodGroup"]).Value = MethodGroup.HasValue ? (object)MethodGroup : DBNull.Value;

_commandFactory.AddParameter(Command, "@Comment", DbType.String);
				((IDataParameter)Command.Parameters["@Comment"]).Value = Comment ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@PredefinedItems", DbType.Boolean);
				((IDataParameter)Command.Parameters["@PredefinedItems"]).Value = PredefinedItems.HasValue ? (object)PredefinedItems : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdCount", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskIdCount"]).Value = TaskIdCount.HasValue ? (object)TaskIdCount : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdName1", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdName1"]).Value = TaskIdName1 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdName2", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdName2"]).Value = TaskIdName2 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdName3", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdName3"]).Value = TaskIdName3 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdDefault1", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdDefault1"]).Value = TaskIdDefault1 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdDefault2", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdDefault2"]).Value = TaskIdDefault2 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdDefault3", DbType.String);
				((IDataParameter)Command.Parameters["@TaskIdDefault3"]).Value = TaskIdDefault3 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdMode1", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskIdMode1"]).Value = TaskIdMode1.HasValue ? (object)TaskIdMode1 : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdMode2", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskIdMode2"]).Value = TaskIdMode2.HasValue ? (object)TaskIdMode2 : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskIdMode3", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskIdMode3"]).Value = TaskIdMode3.HasValue ? (object)TaskIdMode3 : DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdCount", DbType.Int32);
				((IDataParameter)Command.Parameters["@ResultIdCount"]).Value = ResultIdCount.HasValue ? (object)ResultIdCount : DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdName1", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdName1"]).Value = ResultIdName1 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdName2", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdName2"]).Value = ResultIdName2 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdName3", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdName3"]).Value = ResultIdName3 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdDefault1", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdDefault1"]).Value = ResultIdDefault1 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdDefault2", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdDefault2"]).Value = ResultIdDefault2 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdDefault3", DbType.String);
				((IDataParameter)Command.Parameters["@ResultIdDefault3"]).Value = ResultIdDefault3 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdMode1", DbType.Int32);
				((IDataParameter)Command.Parameters["@ResultIdMode1"]).Value = ResultIdMode1.HasValue ? (object)ResultIdMode1 : DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdMode2", DbType.Int32);
				((IDataParameter)Command.Parameters["@ResultIdMode2"]).Value = ResultIdMode2.HasValue ? (object)ResultIdMode2 : DBNull.Value;

_commandFactory.AddParameter(Command, "@ResultIdMode3", DbType.Int32);
				((IDataParameter)Command.Parameters["@ResultIdMode3"]).Value = ResultIdMode3.HasValue ? (object)ResultIdMode3 : DBNull.Value;

_commandFactory.AddParameter(Command, "@ToleranceProfileId", DbType.Int64);
				((IDataParameter)Command.Parameters["@ToleranceProfileId"]).Value = ToleranceProfileId.HasValue ? (object)ToleranceProfileId : DBNull.Value;

_commandFactory.AddParameter(Command, "@InfoUnit", DbType.Int32);
				((IDataParameter)Command.Parameters["@InfoUnit"]).Value = InfoUnit.HasValue ? (object)InfoUnit : DBNull.Value;

_commandFactory.AddParameter(Command, "@Locked", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Locked"]).Value = Locked.HasValue ? (object)Locked : DBNull.Value;

_commandFactory.AddParameter(Command, "@LftStartup", DbType.Boolean);
				((IDataParameter)Command.Parameters["@LftStartup"]).Value = LftStartup.HasValue ? (object)LftStartup : DBNull.Value;

_commandFactory.AddParameter(Command, "@PreTareWeight", DbType.Decimal);
				((IDataParameter)Command.Parameters["@PreTareWeight"]).Value = PreTareWeight.HasValue ? (object)PreTareWeight : DBNull.Value;

_commandFactory.AddParameter(Command, "@PreTareWeightUnit", DbType.Int32);
				((IDataParameter)Command.Parameters["@PreTareWeightUnit"]).Value = PreTareWeightUnit.HasValue ? (object)PreTareWeightUnit : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoZeroThreshold", DbType.Decimal);
				((IDataParameter)Command.Parameters["@AutoZeroThreshold"]).Value = AutoZeroThreshold.HasValue ? (object)AutoZeroThreshold : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoZeroThresholdUnit", DbType.Int32);
				((IDataParameter)Command.Parameters["@AutoZeroThresholdUnit"]).Value = AutoZeroThresholdUnit.HasValue ? (object)AutoZeroThresholdUnit : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoTareThreshold", DbType.Decimal);
				((IDataParameter)Command.Parameters["@AutoTareThreshold"]).Value = AutoTareThreshold.HasValue ? (object)AutoTareThreshold : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoTareThresholdUnit", DbType.Int32);
				((IDataParameter)Command.Parameters["@AutoTareThresholdUnit"]).Value = AutoTareThresholdUnit.HasValue ? (object)AutoTareThresholdUnit : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoProtocol", DbType.Int32);
				((IDataParameter)Command.Parameters["@AutoProtocol"]).Value = AutoProtocol.HasValue ? (object)AutoProtocol : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoTaskLabel", DbType.Boolean);
				((IDataParameter)Command.Parameters["@AutoTaskLabel"]).Value = AutoTaskLabel.HasValue ? (object)AutoTaskLabel : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoExport", DbType.Boolean);
				((IDataParameter)Command.Parameters["@AutoExport"]).Value = AutoExport.HasValue ? (object)AutoExport : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoWeightTransfer", DbType.Boolean);
				((IDataParameter)Command.Parameters["@AutoWeightTransfer"]).Value = AutoWeightTransfer.HasValue ? (object)AutoWeightTransfer : DBNull.Value;

_commandFactory.AddParameter(Command, "@ProtocolConfiguration", DbType.String);
				((IDataParameter)Command.Parameters["@ProtocolConfiguration"]).Value = ProtocolConfiguration ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskLabelTemplate", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskLabelTemplate"]).Value = TaskLabelTemplate.HasValue ? (object)TaskLabelTemplate : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskLabelText", DbType.String);
				((IDataParameter)Command.Parameters["@TaskLabelText"]).Value = TaskLabelText ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskLabelBarcode", DbType.String);
				((IDataParameter)Command.Parameters["@TaskLabelBarcode"]).Value = TaskLabelBarcode ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskLabelBarcodeDelimiter", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskLabelBarcodeDelimiter"]).Value = TaskLabelBarcodeDelimiter.HasValue ? (object)TaskLabelBarcodeDelimiter : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int1", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int2", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int2"]).Value = Int2.HasValue ? (object)Int2 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int3", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int3"]).Value = Int3.HasValue ? (object)Int3 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int4", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int4"]).Value = Int4.HasValue ? (object)Int4 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int5", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int5"]).Value = Int5.HasValue ? (object)Int5 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int6", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int6"]).Value = Int6.HasValue ? (object)Int6 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int7", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int7"]).Value = Int7.HasValue ? (object)Int7 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Bool1", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Bool1"]).Value = Bool1.HasValue ? (object)Bool1 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Bool2", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Bool2"]).Value = Bool2.HasValue ? (object)Bool2 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Bool3", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Bool3"]).Value = Bool3.HasValue ? (object)Bool3 : DBNull.Value;

_commandFactory.AddParameter(Command, "@String1", DbType.String);
				((IDataParameter)Command.Parameters["@String1"]).Value = String1 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@String2", DbType.String);
				((IDataParameter)Command.Parameters["@String2"]).Value = String2 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@String3", DbType.String);
				((IDataParameter)Command.Parameters["@String3"]).Value = String3 ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@Decimal1", DbType.Decimal);
				((IDataParameter)Command.Parameters["@Decimal1"]).Value = Decimal1.HasValue ? (object)Decimal1 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Decimal2", DbType.Decimal);
				((IDataParameter)Command.Parameters["@Decimal2"]).Value = Decimal2.HasValue ? (object)Decimal2 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Decimal3", DbType.Decimal);
				((IDataParameter)Command.Parameters["@Decimal3"]).Value = Decimal3.HasValue ? (object)Decimal3 : DBNull.Value;

_commandFactory.AddParameter(Command, "@ProtocolConfigurationTask", DbType.String);
				((IDataParameter)Command.Parameters["@ProtocolConfigurationTask"]).Value = ProtocolConfigurationTask ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ProtocolConfigurationItem", DbType.String);
				((IDataParameter)Command.Parameters["@ProtocolConfigurationItem"]).Value = ProtocolConfigurationItem ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoItemLabel", DbType.Boolean);
				((IDataParameter)Command.Parameters["@AutoItemLabel"]).Value = AutoItemLabel.HasValue ? (object)AutoItemLabel : DBNull.Value;

_commandFactory.AddParameter(Command, "@ItemLabelTemplate", DbType.Int32);
				((IDataParameter)Command.Parameters["@ItemLabelTemplate"]).Value = ItemLabelTemplate.HasValue ? (object)ItemLabelTemplate : DBNull.Value;

_commandFactory.AddParameter(Command, "@ItemLabelText", DbType.String);
				((IDataParameter)Command.Parameters["@ItemLabelText"]).Value = ItemLabelText ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ItemLabelBarcode", DbType.String);
				((IDataParameter)Command.Parameters["@ItemLabelBarcode"]).Value = ItemLabelBarcode ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@ItemLabelBarcodeDelimiter", DbType.Int32);
				((IDataParameter)Command.Parameters["@ItemLabelBarcodeDelimiter"]).Value = ItemLabelBarcodeDelimiter.HasValue ? (object)ItemLabelBarcodeDelimiter : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int8", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int8"]).Value = Int8.HasValue ? (object)Int8 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int9", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int9"]).Value = Int9.HasValue ? (object)Int9 : DBNull.Value;

_commandFactory.AddParameter(Command, "@BarcodeScannerDataDestination", DbType.Int32);
				((IDataParameter)Command.Parameters["@BarcodeScannerDataDestination"]).Value = BarcodeScannerDataDestination.HasValue ? (object)BarcodeScannerDataDestination : DBNull.Value;

_commandFactory.AddParameter(Command, "@PreTareWeightPrecision", DbType.Int32);
				((IDataParameter)Command.Parameters["@PreTareWeightPrecision"]).Value = PreTareWeightPrecision.HasValue ? (object)PreTareWeightPrecision : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoZeroThresholdPrecision", DbType.Int32);
				((IDataParameter)Command.Parameters["@AutoZeroThresholdPrecision"]).Value = AutoZeroThresholdPrecision.HasValue ? (object)AutoZeroThresholdPrecision : DBNull.Value;

_commandFactory.AddParameter(Command, "@AutoTareThresholdPrecision", DbType.Int32);
				((IDataParameter)Command.Parameters["@AutoTareThresholdPrecision"]).Value = AutoTareThresholdPrecision.HasValue ? (object)AutoTareThresholdPrecision : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int10", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int10"]).Value = Int10.HasValue ? (object)Int10 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int11", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int11"]).Value = Int11.HasValue ? (object)Int11 : DBNull.Value;

_commandFactory.AddParameter(Command, "@AntistaticStaticDetectMode", DbType.Int32);
				((IDataParameter)Command.Parameters["@AntistaticStaticDetectMode"]).Value = AntistaticStaticDetectMode.HasValue ? (object)AntistaticStaticDetectMode : DBNull.Value;

_commandFactory.AddParameter(Command, "@AntistaticStaticDetectDisplayApprWeighingError", DbType.Boolean);
				((IDataParameter)Command.Parameters["@AntistaticStaticDetectDisplayApprWeighingError"]).Value = AntistaticStaticDetectDisplayApprWeighingError.HasValue ? (object)AntistaticStaticDetectDisplayApprWeighingError : DBNull.Value;

_commandFactory.AddParameter(Command, "@AntistaticStaticDetectDetectionThreshold", DbType.Decimal);
				((IDataParameter)Command.Parameters["@AntistaticStaticDetectDetectionThreshold"]).Value = AntistaticStaticDetectDetectionThreshold.HasValue ? (object)AntistaticStaticDetectDetectionThreshold : DBNull.Value;

_commandFactory.AddParameter(Command, "@AntistaticIonizerState", DbType.Int32);
				((IDataParameter)Command.Parameters["@AntistaticIonizerState"]).Value = AntistaticIonizerState.HasValue ? (object)AntistaticIonizerState : DBNull.Value;

_commandFactory.AddParameter(Command, "@AntistaticIonizerDuration", DbType.Int32);
				((IDataParameter)Command.Parameters["@AntistaticIonizerDuration"]).Value = AntistaticIonizerDuration.HasValue ? (object)AntistaticIonizerDuration : DBNull.Value;

_commandFactory.AddParameter(Command, "@ProtocolTitle", DbType.String);
				((IDataParameter)Command.Parameters["@ProtocolTitle"]).Value = ProtocolTitle ?? (object)DBNull.Value;

_commandFactory.AddParameter(Command, "@IsAutomaticTaskCompletionEnabled", DbType.Boolean);
				((IDataParameter)Command.Parameters["@IsAutomaticTaskCompletionEnabled"]).Value = IsAutomaticTaskCompletionEnabled.HasValue ? (object)IsAutomaticTaskCompletionEnabled : DBNull.Value;

_commandFactory.AddParameter(Command, "@IsSmartTracEnabled", DbType.Boolean);
				((IDataParameter)Command.Parameters["@IsSmartTracEnabled"]).Value = IsSmartTracEnabled.HasValue ? (object)IsSmartTracEnabled : DBNull.Value;

_commandFactory.AddParameter(Command, "@TaskLabelCount", DbType.Int32);
				((IDataParameter)Command.Parameters["@TaskLabelCount"]).Value = TaskLabelCount.HasValue ? (object)TaskLabelCount : DBNull.Value;

_commandFactory.AddParameter(Command, "@ItemLabelCount", DbType.Int32);
				((IDataParameter)Command.Parameters["@ItemLabelCount"]).Value = ItemLabelCount.HasValue ? (object)ItemLabelCount : DBNull.Value;

_commandFactory.AddParameter(Command, "@Bool5", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Bool5"]).Value = Bool5.HasValue ? (object)Bool5 : DBNull.Value;

_commandFactory.AddParameter(Command, "@LabelCuttingMode", DbType.Int32);
				((IDataParameter)Command.Parameters["@LabelCuttingMode"]).Value = LabelCuttingMode.HasValue ? (object)LabelCuttingMode : DBNull.Value;

_commandFactory.AddParameter(Command, "@Bool4", DbType.Boolean);
				((IDataParameter)Command.Parameters["@Bool4"]).Value = Bool4.HasValue ? (object)Bool4 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int12", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int12"]).Value = Int12.HasValue ? (object)Int12 : DBNull.Value;

_commandFactory.AddParameter(Command, "@Int13", DbType.Int32);
				((IDataParameter)Command.Parameters["@Int13"]).Value = Int13.HasValue ? (object)Int13 : DBNull.Value;

				Command.ExecuteNonQuery();
				Result = _commandFactory.LastInsertRowId;
			}
			return Result;
		}
	}
}
