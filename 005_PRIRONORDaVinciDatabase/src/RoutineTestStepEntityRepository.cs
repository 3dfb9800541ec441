using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;


namespace PRIRONOR.DaVinci.Database
{
    public class RoutineTestStepEntityRepository : IRoutineTestStepEntityRepository, IRepository<RoutineTestStepEntity>
    {
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        readonly ICommandFactory _commandFactory;

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private RoutineTestStepEntityRepository()
        {
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestStepEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #region IRepository<RoutineTestStepEntity> Members

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> ToList()
        {
            var list = new List<RoutineTestStepEntity>();

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\"";
                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestStepEntity[] ToArray()
        {
            var list = ToList();

            return list.ToArray();
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> ToList(int count)
        {
            var list = new List<RoutineTestStepEntity>();

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"RoutineTestStepEntity\" ORDER BY \"EntityId\" {0} ", "LIMIT(" + count + ")");
                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestStepEntity[] ToArray(int count)
        {
            var list = ToList(count);

            return list.ToArray();
        }

        #endregion

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> SelectByEntityId(long? EntityId)
        {
            var list = new List<RoutineTestStepEntity>();
            using(var command = _commandFactory.CreateCommand())
            {
                if(EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"EntityId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> SelectByRoutineTestId(long? RoutineTestId)
        {
            var list = new List<RoutineTestStepEntity>();
            using(var command = _commandFactory.CreateCommand())
            {
                if(RoutineTestId != null)
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"RoutineTestId\"=@RoutineTestId";
                    _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                    command.Parameters["@RoutineTestId"].Value = RoutineTestId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"RoutineTestId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> SelectByEntityId(long? EntityId, int count)
        {
            var list = new List<RoutineTestStepEntity>();
            using(var command = _commandFactory.CreateCommand())
            {
                if(EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<RoutineTestStepEntity> SelectByRoutineTestId(long? RoutineTestId, int count)
        {
            var list = new List<RoutineTestStepEntity>();
            using(var command = _commandFactory.CreateCommand())
            {
                if(RoutineTestId != null)
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"RoutineTestId\"=@RoutineTestId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                    command.Parameters["@RoutineTestId"].Value = RoutineTestId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"RoutineTestStepEntity\" WHERE \"RoutineTestId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<RoutineTestStepEntity> list)
        {
            using(var reader = command.ExecuteReader())
            {
                while(reader.Read())
                {
                    var entity = new RoutineTestStepEntity
                	{
        				EntityId = Convert.ToInt64(reader["EntityId"]),
        				RoutineTestId = Convert.ToInt64(reader["RoutineTestId"]),
        				SortOrder = Convert.ToInt64(reader["SortOrder"]),
        				CreatedAt = (System.DateTime)reader["CreatedAt"],
        				StepType = Convert.ToInt32(reader["StepType"]),
        				NominalWeight = (decimal?)((reader.IsDBNull(reader.GetOrdinal("NominalWeight"))) ? null : reader["NominalWeight"]),
        				NominalWeightUnit = (reader.IsDBNull(reader.GetOrdinal("NominalWeightUnit"))) ? null : (int?)Convert.ToInt32(reader["NominalWeightUnit"]),
        				WeightClass = (reader.IsDBNull(reader.GetOrdinal("WeightClass"))) ? null : (int?)Convert.ToInt32(reader["WeightClass"]),
        				WarnLimit = (decimal?)((reader.IsDBNull(reader.GetOrdinal("WarnLimit"))) ? null : reader["WarnLimit"]),
        				WarnLimitUnit = (reader.IsDBNull(reader.GetOrdinal("WarnLimitUnit"))) ? null : (int?)Convert.ToInt32(reader["WarnLimitUnit"]),
        				ErrorLimit = (decimal?)((reader.IsDBNull(reader.GetOrdinal("ErrorLimit"))) ? null : reader["ErrorLimit"]),
        				ErrorLimitUnit = (reader.IsDBNull(reader.GetOrdinal("ErrorLimitUnit"))) ? null : (int?)Convert.ToInt32(reader["ErrorLimitUnit"]),
        				TareName = (reader.IsDBNull(reader.GetOrdinal("TareName"))) ? null : reader["TareName"] as string,
        				TareWeight = (decimal?)((reader.IsDBNull(reader.GetOrdinal("TareWeight"))) ? null : reader["TareWeight"]),
        				TareWeightUnit = (reader.IsDBNull(reader.GetOrdinal("TareWeightUnit"))) ? null : (int?)Convert.ToInt32(reader["TareWeightUnit"]),
        				NominalWeightPrecision = (reader.IsDBNull(reader.GetOrdinal("NominalWeightPrecision"))) ? null : (int?)Convert.ToInt32(reader["NominalWeightPrecision"]),
        				WarnLimitPrecision = (reader.IsDBNull(reader.GetOrdinal("WarnLimitPrecision"))) ? null : (int?)Convert.ToInt32(reader["WarnLimitPrecision"]),
        				ErrorLimitPrecision = (reader.IsDBNull(reader.GetOrdinal("ErrorLimitPrecision"))) ? null : (int?)Convert.ToInt32(reader["ErrorLimitPrecision"]),
        				TareWeightPrecision = (reader.IsDBNull(reader.GetOrdinal("TareWeightPrecision"))) ? null : (int?)Convert.ToInt32(reader["TareWeightPrecision"]),
                	};

                    list.Add(entity);
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(RoutineTestStepEntity item)
        {
            item.EntityId = Create(item.RoutineTestId, item.SortOrder, item.CreatedAt, item.StepType, item.NominalWeight, item.NominalWeightUnit, item.WeightClass, item.WarnLimit, item.WarnLimitUnit, item.ErrorLimit, item.ErrorLimitUnit, item.TareName, item.TareWeight, item.TareWeightUnit, item.NominalWeightPrecision, item.WarnLimitPrecision, item.ErrorLimitPrecision, item.TareWeightPrecision);
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? RoutineTestId, long? SortOrder, System.DateTime? CreatedAt, int? StepType, decimal? NominalWeight, int? NominalWeightUnit, int? WeightClass, decimal? WarnLimit, int? WarnLimitUnit, decimal? ErrorLimit, int? ErrorLimitUnit, string TareName, decimal? TareWeight, int? TareWeightUnit, int? NominalWeightPrecision, int? WarnLimitPrecision, int? ErrorLimitPrecision, int? TareWeightPrecision)
        {
            if(TareName != null && TareName.Length > 32)
            {
        		throw new ArgumentException("Max length for TareName is 32");
            }

            long? ret;
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"RoutineTestStepEntity\" (\"RoutineTestId\", \"SortOrder\", \"CreatedAt\", \"StepType\", \"NominalWeight\", \"NominalWeightUnit\", \"WeightClass\", \"WarnLimit\", \"WarnLimitUnit\", \"ErrorLimit\", \"ErrorLimitUnit\", \"TareName\", \"TareWeight\", \"TareWeightUnit\", \"NominalWeightPrecision\", \"WarnLimitPrecision\", \"ErrorLimitPrecision\", \"TareWeightPrecision\") " +
                    " VALUES (@RoutineTestId, @SortOrder, @CreatedAt, @StepType, @NominalWeight, @NominalWeightUnit, @WeightClass, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @TareName, @TareWeight, @TareWeightUnit, @NominalWeightPrecision, @WarnLimitPrecision, @ErrorLimitPrecision, @TareWeightPrecision)";

              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	command.Parameters["@RoutineTestId"].Value = (RoutineTestId.HasValue ? RoutineTestId : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
              	command.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? SortOrder : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
              	command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? CreatedAt : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@StepType", DbType.Int32);
              	command.Parameters["@StepType"].Value = (StepType.HasValue ? StepType : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
              	command.Parameters["@NominalWeight"].Value = (NominalWeight != null ? NominalWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
              	command.Parameters["@NominalWeightUnit"].Value = (NominalWeightUnit.HasValue ? NominalWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
              	command.Parameters["@WeightClass"].Value = (WeightClass.HasValue ? WeightClass : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
              	command.Parameters["@WarnLimit"].Value = (WarnLimit != null ? WarnLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
              	command.Parameters["@WarnLimitUnit"].Value = (WarnLimitUnit.HasValue ? WarnLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
              	command.Parameters["@ErrorLimit"].Value = (ErrorLimit != null ? ErrorLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
              	command.Parameters["@ErrorLimitUnit"].Value = (ErrorLimitUnit.HasValue ? ErrorLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareName", DbType.String);
              	command.Parameters["@TareName"].Value = (TareName != null ? TareName : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
              	command.Parameters["@TareWeight"].Value = (TareWeight != null ? TareWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightUnit", DbType.Int32);
              	command.Parameters["@TareWeightUnit"].Value = (TareWeightUnit.HasValue ? TareWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
              	command.Parameters["@NominalWeightPrecision"].Value = (NominalWeightPrecision.HasValue ? NominalWeightPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
              	command.Parameters["@WarnLimitPrecision"].Value = (WarnLimitPrecision.HasValue ? WarnLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
              	command.Parameters["@ErrorLimitPrecision"].Value = (ErrorLimitPrecision.HasValue ? ErrorLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
              	command.Parameters["@TareWeightPrecision"].Value = (TareWeightPrecision.HasValue ? TareWeightPrecision : (object)System.DBNull.Value);

                command.ExecuteNonQuery();
                ret = _commandFactory.LastInsertRowId;
            }
            return ret;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? RoutineTestId, long? SortOrder, System.DateTime? CreatedAt, int? StepType, decimal? NominalWeight, int? NominalWeightUnit, int? WeightClass, decimal? WarnLimit, int? WarnLimitUnit, decimal? ErrorLimit, int? ErrorLimitUnit, string TareName, decimal? TareWeight, int? TareWeightUnit, int? NominalWeightPrecision, int? WarnLimitPrecision, int? ErrorLimitPrecision, int? TareWeightPrecision)
        {
            if(TareName != null && TareName.Length > 32)
            {
        		throw new ArgumentException("Max length for TareName is 32");
            }

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"RoutineTestStepEntity\" (\"EntityId\", \"RoutineTestId\", \"SortOrder\", \"CreatedAt\", \"StepType\", \"NominalWeight\", \"NominalWeightUnit\", \"WeightClass\", \"WarnLimit\", \"WarnLimitUnit\", \"ErrorLimit\", \"ErrorLimitUnit\", \"TareName\", \"TareWeight\", \"TareWeightUnit\", \"NominalWeightPrecision\", \"WarnLimitPrecision\", \"ErrorLimitPrecision\", \"TareWeightPrecision\") " +
                    " VALUES (@EntityId, @RoutineTestId, @SortOrder, @CreatedAt, @StepType, @NominalWeight, @NominalWeightUnit, @WeightClass, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @TareName, @TareWeight, @TareWeightUnit, @NominalWeightPrecision, @WarnLimitPrecision, @ErrorLimitPrecision, @TareWeightPrecision)";

              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
              	command.Parameters["@EntityId"].Value = (EntityId.HasValue ? EntityId : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	command.Parameters["@RoutineTestId"].Value = (RoutineTestId.HasValue ? RoutineTestId : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
              	command.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? SortOrder : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
              	command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? CreatedAt : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@StepType", DbType.Int32);
              	command.Parameters["@StepType"].Value = (StepType.HasValue ? StepType : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
              	command.Parameters["@NominalWeight"].Value = (NominalWeight != null ? NominalWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
              	command.Parameters["@NominalWeightUnit"].Value = (NominalWeightUnit.HasValue ? NominalWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
              	command.Parameters["@WeightClass"].Value = (WeightClass.HasValue ? WeightClass : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
              	command.Parameters["@WarnLimit"].Value = (WarnLimit != null ? WarnLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
              	command.Parameters["@WarnLimitUnit"].Value = (WarnLimitUnit.HasValue ? WarnLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
              	command.Parameters["@ErrorLimit"].Value = (ErrorLimit != null ? ErrorLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
              	command.Parameters["@ErrorLimitUnit"].Value = (ErrorLimitUnit.HasValue ? ErrorLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareName", DbType.String);
              	command.Parameters["@TareName"].Value = (TareName != null ? TareName : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
              	command.Parameters["@TareWeight"].Value = (TareWeight != null ? TareWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightUnit", DbType.Int32);
              	command.Parameters["@TareWeightUnit"].Value = (TareWeightUnit.HasValue ? TareWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
              	command.Parameters["@NominalWeightPrecision"].Value = (NominalWeightPrecision.HasValue ? NominalWeightPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
              	command.Parameters["@WarnLimitPrecision"].Value = (WarnLimitPrecision.HasValue ? WarnLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
              	command.Parameters["@ErrorLimitPrecision"].Value = (ErrorLimitPrecision.HasValue ? ErrorLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
              	command.Parameters["@TareWeightPrecision"].Value = (TareWeightPrecision.HasValue ? TareWeightPrecision : (object)System.DBNull.Value);

                command.ExecuteNonQuery();
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<RoutineTestStepEntity> items)
        {
            if(!items.Any())
            {
                return;
            }

            using(var command = _commandFactory.CreateCommand())
            {
                foreach(var item in items)
                {
                    if(item.TareName != null && item.TareName.Length > 32)
                    {
                        throw new ArgumentException("Max length for TareName is 32");
                    }
                }

                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"RoutineTestStepEntity\" (\"RoutineTestId\", \"SortOrder\", \"CreatedAt\", \"StepType\", \"NominalWeight\", \"NominalWeightUnit\", \"WeightClass\", \"WarnLimit\", \"WarnLimitUnit\", \"ErrorLimit\", \"ErrorLimitUnit\", \"TareName\", \"TareWeight\", \"TareWeightUnit\", \"NominalWeightPrecision\", \"WarnLimitPrecision\", \"ErrorLimitPrecision\", \"TareWeightPrecision\") " +
                    "VALUES (@RoutineTestId, @SortOrder, @CreatedAt, @StepType, @NominalWeight, @NominalWeightUnit, @WeightClass, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @TareName, @TareWeight, @TareWeightUnit, @NominalWeightPrecision, @WarnLimitPrecision, @ErrorLimitPrecision, @TareWeightPrecision)";

              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
              	_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
              	_commandFactory.AddParameter(command, "@StepType", DbType.Int32);
              	_commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@TareName", DbType.String);
              	_commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@TareWeightUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);

                foreach(var item in items)
                {
                  	command.Parameters["@RoutineTestId"].Value = item.RoutineTestId;
                  	command.Parameters["@SortOrder"].Value = item.SortOrder;
                  	command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                  	command.Parameters["@StepType"].Value = item.StepType;
                  	command.Parameters["@NominalWeight"].Value = (item.NominalWeight != null ? item.NominalWeight : (object)System.DBNull.Value);
                  	command.Parameters["@NominalWeightUnit"].Value = (item.NominalWeightUnit.HasValue ? item.NominalWeightUnit : (object)System.DBNull.Value);
                  	command.Parameters["@WeightClass"].Value = (item.WeightClass.HasValue ? item.WeightClass : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimit"].Value = (item.WarnLimit != null ? item.WarnLimit : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimitUnit"].Value = (item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimit"].Value = (item.ErrorLimit != null ? item.ErrorLimit : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimitUnit"].Value = (item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)System.DBNull.Value);
                  	command.Parameters["@TareName"].Value = (item.TareName != null ? item.TareName : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeight"].Value = (item.TareWeight != null ? item.TareWeight : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeightUnit"].Value = (item.TareWeightUnit.HasValue ? item.TareWeightUnit : (object)System.DBNull.Value);
                  	command.Parameters["@NominalWeightPrecision"].Value = (item.NominalWeightPrecision.HasValue ? item.NominalWeightPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimitPrecision"].Value = (item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimitPrecision"].Value = (item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeightPrecision"].Value = (item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)System.DBNull.Value);

                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(RoutineTestStepEntity item)
        {
            if(item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestStepEntity\" WHERE \"EntityId\" = @EntityId";

              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
              	command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : (object)System.DBNull.Value);

                command.ExecuteNonQuery();
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<RoutineTestStepEntity> items)
        {
            if(!items.Any())
            {
                return;
            }

            if(items.Any(i => i.IsNew == true))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestStepEntity\" WHERE \"EntityId\" = @EntityId";
              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();

                foreach(var item in items)
                {
                  	command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : (object)System.DBNull.Value);
                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestStepEntity\" WHERE \"EntityId\"=@EntityId";
              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
              	command.Parameters["@EntityId"].Value = EntityId;


                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByRoutineTestId(long RoutineTestId)
        {
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestStepEntity\" WHERE \"RoutineTestId\"=@RoutineTestId";
              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	command.Parameters["@RoutineTestId"].Value = RoutineTestId;


                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestStepEntity\"";

                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(RoutineTestStepEntity item)
        {
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"RoutineTestStepEntity\" SET " +
                    "\"RoutineTestId\" = @RoutineTestId, " +
                    "\"SortOrder\" = @SortOrder, " +
                    "\"CreatedAt\" = @CreatedAt, " +
                    "\"StepType\" = @StepType, " +
                    "\"NominalWeight\" = @NominalWeight, " +
                    "\"NominalWeightUnit\" = @NominalWeightUnit, " +
                    "\"WeightClass\" = @WeightClass, " +
                    "\"WarnLimit\" = @WarnLimit, " +
                    "\"WarnLimitUnit\" = @WarnLimitUnit, " +
                    "\"ErrorLimit\" = @ErrorLimit, " +
                    "\"ErrorLimitUnit\" = @ErrorLimitUnit, " +
                    "\"TareName\" = @TareName, " +
                    "\"TareWeight\" = @TareWeight, " +
                    "\"TareWeightUnit\" = @TareWeightUnit, " +
                    "\"NominalWeightPrecision\" = @NominalWeightPrecision, " +
                    "\"WarnLimitPrecision\" = @WarnLimitPrecision, " +
                    "\"ErrorLimitPrecision\" = @ErrorLimitPrecision, " +
                    "\"TareWeightPrecision\" = @TareWeightPrecision WHERE \"EntityId\" = @EntityId";

              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
              	command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	command.Parameters["@RoutineTestId"].Value = item.RoutineTestId;
              	_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
              	command.Parameters["@SortOrder"].Value = item.SortOrder;
              	_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
              	command.Parameters["@CreatedAt"].Value = item.CreatedAt;
              	_commandFactory.AddParameter(command, "@StepType", DbType.Int32);
              	command.Parameters["@StepType"].Value = item.StepType;
              	_commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
              	command.Parameters["@NominalWeight"].Value = (item.NominalWeight != null ? item.NominalWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
              	command.Parameters["@NominalWeightUnit"].Value = (item.NominalWeightUnit.HasValue ? item.NominalWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
              	command.Parameters["@WeightClass"].Value = (item.WeightClass.HasValue ? item.WeightClass : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
              	command.Parameters["@WarnLimit"].Value = (item.WarnLimit != null ? item.WarnLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
              	command.Parameters["@WarnLimitUnit"].Value = (item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
              	command.Parameters["@ErrorLimit"].Value = (item.ErrorLimit != null ? item.ErrorLimit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
              	command.Parameters["@ErrorLimitUnit"].Value = (item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareName", DbType.String);
              	command.Parameters["@TareName"].Value = (item.TareName != null ? item.TareName : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
              	command.Parameters["@TareWeight"].Value = (item.TareWeight != null ? item.TareWeight : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightUnit", DbType.Int32);
              	command.Parameters["@TareWeightUnit"].Value = (item.TareWeightUnit.HasValue ? item.TareWeightUnit : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
              	command.Parameters["@NominalWeightPrecision"].Value = (item.NominalWeightPrecision.HasValue ? item.NominalWeightPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
              	command.Parameters["@WarnLimitPrecision"].Value = (item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
              	command.Parameters["@ErrorLimitPrecision"].Value = (item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)System.DBNull.Value);
              	_commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
              	command.Parameters["@TareWeightPrecision"].Value = (item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)System.DBNull.Value);

                var rowsAffected = command.ExecuteNonQuery();

                if(rowsAffected == 0)
                {
                    Create(item);
                }
                else if(rowsAffected != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<RoutineTestStepEntity> items)
        {
            if(!items.Any())
            {
                return;
            }

            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"RoutineTestStepEntity\" SET " +
                    "\"RoutineTestId\" = @RoutineTestId, " +
                    "\"SortOrder\" = @SortOrder, " +
                    "\"CreatedAt\" = @CreatedAt, " +
                    "\"StepType\" = @StepType, " +
                    "\"NominalWeight\" = @NominalWeight, " +
                    "\"NominalWeightUnit\" = @NominalWeightUnit, " +
                    "\"WeightClass\" = @WeightClass, " +
                    "\"WarnLimit\" = @WarnLimit, " +
                    "\"WarnLimitUnit\" = @WarnLimitUnit, " +
                    "\"ErrorLimit\" = @ErrorLimit, " +
                    "\"ErrorLimitUnit\" = @ErrorLimitUnit, " +
                    "\"TareName\" = @TareName, " +
                    "\"TareWeight\" = @TareWeight, " +
                    "\"TareWeightUnit\" = @TareWeightUnit, " +
                    "\"NominalWeightPrecision\" = @NominalWeightPrecision, " +
                    "\"WarnLimitPrecision\" = @WarnLimitPrecision, " +
                    "\"ErrorLimitPrecision\" = @ErrorLimitPrecision, " +
                    "\"TareWeightPrecision\" = @TareWeightPrecision WHERE \"EntityId\" = @EntityId";

              	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
              	_commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
              	_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
              	_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
              	_commandFactory.AddParameter(command, "@StepType", DbType.Int32);
              	_commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@TareName", DbType.String);
              	_commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
              	_commandFactory.AddParameter(command, "@TareWeightUnit", DbType.Int32);
              	_commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
              	_commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                command.Prepare();


                foreach(var item in items)
                {
                  	command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : (object)System.DBNull.Value);
                  	command.Parameters["@RoutineTestId"].Value = item.RoutineTestId;
                  	command.Parameters["@SortOrder"].Value = item.SortOrder;
                  	command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                  	command.Parameters["@StepType"].Value = item.StepType;
                  	command.Parameters["@NominalWeight"].Value = (item.NominalWeight != null ? item.NominalWeight : (object)System.DBNull.Value);
                  	command.Parameters["@NominalWeightUnit"].Value = (item.NominalWeightUnit.HasValue ? item.NominalWeightUnit : (object)System.DBNull.Value);
                  	command.Parameters["@WeightClass"].Value = (item.WeightClass.HasValue ? item.WeightClass : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimit"].Value = (item.WarnLimit != null ? item.WarnLimit : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimitUnit"].Value = (item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimit"].Value = (item.ErrorLimit != null ? item.ErrorLimit : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimitUnit"].Value = (item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)System.DBNull.Value);
                  	command.Parameters["@TareName"].Value = (item.TareName != null ? item.TareName : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeight"].Value = (item.TareWeight != null ? item.TareWeight : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeightUnit"].Value = (item.TareWeightUnit.HasValue ? item.TareWeightUnit : (object)System.DBNull.Value);
                  	command.Parameters["@NominalWeightPrecision"].Value = (item.NominalWeightPrecision.HasValue ? item.NominalWeightPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@WarnLimitPrecision"].Value = (item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@ErrorLimitPrecision"].Value = (item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)System.DBNull.Value);
                  	command.Parameters["@TareWeightPrecision"].Value = (item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)System.DBNull.Value);

                    var rowsAffected = command.ExecuteNonQuery();

                    if(rowsAffected == 0)
                    {
                        Create(item);
                    }
                    else if(rowsAffected != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                    }
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(RoutineTestStepEntity item)
        {
            if(item.IsNew)
            {
                Create(item);
            }
            else
            {
                Update(item);
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<RoutineTestStepEntity> items)
        {
            Update(items.Where(i => i.IsNew == false));
            Create(items.Where(i => i.IsNew == true));
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using(var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"RoutineTestStepEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
