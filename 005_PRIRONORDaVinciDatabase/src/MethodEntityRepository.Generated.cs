/*
 * Writes the in-memory state of MethodEntity items back to the "MethodEntity" table. One
 * parameterized UPDATE keyed on "EntityId" is built, prepared once and then run for each item in
 * turn, with that item's values copied into the shared parameters. The affected-row count decides
 * what happens next. Zero rows hands the item to the class's Create method, so a missing row is
 * created rather than lost. Exactly one row is success, and any other count stops the loop with an
 * exception. The command comes from the _commandFactory field and is disposed when the loop ends
 * or throws.
 */
namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.Spectra.Database;

    /// <summary>Repository class for entities of type <see cref="MethodEntity"/>.</summary>
    public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
    {
        /// <summary>The update implementation.</summary>
        /// <param name="items">The items to edit.</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<MethodEntity> items)
        {
            // Any() enumerates the sequence once here, and the foreach below enumerates it again,
            // so a lazily built sequence runs twice and must give the same items both times. A
            // null sequence makes Any() throw ArgumentNullException before any command exists.
            if (!items.Any())
            {
                // An empty sequence leaves the method here, so no command is created, nothing is
                // prepared and Create is never called.
                return;
            }

            // The using block disposes the single command on every exit, including an exception
            // thrown halfway through the items. This method opens no transaction of its own, so
            // items already updated or created before such an exception stay written.
            using (var command = this._commandFactory.CreateCommand())
            {
                // Every column listed here is overwritten from the item, including CreatedAt and
                // CreatedBy, so each item must carry its complete current state; a partly filled
                // item blanks or resets the columns it leaves unset. "Version" is only assigned,
                // never compared in the WHERE clause, so the statement does not reject a row
                // changed by someone else since the item was read. Each placeholder must have a
                // matching AddParameter call below and a value assignment in the loop, so adding a
                // column takes three coordinated edits.
                command.CommandText = "UPDATE \"MethodEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"CreatedBy\" = @CreatedBy, \"Status\" = @Status, \"LastEditedAt\" = @LastEditedAt, \"LastEditedBy\" = @LastEditedBy, \"Version\" = @Version, \"MethodType\" = @MethodType, \"MethodName\" = @MethodName, \"MethodGroup\" = @MethodGroup, \"Comment\" = @Comment, \"PredefinedItems\" = @PredefinedItems, \"TaskIdCount\" = @TaskIdCount, \"TaskIdName1\" = @TaskIdName1, \"TaskIdName2\" = @TaskIdName2, \"TaskIdName3\" = @TaskIdName3, \"TaskIdDefault1\" = @TaskIdDefault1, \"TaskIdDefault2\" = @TaskIdDefault2, \"TaskIdDefault3\" = @TaskIdDefault3, \"TaskIdMode1\" = @TaskIdMode1, \"TaskIdMode2\" = @TaskIdMode2, \"TaskIdMode3\" = @TaskIdMode3, \"ResultIdCount\" = @ResultIdCount, \"ResultIdName1\" = @ResultIdName1, \"ResultIdName2\" = @ResultIdName2, \"ResultIdName3\" = @ResultIdName3, \"ResultIdDefault1\" = @ResultIdDefault1, \"ResultIdDefault2\" = @ResultIdDefault2, \"ResultIdDefault3\" = @ResultIdDefault3, \"ResultIdMode1\" = @ResultIdMode1, \"ResultIdMode2\" = @ResultIdMode2, \"ResultIdMode3\" = @ResultIdMode3, \"ToleranceProfileId\" = @ToleranceProfileId, \"InfoUnit\" = @InfoUnit, \"Locked\" = @Locked, \"LftStartup\" = @LftStartup, \"PreTareWeight\" = @PreTareWeight, \"PreTareWeightUnit\" = @PreTareWeightUnit, \"AutoZeroThreshold\" = @AutoZeroThreshold, \"AutoZeroThresholdUnit\" = @AutoZeroThresholdUnit, \"AutoTareThreshold\" = @AutoTareThreshold, \"AutoTareThresholdUnit\" = @AutoTareThresholdUnit, \"AutoProtocol\" = @AutoProtocol, \"AutoTaskLabel\" = @AutoTaskLabel, \"AutoExport\" = @AutoExport, \"AutoWeightTransfer\" = @AutoWeightTransfer, \"ProtocolConfiguration\" = @ProtocolConfiguration, \"TaskLabelTemplate\" = @TaskLabelTemplate, \"TaskLabelText\" = @TaskLabelText, \"TaskLabelBarcode\" = @TaskLabelBarcode, \"TaskLabelBarcodeDelimiter\" = @TaskLabelBarcodeDelimiter, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"Int6\" = @Int6, \"Int7\" = @Int7, \"Bool1\" = @Bool1, \"Bool2\" = @Bool2, \"Bool3\" = @Bool3, \"String1\" = @String1, \"String2\" = @String2, \"String3\" = @String3, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"ProtocolConfigurationTask\" = @ProtocolConfigurationTask, \"ProtocolConfigurationItem\" = @ProtocolConfigurationItem, \"AutoItemLabel\" = @AutoItemLabel, \"ItemLabelTemplate\" = @ItemLabelTemplate, \"ItemLabelText\" = @ItemLabelText, \"ItemLabelBarcode\" = @ItemLabelBarcode, \"ItemLabelBarcodeDelimiter\" = @ItemLabelBarcodeDelimiter, \"Int8\" = @Int8, \"Int9\" = @Int9, \"BarcodeScannerDataDestination\" = @BarcodeScannerDataDestination, \"PreTareWeightPrecision\" = @PreTareWeightPrecision, \"AutoZeroThresholdPrecision\" = @AutoZeroThresholdPrecision, \"AutoTareThresholdPrecision\" = @AutoTareThresholdPrecision, \"Int10\" = @Int10, \"Int11\" = @Int11, \"AntistaticStaticDetectMode\" = @AntistaticStaticDetectMode, \"AntistaticStaticDetectDisplayApprWeighingError\" = @AntistaticStaticDetectDisplayApprWeighingError, \"AntistaticStaticDetectDetectionThreshold\" = @AntistaticStaticDetectDetectionThreshold, \"AntistaticIonizerState\" = @AntistaticIonizerState, \"AntistaticIonizerDuration\" = @AntistaticIonizerDuration, \"ProtocolTitle\" = @ProtocolTitle, \"IsAutomaticTaskCompletionEnabled\" = @IsAutomaticTaskCompletionEnabled, \"IsSmartTracEnabled\" = @IsSmartTracEnabled, \"TaskLabelCount\" = @TaskLabelCount, \"ItemLabelCount\" = @ItemLabelCount, \"Bool5\" = @Bool5, \"LabelCuttingMode\" = @LabelCuttingMode, \"Bool4\" = @Bool4, \"Int12\" = @Int12, \"Int13\" = @Int13 WHERE \"EntityId\" = @EntityId";
                // "@EntityId" is registered first although it appears last in the SQL text. The
                // placeholders are referred to by name both here and in the loop. A null EntityId
                // is sent as DBNull, and the condition "EntityId" = NULL matches no row under SQL
                // null comparison. The result is 0 and the item goes to Create.
                this._commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                // The parameters are only declared here with their DbType; their values are filled
                // in for each item inside the loop. A DbType that does not fit the column, for
                // example Int32 for a column holding wider numbers, would only surface when the
                // statement runs.
                this._commandFactory.AddParameter(command, "@SortOrder", System.Data.DbType.Int64);
                // CreatedAt and LastEditedAt are assigned in the loop by a plain boxing cast
                // without a HasValue check, unlike the nullable columns further down. Whatever the
                // item holds for them is written directly.
                this._commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                // String columns such as CreatedBy, LastEditedBy, MethodName and Comment use an
                // explicit null check in the loop. A null reference becomes DBNull.Value, so the
                // column is set to SQL NULL rather than the parameter being left without a value.
                this._commandFactory.AddParameter(command, "@CreatedBy", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@Status", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@LastEditedAt", System.Data.DbType.DateTime);
                this._commandFactory.AddParameter(command, "@LastEditedBy", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@Version", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@MethodType", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@MethodName", System.Data.DbType.String);
                // MethodGroup is declared as Int64 like SortOrder and ToleranceProfileId, while
                // the mode and status columns use Int32. It is copied from the item without a null
                // check.
                this._commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                this._commandFactory.AddParameter(command, "@Comment", System.Data.DbType.String);
                // PredefinedItems, Locked, LftStartup, AutoTaskLabel, AutoExport,
                // AutoWeightTransfer and AutoItemLabel are boolean columns copied straight from
                // the item. The generic Bool1 to Bool5 and several later flags pass through a
                // HasValue check instead.
                this._commandFactory.AddParameter(command, "@PredefinedItems", System.Data.DbType.Boolean);
                // TaskIdCount is stored on its own, and nothing in this method relates it to how
                // many of the three name, default and mode slots below are filled. A count of 2
                // with all three names set is written exactly as given.
                this._commandFactory.AddParameter(command, "@TaskIdCount", System.Data.DbType.Int32);
                // The three task-id name slots and the three default slots are strings, each sent
                // as NULL when unset. The three mode slots that follow are integers copied
                // directly.
                this._commandFactory.AddParameter(command, "@TaskIdName1", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdName2", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdName3", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdDefault1", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdDefault2", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdDefault3", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskIdMode1", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@TaskIdMode2", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@TaskIdMode3", System.Data.DbType.Int32);
                // The result-id block mirrors the task-id block above: a count, then three name,
                // default and mode slots with the same null handling.
                this._commandFactory.AddParameter(command, "@ResultIdCount", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ResultIdName1", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdName2", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdName3", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdDefault1", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdDefault2", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdDefault3", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ResultIdMode1", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ResultIdMode2", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ResultIdMode3", System.Data.DbType.Int32);
                // ToleranceProfileId is an Int64 copied directly. InfoUnit on the next line goes
                // through a HasValue check and becomes NULL when empty.
                this._commandFactory.AddParameter(command, "@ToleranceProfileId", System.Data.DbType.Int64);
                this._commandFactory.AddParameter(command, "@InfoUnit", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Locked", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@LftStartup", System.Data.DbType.Boolean);
                // The pre-tare weight is split over a decimal value, an Int32 unit and, further
                // down, an Int32 precision. Each of the three is nullable on its own, so any of
                // them can reach the table as NULL independently of the other two.
                this._commandFactory.AddParameter(command, "@PreTareWeight", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@PreTareWeightUnit", System.Data.DbType.Int32);
                // The auto-zero and auto-tare thresholds follow the same three-column split as the
                // pre-tare weight, with their precision columns registered near the end of the
                // list.
                this._commandFactory.AddParameter(command, "@AutoZeroThreshold", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@AutoZeroThresholdUnit", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AutoTareThreshold", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@AutoTareThresholdUnit", System.Data.DbType.Int32);
                // AutoProtocol is an Int32 that becomes NULL when the item holds no value. The
                // three booleans after it are copied without that check.
                this._commandFactory.AddParameter(command, "@AutoProtocol", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AutoTaskLabel", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@AutoExport", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@AutoWeightTransfer", System.Data.DbType.Boolean);
                // ProtocolConfiguration, and the ProtocolConfigurationTask and
                // ProtocolConfigurationItem columns registered later, are plain strings. They are
                // written as given, with null turned into SQL NULL.
                this._commandFactory.AddParameter(command, "@ProtocolConfiguration", System.Data.DbType.String);
                // The task-label template and barcode delimiter are nullable Int32 values, while
                // the label text and barcode are strings. The item-label group further down uses
                // the same layout.
                this._commandFactory.AddParameter(command, "@TaskLabelTemplate", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@TaskLabelText", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskLabelBarcode", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@TaskLabelBarcodeDelimiter", System.Data.DbType.Int32);
                // Int1 to Int7, Bool1 to Bool3, String1 to String3 and Decimal1 to Decimal3 are
                // all written with null mapped to SQL NULL. Int8 to Int13 and Bool4 and Bool5
                // registered later behave the same way.
                this._commandFactory.AddParameter(command, "@Int1", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int2", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int3", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int4", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int5", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int6", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int7", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Bool1", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@Bool2", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@Bool3", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@String1", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@String2", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@String3", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@Decimal1", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal2", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal3", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@ProtocolConfigurationTask", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ProtocolConfigurationItem", System.Data.DbType.String);
                // The item-label group repeats the task-label layout: a boolean switch copied
                // directly, then nullable template, text, barcode and delimiter values.
                this._commandFactory.AddParameter(command, "@AutoItemLabel", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@ItemLabelTemplate", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ItemLabelText", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ItemLabelBarcode", System.Data.DbType.String);
                this._commandFactory.AddParameter(command, "@ItemLabelBarcodeDelimiter", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int8", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int9", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@BarcodeScannerDataDestination", System.Data.DbType.Int32);
                // These precision columns pair with PreTareWeight, AutoZeroThreshold and
                // AutoTareThreshold registered earlier. They are only linked by name; the method
                // does not check them against each other.
                this._commandFactory.AddParameter(command, "@PreTareWeightPrecision", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AutoZeroThresholdPrecision", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AutoTareThresholdPrecision", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int10", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int11", System.Data.DbType.Int32);
                // Among the antistatic settings, the detect mode, display flag, threshold and
                // ionizer duration pass through HasValue checks. AntistaticIonizerState is copied
                // directly without one.
                this._commandFactory.AddParameter(command, "@AntistaticStaticDetectMode", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AntistaticStaticDetectDisplayApprWeighingError", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@AntistaticStaticDetectDetectionThreshold", System.Data.DbType.Decimal);
                this._commandFactory.AddParameter(command, "@AntistaticIonizerState", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@AntistaticIonizerDuration", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ProtocolTitle", System.Data.DbType.String);
                // IsAutomaticTaskCompletionEnabled and IsSmartTracEnabled are nullable booleans,
                // so an unset value becomes NULL rather than false.
                this._commandFactory.AddParameter(command, "@IsAutomaticTaskCompletionEnabled", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@IsSmartTracEnabled", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@TaskLabelCount", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@ItemLabelCount", System.Data.DbType.Int32);
                // Bool5 is registered before Bool4, and Int12 and Int13 come last. Because both
                // the SQL text and the loop refer to parameters by name, the order of these calls
                // does not affect which value reaches which column.
                this._commandFactory.AddParameter(command, "@Bool5", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@LabelCuttingMode", System.Data.DbType.Int32);
                this._commandFactory.AddParameter(command, "@Bool4", System.Data.DbType.Boolean);
                this._commandFactory.AddParameter(command, "@Int12", System.Data.DbType.Int32);
                // This closes the list of 98 parameters: the 97 columns in the SET clause plus
                // "@EntityId". The loop assigns each of them, so a name added to the SQL text but
                // not registered here would fail when the statement executes.
                this._commandFactory.AddParameter(command, "@Int13", System.Data.DbType.Int32);

                // Prepare runs once after all parameters and their types are declared, so the same
                // prepared statement is reused for every item instead of being rebuilt per row.
                command.Prepare();

                // result holds the affected-row count of the most recent execution and is
                // overwritten for each item.
                int result;
                // Each pass reassigns every one of the 98 parameter values before executing.
                // Nothing from the previous item carries over into the next statement, even when a
                // field is null and becomes DBNull.
                foreach (var item in items)
                {
                    ((System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = (object)item.SortOrder;
                    ((System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                    ((System.Data.IDataParameter)command.Parameters["@CreatedBy"]).Value = item.CreatedBy == null ? (object)System.DBNull.Value : item.CreatedBy;
                    ((System.Data.IDataParameter)command.Parameters["@Status"]).Value = (object)item.Status;
                    ((System.Data.IDataParameter)command.Parameters["@LastEditedAt"]).Value = (object)item.LastEditedAt;
                    ((System.Data.IDataParameter)command.Parameters["@LastEditedBy"]).Value = item.LastEditedBy == null ? (object)System.DBNull.Value : item.LastEditedBy;
                    ((System.Data.IDataParameter)command.Parameters["@Version"]).Value = (object)item.Version;
                    ((System.Data.IDataParameter)command.Parameters["@MethodType"]).Value = (object)item.MethodType;
                    ((System.Data.IDataParameter)command.Parameters["@MethodName"]).Value = item.MethodName == null ? (object)System.DBNull.Value : item.MethodName;
                    ((System.Data.IDataParameter)command.Parameters["@MethodGroup"]).Value = (object)item.MethodGroup;
                    ((System.Data.IDataParameter)command.Parameters["@Comment"]).Value = item.Comment == null ? (object)System.DBNull.Value : item.Comment;
                    ((System.Data.IDataParameter)command.Parameters["@PredefinedItems"]).Value = (object)item.PredefinedItems;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdCount"]).Value = (object)item.TaskIdCount;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdName1"]).Value = item.TaskIdName1 == null ? (object)System.DBNull.Value : item.TaskIdName1;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdName2"]).Value = item.TaskIdName2 == null ? (object)System.DBNull.Value : item.TaskIdName2;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdName3"]).Value = item.TaskIdName3 == null ? (object)System.DBNull.Value : item.TaskIdName3;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdDefault1"]).Value = item.TaskIdDefault1 == null ? (object)System.DBNull.Value : item.TaskIdDefault1;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdDefault2"]).Value = item.TaskIdDefault2 == null ? (object)System.DBNull.Value : item.TaskIdDefault2;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdDefault3"]).Value = item.TaskIdDefault3 == null ? (object)System.DBNull.Value : item.TaskIdDefault3;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdMode1"]).Value = (object)item.TaskIdMode1;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdMode2"]).Value = (object)item.TaskIdMode2;
                    ((System.Data.IDataParameter)command.Parameters["@TaskIdMode3"]).Value = (object)item.TaskIdMode3;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdCount"]).Value = (object)item.ResultIdCount;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdName1"]).Value = item.ResultIdName1 == null ? (object)System.DBNull.Value : item.ResultIdName1;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdName2"]).Value = item.ResultIdName2 == null ? (object)System.DBNull.Value : item.ResultIdName2;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdName3"]).Value = item.ResultIdName3 == null ? (object)System.DBNull.Value : item.ResultIdName3;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdDefault1"]).Value = item.ResultIdDefault1 == null ? (object)System.DBNull.Value : item.ResultIdDefault1;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdDefault2"]).Value = item.ResultIdDefault2 == null ? (object)System.DBNull.Value : item.ResultIdDefault2;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdDefault3"]).Value = item.ResultIdDefault3 == null ? (object)System.DBNull.Value : item.ResultIdDefault3;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdMode1"]).Value = (object)item.ResultIdMode1;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdMode2"]).Value = (object)item.ResultIdMode2;
                    ((System.Data.IDataParameter)command.Parameters["@ResultIdMode3"]).Value = (object)item.ResultIdMode3;
                    ((System.Data.IDataParameter)command.Parameters["@ToleranceProfileId"]).Value = (object)item.ToleranceProfileId;
                    ((System.Data.IDataParameter)command.Parameters["@InfoUnit"]).Value = item.InfoUnit.HasValue ? (object)item.InfoUnit : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Locked"]).Value = (object)item.Locked;
                    ((System.Data.IDataParameter)command.Parameters["@LftStartup"]).Value = (object)item.LftStartup;
                    ((System.Data.IDataParameter)command.Parameters["@PreTareWeight"]).Value = item.PreTareWeight.HasValue ? (object)item.PreTareWeight : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@PreTareWeightUnit"]).Value = item.PreTareWeightUnit.HasValue ? (object)item.PreTareWeightUnit : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoZeroThreshold"]).Value = item.AutoZeroThreshold.HasValue ? (object)item.AutoZeroThreshold : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoZeroThresholdUnit"]).Value = item.AutoZeroThresholdUnit.HasValue ? (object)item.AutoZeroThresholdUnit : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoTareThreshold"]).Value = item.AutoTareThreshold.HasValue ? (object)item.AutoTareThreshold : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoTareThresholdUnit"]).Value = item.AutoTareThresholdUnit.HasValue ? (object)item.AutoTareThresholdUnit : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoProtocol"]).Value = item.AutoProtocol.HasValue ? (object)item.AutoProtocol : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoTaskLabel"]).Value = (object)item.AutoTaskLabel;
                    ((System.Data.IDataParameter)command.Parameters["@AutoExport"]).Value = (object)item.AutoExport;
                    ((System.Data.IDataParameter)command.Parameters["@AutoWeightTransfer"]).Value = (object)item.AutoWeightTransfer;
                    ((System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = item.ProtocolConfiguration == null ? (object)System.DBNull.Value : item.ProtocolConfiguration;
                    ((System.Data.IDataParameter)command.Parameters["@TaskLabelTemplate"]).Value = item.TaskLabelTemplate.HasValue ? (object)item.TaskLabelTemplate : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@TaskLabelText"]).Value = item.TaskLabelText == null ? (object)System.DBNull.Value : item.TaskLabelText;
                    ((System.Data.IDataParameter)command.Parameters["@TaskLabelBarcode"]).Value = item.TaskLabelBarcode == null ? (object)System.DBNull.Value : item.TaskLabelBarcode;
                    ((System.Data.IDataParameter)command.Parameters["@TaskLabelBarcodeDelimiter"]).Value = item.TaskLabelBarcodeDelimiter.HasValue ? (object)item.TaskLabelBarcodeDelimiter : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int7"]).Value = item.Int7.HasValue ? (object)item.Int7 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Bool1"]).Value = item.Bool1.HasValue ? (object)item.Bool1 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Bool2"]).Value = item.Bool2.HasValue ? (object)item.Bool2 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Bool3"]).Value = item.Bool3.HasValue ? (object)item.Bool3 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@String1"]).Value = item.String1 == null ? (object)System.DBNull.Value : item.String1;
                    ((System.Data.IDataParameter)command.Parameters["@String2"]).Value = item.String2 == null ? (object)System.DBNull.Value : item.String2;
                    ((System.Data.IDataParameter)command.Parameters["@String3"]).Value = item.String3 == null ? (object)System.DBNull.Value : item.String3;
                    ((System.Data.IDataParameter)command.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@ProtocolConfigurationTask"]).Value = item.ProtocolConfigurationTask == null ? (object)System.DBNull.Value : item.ProtocolConfigurationTask;
                    ((System.Data.IDataParameter)command.Parameters["@ProtocolConfigurationItem"]).Value = item.ProtocolConfigurationItem == null ? (object)System.DBNull.Value : item.ProtocolConfigurationItem;
                    ((System.Data.IDataParameter)command.Parameters["@AutoItemLabel"]).Value = (object)item.AutoItemLabel;
                    ((System.Data.IDataParameter)command.Parameters["@ItemLabelTemplate"]).Value = item.ItemLabelTemplate.HasValue ? (object)item.ItemLabelTemplate : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@ItemLabelText"]).Value = item.ItemLabelText == null ? (object)System.DBNull.Value : item.ItemLabelText;
                    ((System.Data.IDataParameter)command.Parameters["@ItemLabelBarcode"]).Value = item.ItemLabelBarcode == null ? (object)System.DBNull.Value : item.ItemLabelBarcode;
                    ((System.Data.IDataParameter)command.Parameters["@ItemLabelBarcodeDelimiter"]).Value = item.ItemLabelBarcodeDelimiter.HasValue ? (object)item.ItemLabelBarcodeDelimiter : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int8"]).Value = item.Int8.HasValue ? (object)item.Int8 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int9"]).Value = item.Int9.HasValue ? (object)item.Int9 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@BarcodeScannerDataDestination"]).Value = item.BarcodeScannerDataDestination.HasValue ? (object)item.BarcodeScannerDataDestination : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@PreTareWeightPrecision"]).Value = item.PreTareWeightPrecision.HasValue ? (object)item.PreTareWeightPrecision : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoZeroThresholdPrecision"]).Value = item.AutoZeroThresholdPrecision.HasValue ? (object)item.AutoZeroThresholdPrecision : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AutoTareThresholdPrecision"]).Value = item.AutoTareThresholdPrecision.HasValue ? (object)item.AutoTareThresholdPrecision : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int10"]).Value = item.Int10.HasValue ? (object)item.Int10 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int11"]).Value = item.Int11.HasValue ? (object)item.Int11 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AntistaticStaticDetectMode"]).Value = item.AntistaticStaticDetectMode.HasValue ? (object)item.AntistaticStaticDetectMode : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AntistaticStaticDetectDisplayApprWeighingError"]).Value = item.AntistaticStaticDetectDisplayApprWeighingError.HasValue ? (object)item.AntistaticStaticDetectDisplayApprWeighingError : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AntistaticStaticDetectDetectionThreshold"]).Value = item.AntistaticStaticDetectDetectionThreshold.HasValue ? (object)item.AntistaticStaticDetectDetectionThreshold : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@AntistaticIonizerState"]).Value = (object)item.AntistaticIonizerState;
                    ((System.Data.IDataParameter)command.Parameters["@AntistaticIonizerDuration"]).Value = item.AntistaticIonizerDuration.HasValue ? (object)item.AntistaticIonizerDuration : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = item.ProtocolTitle == null ? (object)System.DBNull.Value : item.ProtocolTitle;
                    ((System.Data.IDataParameter)command.Parameters["@IsAutomaticTaskCompletionEnabled"]).Value = item.IsAutomaticTaskCompletionEnabled.HasValue ? (object)item.IsAutomaticTaskCompletionEnabled : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@IsSmartTracEnabled"]).Value = item.IsSmartTracEnabled.HasValue ? (object)item.IsSmartTracEnabled : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@TaskLabelCount"]).Value = item.TaskLabelCount.HasValue ? (object)item.TaskLabelCount : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@ItemLabelCount"]).Value = item.ItemLabelCount.HasValue ? (object)item.ItemLabelCount : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Bool5"]).Value = item.Bool5.HasValue ? (object)item.Bool5 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@LabelCuttingMode"]).Value = item.LabelCuttingMode.HasValue ? (object)item.LabelCuttingMode : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Bool4"]).Value = item.Bool4.HasValue ? (object)item.Bool4 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int12"]).Value = item.Int12.HasValue ? (object)item.Int12 : System.DBNull.Value;
                    ((System.Data.IDataParameter)command.Parameters["@Int13"]).Value = item.Int13.HasValue ? (object)item.Int13 : System.DBNull.Value;
                
                    // ExecuteNonQuery returns the number of rows the UPDATE changed for the
                    // current EntityId, and that number alone selects the branch below.
                    result = command.ExecuteNonQuery();
                    // A count of 0 means no row matched. Either the EntityId is null or no row
                    // carries that id, for example id 42 after its row was removed. The item is
                    // then handed to Create, and the loop goes on with the next item.
                    if (result == 0)
                    {
                        // Create is called while this command is still open and prepared. Its
                        // handling of the item, and any exception it throws, happen inside this
                        // loop and end the remaining updates.
                        this.Create(item);
                    }
                    else if (result != 1)
                    {
                        // Any count other than 0 or 1 lands here. Two rows sharing one EntityId
                        // give the invariant-culture message "Updated 2 item(s) in the database!",
                        // and a provider reporting -1 also lands here. The UPDATE has already run
                        // when this throws, so the matched rows are changed, earlier items stay
                        // written and later items are skipped. The parameter name "item" refers to
                        // the loop variable.
                        throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
                    }
                }
            }
        }
    }
}
