using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
	 public class ResultEntityRepository : IResultEntityRepository, PRIRONOR.Spectra.Database.IRepository<ResultEntity>
	 {
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private readonly ICommandFactory _commandFactory;

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private ResultEntityRepository()
		{
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ResultEntityRepository(ICommandFactory commandFactory)
		{
			_commandFactory = ParameterHelper.ThrowIfNull<ICommandFactory>(commandFactory, "commandFactory");
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> ToList()
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "SELECT * FROM \"ResultEntity\"";
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ResultEntity[] ToArray()
		{
			return ToList().ToArray();
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> ToList(int count)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = string.Format("SELECT * FROM \"ResultEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ResultEntity[] ToArray(int count)
		{
			return ToList(count).ToArray();
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByEntityId(long? EntityId)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (EntityId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"EntityId\"=@EntityId";
					_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"EntityId\" IS NULL";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByTaskId(long? TaskId)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (TaskId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"TaskId\"=@TaskId";
					_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@TaskId"]).Value = TaskId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"TaskId\" IS NULL";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByItemId(long? ItemId)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (ItemId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"ItemId\"=@ItemId";
					_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@ItemId"]).Value = ItemId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"ItemId\" IS NULL";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByEntityId(long? EntityId, int count)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (EntityId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByTaskId(long? TaskId, int count)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (TaskId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"TaskId\"=@TaskId ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@TaskId"]).Value = TaskId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"TaskId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<ResultEntity> SelectByItemId(long? ItemId, int count)
		{
			var list = new List<ResultEntity>();
			using (var cmd = _commandFactory.CreateCommand())
			{
				if (ItemId.HasValue)
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"ItemId\"=@ItemId ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@ItemId"]).Value = ItemId;
				}
				else
				{
					cmd.CommandText = "SELECT * FROM \"ResultEntity\" WHERE \"ItemId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(cmd, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void ExecuteReader(IDbCommand command, List<ResultEntity> list)
		{
			using (IDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var entity = new ResultEntity();
					entity.EntityId = Convert.ToInt64(reader["EntityId"]);
					entity.TaskId = Convert.ToInt64(reader["TaskId"]);
					entity.ItemId = Convert.ToInt64(reader["ItemId"]);
					entity.SortOrder = Convert.ToInt64(reader["SortOrder"]);
					entity.CreatedAt = (DateTime)reader["CreatedAt"];
					entity.Status = Convert.ToInt32(reader["Status"]);
					entity.ResultTimestamp = (DateTime)reader["ResultTimestamp"];
					entity.ResultGroup = Convert.ToInt64(reader["ResultGroup"]);
					entity.Comment = reader.IsDBNull(reader.GetOrdinal("Comment")) ? null : reader["Comment"] as string;
					entity.GrossWeight = (decimal)reader["GrossWeight"];
					entity.GrossWeightPrecision = Convert.ToInt32(reader["GrossWeightPrecision"]);
					entity.NetWeight = (decimal)reader["NetWeight"];
					entity.NetWeightPrecision = Convert.ToInt32(reader["NetWeightPrecision"]);
					entity.TareWeight = (decimal)reader["TareWeight"];
					entity.TareWeightPrecision = Convert.ToInt32(reader["TareWeightPrecision"]);
					entity.InfoWeight = reader.IsDBNull(reader.GetOrdinal("InfoWeight")) ? (decimal?)null : (decimal)reader["InfoWeight"];
					entity.InfoWeightPrecision = reader.IsDBNull(reader.GetOrdinal("InfoWeightPrecision")) ? (int?)null : Convert.ToInt32(reader["InfoWeightPrecision"]);
					entity.WeightUnit = Convert.ToInt32(reader["WeightUnit"]);
					entity.TareUnit = Convert.ToInt32(reader["TareUnit"]);
					entity.InfoUnit = reader.IsDBNull(reader.GetOrdinal("InfoUnit")) ? (int?)null : Convert.ToInt32(reader["InfoUnit"]);
					entity.AlibiId = reader.IsDBNull(reader.GetOrdinal("AlibiId")) ? (int?)null : Convert.ToInt32(reader["AlibiId"]);
					entity.LegalForTrade = reader.IsDBNull(reader.GetOrdinal("LegalForTrade")) ? (int?)null : Convert.ToInt32(reader["LegalForTrade"]);
					entity.InLevel = reader.IsDBNull(reader.GetOrdinal("InLevel")) ? (bool?)null : (bool)reader["InLevel"];
					entity.InTolerance = reader.IsDBNull(reader.GetOrdinal("InTolerance")) ? (bool?)null : (bool)reader["InTolerance"];
					entity.BelowMinWeigh = reader.IsDBNull(reader.GetOrdinal("BelowMinWeigh")) ? (bool?)null : (bool)reader["BelowMinWeigh"];
					entity.StableWeight = (bool)reader["StableWeight"];
					entity.GwpApproved = reader.IsDBNull(reader.GetOrdinal("GwpApproved")) ? (bool?)null : (bool)reader["GwpApproved"];
					entity.TareStatus = Convert.ToInt32(reader["TareStatus"]);
					entity.IsMeanValueResult = reader.IsDBNull(reader.GetOrdinal("IsMeanValueResult")) ? (bool?)null : (bool)reader["IsMeanValueResult"];
					entity.IsAdjusted = reader.IsDBNull(reader.GetOrdinal("IsAdjusted")) ? (bool?)null : (bool)reader["IsAdjusted"];
					entity.AreAllTestsPassed = reader.IsDBNull(reader.GetOrdinal("AreAllTestsPassed")) ? (bool?)null : (bool)reader["AreAllTestsPassed"];
					entity.StaticDetectionState = reader.IsDBNull(reader.GetOrdinal("StaticDetectionState")) ? (int?)null : Convert.ToInt32(reader["StaticDetectionState"]);
					entity.ApproximateWeighingError = reader.IsDBNull(reader.GetOrdinal("ApproximateWeighingError")) ? (decimal?)null : (decimal)reader["ApproximateWeighingError"];
					entity.ApproximateWeighingErrorPrecision = reader.IsDBNull(reader.GetOrdinal("ApproximateWeighingErrorPrecision")) ? (int?)null : Convert.ToInt32(reader["ApproximateWeighingErrorPrecision"]);
					entity.Int1 = reader.IsDBNull(reader.GetOrdinal("Int1")) ? (int?)null : Convert.ToInt32(reader["Int1"]);
					list.Add(entity);
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Create(ResultEntity item)
		{
			item.EntityId = Create(item.TaskId, item.ItemId, item.SortOrder, item.CreatedAt, item.Status, item.ResultTimestamp, item.ResultGroup, item.Comment,
				item.GrossWeight, item.GrossWeightPrecision, item.NetWeight, item.NetWeightPrecision, item.TareWeight, item.TareWeightPrecision,
				item.InfoWeight, item.InfoWeightPrecision, item.WeightUnit, item.TareUnit, item.InfoUnit, item.AlibiId, item.LegalForTrade,
				item.InLevel, item.InTolerance, item.BelowMinWeigh, item.StableWeight, item.GwpApproved, item.TareStatus,
				item.IsMeanValueResult, item.IsAdjusted, item.AreAllTestsPassed, item.StaticDetectionState,
				item.ApproximateWeighingError, item.ApproximateWeighingErrorPrecision, item.Int1);
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public long? Create(long? TaskId, long? ItemId, long? SortOrder, DateTime? CreatedAt, int? Status, DateTime? ResultTimestamp, long? ResultGroup, string Comment, decimal? GrossWeight, int? GrossWeightPrecision, decimal? NetWeight, int? NetWeightPrecision, decimal? TareWeight, int? TareWeightPrecision, decimal? InfoWeight, int? InfoWeightPrecision, int? WeightUnit, int? TareUnit, int? InfoUnit, int? AlibiId, int? LegalForTrade, bool? InLevel, bool? InTolerance, bool? BelowMinWeigh, bool? StableWeight, bool? GwpApproved, int? TareStatus, bool? IsMeanValueResult, bool? IsAdjusted, bool? AreAllTestsPassed, int? StaticDetectionState, decimal? ApproximateWeighingError, int? ApproximateWeighingErrorPrecision, int? Int1)
		{
			if (Comment != null && Comment.Length > 512)
			{
				throw new ArgumentException("Max length for Comment is 512");
			}
			long? id;
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO \"ResultEntity\" (\"TaskId\", \"ItemId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ResultTimestamp\", \"ResultGroup\", \"Comment\", \"GrossWeight\", \"GrossWeightPrecision\", \"NetWeight\", \"NetWeightPrecision\", \"TareWeight\", \"TareWeightPrecision\", \"InfoWeight\", \"InfoWeightPrecision\", \"WeightUnit\", \"TareUnit\", \"InfoUnit\", \"AlibiId\", \"LegalForTrade\", \"InLevel\", \"InTolerance\", \"BelowMinWeigh\", \"StableWeight\", \"GwpApproved\", \"TareStatus\", \"IsMeanValueResult\", \"IsAdjusted\", \"AreAllTestsPassed\", \"StaticDetectionState\", \"ApproximateWeighingError\", \"ApproximateWeighingErrorPrecision\", \"Int1\")  VALUES (@TaskId, @ItemId, @SortOrder, @CreatedAt, @Status, @ResultTimestamp, @ResultGroup, @Comment, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @TareWeight, @TareWeightPrecision, @InfoWeight, @InfoWeightPrecision, @WeightUnit, @TareUnit, @InfoUnit, @AlibiId, @LegalForTrade, @InLevel, @InTolerance, @BelowMinWeigh, @StableWeight, @GwpApproved, @TareStatus, @IsMeanValueResult, @IsAdjusted, @AreAllTestsPassed, @StaticDetectionState, @ApproximateWeighingError, @ApproximateWeighingErrorPrecision, @Int1)";
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@TaskId"]).Value = TaskId.HasValue ? (object)TaskId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ItemId"]).Value = ItemId.HasValue ? (object)ItemId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Status"]).Value = Status.HasValue ? (object)Status : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ResultTimestamp", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@ResultTimestamp"]).Value = ResultTimestamp.HasValue ? (object)ResultTimestamp : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ResultGroup", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ResultGroup"]).Value = ResultGroup.HasValue ? (object)ResultGroup : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Comment", DbType.String);
				((IDataParameter)cmd.Parameters["@Comment"]).Value = Comment ?? (object)DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GrossWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@GrossWeight"]).Value = GrossWeight.HasValue ? (object)GrossWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GrossWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@GrossWeightPrecision"]).Value = GrossWeightPrecision.HasValue ? (object)GrossWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@NetWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@NetWeight"]).Value = NetWeight.HasValue ? (object)NetWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@NetWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@NetWeightPrecision"]).Value = NetWeightPrecision.HasValue ? (object)NetWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@TareWeight"]).Value = TareWeight.HasValue ? (object)TareWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareWeightPrecision"]).Value = TareWeightPrecision.HasValue ? (object)TareWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@InfoWeight"]).Value = InfoWeight.HasValue ? (object)InfoWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoWeightPrecision"]).Value = InfoWeightPrecision.HasValue ? (object)InfoWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@WeightUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightUnit"]).Value = WeightUnit.HasValue ? (object)WeightUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareUnit"]).Value = TareUnit.HasValue ? (object)TareUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = InfoUnit.HasValue ? (object)InfoUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AlibiId", DbType.Int32);
				((IDataParameter)cmd.Parameters["@AlibiId"]).Value = AlibiId.HasValue ? (object)AlibiId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@LegalForTrade", DbType.Int32);
				((IDataParameter)cmd.Parameters["@LegalForTrade"]).Value = LegalForTrade.HasValue ? (object)LegalForTrade : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InLevel", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InLevel"]).Value = InLevel.HasValue ? (object)InLevel : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InTolerance", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InTolerance"]).Value = InTolerance.HasValue ? (object)InTolerance : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@BelowMinWeigh", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@BelowMinWeigh"]).Value = BelowMinWeigh.HasValue ? (object)BelowMinWeigh : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StableWeight", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@StableWeight"]).Value = StableWeight.HasValue ? (object)StableWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GwpApproved", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@GwpApproved"]).Value = GwpApproved.HasValue ? (object)GwpApproved : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareStatus", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareStatus"]).Value = TareStatus.HasValue ? (object)TareStatus : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@IsMeanValueResult", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsMeanValueResult"]).Value = IsMeanValueResult.HasValue ? (object)IsMeanValueResult : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@IsAdjusted", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsAdjusted"]).Value = IsAdjusted.HasValue ? (object)IsAdjusted : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AreAllTestsPassed", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@AreAllTestsPassed"]).Value = AreAllTestsPassed.HasValue ? (object)AreAllTestsPassed : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StaticDetectionState", DbType.Int32);
				((IDataParameter)cmd.Parameters["@StaticDetectionState"]).Value = StaticDetectionState.HasValue ? (object)StaticDetectionState : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingError", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingError"]).Value = ApproximateWeighingError.HasValue ? (object)ApproximateWeighingError : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingErrorPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingErrorPrecision"]).Value = ApproximateWeighingErrorPrecision.HasValue ? (object)ApproximateWeighingErrorPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value;
				cmd.ExecuteNonQuery();
				id = _commandFactory.LastInsertRowId;
			}
			return id;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Create(long? EntityId, long? TaskId, long? ItemId, long? SortOrder, DateTime? CreatedAt, int? Status, DateTime? ResultTimestamp, long? ResultGroup, string Comment, decimal? GrossWeight, int? GrossWeightPrecision, decimal? NetWeight, int? NetWeightPrecision, decimal? TareWeight, int? TareWeightPrecision, decimal? InfoWeight, int? InfoWeightPrecision, int? WeightUnit, int? TareUnit, int? InfoUnit, int? AlibiId, int? LegalForTrade, bool? InLevel, bool? InTolerance, bool? BelowMinWeigh, bool? StableWeight, bool? GwpApproved, int? TareStatus, bool? IsMeanValueResult, bool? IsAdjusted, bool? AreAllTestsPassed, int? StaticDetectionState, decimal? ApproximateWeighingError, int? ApproximateWeighingErrorPrecision, int? Int1)
		{
			if (Comment != null && Comment.Length > 512)
			{
				throw new ArgumentException("Max length for Comment is 512");
			}
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO \"ResultEntity\" (\"EntityId\", \"TaskId\", \"ItemId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ResultTimestamp\", \"ResultGroup\", \"Comment\", \"GrossWeight\", \"GrossWeightPrecision\", \"NetWeight\", \"NetWeightPrecision\", \"TareWeight\", \"TareWeightPrecision\", \"InfoWeight\", \"InfoWeightPrecision\", \"WeightUnit\", \"TareUnit\", \"InfoUnit\", \"AlibiId\", \"LegalForTrade\", \"InLevel\", \"InTolerance\", \"BelowMinWeigh\", \"StableWeight\", \"GwpApproved\", \"TareStatus\", \"IsMeanValueResult\", \"IsAdjusted\", \"AreAllTestsPassed\", \"StaticDetectionState\", \"ApproximateWeighingError\", \"ApproximateWeighingErrorPrecision\", \"Int1\")  VALUES (@EntityId, @TaskId, @ItemId, @SortOrder, @CreatedAt, @Status, @ResultTimestamp, @ResultGroup, @Comment, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @TareWeight, @TareWeightPrecision, @InfoWeight, @InfoWeightPrecision, @WeightUnit, @TareUnit, @InfoUnit, @AlibiId, @LegalForTrade, @InLevel, @InTolerance, @BelowMinWeigh, @StableWeight, @GwpApproved, @TareStatus, @IsMeanValueResult, @IsAdjusted, @AreAllTestsPassed, @StaticDetectionState, @ApproximateWeighingError, @ApproximateWeighingErrorPrecision, @Int1)";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@TaskId"]).Value = TaskId.HasValue ? (object)TaskId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ItemId"]).Value = ItemId.HasValue ? (object)ItemId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Status"]).Value = Status.HasValue ? (object)Status : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ResultTimestamp", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@ResultTimestamp"]).Value = ResultTimestamp.HasValue ? (object)ResultTimestamp : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ResultGroup", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ResultGroup"]).Value = ResultGroup.HasValue ? (object)ResultGroup : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Comment", DbType.String);
				((IDataParameter)cmd.Parameters["@Comment"]).Value = Comment ?? (object)DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GrossWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@GrossWeight"]).Value = GrossWeight.HasValue ? (object)GrossWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GrossWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@GrossWeightPrecision"]).Value = GrossWeightPrecision.HasValue ? (object)GrossWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@NetWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@NetWeight"]).Value = NetWeight.HasValue ? (object)NetWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@NetWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@NetWeightPrecision"]).Value = NetWeightPrecision.HasValue ? (object)NetWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@TareWeight"]).Value = TareWeight.HasValue ? (object)TareWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareWeightPrecision"]).Value = TareWeightPrecision.HasValue ? (object)TareWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@InfoWeight"]).Value = InfoWeight.HasValue ? (object)InfoWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoWeightPrecision"]).Value = InfoWeightPrecision.HasValue ? (object)InfoWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@WeightUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightUnit"]).Value = WeightUnit.HasValue ? (object)WeightUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareUnit"]).Value = TareUnit.HasValue ? (object)TareUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = InfoUnit.HasValue ? (object)InfoUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AlibiId", DbType.Int32);
				((IDataParameter)cmd.Parameters["@AlibiId"]).Value = AlibiId.HasValue ? (object)AlibiId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@LegalForTrade", DbType.Int32);
				((IDataParameter)cmd.Parameters["@LegalForTrade"]).Value = LegalForTrade.HasValue ? (object)LegalForTrade : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InLevel", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InLevel"]).Value = InLevel.HasValue ? (object)InLevel : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InTolerance", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InTolerance"]).Value = InTolerance.HasValue ? (object)InTolerance : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@BelowMinWeigh", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@BelowMinWeigh"]).Value = BelowMinWeigh.HasValue ? (object)BelowMinWeigh : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StableWeight", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@StableWeight"]).Value = StableWeight.HasValue ? (object)StableWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GwpApproved", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@GwpApproved"]).Value = GwpApproved.HasValue ? (object)GwpApproved : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareStatus", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareStatus"]).Value = TareStatus.HasValue ? (object)TareStatus : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@IsMeanValueResult", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsMeanValueResult"]).Value = IsMeanValueResult.HasValue ? (object)IsMeanValueResult : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@IsAdjusted", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsAdjusted"]).Value = IsAdjusted.HasValue ? (object)IsAdjusted : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AreAllTestsPassed", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@AreAllTestsPassed"]).Value = AreAllTestsPassed.HasValue ? (object)AreAllTestsPassed : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StaticDetectionState", DbType.Int32);
				((IDataParameter)cmd.Parameters["@StaticDetectionState"]).Value = StaticDetectionState.HasValue ? (object)StaticDetectionState : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingError", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingError"]).Value = ApproximateWeighingError.HasValue ? (object)ApproximateWeighingError : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingErrorPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingErrorPrecision"]).Value = ApproximateWeighingErrorPrecision.HasValue ? (object)ApproximateWeighingErrorPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Create(IEnumerable<ResultEntity> items)
		{
			if (!items.Any())
			{
				return;
			}
			using (var cmd = _commandFactory.CreateCommand())
			{
				foreach (var item in items)
				{
					if (item.Comment != null && item.Comment.Length > 512)
					{
						throw new ArgumentException("Max length for Comment is 512");
					}
				}
				cmd.Parameters.Clear();
				cmd.CommandText = "INSERT INTO \"ResultEntity\" (\"TaskId\", \"ItemId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ResultTimestamp\", \"ResultGroup\", \"Comment\", \"GrossWeight\", \"GrossWeightPrecision\", \"NetWeight\", \"NetWeightPrecision\", \"TareWeight\", \"TareWeightPrecision\", \"InfoWeight\", \"InfoWeightPrecision\", \"WeightUnit\", \"TareUnit\", \"InfoUnit\", \"AlibiId\", \"LegalForTrade\", \"InLevel\", \"InTolerance\", \"BelowMinWeigh\", \"StableWeight\", \"GwpApproved\", \"TareStatus\", \"IsMeanValueResult\", \"IsAdjusted\", \"AreAllTestsPassed\", \"StaticDetectionState\", \"ApproximateWeighingError\", \"ApproximateWeighingErrorPrecision\", \"Int1\") VALUES (@TaskId, @ItemId, @SortOrder, @CreatedAt, @Status, @ResultTimestamp, @ResultGroup, @Comment, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @TareWeight, @TareWeightPrecision, @InfoWeight, @InfoWeightPrecision, @WeightUnit, @TareUnit, @InfoUnit, @AlibiId, @LegalForTrade, @InLevel, @InTolerance, @BelowMinWeigh, @StableWeight, @GwpApproved, @TareStatus, @IsMeanValueResult, @IsAdjusted, @AreAllTestsPassed, @StaticDetectionState, @ApproximateWeighingError, @ApproximateWeighingErrorPrecision, @Int1)";
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ResultTimestamp", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@ResultGroup", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@Comment", DbType.String);
				_commandFactory.AddParameter(cmd, "@GrossWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@GrossWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@NetWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@NetWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@TareWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@TareWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InfoWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@InfoWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@WeightUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@TareUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@AlibiId", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@LegalForTrade", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InLevel", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@InTolerance", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@BelowMinWeigh", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@StableWeight", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@GwpApproved", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@TareStatus", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@IsMeanValueResult", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@IsAdjusted", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@AreAllTestsPassed", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@StaticDetectionState", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingError", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingErrorPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@TaskId"]).Value = item.TaskId;
					((IDataParameter)cmd.Parameters["@ItemId"]).Value = item.ItemId;
					((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder;
					((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt;
					((IDataParameter)cmd.Parameters["@Status"]).Value = item.Status;
					((IDataParameter)cmd.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp;
					((IDataParameter)cmd.Parameters["@ResultGroup"]).Value = item.ResultGroup;
					((IDataParameter)cmd.Parameters["@Comment"]).Value = item.Comment ?? (object)DBNull.Value;
					((IDataParameter)cmd.Parameters["@GrossWeight"]).Value = item.GrossWeight;
					((IDataParameter)cmd.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision;
					((IDataParameter)cmd.Parameters["@NetWeight"]).Value = item.NetWeight;
					((IDataParameter)cmd.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision;
					((IDataParameter)cmd.Parameters["@TareWeight"]).Value = item.TareWeight;
					((IDataParameter)cmd.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision;
					((IDataParameter)cmd.Parameters["@InfoWeight"]).Value = item.InfoWeight.HasValue ? (object)item.InfoWeight : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InfoWeightPrecision"]).Value = item.InfoWeightPrecision.HasValue ? (object)item.InfoWeightPrecision : DBNull.Value;
					((IDataParameter)cmd.Parameters["@WeightUnit"]).Value = item.WeightUnit;
					((IDataParameter)cmd.Parameters["@TareUnit"]).Value = item.TareUnit;
					((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = item.InfoUnit.HasValue ? (object)item.InfoUnit : DBNull.Value;
					((IDataParameter)cmd.Parameters["@AlibiId"]).Value = item.AlibiId.HasValue ? (object)item.AlibiId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? (object)item.LegalForTrade : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InTolerance"]).Value = item.InTolerance.HasValue ? (object)item.InTolerance : DBNull.Value;
					((IDataParameter)cmd.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? (object)item.BelowMinWeigh : DBNull.Value;
					((IDataParameter)cmd.Parameters["@StableWeight"]).Value = item.StableWeight;
					((IDataParameter)cmd.Parameters["@GwpApproved"]).Value = item.GwpApproved.HasValue ? (object)item.GwpApproved : DBNull.Value;
					((IDataParameter)cmd.Parameters["@TareStatus"]).Value = item.TareStatus;
					((IDataParameter)cmd.Parameters["@IsMeanValueResult"]).Value = item.IsMeanValueResult.HasValue ? (object)item.IsMeanValueResult : DBNull.Value;
					((IDataParameter)cmd.Parameters["@IsAdjusted"]).Value = item.IsAdjusted.HasValue ? (object)item.IsAdjusted : DBNull.Value;
					((IDataParameter)cmd.Parameters["@AreAllTestsPassed"]).Value = item.AreAllTestsPassed.HasValue ? (object)item.AreAllTestsPassed : DBNull.Value;
					((IDataParameter)cmd.Parameters["@StaticDetectionState"]).Value = item.StaticDetectionState.HasValue ? (object)item.StaticDetectionState : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ApproximateWeighingError"]).Value = item.ApproximateWeighingError.HasValue ? (object)item.ApproximateWeighingError : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ApproximateWeighingErrorPrecision"]).Value = item.ApproximateWeighingErrorPrecision.HasValue ? (object)item.ApproximateWeighingErrorPrecision : DBNull.Value;
					((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
					cmd.ExecuteNonQuery();
					item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(ResultEntity item)
		{
			if (item.IsNew)
			{
				throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
			}
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(IEnumerable<ResultEntity> items)
		{
			if (!items.Any())
			{
				return;
			}
			if (items.Any(i => i.IsNew))
			{
				throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
			}
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				cmd.Prepare();
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
					cmd.ExecuteNonQuery();
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByEntityId(long EntityId)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\" WHERE \"EntityId\"=@EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				return cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByTaskId(long TaskId)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\" WHERE \"TaskId\"=@TaskId";
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@TaskId"]).Value = TaskId;
				return cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByItemId(long ItemId)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\" WHERE \"ItemId\"=@ItemId";
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ItemId"]).Value = ItemId;
				return cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int Purge()
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "DELETE FROM \"ResultEntity\"";
				return cmd.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Update(ResultEntity item)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "UPDATE \"ResultEntity\" SET \"TaskId\" = @TaskId, \"ItemId\" = @ItemId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Status\" = @Status, \"ResultTimestamp\" = @ResultTimestamp, \"ResultGroup\" = @ResultGroup, \"Comment\" = @Comment, \"GrossWeight\" = @GrossWeight, \"GrossWeightPrecision\" = @GrossWeightPrecision, \"NetWeight\" = @NetWeight, \"NetWeightPrecision\" = @NetWeightPrecision, \"TareWeight\" = @TareWeight, \"TareWeightPrecision\" = @TareWeightPrecision, \"InfoWeight\" = @InfoWeight, \"InfoWeightPrecision\" = @InfoWeightPrecision, \"WeightUnit\" = @WeightUnit, \"TareUnit\" = @TareUnit, \"InfoUnit\" = @InfoUnit, \"AlibiId\" = @AlibiId, \"LegalForTrade\" = @LegalForTrade, \"InLevel\" = @InLevel, \"InTolerance\" = @InTolerance, \"BelowMinWeigh\" = @BelowMinWeigh, \"StableWeight\" = @StableWeight, \"GwpApproved\" = @GwpApproved, \"TareStatus\" = @TareStatus, \"IsMeanValueResult\" = @IsMeanValueResult, \"IsAdjusted\" = @IsAdjusted, \"AreAllTestsPassed\" = @AreAllTestsPassed, \"StaticDetectionState\" = @StaticDetectionState, \"ApproximateWeighingError\" = @ApproximateWeighingError, \"ApproximateWeighingErrorPrecision\" = @ApproximateWeighingErrorPrecision, \"Int1\" = @Int1 WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@TaskId"]).Value = item.TaskId;
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ItemId"]).Value = item.ItemId;
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder;
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt;
				_commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Status"]).Value = item.Status;
				_commandFactory.AddParameter(cmd, "@ResultTimestamp", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp;
				_commandFactory.AddParameter(cmd, "@ResultGroup", DbType.Int64);
				((IDataParameter)cmd.Parameters["@ResultGroup"]).Value = item.ResultGroup;
				_commandFactory.AddParameter(cmd, "@Comment", DbType.String);
				((IDataParameter)cmd.Parameters["@Comment"]).Value = item.Comment ?? (object)DBNull.Value;
				_commandFactory.AddParameter(cmd, "@GrossWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@GrossWeight"]).Value = item.GrossWeight;
				_commandFactory.AddParameter(cmd, "@GrossWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision;
				_commandFactory.AddParameter(cmd, "@NetWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@NetWeight"]).Value = item.NetWeight;
				_commandFactory.AddParameter(cmd, "@NetWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision;
				_commandFactory.AddParameter(cmd, "@TareWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@TareWeight"]).Value = item.TareWeight;
				_commandFactory.AddParameter(cmd, "@TareWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision;
				_commandFactory.AddParameter(cmd, "@InfoWeight", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@InfoWeight"]).Value = item.InfoWeight.HasValue ? (object)item.InfoWeight : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InfoWeightPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoWeightPrecision"]).Value = item.InfoWeightPrecision.HasValue ? (object)item.InfoWeightPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@WeightUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightUnit"]).Value = item.WeightUnit;
				_commandFactory.AddParameter(cmd, "@TareUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareUnit"]).Value = item.TareUnit;
				_commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Int32);
				((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = item.InfoUnit.HasValue ? (object)item.InfoUnit : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AlibiId", DbType.Int32);
				((IDataParameter)cmd.Parameters["@AlibiId"]).Value = item.AlibiId.HasValue ? (object)item.AlibiId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@LegalForTrade", DbType.Int32);
				((IDataParameter)cmd.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? (object)item.LegalForTrade : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InLevel", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@InTolerance", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@InTolerance"]).Value = item.InTolerance.HasValue ? (object)item.InTolerance : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@BelowMinWeigh", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? (object)item.BelowMinWeigh : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StableWeight", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@StableWeight"]).Value = item.StableWeight;
				_commandFactory.AddParameter(cmd, "@GwpApproved", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@GwpApproved"]).Value = item.GwpApproved.HasValue ? (object)item.GwpApproved : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@TareStatus", DbType.Int32);
				((IDataParameter)cmd.Parameters["@TareStatus"]).Value = item.TareStatus;
				_commandFactory.AddParameter(cmd, "@IsMeanValueResult", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsMeanValueResult"]).Value = item.IsMeanValueResult.HasValue ? (object)item.IsMeanValueResult : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@IsAdjusted", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@IsAdjusted"]).Value = item.IsAdjusted.HasValue ? (object)item.IsAdjusted : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@AreAllTestsPassed", DbType.Boolean);
				((IDataParameter)cmd.Parameters["@AreAllTestsPassed"]).Value = item.AreAllTestsPassed.HasValue ? (object)item.AreAllTestsPassed : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@StaticDetectionState", DbType.Int32);
				((IDataParameter)cmd.Parameters["@StaticDetectionState"]).Value = item.StaticDetectionState.HasValue ? (object)item.StaticDetectionState : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingError", DbType.Decimal);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingError"]).Value = item.ApproximateWeighingError.HasValue ? (object)item.ApproximateWeighingError : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingErrorPrecision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@ApproximateWeighingErrorPrecision"]).Value = item.ApproximateWeighingErrorPrecision.HasValue ? (object)item.ApproximateWeighingErrorPrecision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
				int updated = cmd.ExecuteNonQuery();
				if (updated == 0)
				{
					Create(item);
				}
				else if (updated != 1)
				{
					throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", updated));
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Update(IEnumerable<ResultEntity> items)
		{
			if (!items.Any())
			{
				return;
			}
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "UPDATE \"ResultEntity\" SET \"TaskId\" = @TaskId, \"ItemId\" = @ItemId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Status\" = @Status, \"ResultTimestamp\" = @ResultTimestamp, \"ResultGroup\" = @ResultGroup, \"Comment\" = @Comment, \"GrossWeight\" = @GrossWeight, \"GrossWeightPrecision\" = @GrossWeightPrecision, \"NetWeight\" = @NetWeight, \"NetWeightPrecision\" = @NetWeightPrecision, \"TareWeight\" = @TareWeight, \"TareWeightPrecision\" = @TareWeightPrecision, \"InfoWeight\" = @InfoWeight, \"InfoWeightPrecision\" = @InfoWeightPrecision, \"WeightUnit\" = @WeightUnit, \"TareUnit\" = @TareUnit, \"InfoUnit\" = @InfoUnit, \"AlibiId\" = @AlibiId, \"LegalForTrade\" = @LegalForTrade, \"InLevel\" = @InLevel, \"InTolerance\" = @InTolerance, \"BelowMinWeigh\" = @BelowMinWeigh, \"StableWeight\" = @StableWeight, \"GwpApproved\" = @GwpApproved, \"TareStatus\" = @TareStatus, \"IsMeanValueResult\" = @IsMeanValueResult, \"IsAdjusted\" = @IsAdjusted, \"AreAllTestsPassed\" = @AreAllTestsPassed, \"StaticDetectionState\" = @StaticDetectionState, \"ApproximateWeighingError\" = @ApproximateWeighingError, \"ApproximateWeighingErrorPrecision\" = @ApproximateWeighingErrorPrecision, \"Int1\" = @Int1 WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@TaskId", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@ItemId", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ResultTimestamp", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@ResultGroup", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@Comment", DbType.String);
				_commandFactory.AddParameter(cmd, "@GrossWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@GrossWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@NetWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@NetWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@TareWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@TareWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InfoWeight", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@InfoWeightPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@WeightUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@TareUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InfoUnit", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@AlibiId", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@LegalForTrade", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@InLevel", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@InTolerance", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@BelowMinWeigh", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@StableWeight", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@GwpApproved", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@TareStatus", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@IsMeanValueResult", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@IsAdjusted", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@AreAllTestsPassed", DbType.Boolean);
				_commandFactory.AddParameter(cmd, "@StaticDetectionState", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingError", DbType.Decimal);
				_commandFactory.AddParameter(cmd, "@ApproximateWeighingErrorPrecision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
				cmd.Prepare();
				int updated;
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@TaskId"]).Value = item.TaskId;
					((IDataParameter)cmd.Parameters["@ItemId"]).Value = item.ItemId;
					((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder;
					((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt;
					((IDataParameter)cmd.Parameters["@Status"]).Value = item.Status;
					((IDataParameter)cmd.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp;
					((IDataParameter)cmd.Parameters["@ResultGroup"]).Value = item.ResultGroup;
					((IDataParameter)cmd.Parameters["@Comment"]).Value = item.Comment ?? (object)DBNull.Value;
					((IDataParameter)cmd.Parameters["@GrossWeight"]).Value = item.GrossWeight;
					((IDataParameter)cmd.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision;
					((IDataParameter)cmd.Parameters["@NetWeight"]).Value = item.NetWeight;
					((IDataParameter)cmd.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision;
					((IDataParameter)cmd.Parameters["@TareWeight"]).Value = item.TareWeight;
					((IDataParameter)cmd.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision;
					((IDataParameter)cmd.Parameters["@InfoWeight"]).Value = item.InfoWeight.HasValue ? (object)item.InfoWeight : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InfoWeightPrecision"]).Value = item.InfoWeightPrecision.HasValue ? (object)item.InfoWeightPrecision : DBNull.Value;
					((IDataParameter)cmd.Parameters["@WeightUnit"]).Value = item.WeightUnit;
					((IDataParameter)cmd.Parameters["@TareUnit"]).Value = item.TareUnit;
					((IDataParameter)cmd.Parameters["@InfoUnit"]).Value = item.InfoUnit.HasValue ? (object)item.InfoUnit : DBNull.Value;
					((IDataParameter)cmd.Parameters["@AlibiId"]).Value = item.AlibiId.HasValue ? (object)item.AlibiId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? (object)item.LegalForTrade : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
					((IDataParameter)cmd.Parameters["@InTolerance"]).Value = item.InTolerance.HasValue ? (object)item.InTolerance : DBNull.Value;
					((IDataParameter)cmd.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? (object)item.BelowMinWeigh : DBNull.Value;
					((IDataParameter)cmd.Parameters["@StableWeight"]).Value = item.StableWeight;
					((IDataParameter)cmd.Parameters["@GwpApproved"]).Value = item.GwpApproved.HasValue ? (object)item.GwpApproved : DBNull.Value;
					((IDataParameter)cmd.Parameters["@TareStatus"]).Value = item.TareStatus;
					((IDataParameter)cmd.Parameters["@IsMeanValueResult"]).Value = item.IsMeanValueResult.HasValue ? (object)item.IsMeanValueResult : DBNull.Value;
					((IDataParameter)cmd.Parameters["@IsAdjusted"]).Value = item.IsAdjusted.HasValue ? (object)item.IsAdjusted : DBNull.Value;
					((IDataParameter)cmd.Parameters["@AreAllTestsPassed"]).Value = item.AreAllTestsPassed.HasValue ? (object)item.AreAllTestsPassed : DBNull.Value;
					((IDataParameter)cmd.Parameters["@StaticDetectionState"]).Value = item.StaticDetectionState.HasValue ? (object)item.StaticDetectionState : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ApproximateWeighingError"]).Value = item.ApproximateWeighingError.HasValue ? (object)item.ApproximateWeighingError : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ApproximateWeighingErrorPrecision"]).Value = item.ApproximateWeighingErrorPrecision.HasValue ? (object)item.ApproximateWeighingErrorPrecision : DBNull.Value;
					((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
					updated = cmd.ExecuteNonQuery();
					if (updated == 0)
					{
						Create(item);
					}
					else if (updated != 1)
					{
						throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", updated));
					}
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(ResultEntity item)
		{
			if (item.IsNew)
			{
				Create(item);
				return;
			}
			Update(item);
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<ResultEntity> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int Count()
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = "SELECT COUNT(*) FROM \"ResultEntity\"";
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		 public int DeleteByMethodGroup(long methodGroup)
		 {
			 int res;
			 using (var cmd = _commandFactory.CreateCommand())
			 { 
                cmd.CommandText = "DELETE FROM \"" + ResultName + "\" WHERE (\"TaskId\" IN (SELECT \"EntityId\" FROM \"" + TaskName + "\" WHERE (\"MethodId\" IN (SELECT \"EntityId\" FROM \"" + MethodName +"\" WHERE (\"MethodGroup\" = @MethodGroup)))));";
                ((IDataParameter)_commandFactory.AddParameter(cmd, "@MethodGroup", DbType.Int64)).Value = methodGroup;
				 res = cmd.ExecuteNonQuery();
			 }
			 return res;
         }
		 
		 private static readonly string ResultName = typeof(ResultEntity).Name;
		 private static readonly string TaskName = typeof(TaskEntity).Name;
		 private static readonly string MethodName = typeof(MethodEntity).Name;
	 }
}
