namespace PRIRONOR.DaVinci.Database
{
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.BaseFramework;

    using PRIRONOR.Spectra.Database;
    
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;


    /// <summary>Data Repository implementation for RoutineTestStepHistory.</summary>
    public class RoutineTestStepHistoryRepository : IRoutineTestStepHistoryRepository, IRepository<RoutineTestStepHistory>
    {
        /// <summary>
        /// Command factory required for all requests made from this repository.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;
        
        /// <summary>
        /// Internal constructor for RoutineTestStepHistoryRepository. This constructor is not available for use.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private RoutineTestStepHistoryRepository()
        {
        }
        
        /// <summary>
        /// Main constructor for RoutineTestStepHistoryRepository.
        /// </summary>
        /// <param name="commandFactory">Command factory used to create database commands sent through this repository.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestStepHistoryRepository(ICommandFactory commandFactory)
        {
            this._commandFactory = commandFactory.ThrowIfNull("commandFactory");
        }


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<global::PRIRONOR.DaVinci.Database.RoutineTestStepHistory> ToList()
        {
            List<RoutineTestStepHistory> list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory""";

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Database.RoutineTestStepHistory[] ToArray()
        {
            ICollection<RoutineTestStepHistory> items = ToList();
            return items.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<global::PRIRONOR.DaVinci.Database.RoutineTestStepHistory> ToList(System.Int32 count)
        {
            List<RoutineTestStepHistory> list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = String.Format(@"SELECT * FROM ""RoutineTestStepHistory"" ORDER BY ""EntityId"" LIMIT({0}) ", count);

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Database.RoutineTestStepHistory[] ToArray(System.Int32 count)
        {
            ICollection<RoutineTestStepHistory> items = ToList(count);
            return items.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByEntityId(Nullable<long> EntityId)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""EntityId""=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""EntityId"" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByOriginalId(Nullable<long> OriginalId)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""OriginalId""=@OriginalId";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@OriginalId"]).Value = OriginalId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""OriginalId"" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByRoutineTestId(Nullable<long> RoutineTestId)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (RoutineTestId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""RoutineTestId""=@RoutineTestId";
                    _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = RoutineTestId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""RoutineTestId"" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByTestWeightId(Nullable<long> TestWeightId)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (TestWeightId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""TestWeightId""=@TestWeightId";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""TestWeightId"" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByEntityId(Nullable<long> EntityId, int count)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByOriginalId(Nullable<long> OriginalId, int count)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""OriginalId""=@OriginalId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@OriginalId"]).Value = OriginalId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""OriginalId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByRoutineTestId(Nullable<long> RoutineTestId, int count)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (RoutineTestId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""RoutineTestId""=@RoutineTestId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = RoutineTestId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""RoutineTestId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<PRIRONOR.DaVinci.Database.RoutineTestStepHistory> SelectByTestWeightId(Nullable<long> TestWeightId, int count)
        {
            var list = new List<RoutineTestStepHistory>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (TestWeightId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""TestWeightId""=@TestWeightId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestStepHistory"" WHERE ""TestWeightId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<RoutineTestStepHistory> list)
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    RoutineTestStepHistory item = new RoutineTestStepHistory()
                    {
                        EntityId = Convert.ToInt64(reader["EntityId"]),
                        OriginalId = Convert.ToInt64(reader["OriginalId"]),
                        RoutineTestId = Convert.ToInt64(reader["RoutineTestId"]),
                        TestWeightId = !reader.IsDBNull(reader.GetOrdinal("TestWeightId")) ? Convert.ToInt64(reader["TestWeightId"]) : default(Int64?),
                        CreatedAt = (DateTime)reader["CreatedAt"],
                        StepType = Convert.ToInt32(reader["StepType"]),
                        WarnLimit = reader.IsDBNull(reader.GetOrdinal("WarnLimit")) ? default(Decimal?) : (Decimal?)reader["WarnLimit"],
                        WarnLimitUnit = !reader.IsDBNull(reader.GetOrdinal("WarnLimitUnit")) ? Convert.ToInt32(reader["WarnLimitUnit"]) : default(Int32?),
                        ErrorLimit = reader.IsDBNull(reader.GetOrdinal("ErrorLimit")) ? default(Decimal?) : (Decimal?)reader["ErrorLimit"],
                        ErrorLimitUnit = !reader.IsDBNull(reader.GetOrdinal("ErrorLimitUnit")) ? Convert.ToInt32(reader["ErrorLimitUnit"]) : default(Int32?),
                        ResultId = reader["ResultId"] as string,
                        Result = Convert.ToInt32(reader["Result"]),
                        ResultTimestamp = reader.IsDBNull(reader.GetOrdinal("ResultTimestamp")) ? default(DateTime?) : (DateTime?)reader["ResultTimestamp"],
                        LegalForTrade = !reader.IsDBNull(reader.GetOrdinal("LegalForTrade")) ? Convert.ToInt32(reader["LegalForTrade"]) : default(Int32?),
                        InLevel = reader.IsDBNull(reader.GetOrdinal("InLevel")) ? default(Boolean?) : (Boolean?)reader["InLevel"],
                        BelowMinWeigh = reader.IsDBNull(reader.GetOrdinal("BelowMinWeigh")) ? default(Boolean?) : (Boolean?)reader["BelowMinWeigh"],
                        StableWeight = reader.IsDBNull(reader.GetOrdinal("StableWeight")) ? default(Boolean?) : (Boolean?)reader["StableWeight"],
                        GrossWeight = reader.IsDBNull(reader.GetOrdinal("GrossWeight")) ? default(Decimal?) : (Decimal?)reader["GrossWeight"],
                        GrossWeightPrecision = !reader.IsDBNull(reader.GetOrdinal("GrossWeightPrecision")) ? Convert.ToInt32(reader["GrossWeightPrecision"]) : default(Int32?),
                        NetWeight = reader.IsDBNull(reader.GetOrdinal("NetWeight")) ? default(Decimal?) : (Decimal?)reader["NetWeight"],
                        NetWeightPrecision = !reader.IsDBNull(reader.GetOrdinal("NetWeightPrecision")) ? Convert.ToInt32(reader["NetWeightPrecision"]) : default(Int32?),
                        WeightUnit = !reader.IsDBNull(reader.GetOrdinal("WeightUnit")) ? Convert.ToInt32(reader["WeightUnit"]) : default(Int32?),
                        WeightDeviation = reader.IsDBNull(reader.GetOrdinal("WeightDeviation")) ? default(Decimal?) : (Decimal?)reader["WeightDeviation"],
                        TareName = !reader.IsDBNull(reader.GetOrdinal("TareName")) ? reader["TareName"] as string : null,
                        MinTareWeight = reader.IsDBNull(reader.GetOrdinal("MinTareWeight")) ? default(Decimal?) : (Decimal?)reader["MinTareWeight"],
                        MinTareUnit = !reader.IsDBNull(reader.GetOrdinal("MinTareUnit")) ? Convert.ToInt32(reader["MinTareUnit"]) : default(Int32?),
                        TareWeight = reader.IsDBNull(reader.GetOrdinal("TareWeight")) ? default(Decimal?) : (Decimal?)reader["TareWeight"],
                        TareWeightPrecision = !reader.IsDBNull(reader.GetOrdinal("TareWeightPrecision")) ? Convert.ToInt32(reader["TareWeightPrecision"]) : default(Int32?),
                        TareUnit = !reader.IsDBNull(reader.GetOrdinal("TareUnit")) ? Convert.ToInt32(reader["TareUnit"]) : default(Int32?),
                        DeviationResult = !reader.IsDBNull(reader.GetOrdinal("DeviationResult")) ? Convert.ToInt32(reader["DeviationResult"]) : default(Int32?),
                        InLevelResult = reader.IsDBNull(reader.GetOrdinal("InLevelResult")) ? default(Boolean?) : (Boolean?)reader["InLevelResult"],
                        WarnLimitPrecision = !reader.IsDBNull(reader.GetOrdinal("WarnLimitPrecision")) ? Convert.ToInt32(reader["WarnLimitPrecision"]) : default(Int32?),
                        ErrorLimitPrecision = !reader.IsDBNull(reader.GetOrdinal("ErrorLimitPrecision")) ? Convert.ToInt32(reader["ErrorLimitPrecision"]) : default(Int32?),
                        MinTareWeightPrecision = !reader.IsDBNull(reader.GetOrdinal("MinTareWeightPrecision")) ? Convert.ToInt32(reader["MinTareWeightPrecision"]) : default(Int32?),
                    };

                    list.Add(item);
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(RoutineTestStepHistory item)
        {
            item.EntityId = Create(item.OriginalId, item.RoutineTestId, item.TestWeightId, item.CreatedAt, item.StepType, item.WarnLimit, item.WarnLimitUnit, item.ErrorLimit, item.ErrorLimitUnit, item.ResultId, item.Result, item.ResultTimestamp, item.LegalForTrade, item.InLevel, item.BelowMinWeigh, item.StableWeight, item.GrossWeight, item.GrossWeightPrecision, item.NetWeight, item.NetWeightPrecision, item.WeightUnit, item.WeightDeviation, item.TareName, item.MinTareWeight, item.MinTareUnit, item.TareWeight, item.TareWeightPrecision, item.TareUnit, item.DeviationResult, item.InLevelResult, item.WarnLimitPrecision, item.ErrorLimitPrecision, item.MinTareWeightPrecision);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<long> Create(System.Nullable<long> OriginalId, System.Nullable<long> RoutineTestId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, global::System.String ResultId, System.Nullable<int> Result, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<decimal> WeightDeviation, global::System.String TareName, System.Nullable<decimal> MinTareWeight, System.Nullable<int> MinTareUnit, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<int> TareUnit, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> MinTareWeightPrecision)
        {
            if (ResultId != null && ResultId.Length > 32)
            {
                throw new ArgumentException(@"Max length for ResultId is 32");
            }


            if (TareName != null && TareName.Length > 32)
            {
                throw new ArgumentException(@"Max length for TareName is 32");
            }


            long? insertedId = null;

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""RoutineTestStepHistory"" (""OriginalId"", ""RoutineTestId"", ""TestWeightId"", ""CreatedAt"", ""StepType"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""ResultId"", ""Result"", ""ResultTimestamp"", ""LegalForTrade"", ""InLevel"", ""BelowMinWeigh"", ""StableWeight"", ""GrossWeight"", ""GrossWeightPrecision"", ""NetWeight"", ""NetWeightPrecision"", ""WeightUnit"", ""WeightDeviation"", ""TareName"", ""MinTareWeight"", ""MinTareUnit"", ""TareWeight"", ""TareWeightPrecision"", ""TareUnit"", ""DeviationResult"", ""InLevelResult"", ""WarnLimitPrecision"", ""ErrorLimitPrecision"", ""MinTareWeightPrecision"")  VALUES (@OriginalId, @RoutineTestId, @TestWeightId, @CreatedAt, @StepType, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @ResultId, @Result, @ResultTimestamp, @LegalForTrade, @InLevel, @BelowMinWeigh, @StableWeight, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @WeightUnit, @WeightDeviation, @TareName, @MinTareWeight, @MinTareUnit, @TareWeight, @TareWeightPrecision, @TareUnit, @DeviationResult, @InLevelResult, @WarnLimitPrecision, @ErrorLimitPrecision, @MinTareWeightPrecision)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                ((IDataParameter)command.Parameters["@OriginalId"]).Value = OriginalId.HasValue ? OriginalId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = RoutineTestId.HasValue ? RoutineTestId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId.HasValue ? TestWeightId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? CreatedAt : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@StepType", DbType.Int32);
                ((IDataParameter)command.Parameters["@StepType"]).Value = StepType.HasValue ? StepType : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = WarnLimit.HasValue ? WarnLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = WarnLimitUnit.HasValue ? WarnLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = ErrorLimit.HasValue ? ErrorLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = ErrorLimitUnit.HasValue ? ErrorLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultId", DbType.String);
                ((IDataParameter)command.Parameters["@ResultId"]).Value = ResultId != null ? ResultId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result"]).Value = Result.HasValue ? Result : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultTimestamp", DbType.DateTime);
                ((IDataParameter)command.Parameters["@ResultTimestamp"]).Value = ResultTimestamp.HasValue ? ResultTimestamp : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@LegalForTrade", DbType.Int32);
                ((IDataParameter)command.Parameters["@LegalForTrade"]).Value = LegalForTrade.HasValue ? LegalForTrade : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevel"]).Value = InLevel.HasValue ? InLevel : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@BelowMinWeigh", DbType.Boolean);
                ((IDataParameter)command.Parameters["@BelowMinWeigh"]).Value = BelowMinWeigh.HasValue ? BelowMinWeigh : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@StableWeight", DbType.Boolean);
                ((IDataParameter)command.Parameters["@StableWeight"]).Value = StableWeight.HasValue ? StableWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@GrossWeight"]).Value = GrossWeight.HasValue ? GrossWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@GrossWeightPrecision"]).Value = GrossWeightPrecision.HasValue ? GrossWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NetWeight"]).Value = NetWeight.HasValue ? NetWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NetWeightPrecision"]).Value = NetWeightPrecision.HasValue ? NetWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightUnit"]).Value = WeightUnit.HasValue ? WeightUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WeightDeviation"]).Value = WeightDeviation.HasValue ? WeightDeviation : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareName", DbType.String);
                ((IDataParameter)command.Parameters["@TareName"]).Value = TareName != null ? TareName : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@MinTareWeight"]).Value = MinTareWeight.HasValue ? MinTareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareUnit"]).Value = MinTareUnit.HasValue ? MinTareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@TareWeight"]).Value = TareWeight.HasValue ? TareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareWeightPrecision"]).Value = TareWeightPrecision.HasValue ? TareWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareUnit"]).Value = TareUnit.HasValue ? TareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@DeviationResult"]).Value = DeviationResult.HasValue ? DeviationResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevelResult"]).Value = InLevelResult.HasValue ? InLevelResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitPrecision"]).Value = WarnLimitPrecision.HasValue ? WarnLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitPrecision"]).Value = ErrorLimitPrecision.HasValue ? ErrorLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareWeightPrecision"]).Value = MinTareWeightPrecision.HasValue ? MinTareWeightPrecision : (object)DBNull.Value;


                command.ExecuteNonQuery();
                insertedId = _commandFactory.LastInsertRowId;
            }

            return insertedId;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(System.Nullable<long> EntityId, System.Nullable<long> OriginalId, System.Nullable<long> RoutineTestId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, string ResultId, System.Nullable<int> Result, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<decimal> WeightDeviation, string TareName, System.Nullable<decimal> MinTareWeight, System.Nullable<int> MinTareUnit, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<int> TareUnit, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> MinTareWeightPrecision)
        {
            if (ResultId != null && ResultId.Length > 32)
            {
                throw new ArgumentException(@"Max length for ResultId is 32");
            }


            if (TareName != null && TareName.Length > 32)
            {
                throw new ArgumentException(@"Max length for TareName is 32");
            }


            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""RoutineTestStepHistory"" (""EntityId"", ""OriginalId"", ""RoutineTestId"", ""TestWeightId"", ""CreatedAt"", ""StepType"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""ResultId"", ""Result"", ""ResultTimestamp"", ""LegalForTrade"", ""InLevel"", ""BelowMinWeigh"", ""StableWeight"", ""GrossWeight"", ""GrossWeightPrecision"", ""NetWeight"", ""NetWeightPrecision"", ""WeightUnit"", ""WeightDeviation"", ""TareName"", ""MinTareWeight"", ""MinTareUnit"", ""TareWeight"", ""TareWeightPrecision"", ""TareUnit"", ""DeviationResult"", ""InLevelResult"", ""WarnLimitPrecision"", ""ErrorLimitPrecision"", ""MinTareWeightPrecision"")  VALUES (@EntityId, @OriginalId, @RoutineTestId, @TestWeightId, @CreatedAt, @StepType, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @ResultId, @Result, @ResultTimestamp, @LegalForTrade, @InLevel, @BelowMinWeigh, @StableWeight, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @WeightUnit, @WeightDeviation, @TareName, @MinTareWeight, @MinTareUnit, @TareWeight, @TareWeightPrecision, @TareUnit, @DeviationResult, @InLevelResult, @WarnLimitPrecision, @ErrorLimitPrecision, @MinTareWeightPrecision)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId.HasValue ? EntityId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                ((IDataParameter)command.Parameters["@OriginalId"]).Value = OriginalId.HasValue ? OriginalId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = RoutineTestId.HasValue ? RoutineTestId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId.HasValue ? TestWeightId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? CreatedAt : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@StepType", DbType.Int32);
                ((IDataParameter)command.Parameters["@StepType"]).Value = StepType.HasValue ? StepType : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = WarnLimit.HasValue ? WarnLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = WarnLimitUnit.HasValue ? WarnLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = ErrorLimit.HasValue ? ErrorLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = ErrorLimitUnit.HasValue ? ErrorLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultId", DbType.String);
                ((IDataParameter)command.Parameters["@ResultId"]).Value = ResultId != null ? ResultId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result"]).Value = Result.HasValue ? Result : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultTimestamp", DbType.DateTime);
                ((IDataParameter)command.Parameters["@ResultTimestamp"]).Value = ResultTimestamp.HasValue ? ResultTimestamp : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@LegalForTrade", DbType.Int32);
                ((IDataParameter)command.Parameters["@LegalForTrade"]).Value = LegalForTrade.HasValue ? LegalForTrade : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevel"]).Value = InLevel.HasValue ? InLevel : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@BelowMinWeigh", DbType.Boolean);
                ((IDataParameter)command.Parameters["@BelowMinWeigh"]).Value = BelowMinWeigh.HasValue ? BelowMinWeigh : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@StableWeight", DbType.Boolean);
                ((IDataParameter)command.Parameters["@StableWeight"]).Value = StableWeight.HasValue ? StableWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@GrossWeight"]).Value = GrossWeight.HasValue ? GrossWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@GrossWeightPrecision"]).Value = GrossWeightPrecision.HasValue ? GrossWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NetWeight"]).Value = NetWeight.HasValue ? NetWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NetWeightPrecision"]).Value = NetWeightPrecision.HasValue ? NetWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightUnit"]).Value = WeightUnit.HasValue ? WeightUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WeightDeviation"]).Value = WeightDeviation.HasValue ? WeightDeviation : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareName", DbType.String);
                ((IDataParameter)command.Parameters["@TareName"]).Value = TareName != null ? TareName : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@MinTareWeight"]).Value = MinTareWeight.HasValue ? MinTareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareUnit"]).Value = MinTareUnit.HasValue ? MinTareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@TareWeight"]).Value = TareWeight.HasValue ? TareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareWeightPrecision"]).Value = TareWeightPrecision.HasValue ? TareWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareUnit"]).Value = TareUnit.HasValue ? TareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@DeviationResult"]).Value = DeviationResult.HasValue ? DeviationResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevelResult"]).Value = InLevelResult.HasValue ? InLevelResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitPrecision"]).Value = WarnLimitPrecision.HasValue ? WarnLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitPrecision"]).Value = ErrorLimitPrecision.HasValue ? ErrorLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareWeightPrecision"]).Value = MinTareWeightPrecision.HasValue ? MinTareWeightPrecision : (object)DBNull.Value;



                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<RoutineTestStepHistory> items)
        {
            if (!items.Any())
                return;

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                foreach(RoutineTestStepHistory item in items)
                {
                    if (item.ResultId != null && item.ResultId.Length > 32)
                    {
                        throw new ArgumentException(@"Max length for ResultId is 32");
                    }


                    if (item.TareName != null && item.TareName.Length > 32)
                    {
                        throw new ArgumentException(@"Max length for TareName is 32");
                    }


                }

                command.Parameters.Clear();
                command.CommandText = @"INSERT INTO ""RoutineTestStepHistory"" (""OriginalId"", ""RoutineTestId"", ""TestWeightId"", ""CreatedAt"", ""StepType"", ""WarnLimit"", ""WarnLimitUnit"", ""ErrorLimit"", ""ErrorLimitUnit"", ""ResultId"", ""Result"", ""ResultTimestamp"", ""LegalForTrade"", ""InLevel"", ""BelowMinWeigh"", ""StableWeight"", ""GrossWeight"", ""GrossWeightPrecision"", ""NetWeight"", ""NetWeightPrecision"", ""WeightUnit"", ""WeightDeviation"", ""TareName"", ""MinTareWeight"", ""MinTareUnit"", ""TareWeight"", ""TareWeightPrecision"", ""TareUnit"", ""DeviationResult"", ""InLevelResult"", ""WarnLimitPrecision"", ""ErrorLimitPrecision"", ""MinTareWeightPrecision"") VALUES (@OriginalId, @RoutineTestId, @TestWeightId, @CreatedAt, @StepType, @WarnLimit, @WarnLimitUnit, @ErrorLimit, @ErrorLimitUnit, @ResultId, @Result, @ResultTimestamp, @LegalForTrade, @InLevel, @BelowMinWeigh, @StableWeight, @GrossWeight, @GrossWeightPrecision, @NetWeight, @NetWeightPrecision, @WeightUnit, @WeightDeviation, @TareName, @MinTareWeight, @MinTareUnit, @TareWeight, @TareWeightPrecision, @TareUnit, @DeviationResult, @InLevelResult, @WarnLimitPrecision, @ErrorLimitPrecision, @MinTareWeightPrecision)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@StepType", DbType.Int32);
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ResultId", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@ResultTimestamp", DbType.DateTime);
                _commandFactory.AddParameter(command, "@LegalForTrade", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@BelowMinWeigh", DbType.Boolean);
                _commandFactory.AddParameter(command, "@StableWeight", DbType.Boolean);
                _commandFactory.AddParameter(command, "@GrossWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@GrossWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@NetWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@NetWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@TareName", DbType.String);
                _commandFactory.AddParameter(command, "@MinTareWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MinTareUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@TareUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                _commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MinTareWeightPrecision", DbType.Int32);


                foreach (RoutineTestStepHistory item in items)
                {
                    ((IDataParameter)command.Parameters["@OriginalId"]).Value = item.OriginalId;
                    ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = item.RoutineTestId;
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId.HasValue ? item.TestWeightId : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@StepType"]).Value = item.StepType;
                    ((IDataParameter)command.Parameters["@WarnLimit"]).Value = item.WarnLimit.HasValue ? item.WarnLimit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = item.ErrorLimit.HasValue ? item.ErrorLimit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ResultId"]).Value = item.ResultId;
                    ((IDataParameter)command.Parameters["@Result"]).Value = item.Result;
                    ((IDataParameter)command.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp.HasValue ? item.ResultTimestamp : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? item.LegalForTrade : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? item.InLevel : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? item.BelowMinWeigh : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@StableWeight"]).Value = item.StableWeight.HasValue ? item.StableWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@GrossWeight"]).Value = item.GrossWeight.HasValue ? item.GrossWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision.HasValue ? item.GrossWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@NetWeight"]).Value = item.NetWeight.HasValue ? item.NetWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision.HasValue ? item.NetWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightUnit"]).Value = item.WeightUnit.HasValue ? item.WeightUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightDeviation"]).Value = item.WeightDeviation.HasValue ? item.WeightDeviation : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareName"]).Value = item.TareName != null ? item.TareName : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareWeight"]).Value = item.MinTareWeight.HasValue ? item.MinTareWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareUnit"]).Value = item.MinTareUnit.HasValue ? item.MinTareUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareWeight"]).Value = item.TareWeight.HasValue ? item.TareWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareUnit"]).Value = item.TareUnit.HasValue ? item.TareUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@DeviationResult"]).Value = item.DeviationResult.HasValue ? item.DeviationResult : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevelResult"]).Value = item.InLevelResult.HasValue ? item.InLevelResult : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitPrecision"]).Value = item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitPrecision"]).Value = item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareWeightPrecision"]).Value = item.MinTareWeightPrecision.HasValue ? item.MinTareWeightPrecision : (object)DBNull.Value;

                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(RoutineTestStepHistory item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", @"A new item cannot be deleted!");
            }


            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object)DBNull.Value;

                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<RoutineTestStepHistory> items)
        {
            if (!items.Any())
                return;


            if (items.Any(i => i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", @"A new item cannot be deleted!");
            }


            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();


                foreach (RoutineTestStepHistory item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object)DBNull.Value;


                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""EntityId""=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByOriginalId(long OriginalId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""OriginalId""=@OriginalId";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                ((IDataParameter)command.Parameters["@OriginalId"]).Value = OriginalId;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByRoutineTestId(long RoutineTestId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""RoutineTestId""=@RoutineTestId";
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = RoutineTestId;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTestWeightId(long TestWeightId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory"" WHERE ""TestWeightId""=@TestWeightId";
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestStepHistory""";
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(RoutineTestStepHistory item)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"UPDATE ""RoutineTestStepHistory"" SET ""OriginalId"" = @OriginalId, ""RoutineTestId"" = @RoutineTestId, ""TestWeightId"" = @TestWeightId, ""CreatedAt"" = @CreatedAt, ""StepType"" = @StepType, ""WarnLimit"" = @WarnLimit, ""WarnLimitUnit"" = @WarnLimitUnit, ""ErrorLimit"" = @ErrorLimit, ""ErrorLimitUnit"" = @ErrorLimitUnit, ""ResultId"" = @ResultId, ""Result"" = @Result, ""ResultTimestamp"" = @ResultTimestamp, ""LegalForTrade"" = @LegalForTrade, ""InLevel"" = @InLevel, ""BelowMinWeigh"" = @BelowMinWeigh, ""StableWeight"" = @StableWeight, ""GrossWeight"" = @GrossWeight, ""GrossWeightPrecision"" = @GrossWeightPrecision, ""NetWeight"" = @NetWeight, ""NetWeightPrecision"" = @NetWeightPrecision, ""WeightUnit"" = @WeightUnit, ""WeightDeviation"" = @WeightDeviation, ""TareName"" = @TareName, ""MinTareWeight"" = @MinTareWeight, ""MinTareUnit"" = @MinTareUnit, ""TareWeight"" = @TareWeight, ""TareWeightPrecision"" = @TareWeightPrecision, ""TareUnit"" = @TareUnit, ""DeviationResult"" = @DeviationResult, ""InLevelResult"" = @InLevelResult, ""WarnLimitPrecision"" = @WarnLimitPrecision, ""ErrorLimitPrecision"" = @ErrorLimitPrecision, ""MinTareWeightPrecision"" = @MinTareWeightPrecision WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                ((IDataParameter)command.Parameters["@OriginalId"]).Value = item.OriginalId;
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = item.RoutineTestId;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId.HasValue ? item.TestWeightId : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@StepType", DbType.Int32);
                ((IDataParameter)command.Parameters["@StepType"]).Value = item.StepType;
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WarnLimit"]).Value = item.WarnLimit.HasValue ? item.WarnLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = item.ErrorLimit.HasValue ? item.ErrorLimit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ResultId", DbType.String);
                ((IDataParameter)command.Parameters["@ResultId"]).Value = item.ResultId;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                ((IDataParameter)command.Parameters["@Result"]).Value = item.Result;
                _commandFactory.AddParameter(command, "@ResultTimestamp", DbType.DateTime);
                ((IDataParameter)command.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp.HasValue ? item.ResultTimestamp : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@LegalForTrade", DbType.Int32);
                ((IDataParameter)command.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? item.LegalForTrade : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? item.InLevel : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@BelowMinWeigh", DbType.Boolean);
                ((IDataParameter)command.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? item.BelowMinWeigh : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@StableWeight", DbType.Boolean);
                ((IDataParameter)command.Parameters["@StableWeight"]).Value = item.StableWeight.HasValue ? item.StableWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@GrossWeight"]).Value = item.GrossWeight.HasValue ? item.GrossWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@GrossWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision.HasValue ? item.GrossWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NetWeight"]).Value = item.NetWeight.HasValue ? item.NetWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@NetWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision.HasValue ? item.NetWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightUnit"]).Value = item.WeightUnit.HasValue ? item.WeightUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightDeviation", DbType.Decimal);
                ((IDataParameter)command.Parameters["@WeightDeviation"]).Value = item.WeightDeviation.HasValue ? item.WeightDeviation : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareName", DbType.String);
                ((IDataParameter)command.Parameters["@TareName"]).Value = item.TareName != null ? item.TareName : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@MinTareWeight"]).Value = item.MinTareWeight.HasValue ? item.MinTareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareUnit"]).Value = item.MinTareUnit.HasValue ? item.MinTareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@TareWeight"]).Value = item.TareWeight.HasValue ? item.TareWeight : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@TareUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@TareUnit"]).Value = item.TareUnit.HasValue ? item.TareUnit : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                ((IDataParameter)command.Parameters["@DeviationResult"]).Value = item.DeviationResult.HasValue ? item.DeviationResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                ((IDataParameter)command.Parameters["@InLevelResult"]).Value = item.InLevelResult.HasValue ? item.InLevelResult : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@WarnLimitPrecision"]).Value = item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ErrorLimitPrecision"]).Value = item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinTareWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@MinTareWeightPrecision"]).Value = item.MinTareWeightPrecision.HasValue ? item.MinTareWeightPrecision : (object)DBNull.Value;
                
                int rowsAffected = command.ExecuteNonQuery();


                if (rowsAffected == 0)
                {
                    Create(item);
                }
                else if (rowsAffected != 1)
                {
                    throw new ArgumentOutOfRangeException("item",
                        String.Format(System.Globalization.CultureInfo.InvariantCulture, @"Updated {0} item(s) in the database!", rowsAffected));
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<RoutineTestStepHistory> items)
        {
            if (!items.Any())
                return;

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"UPDATE ""RoutineTestStepHistory"" SET ""OriginalId"" = @OriginalId, ""RoutineTestId"" = @RoutineTestId, ""TestWeightId"" = @TestWeightId, ""CreatedAt"" = @CreatedAt, ""StepType"" = @StepType, ""WarnLimit"" = @WarnLimit, ""WarnLimitUnit"" = @WarnLimitUnit, ""ErrorLimit"" = @ErrorLimit, ""ErrorLimitUnit"" = @ErrorLimitUnit, ""ResultId"" = @ResultId, ""Result"" = @Result, ""ResultTimestamp"" = @ResultTimestamp, ""LegalForTrade"" = @LegalForTrade, ""InLevel"" = @InLevel, ""BelowMinWeigh"" = @BelowMinWeigh, ""StableWeight"" = @StableWeight, ""GrossWeight"" = @GrossWeight, ""GrossWeightPrecision"" = @GrossWeightPrecision, ""NetWeight"" = @NetWeight, ""NetWeightPrecision"" = @NetWeightPrecision, ""WeightUnit"" = @WeightUnit, ""WeightDeviation"" = @WeightDeviation, ""TareName"" = @TareName, ""MinTareWeight"" = @MinTareWeight, ""MinTareUnit"" = @MinTareUnit, ""TareWeight"" = @TareWeight, ""TareWeightPrecision"" = @TareWeightPrecision, ""TareUnit"" = @TareUnit, ""DeviationResult"" = @DeviationResult, ""InLevelResult"" = @InLevelResult, ""WarnLimitPrecision"" = @WarnLimitPrecision, ""ErrorLimitPrecision"" = @ErrorLimitPrecision, ""MinTareWeightPrecision"" = @MinTareWeightPrecision WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@RoutineTestId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@StepType", DbType.Int32);
                _commandFactory.AddParameter(command, "@WarnLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@WarnLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimit", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ErrorLimitUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ResultId", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@ResultTimestamp", DbType.DateTime);
                _commandFactory.AddParameter(command, "@LegalForTrade", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@BelowMinWeigh", DbType.Boolean);
                _commandFactory.AddParameter(command, "@StableWeight", DbType.Boolean);
                _commandFactory.AddParameter(command, "@GrossWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@GrossWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@NetWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@NetWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@TareName", DbType.String);
                _commandFactory.AddParameter(command, "@MinTareWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MinTareUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@TareWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@TareWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@TareUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                _commandFactory.AddParameter(command, "@WarnLimitPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ErrorLimitPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MinTareWeightPrecision", DbType.Int32);
                
                command.Prepare();

                foreach (RoutineTestStepHistory item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@OriginalId"]).Value = item.OriginalId;
                    ((IDataParameter)command.Parameters["@RoutineTestId"]).Value = item.RoutineTestId;
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId.HasValue ? item.TestWeightId : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@StepType"]).Value = item.StepType;
                    ((IDataParameter)command.Parameters["@WarnLimit"]).Value = item.WarnLimit.HasValue ? item.WarnLimit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitUnit"]).Value = item.WarnLimitUnit.HasValue ? item.WarnLimitUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimit"]).Value = item.ErrorLimit.HasValue ? item.ErrorLimit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitUnit"]).Value = item.ErrorLimitUnit.HasValue ? item.ErrorLimitUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ResultId"]).Value = item.ResultId;
                    ((IDataParameter)command.Parameters["@Result"]).Value = item.Result;
                    ((IDataParameter)command.Parameters["@ResultTimestamp"]).Value = item.ResultTimestamp.HasValue ? item.ResultTimestamp : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@LegalForTrade"]).Value = item.LegalForTrade.HasValue ? item.LegalForTrade : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevel"]).Value = item.InLevel.HasValue ? item.InLevel : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@BelowMinWeigh"]).Value = item.BelowMinWeigh.HasValue ? item.BelowMinWeigh : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@StableWeight"]).Value = item.StableWeight.HasValue ? item.StableWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@GrossWeight"]).Value = item.GrossWeight.HasValue ? item.GrossWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@GrossWeightPrecision"]).Value = item.GrossWeightPrecision.HasValue ? item.GrossWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@NetWeight"]).Value = item.NetWeight.HasValue ? item.NetWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@NetWeightPrecision"]).Value = item.NetWeightPrecision.HasValue ? item.NetWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightUnit"]).Value = item.WeightUnit.HasValue ? item.WeightUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightDeviation"]).Value = item.WeightDeviation.HasValue ? item.WeightDeviation : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareName"]).Value = item.TareName != null ? item.TareName : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareWeight"]).Value = item.MinTareWeight.HasValue ? item.MinTareWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareUnit"]).Value = item.MinTareUnit.HasValue ? item.MinTareUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareWeight"]).Value = item.TareWeight.HasValue ? item.TareWeight : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareWeightPrecision"]).Value = item.TareWeightPrecision.HasValue ? item.TareWeightPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@TareUnit"]).Value = item.TareUnit.HasValue ? item.TareUnit : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@DeviationResult"]).Value = item.DeviationResult.HasValue ? item.DeviationResult : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@InLevelResult"]).Value = item.InLevelResult.HasValue ? item.InLevelResult : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@WarnLimitPrecision"]).Value = item.WarnLimitPrecision.HasValue ? item.WarnLimitPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@ErrorLimitPrecision"]).Value = item.ErrorLimitPrecision.HasValue ? item.ErrorLimitPrecision : (object)DBNull.Value;
                    ((IDataParameter)command.Parameters["@MinTareWeightPrecision"]).Value = item.MinTareWeightPrecision.HasValue ? item.MinTareWeightPrecision : (object)DBNull.Value;



                    int rowsAffected = command.ExecuteNonQuery();


                    if (rowsAffected == 0)
                    {
                        Create(item);
                    }
                    else if (rowsAffected != 1)
                    {
                        throw new ArgumentOutOfRangeException("item",
                            String.Format(System.Globalization.CultureInfo.InvariantCulture, @"Updated {0} item(s) in the database!", rowsAffected));
                    }
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(RoutineTestStepHistory item)
        {
            if (item.IsNew)
            {
                Create(item);
                return;
            }

            Update(item);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<RoutineTestStepHistory> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Count()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*) FROM ""RoutineTestStepHistory""";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
