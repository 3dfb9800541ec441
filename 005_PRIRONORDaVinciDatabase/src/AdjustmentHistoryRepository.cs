using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public class AdjustmentHistoryRepository : IAdjustmentHistoryRepository, IRepository<AdjustmentHistory>
    {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private AdjustmentHistoryRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public AdjustmentHistoryRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> ToList()
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""AdjustmentHistory""";

                ExecuteReader(command, entities);
            }

            return entities;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public AdjustmentHistory[] ToArray()
        {
            var list = ToList();

            return list.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> ToList(int count)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""AdjustmentHistory"" ORDER BY ""EntityId"" LIMIT(" + count + ") ";

                ExecuteReader(command, entities);
            }

            return entities;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public AdjustmentHistory[] ToArray(int count)
        {
            var list = ToList(count);

            return list.ToArray();
        }

        /// <summary>
        /// Reads records into the list.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<AdjustmentHistory> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var entity = new AdjustmentHistory();

                    entity.EntityId = Convert.ToInt64(reader["EntityId"]);
                    entity.TestWeightId = reader.IsDBNull(reader.GetOrdinal("TestWeightId")) ? null : (long?)Convert.ToInt64(reader["TestWeightId"]);
                    entity.CreatedAt = (System.DateTime)reader["CreatedAt"];
                    entity.AdjustmentType = Convert.ToInt32(reader["AdjustmentType"]);
                    entity.Trigger = Convert.ToInt32(reader["Trigger"]);
                    entity.StartDate = (System.DateTime)reader["StartDate"];
                    entity.EndDate = (System.DateTime)reader["EndDate"];
                    entity.UserName = reader["UserName"] as string;
                    entity.Result = Convert.ToInt32(reader["Result"]);
                    entity.Timestamp = reader.IsDBNull(reader.GetOrdinal("Timestamp")) ? null : (System.DateTime?)reader["Timestamp"];
                    entity.InLevel = reader.IsDBNull(reader.GetOrdinal("InLevel")) ? null : (bool?)reader["InLevel"];
                    entity.Temperature = reader.IsDBNull(reader.GetOrdinal("Temperature")) ? null : (decimal?)reader["Temperature"];
                    entity.WarnLimit = reader.IsDBNull(reader.GetOrdinal("WarnLimit")) ? null : (decimal?)reader["WarnLimit"];
                    entity.WarnLimitUnit = reader.IsDBNull(reader.GetOrdinal("WarnLimitUnit")) ? null : (int?)Convert.ToInt32(reader["WarnLimitUnit"]);
                    entity.ErrorLimit = reader.IsDBNull(reader.GetOrdinal("ErrorLimit")) ? null : (decimal?)reader["ErrorLimit"];
                    entity.ErrorLimitUnit = reader.IsDBNull(reader.GetOrdinal("ErrorLimitUnit")) ? null : (int?)Convert.ToInt32(reader["ErrorLimitUnit"]);
                    entity.AdjustedValue = reader.IsDBNull(reader.GetOrdinal("AdjustedValue")) ? null : (decimal?)reader["AdjustedValue"];
                    entity.AdjustedValueUnit = reader.IsDBNull(reader.GetOrdinal("AdjustedValueUnit")) ? null : (int?)Convert.ToInt32(reader["AdjustedValueUnit"]);
                    entity.AsFoundResult = reader.IsDBNull(reader.GetOrdinal("AsFoundResult")) ? null : (int?)Convert.ToInt32(reader["AsFoundResult"]);
                    entity.AsFoundDeviation = reader.IsDBNull(reader.GetOrdinal("AsFoundDeviation")) ? null : (decimal?)reader["AsFoundDeviation"];
                    entity.AsFoundDeviationUnit = reader.IsDBNull(reader.GetOrdinal("AsFoundDeviationUnit")) ? null : (int?)Convert.ToInt32(reader["AsFoundDeviationUnit"]);
                    entity.AsLeftResult = reader.IsDBNull(reader.GetOrdinal("AsLeftResult")) ? null : (int?)Convert.ToInt32(reader["AsLeftResult"]);
                    entity.AsLeftDeviation = reader.IsDBNull(reader.GetOrdinal("AsLeftDeviation")) ? null : (decimal?)reader["AsLeftDeviation"];
                    entity.AsLeftDeviationUnit = reader.IsDBNull(reader.GetOrdinal("AsLeftDeviationUnit")) ? null : (int?)Convert.ToInt32(reader["AsLeftDeviationUnit"]);
                    entity.Method = Convert.ToInt32(reader["Method"]);
                    entity.ReferenceWeight = reader.IsDBNull(reader.GetOrdinal("ReferenceWeight")) ? null : (decimal?)reader["ReferenceWeight"];
                    entity.ReferenceWeightUnit = reader.IsDBNull(reader.GetOrdinal("ReferenceWeightUnit")) ? null : (int?)Convert.ToInt32(reader["ReferenceWeightUnit"]);
                    entity.Temperature2 = reader.IsDBNull(reader.GetOrdinal("Temperature2")) ? null : (decimal?)reader["Temperature2"];
                    entity.BridgeUptime = Convert.ToInt32(reader["BridgeUptime"]);
                    entity.WeighingMode = Convert.ToInt32(reader["WeighingMode"]);
                    entity.EnvironmentMode = Convert.ToInt32(reader["EnvironmentMode"]);
                    entity.ValueReleaseMode = Convert.ToInt32(reader["ValueReleaseMode"]);
                    entity.ZeroDriftCompensation = (bool)reader["ZeroDriftCompensation"];
                    entity.Result2 = reader.IsDBNull(reader.GetOrdinal("Result2")) ? null : (int?)Convert.ToInt32(reader["Result2"]);
                    entity.ExternalId = reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? null : (System.Guid?)reader["ExternalId"];

                    list.Add(entity);
                }
            }
        }

        /// <summary>
        /// Inserts a new item into the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(AdjustmentHistory item)
        {
            item.EntityId = Create(
                item.TestWeightId,
                item.CreatedAt,
                item.AdjustmentType,
                item.Trigger,
                item.StartDate,
                item.EndDate,
                item.UserName,
                item.Result,
                item.Timestamp,
                item.InLevel,
                item.Temperature,
                item.WarnLimit,
                item.WarnLimitUnit,
                item.ErrorLimit,
                item.ErrorLimitUnit,
                item.AdjustedValue,
                item.AdjustedValueUnit,
                item.AsFoundResult,
                item.AsFoundDeviation,
                item.AsFoundDeviationUnit,
                item.AsLeftResult,
                item.AsLeftDeviation,
                item.AsLeftDeviationUnit,
                item.Method,
                item.ReferenceWeight,
                item.ReferenceWeightUnit,
                item.Temperature2,
                item.BridgeUptime,
                item.WeighingMode,
                item.EnvironmentMode,
                item.ValueReleaseMode,
                item.ZeroDriftCompensation,
                item.Result2,
                item.ExternalId
            );
        }

        /// <summary>
        /// Inserts a new item into the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? TestWeightId,System.DateTime? CreatedAt,int? AdjustmentType,int? Trigger,System.DateTime? StartDate,System.DateTime? EndDate,string UserName,int? Result,System.DateTime? Timestamp,bool? InLevel,decimal? Temperature,decimal? WarnLimit,int? WarnLimitUnit,decimal? ErrorLimit,int? ErrorLimitUnit,decimal? AdjustedValue,int? AdjustedValueUnit,int? AsFoundResult,decimal? AsFoundDeviation,int? AsFoundDeviationUnit,int? AsLeftResult,decimal? AsLeftDeviation,int? AsLeftDeviationUnit,int? Method,decimal? ReferenceWeight,int? ReferenceWeightUnit,decimal? Temperature2,int? BridgeUptime,int? WeighingMode,int? EnvironmentMode,int? ValueReleaseMode,bool? ZeroDriftCompensation,int? Result2,System.Guid? ExternalId)
        {
            if (UserName != null && UserName.Length > 128)
            {
                throw new System.ArgumentException("Max length for UserName is 128");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""AdjustmentHistory"" (""TestWeightId"", ""CreatedAt"", ""AdjustmentType"", ""Trigger"", ""StartDate"", ""EndDate"", ""UserName"", ""Result"", ""Timestamp"", ""InLevel"", ""Temperature"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""AdjustedValue"", ""AdjustedValueUnit"", ""AsFoundResult"", ""AsFoundDeviation"", ""AsFoundDeviationUnit"", ""AsLeftResult"", ""AsLeftDeviation"", ""AsLeftDeviationUnit"", ""Method"", ""ReferenceWeight"", ""ReferenceWeightUnit"", ""Temperature2"", ""BridgeUptime"", ""WeighingMode"", ""EnvironmentMode"", ""ValueReleaseMode"", ""ZeroDriftCompensation"", ""Result2"", ""ExternalId"")  VALUES (@TestWeightId, @CreatedAt, @AdjustmentType, @Trigger, @StartDate, @EndDate, @UserName, @Result, @Timestamp, @InLevel, @Temperature, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @AdjustedValue, @AdjustedValueUnit, @AsFoundResult, @AsFoundDeviation, @AsFoundDeviationUnit, @AsLeftResult, @AsLeftDeviation, @AsLeftDeviationUnit, @Method, @ReferenceWeight, @ReferenceWeightUnit, @Temperature2, @BridgeUptime, @WeighingMode, @EnvironmentMode, @ValueReleaseMode, @ZeroDriftCompensation, @Result2, @ExternalId)";

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId != null ? (object)TestWeightId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt != null ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustmentType", DbType.Int32);
                ((IDataParameter)command.Parameters["@AdjustmentType"]).Value = AdjustmentType != null ? (object)AdjustmentType : DBNull.Value;
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                ((IDataParameter)command.Parameters["@Trigger"]).Value = Trigger != null ? (object)Trigger : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@StartDate"]).Value = StartDate != null ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@EndDate"]).Value = EndDate != null ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                ((IDataParameter)command.Parameters["@UserName"]).Value = UserName != null ? (object)UserName : DBNull.Value;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result"]).Value = Result != null ? (object)Result : DBNull.Value;
                _commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
                ((IDataParameter)command.Parameters["@Timestamp"]).Value = Timestamp != null ? (object)Timestamp : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevel"]).Value = InLevel != null ? (object)InLevel : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Temperature"]).Value = Temperature != null ? (object)Temperature : DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = WarnLimit != null ? (object)WarnLimit : DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = WarnLimitUnit != null ? (object)WarnLimitUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = ErrorLimit != null ? (object)ErrorLimit : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = ErrorLimitUnit != null ? (object)ErrorLimitUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustedValue", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AdjustedValue"]).Value = AdjustedValue != null ? (object)AdjustedValue : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustedValueUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AdjustedValueUnit"]).Value = AdjustedValueUnit != null ? (object)AdjustedValueUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsFoundResult"]).Value = AsFoundResult != null ? (object)AsFoundResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AsFoundDeviation"]).Value = AsFoundDeviation != null ? (object)AsFoundDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundDeviationUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsFoundDeviationUnit"]).Value = AsFoundDeviationUnit != null ? (object)AsFoundDeviationUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsLeftResult"]).Value = AsLeftResult != null ? (object)AsLeftResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AsLeftDeviation"]).Value = AsLeftDeviation != null ? (object)AsLeftDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftDeviationUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsLeftDeviationUnit"]).Value = AsLeftDeviationUnit != null ? (object)AsLeftDeviationUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@Method", DbType.Int32);
                ((IDataParameter)command.Parameters["@Method"]).Value = Method != null ? (object)Method : DBNull.Value;
                _commandFactory.AddParameter(command, "@ReferenceWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ReferenceWeight"]).Value = ReferenceWeight != null ? (object)ReferenceWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@ReferenceWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ReferenceWeightUnit"]).Value = ReferenceWeightUnit != null ? (object)ReferenceWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature2", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Temperature2"]).Value = Temperature2 != null ? (object)Temperature2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@BridgeUptime", DbType.Int32);
                ((IDataParameter)command.Parameters["@BridgeUptime"]).Value = BridgeUptime != null ? (object)BridgeUptime : DBNull.Value;
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeighingMode"]).Value = WeighingMode != null ? (object)WeighingMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = EnvironmentMode != null ? (object)EnvironmentMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = ValueReleaseMode != null ? (object)ValueReleaseMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = ZeroDriftCompensation != null ? (object)ZeroDriftCompensation : DBNull.Value;
                _commandFactory.AddParameter(command, "@Result2", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result2"]).Value = Result2 != null ? (object)Result2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = ExternalId != null ? (object)ExternalId : DBNull.Value;

                command.ExecuteNonQuery();

                return _commandFactory.LastInsertRowId;
            }
        }

        /// <summary>
        /// Inserts a new item into the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId,long? TestWeightId,System.DateTime? CreatedAt,int? AdjustmentType,int? Trigger,System.DateTime? StartDate,System.DateTime? EndDate,string UserName,int? Result,System.DateTime? Timestamp,bool? InLevel,decimal? Temperature,decimal? WarnLimit,int? WarnLimitUnit,decimal? ErrorLimit,int? ErrorLimitUnit,decimal? AdjustedValue,int? AdjustedValueUnit,int? AsFoundResult,decimal? AsFoundDeviation,int? AsFoundDeviationUnit,int? AsLeftResult,decimal? AsLeftDeviation,int? AsLeftDeviationUnit,int? Method,decimal? ReferenceWeight,int? ReferenceWeightUnit,decimal? Temperature2,int? BridgeUptime,int? WeighingMode,int? EnvironmentMode,int? ValueReleaseMode,bool? ZeroDriftCompensation,int? Result2,System.Guid? ExternalId)
        {
            if (UserName != null && UserName.Length > 128)
            {
                throw new System.ArgumentException("Max length for UserName is 128");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""AdjustmentHistory"" (""EntityId"", ""TestWeightId"", ""CreatedAt"", ""AdjustmentType"", ""Trigger"", ""StartDate"", ""EndDate"", ""UserName"", ""Result"", ""Timestamp"", ""InLevel"", ""Temperature"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""AdjustedValue"", ""AdjustedValueUnit"", ""AsFoundResult"", ""AsFoundDeviation"", ""AsFoundDeviationUnit"", ""AsLeftResult"", ""AsLeftDeviation"", ""AsLeftDeviationUnit"", ""Method"", ""ReferenceWeight"", ""ReferenceWeightUnit"", ""Temperature2"", ""BridgeUptime"", ""WeighingMode"", ""EnvironmentMode"", ""ValueReleaseMode"", ""ZeroDriftCompensation"", ""Result2"", ""ExternalId"")  VALUES (@EntityId, @TestWeightId, @CreatedAt, @AdjustmentType, @Trigger, @StartDate, @EndDate, @UserName, @Result, @Timestamp, @InLevel, @Temperature, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @AdjustedValue, @AdjustedValueUnit, @AsFoundResult, @AsFoundDeviation, @AsFoundDeviationUnit, @AsLeftResult, @AsLeftDeviation, @AsLeftDeviationUnit, @Method, @ReferenceWeight, @ReferenceWeightUnit, @Temperature2, @BridgeUptime, @WeighingMode, @EnvironmentMode, @ValueReleaseMode, @ZeroDriftCompensation, @Result2, @ExternalId)";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId != null ? (object)EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId != null ? (object)TestWeightId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt != null ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustmentType", DbType.Int32);
                ((IDataParameter)command.Parameters["@AdjustmentType"]).Value = AdjustmentType != null ? (object)AdjustmentType : DBNull.Value;
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                ((IDataParameter)command.Parameters["@Trigger"]).Value = Trigger != null ? (object)Trigger : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@StartDate"]).Value = StartDate != null ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@EndDate"]).Value = EndDate != null ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                ((IDataParameter)command.Parameters["@UserName"]).Value = UserName != null ? (object)UserName : DBNull.Value;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result"]).Value = Result != null ? (object)Result : DBNull.Value;
                _commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
                ((IDataParameter)command.Parameters["@Timestamp"]).Value = Timestamp != null ? (object)Timestamp : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevel"]).Value = InLevel != null ? (object)InLevel : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Temperature"]).Value = Temperature != null ? (object)Temperature : DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = WarnLimit != null ? (object)WarnLimit : DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = WarnLimitUnit != null ? (object)WarnLimitUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = ErrorLimit != null ? (object)ErrorLimit : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = ErrorLimitUnit != null ? (object)ErrorLimitUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustedValue", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AdjustedValue"]).Value = AdjustedValue != null ? (object)AdjustedValue : DBNull.Value;
                _commandFactory.AddParameter(command, "@AdjustedValueUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AdjustedValueUnit"]).Value = AdjustedValueUnit != null ? (object)AdjustedValueUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsFoundResult"]).Value = AsFoundResult != null ? (object)AsFoundResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AsFoundDeviation"]).Value = AsFoundDeviation != null ? (object)AsFoundDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsFoundDeviationUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsFoundDeviationUnit"]).Value = AsFoundDeviationUnit != null ? (object)AsFoundDeviationUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsLeftResult"]).Value = AsLeftResult != null ? (object)AsLeftResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@AsLeftDeviation"]).Value = AsLeftDeviation != null ? (object)AsLeftDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@AsLeftDeviationUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@AsLeftDeviationUnit"]).Value = AsLeftDeviationUnit != null ? (object)AsLeftDeviationUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@Method", DbType.Int32);
                ((IDataParameter)command.Parameters["@Method"]).Value = Method != null ? (object)Method : DBNull.Value;
                _commandFactory.AddParameter(command, "@ReferenceWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ReferenceWeight"]).Value = ReferenceWeight != null ? (object)ReferenceWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@ReferenceWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ReferenceWeightUnit"]).Value = ReferenceWeightUnit != null ? (object)ReferenceWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature2", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Temperature2"]).Value = Temperature2 != null ? (object)Temperature2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@BridgeUptime", DbType.Int32);
                ((IDataParameter)command.Parameters["@BridgeUptime"]).Value = BridgeUptime != null ? (object)BridgeUptime : DBNull.Value;
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeighingMode"]).Value = WeighingMode != null ? (object)WeighingMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = EnvironmentMode != null ? (object)EnvironmentMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = ValueReleaseMode != null ? (object)ValueReleaseMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = ZeroDriftCompensation != null ? (object)ZeroDriftCompensation : DBNull.Value;
                _commandFactory.AddParameter(command, "@Result2", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result2"]).Value = Result2 != null ? (object)Result2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = ExternalId != null ? (object)ExternalId : DBNull.Value;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts multiple rows into the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<AdjustmentHistory> items)
        {
            if (!items.Any())
                return;

            using (var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.UserName != null && item.UserName.Length > 128)
                    {
                        throw new System.ArgumentException("Max length for UserName is 128");
                    }
                }
                command.Parameters.Clear();

                command.CommandText = @"INSERT INTO ""AdjustmentHistory"" (""TestWeightId"", ""CreatedAt"", ""AdjustmentType"", ""Trigger"", ""StartDate"", ""EndDate"", ""UserName"", ""Result"", ""Timestamp"", ""InLevel"", ""Temperature"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""AdjustedValue"", ""AdjustedValueUnit"", ""AsFoundResult"", ""AsFoundDeviation"", ""AsFoundDeviationUnit"", ""AsLeftResult"", ""AsLeftDeviation"", ""AsLeftDeviationUnit"", ""Method"", ""ReferenceWeight"", ""ReferenceWeightUnit"", ""Temperature2"", ""BridgeUptime"", ""WeighingMode"", ""EnvironmentMode"", ""ValueReleaseMode"", ""ZeroDriftCompensation"", ""Result2"", ""ExternalId"") VALUES (@TestWeightId, @CreatedAt, @AdjustmentType, @Trigger, @StartDate, @EndDate, @UserName, @Result, @Timestamp, @InLevel, @Temperature, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @AdjustedValue, @AdjustedValueUnit, @AsFoundResult, @AsFoundDeviation, @AsFoundDeviationUnit, @AsLeftResult, @AsLeftDeviation, @AsLeftDeviationUnit, @Method, @ReferenceWeight, @ReferenceWeightUnit, @Temperature2, @BridgeUptime, @WeighingMode, @EnvironmentMode, @ValueReleaseMode, @ZeroDriftCompensation, @Result2, @ExternalId)";

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@AdjustmentType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AdjustedValue", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AdjustedValueUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsFoundDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsLeftDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Method", DbType.Int32);
                _commandFactory.AddParameter(command, "@ReferenceWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ReferenceWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Temperature2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@BridgeUptime", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Result2", DbType.Int32);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);

                foreach (var entity in items)
                {
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = entity.TestWeightId != null ? (object)entity.TestWeightId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)entity.CreatedAt;
                    ((IDataParameter)command.Parameters["@AdjustmentType"]).Value = (object)entity.AdjustmentType;
                    ((IDataParameter)command.Parameters["@Trigger"]).Value = (object)entity.Trigger;
                    ((IDataParameter)command.Parameters["@StartDate"]).Value = (object)entity.StartDate;
                    ((IDataParameter)command.Parameters["@EndDate"]).Value = (object)entity.EndDate;
                    ((IDataParameter)command.Parameters["@UserName"]).Value = (object)entity.UserName;
                    ((IDataParameter)command.Parameters["@Result"]).Value = (object)entity.Result;
                    ((IDataParameter)command.Parameters["@Timestamp"]).Value = entity.Timestamp != null ? (object)entity.Timestamp : DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevel"]).Value = entity.InLevel != null ? (object)entity.InLevel : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Temperature"]).Value = entity.Temperature != null ? (object)entity.Temperature : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimit"]).Value = entity.WarnLimit != null ? (object)entity.WarnLimit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = entity.WarnLimitUnit != null ? (object)entity.WarnLimitUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = entity.ErrorLimit != null ? (object)entity.ErrorLimit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = entity.ErrorLimitUnit != null ? (object)entity.ErrorLimitUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AdjustedValue"]).Value = entity.AdjustedValue != null ? (object)entity.AdjustedValue : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AdjustedValueUnit"]).Value = entity.AdjustedValueUnit != null ? (object)entity.AdjustedValueUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundResult"]).Value = entity.AsFoundResult != null ? (object)entity.AsFoundResult : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundDeviation"]).Value = entity.AsFoundDeviation != null ? (object)entity.AsFoundDeviation : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundDeviationUnit"]).Value = entity.AsFoundDeviationUnit != null ? (object)entity.AsFoundDeviationUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftResult"]).Value = entity.AsLeftResult != null ? (object)entity.AsLeftResult : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftDeviation"]).Value = entity.AsLeftDeviation != null ? (object)entity.AsLeftDeviation : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftDeviationUnit"]).Value = entity.AsLeftDeviationUnit != null ? (object)entity.AsLeftDeviationUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Method"]).Value = (object)entity.Method;
                    ((IDataParameter)command.Parameters["@ReferenceWeight"]).Value = entity.ReferenceWeight != null ? (object)entity.ReferenceWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ReferenceWeightUnit"]).Value = entity.ReferenceWeightUnit != null ? (object)entity.ReferenceWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Temperature2"]).Value = entity.Temperature2 != null ? (object)entity.Temperature2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@BridgeUptime"]).Value = (object)entity.BridgeUptime;
                    ((IDataParameter)command.Parameters["@WeighingMode"]).Value = (object)entity.WeighingMode;
                    ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = (object)entity.EnvironmentMode;
                    ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = (object)entity.ValueReleaseMode;
                    ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = (object)entity.ZeroDriftCompensation;
                    ((IDataParameter)command.Parameters["@Result2"]).Value = entity.Result2 != null ? (object)entity.Result2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ExternalId"]).Value = entity.ExternalId != null ? (object)entity.ExternalId : DBNull.Value;

                    command.ExecuteNonQuery();

                    entity.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        /// <summary>
        /// Deletes an item from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(AdjustmentHistory item)
        {
            if (item.IsNew)
            {
                throw new System.ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory"" WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes multiple rows from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<AdjustmentHistory> items)
        {
            if (!items.Any())
                return;

            if (items.Any(i => i.IsNew))
            {
                throw new System.ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory"" WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);

                command.Prepare();

                foreach (var entity in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = entity.EntityId != null ? (object)entity.EntityId : DBNull.Value;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes multiple rows from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory"" WHERE ""EntityId""=@EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes multiple rows from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTestWeightId(long TestWeightId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory"" WHERE ""TestWeightId""=@TestWeightId";

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes multiple rows from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory"" WHERE (""CreatedAt"">=@fromCreatedAt) AND (""CreatedAt""<@toCreatedAt)";

                _commandFactory.AddParameter(command, "@fromCreatedAt", DbType.DateTime);
                  _commandFactory.AddParameter(command, "@toCreatedAt", DbType.DateTime);

                ((IDataParameter)command.Parameters["@fromCreatedAt"]).Value = (object)fromCreatedAt;
                  ((IDataParameter)command.Parameters["@toCreatedAt"]).Value = (object)toCreatedAt;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes multiple rows from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"DELETE FROM ""AdjustmentHistory""";

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Updates a new item in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(AdjustmentHistory item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"UPDATE ""AdjustmentHistory"" SET ""TestWeightId"" = @TestWeightId, ""CreatedAt"" = @CreatedAt, ""AdjustmentType"" = @AdjustmentType, ""Trigger"" = @Trigger, ""StartDate"" = @StartDate, ""EndDate"" = @EndDate, ""UserName"" = @UserName, ""Result"" = @Result, ""Timestamp"" = @Timestamp, ""InLevel"" = @InLevel, ""Temperature"" = @Temperature, ""WarnLimit"" = @WarnLimit, ""WarnLimitUnit"" = @WarnLimitUnit, ""ErrorLimit"" = @ErrorLimit, ""ErrorLimitUnit"" = @ErrorLimitUnit, ""AdjustedValue"" = @AdjustedValue, ""AdjustedValueUnit"" = @AdjustedValueUnit, ""AsFoundResult"" = @AsFoundResult, ""AsFoundDeviation"" = @AsFoundDeviation, ""AsFoundDeviationUnit"" = @AsFoundDeviationUnit, ""AsLeftResult"" = @AsLeftResult, ""AsLeftDeviation"" = @AsLeftDeviation, ""AsLeftDeviationUnit"" = @AsLeftDeviationUnit, ""Method"" = @Method, ""ReferenceWeight"" = @ReferenceWeight, ""ReferenceWeightUnit"" = @ReferenceWeightUnit, ""Temperature2"" = @Temperature2, ""BridgeUptime"" = @BridgeUptime, ""WeighingMode"" = @WeighingMode, ""EnvironmentMode"" = @EnvironmentMode, ""ValueReleaseMode"" = @ValueReleaseMode, ""ZeroDriftCompensation"" = @ZeroDriftCompensation, ""Result2"" = @Result2, ""ExternalId"" = @ExternalId WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@AdjustmentType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AdjustedValue", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AdjustedValueUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsFoundDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsLeftDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Method", DbType.Int32);
                _commandFactory.AddParameter(command, "@ReferenceWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ReferenceWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Temperature2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@BridgeUptime", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Result2", DbType.Int32);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);

                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId != null ? (object)item.TestWeightId : DBNull.Value;
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                ((IDataParameter)command.Parameters["@AdjustmentType"]).Value = (object)item.AdjustmentType;
                ((IDataParameter)command.Parameters["@Trigger"]).Value = (object)item.Trigger;
                ((IDataParameter)command.Parameters["@StartDate"]).Value = (object)item.StartDate;
                ((IDataParameter)command.Parameters["@EndDate"]).Value = (object)item.EndDate;
                ((IDataParameter)command.Parameters["@UserName"]).Value = (object)item.UserName;
                ((IDataParameter)command.Parameters["@Result"]).Value = (object)item.Result;
                ((IDataParameter)command.Parameters["@Timestamp"]).Value = item.Timestamp != null ? (object)item.Timestamp : DBNull.Value;
                ((IDataParameter)command.Parameters["@InLevel"]).Value = item.InLevel != null ? (object)item.InLevel : DBNull.Value;
                ((IDataParameter)command.Parameters["@Temperature"]).Value = item.Temperature != null ? (object)item.Temperature : DBNull.Value;
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = item.WarnLimit != null ? (object)item.WarnLimit : DBNull.Value;
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = item.WarnLimitUnit != null ? (object)item.WarnLimitUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = item.ErrorLimit != null ? (object)item.ErrorLimit : DBNull.Value;
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = item.ErrorLimitUnit != null ? (object)item.ErrorLimitUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@AdjustedValue"]).Value = item.AdjustedValue != null ? (object)item.AdjustedValue : DBNull.Value;
                ((IDataParameter)command.Parameters["@AdjustedValueUnit"]).Value = item.AdjustedValueUnit != null ? (object)item.AdjustedValueUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsFoundResult"]).Value = item.AsFoundResult != null ? (object)item.AsFoundResult : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsFoundDeviation"]).Value = item.AsFoundDeviation != null ? (object)item.AsFoundDeviation : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsFoundDeviationUnit"]).Value = item.AsFoundDeviationUnit != null ? (object)item.AsFoundDeviationUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsLeftResult"]).Value = item.AsLeftResult != null ? (object)item.AsLeftResult : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsLeftDeviation"]).Value = item.AsLeftDeviation != null ? (object)item.AsLeftDeviation : DBNull.Value;
                ((IDataParameter)command.Parameters["@AsLeftDeviationUnit"]).Value = item.AsLeftDeviationUnit != null ? (object)item.AsLeftDeviationUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@Method"]).Value = (object)item.Method;
                ((IDataParameter)command.Parameters["@ReferenceWeight"]).Value = item.ReferenceWeight != null ? (object)item.ReferenceWeight : DBNull.Value;
                ((IDataParameter)command.Parameters["@ReferenceWeightUnit"]).Value = item.ReferenceWeightUnit != null ? (object)item.ReferenceWeightUnit : DBNull.Value;
                ((IDataParameter)command.Parameters["@Temperature2"]).Value = item.Temperature2 != null ? (object)item.Temperature2 : DBNull.Value;
                ((IDataParameter)command.Parameters["@BridgeUptime"]).Value = (object)item.BridgeUptime;
                ((IDataParameter)command.Parameters["@WeighingMode"]).Value = (object)item.WeighingMode;
                ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = (object)item.EnvironmentMode;
                ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = (object)item.ValueReleaseMode;
                ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = (object)item.ZeroDriftCompensation;
                ((IDataParameter)command.Parameters["@Result2"]).Value = item.Result2 != null ? (object)item.Result2 : DBNull.Value;
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;

                var rowsAffected = command.ExecuteNonQuery();
                if (rowsAffected == 0)
                {
                    Create(item);
                }
                else if (rowsAffected != 1)
                {
                    throw new System.ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                }
            }
        }

        /// <summary>
        /// Updates multiple rows in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<AdjustmentHistory> items)
        {
            if (!items.Any())
                return;

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"UPDATE ""AdjustmentHistory"" SET ""TestWeightId"" = @TestWeightId, ""CreatedAt"" = @CreatedAt, ""AdjustmentType"" = @AdjustmentType, ""Trigger"" = @Trigger, ""StartDate"" = @StartDate, ""EndDate"" = @EndDate, ""UserName"" = @UserName, ""Result"" = @Result, ""Timestamp"" = @Timestamp, ""InLevel"" = @InLevel, ""Temperature"" = @Temperature, ""WarnLimit"" = @WarnLimit, ""WarnLimitUnit"" = @WarnLimitUnit, ""ErrorLimit"" = @ErrorLimit, ""ErrorLimitUnit"" = @ErrorLimitUnit, ""AdjustedValue"" = @AdjustedValue, ""AdjustedValueUnit"" = @AdjustedValueUnit, ""AsFoundResult"" = @AsFoundResult, ""AsFoundDeviation"" = @AsFoundDeviation, ""AsFoundDeviationUnit"" = @AsFoundDeviationUnit, ""AsLeftResult"" = @AsLeftResult, ""AsLeftDeviation"" = @AsLeftDeviation, ""AsLeftDeviationUnit"" = @AsLeftDeviationUnit, ""Method"" = @Method, ""ReferenceWeight"" = @ReferenceWeight, ""ReferenceWeightUnit"" = @ReferenceWeightUnit, ""Temperature2"" = @Temperature2, ""BridgeUptime"" = @BridgeUptime, ""WeighingMode"" = @WeighingMode, ""EnvironmentMode"" = @EnvironmentMode, ""ValueReleaseMode"" = @ValueReleaseMode, ""ZeroDriftCompensation"" = @ZeroDriftCompensation, ""Result2"" = @Result2, ""ExternalId"" = @ExternalId WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@AdjustmentType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AdjustedValue", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AdjustedValueUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsFoundDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsFoundDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@AsLeftDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@AsLeftDeviationUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Method", DbType.Int32);
                _commandFactory.AddParameter(command, "@ReferenceWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ReferenceWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@Temperature2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@BridgeUptime", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Result2", DbType.Int32);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);

                command.Prepare();

                foreach (var entity in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = entity.EntityId != null ? (object)entity.EntityId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = entity.TestWeightId != null ? (object)entity.TestWeightId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)entity.CreatedAt;
                    ((IDataParameter)command.Parameters["@AdjustmentType"]).Value = (object)entity.AdjustmentType;
                    ((IDataParameter)command.Parameters["@Trigger"]).Value = (object)entity.Trigger;
                    ((IDataParameter)command.Parameters["@StartDate"]).Value = (object)entity.StartDate;
                    ((IDataParameter)command.Parameters["@EndDate"]).Value = (object)entity.EndDate;
                    ((IDataParameter)command.Parameters["@UserName"]).Value = (object)entity.UserName;
                    ((IDataParameter)command.Parameters["@Result"]).Value = (object)entity.Result;
                    ((IDataParameter)command.Parameters["@Timestamp"]).Value = entity.Timestamp != null ? (object)entity.Timestamp : DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevel"]).Value = entity.InLevel != null ? (object)entity.InLevel : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Temperature"]).Value = entity.Temperature != null ? (object)entity.Temperature : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimit"]).Value = entity.WarnLimit != null ? (object)entity.WarnLimit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = entity.WarnLimitUnit != null ? (object)entity.WarnLimitUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = entity.ErrorLimit != null ? (object)entity.ErrorLimit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = entity.ErrorLimitUnit != null ? (object)entity.ErrorLimitUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AdjustedValue"]).Value = entity.AdjustedValue != null ? (object)entity.AdjustedValue : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AdjustedValueUnit"]).Value = entity.AdjustedValueUnit != null ? (object)entity.AdjustedValueUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundResult"]).Value = entity.AsFoundResult != null ? (object)entity.AsFoundResult : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundDeviation"]).Value = entity.AsFoundDeviation != null ? (object)entity.AsFoundDeviation : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsFoundDeviationUnit"]).Value = entity.AsFoundDeviationUnit != null ? (object)entity.AsFoundDeviationUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftResult"]).Value = entity.AsLeftResult != null ? (object)entity.AsLeftResult : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftDeviation"]).Value = entity.AsLeftDeviation != null ? (object)entity.AsLeftDeviation : DBNull.Value;
                    ((IDataParameter)command.Parameters["@AsLeftDeviationUnit"]).Value = entity.AsLeftDeviationUnit != null ? (object)entity.AsLeftDeviationUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Method"]).Value = (object)entity.Method;
                    ((IDataParameter)command.Parameters["@ReferenceWeight"]).Value = entity.ReferenceWeight != null ? (object)entity.ReferenceWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ReferenceWeightUnit"]).Value = entity.ReferenceWeightUnit != null ? (object)entity.ReferenceWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Temperature2"]).Value = entity.Temperature2 != null ? (object)entity.Temperature2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@BridgeUptime"]).Value = (object)entity.BridgeUptime;
                    ((IDataParameter)command.Parameters["@WeighingMode"]).Value = (object)entity.WeighingMode;
                    ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = (object)entity.EnvironmentMode;
                    ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = (object)entity.ValueReleaseMode;
                    ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = (object)entity.ZeroDriftCompensation;
                    ((IDataParameter)command.Parameters["@Result2"]).Value = entity.Result2 != null ? (object)entity.Result2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ExternalId"]).Value = entity.ExternalId != null ? (object)entity.ExternalId : DBNull.Value;

                    var rowsAffected = command.ExecuteNonQuery();
                    if (rowsAffected == 0)
                    {
                        Create(entity);
                    }
                    else if (rowsAffected != 1)
                    {
                        throw new System.ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                    }
                }
            }
        }

        /// <summary>
        /// Saves an item to the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(AdjustmentHistory item)
        {
            if (item.IsNew)
            {
                Create(item);
            }
            else
            {
                Update(item);
            }
        }

        /// <summary>
        /// Saves items to the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<AdjustmentHistory> items)
        {
            Update(items.Where(i => !i.IsNew));

            Create(items.Where(i => i.IsNew));
        }

        /// <summary>
        /// Count all items in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"SELECT COUNT(*) FROM ""AdjustmentHistory""";

                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectByEntityId(long? EntityId)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                            if (EntityId != null)
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""EntityId""=@EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);

                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
            }
            else
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""EntityId"" IS NULL";
            }

                ExecuteReader(command, entities);

                return entities;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectByTestWeightId(long? TestWeightId)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                            if (TestWeightId != null)
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""TestWeightId""=@TestWeightId";

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);

                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
            }
            else
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""TestWeightId"" IS NULL";
            }

                ExecuteReader(command, entities);

                return entities;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectByEntityId(long? EntityId, int count)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                            if (EntityId != null)
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);

                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
            }
            else
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
            }

                ExecuteReader(command, entities);

                return entities;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectByTestWeightId(long? TestWeightId, int count)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                            if (TestWeightId != null)
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""TestWeightId""=@TestWeightId ORDER BY ""EntityId"" LIMIT(" + count + ")";

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);

                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
            }
            else
            {
                command.CommandText = 
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE ""TestWeightId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
            }

                ExecuteReader(command, entities);

                return entities;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE (""CreatedAt"">=@fromCreatedAt) AND (""CreatedAt""<@toCreatedAt)";

                _commandFactory.AddParameter(command, "@fromCreatedAt", DbType.DateTime);
                   _commandFactory.AddParameter(command, "@toCreatedAt", DbType.DateTime);

                ((IDataParameter)command.Parameters["@fromCreatedAt"]).Value = (object)fromCreatedAt;
                   ((IDataParameter)command.Parameters["@toCreatedAt"]).Value = (object)toCreatedAt;

                ExecuteReader(command, entities);

                return entities;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AdjustmentHistory> SelectRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt, int count)
        {
            var entities = new List<AdjustmentHistory>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"SELECT * FROM ""AdjustmentHistory"" WHERE (""CreatedAt"">=@fromCreatedAt) AND (""CreatedAt""<@toCreatedAt) ORDER BY ""EntityId"" LIMIT(" + count + ")";

                _commandFactory.AddParameter(command, "@fromCreatedAt", DbType.DateTime);
                   _commandFactory.AddParameter(command, "@toCreatedAt", DbType.DateTime);

                ((IDataParameter)command.Parameters["@fromCreatedAt"]).Value = (object)fromCreatedAt;
                   ((IDataParameter)command.Parameters["@toCreatedAt"]).Value = (object)toCreatedAt;

                ExecuteReader(command, entities);

                return entities;
            }
        }

        public ICollection<AdjustmentHistory> SelectByUserNameList(IEnumerable<string> userNames)
        {
            return SelectByUserNameList(userNames, int.MaxValue);
        }

        public ICollection<AdjustmentHistory> SelectByUserNameList(IEnumerable<string> userNames, int count)
        {
            var entities = new List<AdjustmentHistory>();

            if (userNames != null)
            {
                var names = userNames.ToArray();
                if (names.Any())
                {
                    using (var command = _commandFactory.CreateCommand())
                    {
                        command.CommandText =
                            @"SELECT * FROM ""AdjustmentHistory"" WHERE ""UserName"" IN (" +
                            names.Select((s, index) => "@UserName" + index).Aggregate((total, next) => total + ", " + next) +
                            ") ORDER BY \"EntityId\" LIMIT(" + count + ")";

                        // Add a parameter for each item in the array.
                        var index = 0;
                        foreach (var name in names)
                        {
                            _commandFactory.AddParameter(command, "@UserName" + index, DbType.String);
                            ((IDataParameter)command.Parameters["@UserName" + index]).Value = name;
                            index = checked(index + 1);
                        }

                        ExecuteReader(command, entities);
                    }
                }
            }

            return entities;
        }

        private class StringComparer : IEqualityComparer<string>
        {
            #region IEqualityComparer<string> Members

            public bool Equals(string x, string y)
            {
                return string.Equals(x, y, System.StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(string obj)
            {
                if (!object.ReferenceEquals(obj, null))
                {
                    return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
                }

                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets all the user names in the history.
        /// </summary>
        public ICollection<string> SelectUserNames()
        {
            var userNames = new List<string>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"SELECT DISTINCT UserName FROM ""AdjustmentHistory""";

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        userNames.Add(reader["UserName"] as string);
                    }

                }
            }

            return userNames.Distinct(new StringComparer()).ToArray();
        }


        /// <summary>
        /// Gets the newest history items that match the given filters.
        /// Null or an empty collection means no filtering on that parameter;
        /// if neither filter is given, an empty collection is returned.
        /// </summary>
        [
#pragma warning disable S1067 // Expressions should not be too complex
    System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")
#pragma warning restore S1067 // Expressions should not be too complex
        ]
        public ICollection<AdjustmentHistory> SelectNewestByOutcomeAndType(
            IEnumerable<AdjustmentOutcome> outcomes,
            IEnumerable<AdjustmentType> types,
            int count
        )
        {
            var entities = new List<AdjustmentHistory>();

            // Make an array of outcomes in order to reuse the same param names in this call.
            var outcomeArray = outcomes != null ? outcomes.ToArray() : null;
            var typeArray = types != null ? types.ToArray() : null;

            if ((outcomeArray != null && outcomeArray.Any()) || (typeArray != null && typeArray.Any()))
            {
                using (var command = _commandFactory.CreateCommand())
                {
                    command.CommandText =
                        @"SELECT * FROM ""AdjustmentHistory"" WHERE ";

                    if (outcomeArray != null && outcomeArray.Any())
                    {
                        command.CommandText += @"""Result"" IN (" +
                            outcomeArray.Select((s, index) => "@Outcome" + index).Aggregate((total, next) => total + ", " + next) + ")";
                    }

                    if (outcomeArray != null && outcomeArray.Any() && typeArray != null && typeArray.Any())
                    {
                        command.CommandText += " AND ";
                    }

                    if (typeArray != null && typeArray.Any())
                    {
                        command.CommandText += @"""AdjustmentType"" IN (" +
                            typeArray.Select((s, index) => "@AdjustmentType" + index).Aggregate((total, next) =>  total + ", " + next) + ") ";
                    }

                    command.CommandText +=
                        "ORDER BY \"EntityId\" DESC LIMIT(" + count + ")";

                    if (outcomeArray != null && outcomeArray.Any())
                    {
                        var index = 0;
                        foreach (var outcome in outcomeArray)
                        {
                            _commandFactory.AddParameter(command, "@Outcome" + index, DbType.Int32);
                            ((IDataParameter)command.Parameters["@Outcome" + index]).Value = (int)outcome;
                            index = checked(index + 1);
                        }
                    }

                    if (typeArray != null && typeArray.Any())
                    {
                        var index = 0;
                        foreach (var adjType in typeArray)
                        {
                            _commandFactory.AddParameter(command, "@AdjustmentType" + index, DbType.Int32);
                            ((IDataParameter)command.Parameters["@AdjustmentType" + index]).Value = (int)adjType;
                            index = checked(index + 1);
                        }
                    }

                    ExecuteReader(command, entities);

                    return entities;
                }
            }

            return entities;
        }
    }
}
