namespace PRIRONOR.DaVinci.Database {
	using PRIRONOR.Spectra.Database;
	using System;
	
	
	#region Repository: MethodEntityRepository

	/// <summary>
	/// The action class for Table: MethodEntity
	/// </summary>
	public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
	{

	#region IRepository methods

		/// <summary>
		/// Create MethodEntity
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Create(
			long? EntityId,
			long? SortOrder,
			DateTime? CreatedAt,
			string CreatedBy,
			int? Status,
			DateTime? LastEditedAt,
			string LastEditedBy,
			int? Version,
			int? MethodType,
			string MethodName,
			long? MethodGroup,
			string Comment,
			bool? PredefinedItems,
			int? TaskIdCount,
			string TaskIdName1,
			string TaskIdName2,
			string TaskIdName3,
			string TaskIdDefault1,
			string TaskIdDefault2,
			string TaskIdDefault3,
			int? TaskIdMode1,
			int? TaskIdMode2,
			int? TaskIdMode3,
			int? ResultIdCount,
			string ResultIdName1,
			string ResultIdName2,
			string ResultIdName3,
			string ResultIdDefault1,
			string ResultIdDefault2,
			string ResultIdDefault3,
			int? ResultIdMode1,
			int? ResultIdMode2,
			int? ResultIdMode3,
			long? ToleranceProfileId,
			int? InfoUnit,
			bool? Locked,
			bool? LftStartup,
			decimal? PreTareWeight,
			int? PreTareWeightUnit,
			decimal? AutoZeroThreshold,
			int? AutoZeroThresholdUnit,
			decimal? AutoTareThreshold,
			int? AutoTareThresholdUnit,
			int? AutoProtocol,
			bool? AutoTaskLabel,
			bool? AutoExport,
			bool? AutoWeightTransfer,
			string ProtocolConfiguration,
			int? TaskLabelTemplate,
			string TaskLabelText,
			string TaskLabelBarcode,
			int? TaskLabelBarcodeDelimiter,
			int? Int1,
			int? Int2,
			int? Int3,
			int? Int4,
			int? Int5,
			int? Int6,
			int? Int7,
			bool? Bool1,
			bool? Bool2,
			bool? Bool3,
			string String1,
			string String2,
			string String3,
			decimal? Decimal1,
			decimal? Decimal2,
			decimal? Decimal3,
			string ProtocolConfigurationTask,
			string ProtocolConfigurationItem,
			bool? AutoItemLabel,
			int? ItemLabelTemplate,
			string ItemLabelText,
			string ItemLabelBarcode,
			int? ItemLabelBarcodeDelimiter,
			int? Int8,
			int? Int9,
			int? BarcodeScannerDataDestination,
			int? PreTareWeightPrecision,
			int? AutoZeroThresholdPrecision,
			int? AutoTareThresholdPrecision,
			int? Int10,
			int? Int11,
			int? AntistaticStaticDetectMode,
			bool? AntistaticStaticDetectDisplayApprWeighingError,
			decimal? AntistaticStaticDetectDetectionThreshold,
			int? AntistaticIonizerState,
			int? AntistaticIonizerDuration,
			string ProtocolTitle,
			bool? IsAutomaticTaskCompletionEnabled,
			bool? IsSmartTracEnabled,
			int? TaskLabelCount,
			int? ItemLabelCount,
			bool? Bool5,
			int? LabelCuttingMode,
			bool? Bool4,
			int? Int12,
			int? Int13)
		{
			if (CreatedBy != null && CreatedBy.Length > 32)
			{
				throw new ArgumentException("Max length for CreatedBy is 32");
			}
			if (LastEditedBy != null && LastEditedBy.Length > 32)
			{
				throw new ArgumentException("Max length for LastEditedBy is 32");
			}
			if (MethodName != null && MethodName.Length > 32)
			{
				throw new ArgumentException("Max length for MethodName is 32");
			}
			if (Comment != null && Comment.Length > 512)
			{
				throw new ArgumentException("Max length for Comment is 512");
			}
			if (TaskIdName1 != null && TaskIdName1.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdName1 is 32");
			}
			if (TaskIdName2 != null && TaskIdName2.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdName2 is 32");
			}
			if (TaskIdName3 != null && TaskIdName3.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdName3 is 32");
			}
			if (TaskIdDefault1 != null && TaskIdDefault1.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdDefault1 is 32");
			}
			if (TaskIdDefault2 != null && TaskIdDefault2.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdDefault2 is 32");
			}
			if (TaskIdDefault3 != null && TaskIdDefault3.Length > 32)
			{
				throw new ArgumentException("Max length for TaskIdDefault3 is 32");
			}
			if (ResultIdName1 != null && ResultIdName1.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdName1 is 32");
			}
			if (ResultIdName2 != null && ResultIdName2.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdName2 is 32");
			}
			if (ResultIdName3 != null && ResultIdName3.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdName3 is 32");
			}
			if (ResultIdDefault1 != null && ResultIdDefault1.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdDefault1 is 32");
			}
			if (ResultIdDefault2 != null && ResultIdDefault2.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdDefault2 is 32");
			}
			if (ResultIdDefault3 != null && ResultIdDefault3.Length > 32)
			{
				throw new ArgumentException("Max length for ResultIdDefault3 is 32");
			}
			if (ProtocolConfiguration != null && ProtocolConfiguration.Length > 256)
			{
				throw new ArgumentException("Max length for ProtocolConfiguration is 256");
			}
			if (TaskLabelText != null && TaskLabelText.Length > 512)
			{
				throw new ArgumentException("Max length for TaskLabelText is 512");
			}
			if (TaskLabelBarcode != null && TaskLabelBarcode.Length > 256)
			{
				throw new ArgumentException("Max length for TaskLabelBarcode is 256");
			}
			if (String1 != null && String1.Length > 512)
			{
				throw new ArgumentException("Max length for String1 is 512");
			}
			if (String2 != null && String2.Length > 512)
			{
				throw new ArgumentException("Max length for String2 is 512");
			}
			if (String3 != null && String3.Length > 512)
			{
				throw new ArgumentException("Max length for String3 is 512");
			}
			if (ProtocolConfigurationTask != null && ProtocolConfigurationTask.Length > 256)
			{
				throw new ArgumentException("Max length for ProtocolConfigurationTask is 256");
			}
			if (ProtocolConfigurationItem != null && ProtocolConfigurationItem.Length > 256)
			{
				throw new ArgumentException("Max length for ProtocolConfigurationItem is 256");
			}
			if (ItemLabelText != null && ItemLabelText.Length > 512)
			{
				throw new ArgumentException("Max length for ItemLabelText is 512");
			}
			if (ItemLabelBarcode != null && ItemLabelBarcode.Length > 256)
			{
				throw new ArgumentException("Max length for ItemLabelBarcode is 256");
			}
			if (ProtocolTitle != null && ProtocolTitle.Length > 32)
			{
				throw new ArgumentException("Max length for ProtocolTitle is 32");
			}
			using (var c = _commandFactory.CreateCommand())
			{
				c.CommandText = "INSERT INTO \"MethodEntity\" (\"EntityId\", \"SortOrder\", \"CreatedAt\", \"CreatedBy\", \"Status\", \"LastEditedAt\", \"LastEditedBy\", \"Version\", \"MethodType\", \"MethodName\", \"MethodGroup\", \"Comment\", \"PredefinedItems\", \"TaskIdCount\", \"TaskIdName1\", \"TaskIdName2\", \"TaskIdName3\", \"TaskIdDefault1\", \"TaskIdDefault2\", \"TaskIdDefault3\", \"TaskIdMode1\", \"TaskIdMode2\", \"TaskIdMode3\", \"ResultIdCount\", \"ResultIdName1\", \"ResultIdName2\", \"ResultIdName3\", \"ResultIdDefault1\", \"ResultIdDefault2\", \"ResultIdDefault3\", \"ResultIdMode1\", \"ResultIdMode2\", \"ResultIdMode3\", \"ToleranceProfileId\", \"InfoUnit\", \"Locked\", \"LftStartup\", \"PreTareWeight\", \"PreTareWeightUnit\", \"AutoZeroThreshold\", \"AutoZeroThresholdUnit\", \"AutoTareThreshold\", \"AutoTareThresholdUnit\", \"AutoProtocol\", \"AutoTaskLabel\", \"AutoExport\", \"AutoWeightTransfer\", \"ProtocolConfiguration\", \"TaskLabelTemplate\", \"TaskLabelText\", \"TaskLabelBarcode\", \"TaskLabelBarcodeDelimiter\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"Int6\", \"Int7\", \"Bool1\", \"Bool2\", \"Bool3\", \"String1\", \"String2\", \"String3\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"ProtocolConfigurationTask\", \"ProtocolConfigurationItem\", \"AutoItemLabel\", \"ItemLabelTemplate\", \"ItemLabelText\", \"ItemLabelBarcode\", \"ItemLabelBarcodeDelimiter\", \"Int8\", \"Int9\", \"BarcodeScannerDataDestination\", \"PreTareWeightPrecision\", \"AutoZeroThresholdPrecision\", \"AutoTareThresholdPrecision\", \"Int10\", \"Int11\", \"AntistaticStaticDetectMode\", \"AntistaticStaticDetectDisplayApprWeighingError\", \"AntistaticStaticDetectDetectionThreshold\", \"AntistaticIonizerState\", \"AntistaticIonizerDuration\", \"ProtocolTitle\", \"IsAutomaticTaskCompletionEnabled\", \"IsSmartTracEnabled\", \"TaskLabelCount\", \"ItemLabelCount\", \"Bool5\", \"LabelCuttingMode\", \"Bool4\", \"Int12\", \"Int13\")  VALUES (@EntityId, @SortOrder, @CreatedAt, @CreatedBy, @Status, @LastEditedAt, @LastEditedBy, @Version, @MethodType, @MethodName, @MethodGroup, @Comment, @PredefinedItems, @TaskIdCount, @TaskIdName1, @TaskIdName2, @TaskIdName3, @TaskIdDefault1, @TaskIdDefault2, @TaskIdDefault3, @TaskIdMode1, @TaskIdMode2, @TaskIdMode3, @ResultIdCount, @ResultIdName1, @ResultIdName2, @ResultIdName3, @ResultIdDefault1, @ResultIdDefault2, @ResultIdDefault3, @ResultIdMode1, @ResultIdMode2, @ResultIdMode3, @ToleranceProfileId, @InfoUnit, @Locked, @LftStartup, @PreTareWeight, @PreTareWeightUnit, @AutoZeroThreshold, @AutoZeroThresholdUnit, @AutoTareThreshold, @AutoTareThresholdUnit, @AutoProtocol, @AutoTaskLabel, @AutoExport, @AutoWeightTransfer, @ProtocolConfiguration, @TaskLabelTemplate, @TaskLabelText, @TaskLabelBarcode, @TaskLabelBarcodeDelimiter, @Int1, @Int2, @Int3, @Int4, @Int5, @Int6, @Int7, @Bool1, @Bool2, @Bool3, @String1, @String2, @String3, @Decimal1, @Decimal2, @Decimal3, @ProtocolConfigurationTask, @ProtocolConfigurationItem, @AutoItemLabel, @ItemLabelTemplate, @ItemLabelText, @ItemLabelBarcode, @ItemLabelBarcodeDelimiter, @Int8, @Int9, @BarcodeScannerDataDestination, @PreTareWeightPrecision, @AutoZeroThresholdPrecision, @AutoTareThresholdPrecision, @Int10, @Int11, @AntistaticStaticDetectMode, @AntistaticStaticDetectDisplayApprWeighingError, @AntistaticStaticDetectDetectionThreshold, @AntistaticIonizerState, @AntistaticIonizerDuration, @ProtocolTitle, @IsAutomaticTaskCompletionEnabled, @IsSmartTracEnabled, @TaskLabelCount, @ItemLabelCount, @Bool5, @LabelCuttingMode, @Bool4, @Int12, @Int13)";

				_commandFactory.AddParameter(c, "@EntityId", System.Data.DbType.Int64);
				((System.Data.IDataParameter)c.Parameters["@EntityId"]).Value = ((object)EntityId) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@SortOrder", System.Data.DbType.Int64);
				((System.Data.IDataParameter)c.Parameters["@SortOrder"]).Value = ((object)SortOrder) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@CreatedAt", System.Data.DbType.DateTime);
				((System.Data.IDataParameter)c.Parameters["@CreatedAt"]).Value = ((object)CreatedAt) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@CreatedBy", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@CreatedBy"]).Value = ((object)CreatedBy) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Status", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Status"]).Value = ((object)Status) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@LastEditedAt", System.Data.DbType.DateTime);
				((System.Data.IDataParameter)c.Parameters["@LastEditedAt"]).Value = ((object)LastEditedAt) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@LastEditedBy", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@LastEditedBy"]).Value = ((object)LastEditedBy) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Version", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Version"]).Value = ((object)Version) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@MethodType", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@MethodType"]).Value = ((object)MethodType) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@MethodName", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@MethodName"]).Value = ((object)MethodName) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@MethodGroup", System.Data.DbType.Int64);
				((System.Data.IDataParameter)c.Parameters["@MethodGroup"]).Value = ((object)MethodGroup) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Comment", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@Comment"]).Value = ((object)Comment) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@PredefinedItems", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@PredefinedItems"]).Value = ((object)PredefinedItems) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdCount", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskIdCount"]).Value = ((object)TaskIdCount) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdName1", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdName1"]).Value = ((object)TaskIdName1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdName2", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdName2"]).Value = ((object)TaskIdName2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdName3", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdName3"]).Value = ((object)TaskIdName3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdDefault1", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdDefault1"]).Value = ((object)TaskIdDefault1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdDefault2", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdDefault2"]).Value = ((object)TaskIdDefault2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdDefault3", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskIdDefault3"]).Value = ((object)TaskIdDefault3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdMode1", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskIdMode1"]).Value = ((object)TaskIdMode1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdMode2", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskIdMode2"]).Value = ((object)TaskIdMode2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskIdMode3", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskIdMode3"]).Value = ((object)TaskIdMode3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdCount", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ResultIdCount"]).Value = ((object)ResultIdCount) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdName1", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdName1"]).Value = ((object)ResultIdName1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdName2", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdName2"]).Value = ((object)ResultIdName2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdName3", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdName3"]).Value = ((object)ResultIdName3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdDefault1", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdDefault1"]).Value = ((object)ResultIdDefault1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdDefault2", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdDefault2"]).Value = ((object)ResultIdDefault2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdDefault3", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ResultIdDefault3"]).Value = ((object)ResultIdDefault3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdMode1", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ResultIdMode1"]).Value = ((object)ResultIdMode1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdMode2", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ResultIdMode2"]).Value = ((object)ResultIdMode2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ResultIdMode3", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ResultIdMode3"]).Value = ((object)ResultIdMode3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ToleranceProfileId", System.Data.DbType.Int64);
				((System.Data.IDataParameter)c.Parameters["@ToleranceProfileId"]).Value = ((object)ToleranceProfileId) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@InfoUnit", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@InfoUnit"]).Value = ((object)InfoUnit) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Locked", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Locked"]).Value = ((object)Locked) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@LftStartup", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@LftStartup"]).Value = ((object)LftStartup) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@PreTareWeight", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@PreTareWeight"]).Value = ((object)PreTareWeight) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@PreTareWeightUnit", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@PreTareWeightUnit"]).Value = ((object)PreTareWeightUnit) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoZeroThreshold", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@AutoZeroThreshold"]).Value = ((object)AutoZeroThreshold) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoZeroThresholdUnit", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AutoZeroThresholdUnit"]).Value = ((object)AutoZeroThresholdUnit) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoTareThreshold", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@AutoTareThreshold"]).Value = ((object)AutoTareThreshold) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoTareThresholdUnit", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AutoTareThresholdUnit"]).Value = ((object)AutoTareThresholdUnit) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoProtocol", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AutoProtocol"]).Value = ((object)AutoProtocol) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoTaskLabel", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@AutoTaskLabel"]).Value = ((object)AutoTaskLabel) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoExport", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@AutoExport"]).Value = ((object)AutoExport) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoWeightTransfer", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@AutoWeightTransfer"]).Value = ((object)AutoWeightTransfer) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ProtocolConfiguration", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ProtocolConfiguration"]).Value = ((object)ProtocolConfiguration) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskLabelTemplate", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskLabelTemplate"]).Value = ((object)TaskLabelTemplate) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskLabelText", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskLabelText"]).Value = ((object)TaskLabelText) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskLabelBarcode", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@TaskLabelBarcode"]).Value = ((object)TaskLabelBarcode) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskLabelBarcodeDelimiter", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskLabelBarcodeDelimiter"]).Value = ((object)TaskLabelBarcodeDelimiter) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int1", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int1"]).Value = ((object)Int1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int2", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int2"]).Value = ((object)Int2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int3", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int3"]).Value = ((object)Int3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int4", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int4"]).Value = ((object)Int4) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int5", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int5"]).Value = ((object)Int5) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int6", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int6"]).Value = ((object)Int6) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int7", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int7"]).Value = ((object)Int7) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Bool1", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Bool1"]).Value = ((object)Bool1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Bool2", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Bool2"]).Value = ((object)Bool2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Bool3", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Bool3"]).Value = ((object)Bool3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@String1", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@String1"]).Value = ((object)String1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@String2", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@String2"]).Value = ((object)String2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@String3", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@String3"]).Value = ((object)String3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Decimal1", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@Decimal1"]).Value = ((object)Decimal1) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Decimal2", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@Decimal2"]).Value = ((object)Decimal2) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Decimal3", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@Decimal3"]).Value = ((object)Decimal3) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ProtocolConfigurationTask", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ProtocolConfigurationTask"]).Value = ((object)ProtocolConfigurationTask) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ProtocolConfigurationItem", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ProtocolConfigurationItem"]).Value = ((object)ProtocolConfigurationItem) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoItemLabel", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@AutoItemLabel"]).Value = ((object)AutoItemLabel) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ItemLabelTemplate", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ItemLabelTemplate"]).Value = ((object)ItemLabelTemplate) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ItemLabelText", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ItemLabelText"]).Value = ((object)ItemLabelText) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ItemLabelBarcode", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ItemLabelBarcode"]).Value = ((object)ItemLabelBarcode) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ItemLabelBarcodeDelimiter", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ItemLabelBarcodeDelimiter"]).Value = ((object)ItemLabelBarcodeDelimiter) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int8", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int8"]).Value = ((object)Int8) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int9", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int9"]).Value = ((object)Int9) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@BarcodeScannerDataDestination", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@BarcodeScannerDataDestination"]).Value = ((object)BarcodeScannerDataDestination) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@PreTareWeightPrecision", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@PreTareWeightPrecision"]).Value = ((object)PreTareWeightPrecision) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoZeroThresholdPrecision", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AutoZeroThresholdPrecision"]).Value = ((object)AutoZeroThresholdPrecision) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AutoTareThresholdPrecision", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AutoTareThresholdPrecision"]).Value = ((object)AutoTareThresholdPrecision) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int10", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int10"]).Value = ((object)Int10) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int11", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int11"]).Value = ((object)Int11) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AntistaticStaticDetectMode", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AntistaticStaticDetectMode"]).Value = ((object)AntistaticStaticDetectMode) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AntistaticStaticDetectDisplayApprWeighingError", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@AntistaticStaticDetectDisplayApprWeighingError"]).Value = ((object)AntistaticStaticDetectDisplayApprWeighingError) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AntistaticStaticDetectDetectionThreshold", System.Data.DbType.Decimal);
				((System.Data.IDataParameter)c.Parameters["@AntistaticStaticDetectDetectionThreshold"]).Value = ((object)AntistaticStaticDetectDetectionThreshold) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AntistaticIonizerState", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AntistaticIonizerState"]).Value = ((object)AntistaticIonizerState) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@AntistaticIonizerDuration", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@AntistaticIonizerDuration"]).Value = ((object)AntistaticIonizerDuration) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ProtocolTitle", System.Data.DbType.String);
				((System.Data.IDataParameter)c.Parameters["@ProtocolTitle"]).Value = ((object)ProtocolTitle) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@IsAutomaticTaskCompletionEnabled", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@IsAutomaticTaskCompletionEnabled"]).Value = ((object)IsAutomaticTaskCompletionEnabled) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@IsSmartTracEnabled", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@IsSmartTracEnabled"]).Value = ((object)IsSmartTracEnabled) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@TaskLabelCount", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@TaskLabelCount"]).Value = ((object)TaskLabelCount) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@ItemLabelCount", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@ItemLabelCount"]).Value = ((object)ItemLabelCount) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Bool5", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Bool5"]).Value = ((object)Bool5) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@LabelCuttingMode", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@LabelCuttingMode"]).Value = ((object)LabelCuttingMode) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Bool4", System.Data.DbType.Boolean);
				((System.Data.IDataParameter)c.Parameters["@Bool4"]).Value = ((object)Bool4) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int12", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int12"]).Value = ((object)Int12) ?? System.DBNull.Value;

				_commandFactory.AddParameter(c, "@Int13", System.Data.DbType.Int32);
				((System.Data.IDataParameter)c.Parameters["@Int13"]).Value = ((object)Int13) ?? System.DBNull.Value;

				c.ExecuteNonQuery();

			}
		}

	#endregion IRepository methods
	}
	#endregion
}
