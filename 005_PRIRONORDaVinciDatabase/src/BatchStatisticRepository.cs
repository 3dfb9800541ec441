using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    ///     Class BatchStatisticRepository.
    /// </summary>
    public class BatchStatisticRepository : IBatchStatisticRepository, IRepository<BatchStatistic>
    {
        /// <summary>
        ///     The _command factory
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        /// <summary>
        ///     Prevents a default instance of the <see cref="BatchStatisticRepository" /> class from being created.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private BatchStatisticRepository()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="BatchStatisticRepository" /> class.
        /// </summary>
        /// <param name="commandFactory">The command factory.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public BatchStatisticRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #region Read

        /// <summary>
        ///     Converts to list.
        /// </summary>
        /// <returns>ICollection{BatchStatistic}.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<BatchStatistic> ToList()
        {
            var result = new List<BatchStatistic>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""BatchStatistic""";
                ExecuteReader(command, result);
            }

            return result;
        }

        /// <summary>
        ///     Converts to array.
        /// </summary>
        /// <returns>BatchStatistic[].</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public BatchStatistic[] ToArray()
        {
            var result = ToList();
            return result.ToArray();
        }

        /// <summary>
        ///     Converts to list.
        /// </summary>
        /// <param name="count">number of rows to select</param>
        /// <returns>ICollection{BatchStatistic}.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<BatchStatistic> ToList(int count)
        {
            var result = new List<BatchStatistic>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format(@"SELECT * FROM ""BatchStatistic"" ORDER BY ""EntityId"" LIMIT({0}) ",
                    count);
                ExecuteReader(command, result);
            }

            return result;
        }

        /// <summary>
        ///     Converts to array.
        /// </summary>
        /// <param name="count">number of rows to select</param>
        /// <returns>BatchStatistic[].</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public BatchStatistic[] ToArray(int count)
        {
            var result = ToList(count);
            return result.ToArray();
        }

        /// <summary>
        ///     Selects the by EntityId.
        /// </summary>
        /// <param name="EntityId">The EntityId.</param>
        /// <returns>ICollection{BatchStatistic}.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<BatchStatistic> SelectByEntityId(long? EntityId)
        {
            var result = new List<BatchStatistic>();

            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""BatchStatistic"" WHERE ""EntityId""=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""BatchStatistic"" WHERE ""EntityId"" IS NULL";
                }

                ExecuteReader(command, result);
            }

            return result;
        }

        /// <summary>
        ///     Selects the by EntityId.
        /// </summary>
        /// <param name="EntityId">The EntityId.</param>
        /// <param name="count">number of rows to select</param>
        /// <returns>ICollection{BatchStatistic}.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<BatchStatistic> SelectByEntityId(long? EntityId, int count)
        {
            var result = new List<BatchStatistic>();

            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText =
                        @"SELECT * FROM ""BatchStatistic"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count +
                        ")";
                    _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""BatchStatistic"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" +
                                          count + ")";
                }

                ExecuteReader(command, result);
            }

            return result;
        }

        /// <summary>
        ///     Executes the reader.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="list">The list.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(System.Data.IDbCommand command, List<BatchStatistic> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new BatchStatistic
                    {
                        EntityId = Convert.ToInt64(reader["EntityId"]),
                        CreatedAt = (DateTime)reader["CreatedAt"],
                        MethodGroup = Convert.ToInt64(reader["MethodGroup"]),
                        BatchNr = Convert.ToInt64(reader["BatchNr"]),
                        NumberOfUsedResults = Convert.ToInt64(reader["NumberOfUsedResults"]),
                        TaskCount = Convert.ToInt64(reader["TaskCount"]),
                        StartDate = reader.IsDBNull(reader.GetOrdinal("StartDate")) ? null : (DateTime?)reader["StartDate"],
                        EndDate = reader.IsDBNull(reader.GetOrdinal("EndDate")) ? null : (DateTime?)reader["EndDate"],
                        Minimum = reader.IsDBNull(reader.GetOrdinal("Minimum")) ? null : (decimal?)reader["Minimum"],
                        Maximum = reader.IsDBNull(reader.GetOrdinal("Maximum")) ? null : (decimal?)reader["Maximum"],
                        TotalSum = reader.IsDBNull(reader.GetOrdinal("TotalSum")) ? null : (decimal?)reader["TotalSum"],
                        DeltaSum = reader.IsDBNull(reader.GetOrdinal("DeltaSum")) ? null : (decimal?)reader["DeltaSum"],
                        DeltaSquareSum =
                            reader.IsDBNull(reader.GetOrdinal("DeltaSquareSum"))
                                ? null
                                : (decimal?)reader["DeltaSquareSum"],
                        FirstWeight =
                            reader.IsDBNull(reader.GetOrdinal("FirstWeight")) ? null : (decimal?)reader["FirstWeight"],
                        SmallestPrecision =
                            reader.IsDBNull(reader.GetOrdinal("SmallestPrecision"))
                                ? null
                                : (long?)Convert.ToInt64(reader["SmallestPrecision"]),
                        NumberAboveUpperTolerance =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveUpperTolerance"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveUpperTolerance"]),
                        NumberAboveFirstUpperTolerance2 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveFirstUpperTolerance2"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveFirstUpperTolerance2"]),
                        NumberAboveFirstUpperTolerance1 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveFirstUpperTolerance1"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveFirstUpperTolerance1"]),
                        NumberAboveNominal4 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveNominal4"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveNominal4"]),
                        NumberAboveNominal3 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveNominal3"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveNominal3"]),
                        NumberAboveNominal2 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveNominal2"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveNominal2"]),
                        NumberAboveNominal1 =
                            reader.IsDBNull(reader.GetOrdinal("NumberAboveNominal1"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberAboveNominal1"]),
                        NumberBelowNominal1 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowNominal1"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowNominal1"]),
                        NumberBelowNominal2 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowNominal2"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowNominal2"]),
                        NumberBelowNominal3 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowNominal3"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowNominal3"]),
                        NumberBelowNominal4 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowNominal4"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowNominal4"]),
                        NumberBelowFirstLowerTolerance1 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowFirstLowerTolerance1"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowFirstLowerTolerance1"]),
                        NumberBelowFirstLowerTolerance2 =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowFirstLowerTolerance2"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowFirstLowerTolerance2"]),
                        NumberBelowLowerTolerance =
                            reader.IsDBNull(reader.GetOrdinal("NumberBelowLowerTolerance"))
                                ? null
                                : (long?)Convert.ToInt64(reader["NumberBelowLowerTolerance"]),
                        Task1Average =
                            reader.IsDBNull(reader.GetOrdinal("Task1Average")) ? null : (decimal?)reader["Task1Average"],
                        Task2Average =
                            reader.IsDBNull(reader.GetOrdinal("Task2Average")) ? null : (decimal?)reader["Task2Average"],
                        Task3Average =
                            reader.IsDBNull(reader.GetOrdinal("Task3Average")) ? null : (decimal?)reader["Task3Average"],
                        Task4Average =
                            reader.IsDBNull(reader.GetOrdinal("Task4Average")) ? null : (decimal?)reader["Task4Average"],
                        Task5Average =
                            reader.IsDBNull(reader.GetOrdinal("Task5Average")) ? null : (decimal?)reader["Task5Average"],
                        Task6Average =
                            reader.IsDBNull(reader.GetOrdinal("Task6Average")) ? null : (decimal?)reader["Task6Average"],
                        Task7Average =
                            reader.IsDBNull(reader.GetOrdinal("Task7Average")) ? null : (decimal?)reader["Task7Average"],
                        Task8Average =
                            reader.IsDBNull(reader.GetOrdinal("Task8Average")) ? null : (decimal?)reader["Task8Average"],
                        Task9Average =
                            reader.IsDBNull(reader.GetOrdinal("Task9Average")) ? null : (decimal?)reader["Task9Average"],
                        Task10Average =
                            reader.IsDBNull(reader.GetOrdinal("Task10Average")) ? null : (decimal?)reader["Task10Average"],
                        Task1Range =
                            reader.IsDBNull(reader.GetOrdinal("Task1Range")) ? null : (decimal?)reader["Task1Range"],
                        Task2Range =
                            reader.IsDBNull(reader.GetOrdinal("Task2Range")) ? null : (decimal?)reader["Task2Range"],
                        Task3Range =
                            reader.IsDBNull(reader.GetOrdinal("Task3Range")) ? null : (decimal?)reader["Task3Range"],
                        Task4Range =
                            reader.IsDBNull(reader.GetOrdinal("Task4Range")) ? null : (decimal?)reader["Task4Range"],
                        Task5Range =
                            reader.IsDBNull(reader.GetOrdinal("Task5Range")) ? null : (decimal?)reader["Task5Range"],
                        Task6Range =
                            reader.IsDBNull(reader.GetOrdinal("Task6Range")) ? null : (decimal?)reader["Task6Range"],
                        Task7Range =
                            reader.IsDBNull(reader.GetOrdinal("Task7Range")) ? null : (decimal?)reader["Task7Range"],
                        Task8Range =
                            reader.IsDBNull(reader.GetOrdinal("Task8Range")) ? null : (decimal?)reader["Task8Range"],
                        Task9Range =
                            reader.IsDBNull(reader.GetOrdinal("Task9Range")) ? null : (decimal?)reader["Task9Range"],
                        Task10Range =
                            reader.IsDBNull(reader.GetOrdinal("Task10Range")) ? null : (decimal?)reader["Task10Range"]
                    };
                    list.Add(item);
                }
            }
        }

        #endregion

        #region Insert

        /// <summary>
        ///     Creates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(BatchStatistic item)
        {
            item.EntityId = Create(item.CreatedAt, item.MethodGroup, item.BatchNr, item.NumberOfUsedResults,
                item.TaskCount, item.StartDate, item.EndDate, item.Minimum, item.Maximum, item.TotalSum, item.DeltaSum,
                item.DeltaSquareSum, item.FirstWeight, item.SmallestPrecision, item.NumberAboveUpperTolerance,
                item.NumberAboveFirstUpperTolerance2, item.NumberAboveFirstUpperTolerance1, item.NumberAboveNominal4,
                item.NumberAboveNominal3, item.NumberAboveNominal2, item.NumberAboveNominal1, item.NumberBelowNominal1,
                item.NumberBelowNominal2, item.NumberBelowNominal3, item.NumberBelowNominal4,
                item.NumberBelowFirstLowerTolerance1, item.NumberBelowFirstLowerTolerance2, item.NumberBelowLowerTolerance,
                item.Task1Average, item.Task2Average, item.Task3Average, item.Task4Average, item.Task5Average,
                item.Task6Average, item.Task7Average, item.Task8Average, item.Task9Average, item.Task10Average,
                item.Task1Range, item.Task2Range, item.Task3Range, item.Task4Range, item.Task5Range, item.Task6Range,
                item.Task7Range, item.Task8Range, item.Task9Range, item.Task10Range);
        }

        /// <summary>
        ///     Creates the specified CreatedAt.
        /// </summary>
        /// <param name="CreatedAt">The CreatedAt.</param>
        /// <param name="MethodGroup">The MethodGroup.</param>
        /// <param name="BatchNr">The BatchNr.</param>
        /// <param name="NumberOfUsedResults">The NumberOfUsedResults.</param>
        /// <param name="TaskCount">The TaskCount.</param>
        /// <param name="StartDate">The StartDate.</param>
        /// <param name="EndDate">The EndDate.</param>
        /// <param name="Minimum">The Minimum.</param>
        /// <param name="Maximum">The Maximum.</param>
        /// <param name="TotalSum">The TotalSum.</param>
        /// <param name="DeltaSum">The DeltaSum.</param>
        /// <param name="DeltaSquareSum">The DeltaSquareSum.</param>
        /// <param name="FirstWeight">The FirstWeight.</param>
        /// <param name="SmallestPrecision">The SmallestPrecision.</param>
        /// <param name="NumberAboveUpperTolerance">The NumberAboveUpperTolerance.</param>
        /// <param name="NumberAboveFirstUpperTolerance2">The NumberAboveFirstUpperTolerance2.</param>
        /// <param name="NumberAboveFirstUpperTolerance1">The NumberAboveFirstUpperTolerance1.</param>
        /// <param name="NumberAboveNominal4">The NumberAboveNominal4.</param>
        /// <param name="NumberAboveNominal3">The NumberAboveNominal3.</param>
        /// <param name="NumberAboveNominal2">The NumberAboveNominal2.</param>
        /// <param name="NumberAboveNominal1">The NumberAboveNominal1.</param>
        /// <param name="NumberBelowNominal1">The NumberBelowNominal1.</param>
        /// <param name="NumberBelowNominal2">The NumberBelowNominal2.</param>
        /// <param name="NumberBelowNominal3">The NumberBelowNominal3.</param>
        /// <param name="NumberBelowNominal4">The NumberBelowNominal4.</param>
        /// <param name="NumberBelowFirstLowerTolerance1">The NumberBelowFirstLowerTolerance1.</param>
        /// <param name="NumberBelowFirstLowerTolerance2">The NumberBelowFirstLowerTolerance2.</param>
        /// <param name="NumberBelowLowerTolerance">The NumberBelowLowerTolerance.</param>
        /// <param name="Task1Average">The Task1Average.</param>
        /// <param name="Task2Average">The Task2Average.</param>
        /// <param name="Task3Average">The Task3Average.</param>
        /// <param name="Task4Average">The Task4Average.</param>
        /// <param name="Task5Average">The Task5Average.</param>
        /// <param name="Task6Average">The Task6Average.</param>
        /// <param name="Task7Average">The Task7Average.</param>
        /// <param name="Task8Average">The Task8Average.</param>
        /// <param name="Task9Average">The Task9Average.</param>
        /// <param name="Task10Average">The Task10Average.</param>
        /// <param name="Task1Range">The Task1Range.</param>
        /// <param name="Task2Range">The Task2Range.</param>
        /// <param name="Task3Range">The Task3Range.</param>
        /// <param name="Task4Range">The Task4Range.</param>
        /// <param name="Task5Range">The Task5Range.</param>
        /// <param name="Task6Range">The Task6Range.</param>
        /// <param name="Task7Range">The Task7Range.</param>
        /// <param name="Task8Range">The Task8Range.</param>
        /// <param name="Task9Range">The Task9Range.</param>
        /// <param name="Task10Range">The Task10Range.</param>
        /// <returns>System.Nullable{System.Int64}.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(DateTime? CreatedAt, long? MethodGroup, long? BatchNr, long? NumberOfUsedResults,
            long? TaskCount, DateTime? StartDate, DateTime? EndDate, decimal? Minimum, decimal? Maximum,
            decimal? TotalSum, decimal? DeltaSum, decimal? DeltaSquareSum, decimal? FirstWeight, long? SmallestPrecision,
            long? NumberAboveUpperTolerance, long? NumberAboveFirstUpperTolerance2, long? NumberAboveFirstUpperTolerance1,
            long? NumberAboveNominal4, long? NumberAboveNominal3, long? NumberAboveNominal2, long? NumberAboveNominal1,
            long? NumberBelowNominal1, long? NumberBelowNominal2, long? NumberBelowNominal3, long? NumberBelowNominal4,
            long? NumberBelowFirstLowerTolerance1, long? NumberBelowFirstLowerTolerance2, long? NumberBelowLowerTolerance
            , decimal? Task1Average, decimal? Task2Average, decimal? Task3Average, decimal? Task4Average, decimal? Task5Average
            , decimal? Task6Average, decimal? Task7Average, decimal? Task8Average, decimal? Task9Average, decimal? Task10Average
            , decimal? Task1Range, decimal? Task2Range, decimal? Task3Range, decimal? Task4Range, decimal? Task5Range
            , decimal? Task6Range, decimal? Task7Range, decimal? Task8Range, decimal? Task9Range, decimal? Task10Range)
        {
            long? EntityId;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"INSERT INTO ""BatchStatistic"" (""CreatedAt"", ""MethodGroup"", ""BatchNr"", ""NumberOfUsedResults"", ""TaskCount"", ""StartDate"", ""EndDate"", ""Minimum"", ""Maximum"", ""TotalSum"", ""DeltaSum"", ""DeltaSquareSum"", ""FirstWeight"", ""SmallestPrecision"", ""NumberAboveUpperTolerance"", ""NumberAboveFirstUpperTolerance2"", ""NumberAboveFirstUpperTolerance1"", ""NumberAboveNominal4"", ""NumberAboveNominal3"", ""NumberAboveNominal2"", ""NumberAboveNominal1"", ""NumberBelowNominal1"", ""NumberBelowNominal2"", ""NumberBelowNominal3"", ""NumberBelowNominal4"", ""NumberBelowFirstLowerTolerance1"", ""NumberBelowFirstLowerTolerance2"", ""NumberBelowLowerTolerance"", ""Task1Average"", ""Task2Average"", ""Task3Average"", ""Task4Average"", ""Task5Average"", ""Task6Average"", ""Task7Average"", ""Task8Average"", ""Task9Average"", ""Task10Average"", ""Task1Range"", ""Task2Range"", ""Task3Range"", ""Task4Range"", ""Task5Range"", ""Task6Range"", ""Task7Range"", ""Task8Range"", ""Task9Range"", ""Task10Range"")  VALUES (@CreatedAt, @MethodGroup, @BatchNr, @NumberOfUsedResults, @TaskCount, @StartDate, @EndDate, @Minimum, @Maximum, @TotalSum, @DeltaSum, @DeltaSquareSum, @FirstWeight, @SmallestPrecision, @NumberAboveUpperTolerance, @NumberAboveFirstUpperTolerance2, @NumberAboveFirstUpperTolerance1, @NumberAboveNominal4, @NumberAboveNominal3, @NumberAboveNominal2, @NumberAboveNominal1, @NumberBelowNominal1, @NumberBelowNominal2, @NumberBelowNominal3, @NumberBelowNominal4, @NumberBelowFirstLowerTolerance1, @NumberBelowFirstLowerTolerance2, @NumberBelowLowerTolerance, @Task1Average, @Task2Average, @Task3Average, @Task4Average, @Task5Average, @Task6Average, @Task7Average, @Task8Average, @Task9Average, @Task10Average, @Task1Range, @Task2Range, @Task3Range, @Task4Range, @Task5Range, @Task6Range, @Task7Range, @Task8Range, @Task9Range, @Task10Range)";
                _commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                command.Parameters["@MethodGroup"].Value = MethodGroup.HasValue
                    ? (object)MethodGroup
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@BatchNr", System.Data.DbType.Int64);
                command.Parameters["@BatchNr"].Value = BatchNr.HasValue ? (object)BatchNr : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberOfUsedResults", System.Data.DbType.Int64);
                command.Parameters["@NumberOfUsedResults"].Value = NumberOfUsedResults.HasValue
                    ? (object)NumberOfUsedResults
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskCount", System.Data.DbType.Int64);
                command.Parameters["@TaskCount"].Value = TaskCount.HasValue ? (object)TaskCount : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", System.Data.DbType.DateTime);
                command.Parameters["@StartDate"].Value = StartDate.HasValue ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", System.Data.DbType.DateTime);
                command.Parameters["@EndDate"].Value = EndDate.HasValue ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@Minimum", System.Data.DbType.Decimal);
                command.Parameters["@Minimum"].Value = Minimum.HasValue ? (object)Minimum : DBNull.Value;
                _commandFactory.AddParameter(command, "@Maximum", System.Data.DbType.Decimal);
                command.Parameters["@Maximum"].Value = Maximum.HasValue ? (object)Maximum : DBNull.Value;
                _commandFactory.AddParameter(command, "@TotalSum", System.Data.DbType.Decimal);
                command.Parameters["@TotalSum"].Value = TotalSum.HasValue ? (object)TotalSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSum"].Value = DeltaSum.HasValue ? (object)DeltaSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSquareSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSquareSum"].Value = DeltaSquareSum.HasValue ? (object)DeltaSquareSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@FirstWeight", System.Data.DbType.Decimal);
                command.Parameters["@FirstWeight"].Value = FirstWeight.HasValue ? (object)FirstWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@SmallestPrecision", System.Data.DbType.Int64);
                command.Parameters["@SmallestPrecision"].Value = SmallestPrecision.HasValue
                    ? (object)SmallestPrecision
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveUpperTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveUpperTolerance"].Value = NumberAboveUpperTolerance.HasValue
                    ? (object)NumberAboveUpperTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance2"].Value = NumberAboveFirstUpperTolerance2.HasValue
                    ? (object)NumberAboveFirstUpperTolerance2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance1"].Value = NumberAboveFirstUpperTolerance1.HasValue
                    ? (object)NumberAboveFirstUpperTolerance1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal4"].Value = NumberAboveNominal4.HasValue
                    ? (object)NumberAboveNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal3"].Value = NumberAboveNominal3.HasValue
                    ? (object)NumberAboveNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal2"].Value = NumberAboveNominal2.HasValue
                    ? (object)NumberAboveNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal1"].Value = NumberAboveNominal1.HasValue
                    ? (object)NumberAboveNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal1"].Value = NumberBelowNominal1.HasValue
                    ? (object)NumberBelowNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal2"].Value = NumberBelowNominal2.HasValue
                    ? (object)NumberBelowNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal3"].Value = NumberBelowNominal3.HasValue
                    ? (object)NumberBelowNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal4"].Value = NumberBelowNominal4.HasValue
                    ? (object)NumberBelowNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance1"].Value = NumberBelowFirstLowerTolerance1.HasValue
                    ? (object)NumberBelowFirstLowerTolerance1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance2"].Value = NumberBelowFirstLowerTolerance2.HasValue
                    ? (object)NumberBelowFirstLowerTolerance2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowLowerTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowLowerTolerance"].Value = NumberBelowLowerTolerance.HasValue
                    ? (object)NumberBelowLowerTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Average", System.Data.DbType.Decimal);
                command.Parameters["@Task1Average"].Value = Task1Average.HasValue ? (object)Task1Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Average", System.Data.DbType.Decimal);
                command.Parameters["@Task2Average"].Value = Task2Average.HasValue ? (object)Task2Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Average", System.Data.DbType.Decimal);
                command.Parameters["@Task3Average"].Value = Task3Average.HasValue ? (object)Task3Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Average", System.Data.DbType.Decimal);
                command.Parameters["@Task4Average"].Value = Task4Average.HasValue ? (object)Task4Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Average", System.Data.DbType.Decimal);
                command.Parameters["@Task5Average"].Value = Task5Average.HasValue ? (object)Task5Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Average", System.Data.DbType.Decimal);
                command.Parameters["@Task6Average"].Value = Task6Average.HasValue ? (object)Task6Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Average", System.Data.DbType.Decimal);
                command.Parameters["@Task7Average"].Value = Task7Average.HasValue ? (object)Task7Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Average", System.Data.DbType.Decimal);
                command.Parameters["@Task8Average"].Value = Task8Average.HasValue ? (object)Task8Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Average", System.Data.DbType.Decimal);
                command.Parameters["@Task9Average"].Value = Task9Average.HasValue ? (object)Task9Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Average", System.Data.DbType.Decimal);
                command.Parameters["@Task10Average"].Value = Task10Average.HasValue ? (object)Task10Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Range", System.Data.DbType.Decimal);
                command.Parameters["@Task1Range"].Value = Task1Range.HasValue ? (object)Task1Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Range", System.Data.DbType.Decimal);
                command.Parameters["@Task2Range"].Value = Task2Range.HasValue ? (object)Task2Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Range", System.Data.DbType.Decimal);
                command.Parameters["@Task3Range"].Value = Task3Range.HasValue ? (object)Task3Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Range", System.Data.DbType.Decimal);
                command.Parameters["@Task4Range"].Value = Task4Range.HasValue ? (object)Task4Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Range", System.Data.DbType.Decimal);
                command.Parameters["@Task5Range"].Value = Task5Range.HasValue ? (object)Task5Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Range", System.Data.DbType.Decimal);
                command.Parameters["@Task6Range"].Value = Task6Range.HasValue ? (object)Task6Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Range", System.Data.DbType.Decimal);
                command.Parameters["@Task7Range"].Value = Task7Range.HasValue ? (object)Task7Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Range", System.Data.DbType.Decimal);
                command.Parameters["@Task8Range"].Value = Task8Range.HasValue ? (object)Task8Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Range", System.Data.DbType.Decimal);
                command.Parameters["@Task9Range"].Value = Task9Range.HasValue ? (object)Task9Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Range", System.Data.DbType.Decimal);
                command.Parameters["@Task10Range"].Value = Task10Range.HasValue ? (object)Task10Range : DBNull.Value;
                command.ExecuteNonQuery();

                EntityId = _commandFactory.LastInsertRowId;
            }

            return EntityId;
        }

        /// <summary>
        ///     Creates the specified EntityId.
        /// </summary>
        /// <param name="EntityId">The EntityId.</param>
        /// <param name="CreatedAt">The CreatedAt.</param>
        /// <param name="MethodGroup">The MethodGroup.</param>
        /// <param name="BatchNr">The BatchNr.</param>
        /// <param name="NumberOfUsedResults">The NumberOfUsedResults.</param>
        /// <param name="TaskCount">The TaskCount.</param>
        /// <param name="StartDate">The StartDate.</param>
        /// <param name="EndDate">The EndDate.</param>
        /// <param name="Minimum">The Minimum.</param>
        /// <param name="Maximum">The Maximum.</param>
        /// <param name="TotalSum">The TotalSum.</param>
        /// <param name="DeltaSum">The DeltaSum.</param>
        /// <param name="DeltaSquareSum">The DeltaSquareSum.</param>
        /// <param name="FirstWeight">The FirstWeight.</param>
        /// <param name="SmallestPrecision">The SmallestPrecision.</param>
        /// <param name="NumberAboveUpperTolerance">The NumberAboveUpperTolerance.</param>
        /// <param name="NumberAboveFirstUpperTolerance2">The NumberAboveFirstUpperTolerance2.</param>
        /// <param name="NumberAboveFirstUpperTolerance1">The NumberAboveFirstUpperTolerance1.</param>
        /// <param name="NumberAboveNominal4">The NumberAboveNominal4.</param>
        /// <param name="NumberAboveNominal3">The NumberAboveNominal3.</param>
        /// <param name="NumberAboveNominal2">The NumberAboveNominal2.</param>
        /// <param name="NumberAboveNominal1">The NumberAboveNominal1.</param>
        /// <param name="NumberBelowNominal1">The NumberBelowNominal1.</param>
        /// <param name="NumberBelowNominal2">The NumberBelowNominal2.</param>
        /// <param name="NumberBelowNominal3">The NumberBelowNominal3.</param>
        /// <param name="NumberBelowNominal4">The NumberBelowNominal4.</param>
        /// <param name="NumberBelowFirstLowerTolerance1">The NumberBelowFirstLowerTolerance1.</param>
        /// <param name="NumberBelowFirstLowerTolerance2">The NumberBelowFirstLowerTolerance2.</param>
        /// <param name="NumberBelowLowerTolerance">The NumberBelowLowerTolerance.</param>
        /// <param name="Task1Average">The Task1Average.</param>
        /// <param name="Task2Average">The Task2Average.</param>
        /// <param name="Task3Average">The Task3Average.</param>
        /// <param name="Task4Average">The Task4Average.</param>
        /// <param name="Task5Average">The Task5Average.</param>
        /// <param name="Task6Average">The Task6Average.</param>
        /// <param name="Task7Average">The Task7Average.</param>
        /// <param name="Task8Average">The Task8Average.</param>
        /// <param name="Task9Average">The Task9Average.</param>
        /// <param name="Task10Average">The Task10Average.</param>
        /// <param name="Task1Range">The Task1Range.</param>
        /// <param name="Task2Range">The Task2Range.</param>
        /// <param name="Task3Range">The Task3Range.</param>
        /// <param name="Task4Range">The Task4Range.</param>
        /// <param name="Task5Range">The Task5Range.</param>
        /// <param name="Task6Range">The Task6Range.</param>
        /// <param name="Task7Range">The Task7Range.</param>
        /// <param name="Task8Range">The Task8Range.</param>
        /// <param name="Task9Range">The Task9Range.</param>
        /// <param name="Task10Range">The Task10Range.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, DateTime? CreatedAt, long? MethodGroup, long? BatchNr, long? NumberOfUsedResults,
            long? TaskCount, DateTime? StartDate, DateTime? EndDate, decimal? Minimum, decimal? Maximum,
            decimal? TotalSum, decimal? DeltaSum, decimal? DeltaSquareSum, decimal? FirstWeight, long? SmallestPrecision,
            long? NumberAboveUpperTolerance, long? NumberAboveFirstUpperTolerance2, long? NumberAboveFirstUpperTolerance1,
            long? NumberAboveNominal4, long? NumberAboveNominal3, long? NumberAboveNominal2, long? NumberAboveNominal1,
            long? NumberBelowNominal1, long? NumberBelowNominal2, long? NumberBelowNominal3, long? NumberBelowNominal4,
            long? NumberBelowFirstLowerTolerance1, long? NumberBelowFirstLowerTolerance2, long? NumberBelowLowerTolerance
            , decimal? Task1Average, decimal? Task2Average, decimal? Task3Average, decimal? Task4Average, decimal? Task5Average
            , decimal? Task6Average, decimal? Task7Average, decimal? Task8Average, decimal? Task9Average, decimal? Task10Average
            , decimal? Task1Range, decimal? Task2Range, decimal? Task3Range, decimal? Task4Range, decimal? Task5Range
            , decimal? Task6Range, decimal? Task7Range, decimal? Task8Range, decimal? Task9Range, decimal? Task10Range)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"INSERT INTO ""BatchStatistic"" (""EntityId"", ""CreatedAt"", ""MethodGroup"", ""BatchNr"", ""NumberOfUsedResults"", ""TaskCount"", ""StartDate"", ""EndDate"", ""Minimum"", ""Maximum"", ""TotalSum"", ""DeltaSum"", ""DeltaSquareSum"", ""FirstWeight"", ""SmallestPrecision"", ""NumberAboveUpperTolerance"", ""NumberAboveFirstUpperTolerance2"", ""NumberAboveFirstUpperTolerance1"", ""NumberAboveNominal4"", ""NumberAboveNominal3"", ""NumberAboveNominal2"", ""NumberAboveNominal1"", ""NumberBelowNominal1"", ""NumberBelowNominal2"", ""NumberBelowNominal3"", ""NumberBelowNominal4"", ""NumberBelowFirstLowerTolerance1"", ""NumberBelowFirstLowerTolerance2"", ""NumberBelowLowerTolerance"", ""Task1Average"", ""Task2Average"", ""Task3Average"", ""Task4Average"", ""Task5Average"", ""Task6Average"", ""Task7Average"", ""Task8Average"", ""Task9Average"", ""Task10Average"", ""Task1Range"", ""Task2Range"", ""Task3Range"", ""Task4Range"", ""Task5Range"", ""Task6Range"", ""Task7Range"", ""Task8Range"", ""Task9Range"", ""Task10Range"")  VALUES (@EntityId, @CreatedAt, @MethodGroup, @BatchNr, @NumberOfUsedResults, @TaskCount, @StartDate, @EndDate, @Minimum, @Maximum, @TotalSum, @DeltaSum, @DeltaSquareSum, @FirstWeight, @SmallestPrecision, @NumberAboveUpperTolerance, @NumberAboveFirstUpperTolerance2, @NumberAboveFirstUpperTolerance1, @NumberAboveNominal4, @NumberAboveNominal3, @NumberAboveNominal2, @NumberAboveNominal1, @NumberBelowNominal1, @NumberBelowNominal2, @NumberBelowNominal3, @NumberBelowNominal4, @NumberBelowFirstLowerTolerance1, @NumberBelowFirstLowerTolerance2, @NumberBelowLowerTolerance, @Task1Average, @Task2Average, @Task3Average, @Task4Average, @Task5Average, @Task6Average, @Task7Average, @Task8Average, @Task9Average, @Task10Average, @Task1Range, @Task2Range, @Task3Range, @Task4Range, @Task5Range, @Task6Range, @Task7Range, @Task8Range, @Task9Range, @Task10Range)";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                command.Parameters["@MethodGroup"].Value = MethodGroup.HasValue
                    ? (object)MethodGroup
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@BatchNr", System.Data.DbType.Int64);
                command.Parameters["@BatchNr"].Value = BatchNr.HasValue ? (object)BatchNr : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberOfUsedResults", System.Data.DbType.Int64);
                command.Parameters["@NumberOfUsedResults"].Value = NumberOfUsedResults.HasValue
                    ? (object)NumberOfUsedResults
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskCount", System.Data.DbType.Int64);
                command.Parameters["@TaskCount"].Value = TaskCount.HasValue ? (object)TaskCount : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", System.Data.DbType.DateTime);
                command.Parameters["@StartDate"].Value = StartDate.HasValue ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", System.Data.DbType.DateTime);
                command.Parameters["@EndDate"].Value = EndDate.HasValue ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@Minimum", System.Data.DbType.Decimal);
                command.Parameters["@Minimum"].Value = Minimum.HasValue ? (object)Minimum : DBNull.Value;
                _commandFactory.AddParameter(command, "@Maximum", System.Data.DbType.Decimal);
                command.Parameters["@Maximum"].Value = Maximum.HasValue ? (object)Maximum : DBNull.Value;
                _commandFactory.AddParameter(command, "@TotalSum", System.Data.DbType.Decimal);
                command.Parameters["@TotalSum"].Value = TotalSum.HasValue ? (object)TotalSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSum"].Value = DeltaSum.HasValue ? (object)DeltaSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSquareSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSquareSum"].Value = DeltaSquareSum.HasValue ? (object)DeltaSquareSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@FirstWeight", System.Data.DbType.Decimal);
                command.Parameters["@FirstWeight"].Value = FirstWeight.HasValue ? (object)FirstWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@SmallestPrecision", System.Data.DbType.Int64);
                command.Parameters["@SmallestPrecision"].Value = SmallestPrecision.HasValue
                    ? (object)SmallestPrecision
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveUpperTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveUpperTolerance"].Value = NumberAboveUpperTolerance.HasValue
                    ? (object)NumberAboveUpperTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance2"].Value = NumberAboveFirstUpperTolerance2.HasValue
                    ? (object)NumberAboveFirstUpperTolerance2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance1"].Value = NumberAboveFirstUpperTolerance1.HasValue
                    ? (object)NumberAboveFirstUpperTolerance1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal4"].Value = NumberAboveNominal4.HasValue
                    ? (object)NumberAboveNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal3"].Value = NumberAboveNominal3.HasValue
                    ? (object)NumberAboveNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal2"].Value = NumberAboveNominal2.HasValue
                    ? (object)NumberAboveNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal1"].Value = NumberAboveNominal1.HasValue
                    ? (object)NumberAboveNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal1"].Value = NumberBelowNominal1.HasValue
                    ? (object)NumberBelowNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal2"].Value = NumberBelowNominal2.HasValue
                    ? (object)NumberBelowNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal3"].Value = NumberBelowNominal3.HasValue
                    ? (object)NumberBelowNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal4"].Value = NumberBelowNominal4.HasValue
                    ? (object)NumberBelowNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance1"].Value = NumberBelowFirstLowerTolerance1.HasValue
                    ? (object)NumberBelowFirstLowerTolerance1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance2"].Value = NumberBelowFirstLowerTolerance2.HasValue
                    ? (object)NumberBelowFirstLowerTolerance2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowLowerTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowLowerTolerance"].Value = NumberBelowLowerTolerance.HasValue
                    ? (object)NumberBelowLowerTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Average", System.Data.DbType.Decimal);
                command.Parameters["@Task1Average"].Value = Task1Average.HasValue ? (object)Task1Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Average", System.Data.DbType.Decimal);
                command.Parameters["@Task2Average"].Value = Task2Average.HasValue ? (object)Task2Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Average", System.Data.DbType.Decimal);
                command.Parameters["@Task3Average"].Value = Task3Average.HasValue ? (object)Task3Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Average", System.Data.DbType.Decimal);
                command.Parameters["@Task4Average"].Value = Task4Average.HasValue ? (object)Task4Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Average", System.Data.DbType.Decimal);
                command.Parameters["@Task5Average"].Value = Task5Average.HasValue ? (object)Task5Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Average", System.Data.DbType.Decimal);
                command.Parameters["@Task6Average"].Value = Task6Average.HasValue ? (object)Task6Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Average", System.Data.DbType.Decimal);
                command.Parameters["@Task7Average"].Value = Task7Average.HasValue ? (object)Task7Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Average", System.Data.DbType.Decimal);
                command.Parameters["@Task8Average"].Value = Task8Average.HasValue ? (object)Task8Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Average", System.Data.DbType.Decimal);
                command.Parameters["@Task9Average"].Value = Task9Average.HasValue ? (object)Task9Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Average", System.Data.DbType.Decimal);
                command.Parameters["@Task10Average"].Value = Task10Average.HasValue ? (object)Task10Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Range", System.Data.DbType.Decimal);
                command.Parameters["@Task1Range"].Value = Task1Range.HasValue ? (object)Task1Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Range", System.Data.DbType.Decimal);
                command.Parameters["@Task2Range"].Value = Task2Range.HasValue ? (object)Task2Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Range", System.Data.DbType.Decimal);
                command.Parameters["@Task3Range"].Value = Task3Range.HasValue ? (object)Task3Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Range", System.Data.DbType.Decimal);
                command.Parameters["@Task4Range"].Value = Task4Range.HasValue ? (object)Task4Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Range", System.Data.DbType.Decimal);
                command.Parameters["@Task5Range"].Value = Task5Range.HasValue ? (object)Task5Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Range", System.Data.DbType.Decimal);
                command.Parameters["@Task6Range"].Value = Task6Range.HasValue ? (object)Task6Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Range", System.Data.DbType.Decimal);
                command.Parameters["@Task7Range"].Value = Task7Range.HasValue ? (object)Task7Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Range", System.Data.DbType.Decimal);
                command.Parameters["@Task8Range"].Value = Task8Range.HasValue ? (object)Task8Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Range", System.Data.DbType.Decimal);
                command.Parameters["@Task9Range"].Value = Task9Range.HasValue ? (object)Task9Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Range", System.Data.DbType.Decimal);
                command.Parameters["@Task10Range"].Value = Task10Range.HasValue ? (object)Task10Range : DBNull.Value;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        ///     Creates the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<BatchStatistic> items)
        {
            if (!items.Any())
                return;
            using (var command = _commandFactory.CreateCommand())
            {
                command.Parameters.Clear();

                command.CommandText =
                    @"INSERT INTO ""BatchStatistic"" (""CreatedAt"", ""MethodGroup"", ""BatchNr"", ""NumberOfUsedResults"", ""TaskCount"", ""StartDate"", ""EndDate"", ""Minimum"", ""Maximum"", ""TotalSum"", ""DeltaSum"", ""DeltaSquareSum"", ""FirstWeight"", ""SmallestPrecision"", ""NumberAboveUpperTolerance"", ""NumberAboveFirstUpperTolerance2"", ""NumberAboveFirstUpperTolerance1"", ""NumberAboveNominal4"", ""NumberAboveNominal3"", ""NumberAboveNominal2"", ""NumberAboveNominal1"", ""NumberBelowNominal1"", ""NumberBelowNominal2"", ""NumberBelowNominal3"", ""NumberBelowNominal4"", ""NumberBelowFirstLowerTolerance1"", ""NumberBelowFirstLowerTolerance2"", ""NumberBelowLowerTolerance"", ""Task1Average"", ""Task2Average"", ""Task3Average"", ""Task4Average"", ""Task5Average"", ""Task6Average"", ""Task7Average"", ""Task8Average"", ""Task9Average"", ""Task10Average"", ""Task1Range"", ""Task2Range"", ""Task3Range"", ""Task4Range"", ""Task5Range"", ""Task6Range"", ""Task7Range"", ""Task8Range"", ""Task9Range"", ""Task10Range"") VALUES (@CreatedAt, @MethodGroup, @BatchNr, @NumberOfUsedResults, @TaskCount, @StartDate, @EndDate, @Minimum, @Maximum, @TotalSum, @DeltaSum, @DeltaSquareSum, @FirstWeight, @SmallestPrecision, @NumberAboveUpperTolerance, @NumberAboveFirstUpperTolerance2, @NumberAboveFirstUpperTolerance1, @NumberAboveNominal4, @NumberAboveNominal3, @NumberAboveNominal2, @NumberAboveNominal1, @NumberBelowNominal1, @NumberBelowNominal2, @NumberBelowNominal3, @NumberBelowNominal4, @NumberBelowFirstLowerTolerance1, @NumberBelowFirstLowerTolerance2, @NumberBelowLowerTolerance, @Task1Average, @Task2Average, @Task3Average, @Task4Average, @Task5Average, @Task6Average, @Task7Average, @Task8Average, @Task9Average, @Task10Average, @Task1Range, @Task2Range, @Task3Range, @Task4Range, @Task5Range, @Task6Range, @Task7Range, @Task8Range, @Task9Range, @Task10Range)";
                _commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@BatchNr", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberOfUsedResults", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@TaskCount", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@StartDate", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@Minimum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Maximum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@TotalSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@DeltaSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@DeltaSquareSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@FirstWeight", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@SmallestPrecision", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveUpperTolerance", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal4", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal3", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal3", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal4", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowLowerTolerance", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@Task1Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task2Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task3Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task4Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task5Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task6Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task7Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task8Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task9Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task10Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task1Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task2Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task3Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task4Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task5Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task6Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task7Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task8Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task9Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task10Range", System.Data.DbType.Decimal);
                foreach (var item in items)
                {
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@MethodGroup"].Value = item.MethodGroup;
                    command.Parameters["@BatchNr"].Value = item.BatchNr;
                    command.Parameters["@NumberOfUsedResults"].Value = item.NumberOfUsedResults;
                    command.Parameters["@TaskCount"].Value = item.TaskCount;
                    command.Parameters["@StartDate"].Value = item.StartDate.HasValue ? (object)item.StartDate : DBNull.Value;
                    command.Parameters["@EndDate"].Value = item.EndDate.HasValue ? (object)item.EndDate : DBNull.Value;
                    command.Parameters["@Minimum"].Value = item.Minimum.HasValue ? (object)item.Minimum : DBNull.Value;
                    command.Parameters["@Maximum"].Value = item.Maximum.HasValue ? (object)item.Maximum : DBNull.Value;
                    command.Parameters["@TotalSum"].Value = item.TotalSum.HasValue ? (object)item.TotalSum : DBNull.Value;
                    command.Parameters["@DeltaSum"].Value = item.DeltaSum.HasValue ? (object)item.DeltaSum : DBNull.Value;
                    command.Parameters["@DeltaSquareSum"].Value = item.DeltaSquareSum.HasValue ? (object)item.DeltaSquareSum : DBNull.Value;
                    command.Parameters["@FirstWeight"].Value = item.FirstWeight.HasValue ? (object)item.FirstWeight : DBNull.Value;
                    command.Parameters["@SmallestPrecision"].Value = item.SmallestPrecision.HasValue ? (object)item.SmallestPrecision : DBNull.Value;
                    command.Parameters["@NumberAboveUpperTolerance"].Value = item.NumberAboveUpperTolerance.HasValue ? (object)item.NumberAboveUpperTolerance : DBNull.Value;
                    command.Parameters["@NumberAboveFirstUpperTolerance2"].Value = item.NumberAboveFirstUpperTolerance2.HasValue ? (object)item.NumberAboveFirstUpperTolerance2 : DBNull.Value;
                    command.Parameters["@NumberAboveFirstUpperTolerance1"].Value = item.NumberAboveFirstUpperTolerance1.HasValue ? (object)item.NumberAboveFirstUpperTolerance1 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal4"].Value = item.NumberAboveNominal4.HasValue ? (object)item.NumberAboveNominal4 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal3"].Value = item.NumberAboveNominal3.HasValue ? (object)item.NumberAboveNominal3 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal2"].Value = item.NumberAboveNominal2.HasValue ? (object)item.NumberAboveNominal2 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal1"].Value = item.NumberAboveNominal1.HasValue ? (object)item.NumberAboveNominal1 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal1"].Value = item.NumberBelowNominal1.HasValue ? (object)item.NumberBelowNominal1 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal2"].Value = item.NumberBelowNominal2.HasValue ? (object)item.NumberBelowNominal2 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal3"].Value = item.NumberBelowNominal3.HasValue ? (object)item.NumberBelowNominal3 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal4"].Value = item.NumberBelowNominal4.HasValue ? (object)item.NumberBelowNominal4 : DBNull.Value;
                    command.Parameters["@NumberBelowFirstLowerTolerance1"].Value = item.NumberBelowFirstLowerTolerance1.HasValue ? (object)item.NumberBelowFirstLowerTolerance1 : DBNull.Value;
                    command.Parameters["@NumberBelowFirstLowerTolerance2"].Value = item.NumberBelowFirstLowerTolerance2.HasValue ? (object)item.NumberBelowFirstLowerTolerance2 : DBNull.Value;
                    command.Parameters["@NumberBelowLowerTolerance"].Value = item.NumberBelowLowerTolerance.HasValue ? (object)item.NumberBelowLowerTolerance : DBNull.Value;
                    command.Parameters["@Task1Average"].Value = item.Task1Average.HasValue ? (object)item.Task1Average : DBNull.Value;
                    command.Parameters["@Task2Average"].Value = item.Task2Average.HasValue ? (object)item.Task2Average : DBNull.Value;
                    command.Parameters["@Task3Average"].Value = item.Task3Average.HasValue ? (object)item.Task3Average : DBNull.Value;
                    command.Parameters["@Task4Average"].Value = item.Task4Average.HasValue ? (object)item.Task4Average : DBNull.Value;
                    command.Parameters["@Task5Average"].Value = item.Task5Average.HasValue ? (object)item.Task5Average : DBNull.Value;
                    command.Parameters["@Task6Average"].Value = item.Task6Average.HasValue ? (object)item.Task6Average : DBNull.Value;
                    command.Parameters["@Task7Average"].Value = item.Task7Average.HasValue ? (object)item.Task7Average : DBNull.Value;
                    command.Parameters["@Task8Average"].Value = item.Task8Average.HasValue ? (object)item.Task8Average : DBNull.Value;
                    command.Parameters["@Task9Average"].Value = item.Task9Average.HasValue ? (object)item.Task9Average : DBNull.Value;
                    command.Parameters["@Task10Average"].Value = item.Task10Average.HasValue ? (object)item.Task10Average : DBNull.Value;
                    command.Parameters["@Task1Range"].Value = item.Task1Range.HasValue ? (object)item.Task1Range : DBNull.Value;
                    command.Parameters["@Task2Range"].Value = item.Task2Range.HasValue ? (object)item.Task2Range : DBNull.Value;
                    command.Parameters["@Task3Range"].Value = item.Task3Range.HasValue ? (object)item.Task3Range : DBNull.Value;
                    command.Parameters["@Task4Range"].Value = item.Task4Range.HasValue ? (object)item.Task4Range : DBNull.Value;
                    command.Parameters["@Task5Range"].Value = item.Task5Range.HasValue ? (object)item.Task5Range : DBNull.Value;
                    command.Parameters["@Task6Range"].Value = item.Task6Range.HasValue ? (object)item.Task6Range : DBNull.Value;
                    command.Parameters["@Task7Range"].Value = item.Task7Range.HasValue ? (object)item.Task7Range : DBNull.Value;
                    command.Parameters["@Task8Range"].Value = item.Task8Range.HasValue ? (object)item.Task8Range : DBNull.Value;
                    command.Parameters["@Task9Range"].Value = item.Task9Range.HasValue ? (object)item.Task9Range : DBNull.Value;
                    command.Parameters["@Task10Range"].Value = item.Task10Range.HasValue ? (object)item.Task10Range : DBNull.Value;

                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        #endregion

        #region Delete

        /// <summary>
        ///     Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">item - A new item cannot be deleted!</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(BatchStatistic item)
        {
            if (item.IsNew)
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""BatchStatistic"" WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        ///     Deletes the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">items - A new item cannot be deleted!</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<BatchStatistic> items)
        {
            if (!items.Any())
                return;

            if (items.Any(i => i.IsNew))
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""BatchStatistic"" WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        ///     Deletes the EntityId.
        /// </summary>
        /// <param name="EntityId">The EntityId.</param>
        /// <returns>Int32.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            int result;

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""BatchStatistic"" WHERE ""EntityId""=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;
                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        ///     Purges this instance.
        /// </summary>
        /// <returns>System.Int32.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""BatchStatistic""";
                return command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Update

        /// <summary>
        ///     Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(BatchStatistic item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"UPDATE ""BatchStatistic"" SET ""CreatedAt"" = @CreatedAt, ""MethodGroup"" = @MethodGroup, ""BatchNr"" = @BatchNr, ""NumberOfUsedResults"" = @NumberOfUsedResults, ""TaskCount"" = @TaskCount, ""StartDate"" = @StartDate, ""EndDate"" = @EndDate, ""Minimum"" = @Minimum, ""Maximum"" = @Maximum, ""TotalSum"" = @TotalSum, ""DeltaSum"" = @DeltaSum, ""DeltaSquareSum"" = @DeltaSquareSum, ""FirstWeight"" = @FirstWeight, ""SmallestPrecision"" = @SmallestPrecision, ""NumberAboveUpperTolerance"" = @NumberAboveUpperTolerance, ""NumberAboveFirstUpperTolerance2"" = @NumberAboveFirstUpperTolerance2, ""NumberAboveFirstUpperTolerance1"" = @NumberAboveFirstUpperTolerance1, ""NumberAboveNominal4"" = @NumberAboveNominal4, ""NumberAboveNominal3"" = @NumberAboveNominal3, ""NumberAboveNominal2"" = @NumberAboveNominal2, ""NumberAboveNominal1"" = @NumberAboveNominal1, ""NumberBelowNominal1"" = @NumberBelowNominal1, ""NumberBelowNominal2"" = @NumberBelowNominal2, ""NumberBelowNominal3"" = @NumberBelowNominal3, ""NumberBelowNominal4"" = @NumberBelowNominal4, ""NumberBelowFirstLowerTolerance1"" = @NumberBelowFirstLowerTolerance1, ""NumberBelowFirstLowerTolerance2"" = @NumberBelowFirstLowerTolerance2, ""NumberBelowLowerTolerance"" = @NumberBelowLowerTolerance, ""Task1Average"" = @Task1Average, ""Task2Average"" = @Task2Average, ""Task3Average"" = @Task3Average, ""Task4Average"" = @Task4Average, ""Task5Average"" = @Task5Average, ""Task6Average"" = @Task6Average, ""Task7Average"" = @Task7Average, ""Task8Average"" = @Task8Average, ""Task9Average"" = @Task9Average, ""Task10Average"" = @Task10Average, ""Task1Range"" = @Task1Range, ""Task2Range"" = @Task2Range, ""Task3Range"" = @Task3Range, ""Task4Range"" = @Task4Range, ""Task5Range"" = @Task5Range, ""Task6Range"" = @Task6Range, ""Task7Range"" = @Task7Range, ""Task8Range"" = @Task8Range, ""Task9Range"" = @Task9Range, ""Task10Range"" = @Task10Range WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = (object)item.CreatedAt;
                _commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                command.Parameters["@MethodGroup"].Value = (object)item.MethodGroup;
                _commandFactory.AddParameter(command, "@BatchNr", System.Data.DbType.Int64);
                command.Parameters["@BatchNr"].Value = (object)item.BatchNr;
                _commandFactory.AddParameter(command, "@NumberOfUsedResults", System.Data.DbType.Int64);
                command.Parameters["@NumberOfUsedResults"].Value = (object)item.NumberOfUsedResults;
                _commandFactory.AddParameter(command, "@TaskCount", System.Data.DbType.Int64);
                command.Parameters["@TaskCount"].Value = (object)item.TaskCount;
                _commandFactory.AddParameter(command, "@StartDate", System.Data.DbType.DateTime);
                command.Parameters["@StartDate"].Value = item.StartDate.HasValue ? (object)item.StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", System.Data.DbType.DateTime);
                command.Parameters["@EndDate"].Value = item.EndDate.HasValue ? (object)item.EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@Minimum", System.Data.DbType.Decimal);
                command.Parameters["@Minimum"].Value = item.Minimum.HasValue ? (object)item.Minimum : DBNull.Value;
                _commandFactory.AddParameter(command, "@Maximum", System.Data.DbType.Decimal);
                command.Parameters["@Maximum"].Value = item.Maximum.HasValue ? (object)item.Maximum : DBNull.Value;
                _commandFactory.AddParameter(command, "@TotalSum", System.Data.DbType.Decimal);
                command.Parameters["@TotalSum"].Value = item.TotalSum.HasValue ? (object)item.TotalSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSum"].Value = item.DeltaSum.HasValue ? (object)item.DeltaSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeltaSquareSum", System.Data.DbType.Decimal);
                command.Parameters["@DeltaSquareSum"].Value = item.DeltaSquareSum.HasValue ? (object)item.DeltaSquareSum : DBNull.Value;
                _commandFactory.AddParameter(command, "@FirstWeight", System.Data.DbType.Decimal);
                command.Parameters["@FirstWeight"].Value = item.FirstWeight.HasValue ? (object)item.FirstWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@SmallestPrecision", System.Data.DbType.Int64);
                command.Parameters["@SmallestPrecision"].Value = item.SmallestPrecision.HasValue
                    ? (object)item.SmallestPrecision
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveUpperTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveUpperTolerance"].Value = item.NumberAboveUpperTolerance.HasValue
                    ? (object)item.NumberAboveUpperTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance2"].Value =
                    item.NumberAboveFirstUpperTolerance2.HasValue
                        ? (object)item.NumberAboveFirstUpperTolerance2
                        : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveFirstUpperTolerance1"].Value =
                    item.NumberAboveFirstUpperTolerance1.HasValue
                        ? (object)item.NumberAboveFirstUpperTolerance1
                        : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal4"].Value = item.NumberAboveNominal4.HasValue
                    ? (object)item.NumberAboveNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal3"].Value = item.NumberAboveNominal3.HasValue
                    ? (object)item.NumberAboveNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal2"].Value = item.NumberAboveNominal2.HasValue
                    ? (object)item.NumberAboveNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberAboveNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberAboveNominal1"].Value = item.NumberAboveNominal1.HasValue
                    ? (object)item.NumberAboveNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal1"].Value = item.NumberBelowNominal1.HasValue
                    ? (object)item.NumberBelowNominal1
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal2"].Value = item.NumberBelowNominal2.HasValue
                    ? (object)item.NumberBelowNominal2
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal3", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal3"].Value = item.NumberBelowNominal3.HasValue
                    ? (object)item.NumberBelowNominal3
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowNominal4", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowNominal4"].Value = item.NumberBelowNominal4.HasValue
                    ? (object)item.NumberBelowNominal4
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance1", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance1"].Value =
                    item.NumberBelowFirstLowerTolerance1.HasValue
                        ? (object)item.NumberBelowFirstLowerTolerance1
                        : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance2", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowFirstLowerTolerance2"].Value =
                    item.NumberBelowFirstLowerTolerance2.HasValue
                        ? (object)item.NumberBelowFirstLowerTolerance2
                        : DBNull.Value;
                _commandFactory.AddParameter(command, "@NumberBelowLowerTolerance", System.Data.DbType.Int64);
                command.Parameters["@NumberBelowLowerTolerance"].Value = item.NumberBelowLowerTolerance.HasValue
                    ? (object)item.NumberBelowLowerTolerance
                    : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Average", System.Data.DbType.Decimal);
                command.Parameters["@Task1Average"].Value = item.Task1Average.HasValue ? (object)item.Task1Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Average", System.Data.DbType.Decimal);
                command.Parameters["@Task2Average"].Value = item.Task2Average.HasValue ? (object)item.Task2Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Average", System.Data.DbType.Decimal);
                command.Parameters["@Task3Average"].Value = item.Task3Average.HasValue ? (object)item.Task3Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Average", System.Data.DbType.Decimal);
                command.Parameters["@Task4Average"].Value = item.Task4Average.HasValue ? (object)item.Task4Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Average", System.Data.DbType.Decimal);
                command.Parameters["@Task5Average"].Value = item.Task5Average.HasValue ? (object)item.Task5Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Average", System.Data.DbType.Decimal);
                command.Parameters["@Task6Average"].Value = item.Task6Average.HasValue ? (object)item.Task6Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Average", System.Data.DbType.Decimal);
                command.Parameters["@Task7Average"].Value = item.Task7Average.HasValue ? (object)item.Task7Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Average", System.Data.DbType.Decimal);
                command.Parameters["@Task8Average"].Value = item.Task8Average.HasValue ? (object)item.Task8Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Average", System.Data.DbType.Decimal);
                command.Parameters["@Task9Average"].Value = item.Task9Average.HasValue ? (object)item.Task9Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Average", System.Data.DbType.Decimal);
                command.Parameters["@Task10Average"].Value = item.Task10Average.HasValue ? (object)item.Task10Average : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task1Range", System.Data.DbType.Decimal);
                command.Parameters["@Task1Range"].Value = item.Task1Range.HasValue ? (object)item.Task1Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task2Range", System.Data.DbType.Decimal);
                command.Parameters["@Task2Range"].Value = item.Task2Range.HasValue ? (object)item.Task2Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task3Range", System.Data.DbType.Decimal);
                command.Parameters["@Task3Range"].Value = item.Task3Range.HasValue ? (object)item.Task3Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task4Range", System.Data.DbType.Decimal);
                command.Parameters["@Task4Range"].Value = item.Task4Range.HasValue ? (object)item.Task4Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task5Range", System.Data.DbType.Decimal);
                command.Parameters["@Task5Range"].Value = item.Task5Range.HasValue ? (object)item.Task5Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task6Range", System.Data.DbType.Decimal);
                command.Parameters["@Task6Range"].Value = item.Task6Range.HasValue ? (object)item.Task6Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task7Range", System.Data.DbType.Decimal);
                command.Parameters["@Task7Range"].Value = item.Task7Range.HasValue ? (object)item.Task7Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task8Range", System.Data.DbType.Decimal);
                command.Parameters["@Task8Range"].Value = item.Task8Range.HasValue ? (object)item.Task8Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task9Range", System.Data.DbType.Decimal);
                command.Parameters["@Task9Range"].Value = item.Task9Range.HasValue ? (object)item.Task9Range : DBNull.Value;
                _commandFactory.AddParameter(command, "@Task10Range", System.Data.DbType.Decimal);
                command.Parameters["@Task10Range"].Value = item.Task10Range.HasValue ? (object)item.Task10Range : DBNull.Value;

                int result = command.ExecuteNonQuery();
                if (result == 0)
                {
                    Create(item);
                }
                else if (result != 1)
                    throw new ArgumentOutOfRangeException("item",
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "Updated {0} item(s) in the database!", result));
            }
        }

        /// <summary>
        ///     Updates the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<BatchStatistic> items)
        {
            if (!items.Any())
                return;

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"UPDATE ""BatchStatistic"" SET ""CreatedAt"" = @CreatedAt, ""MethodGroup"" = @MethodGroup, ""BatchNr"" = @BatchNr, ""NumberOfUsedResults"" = @NumberOfUsedResults, ""TaskCount"" = @TaskCount, ""StartDate"" = @StartDate, ""EndDate"" = @EndDate, ""Minimum"" = @Minimum, ""Maximum"" = @Maximum, ""TotalSum"" = @TotalSum, ""DeltaSum"" = @DeltaSum, ""DeltaSquareSum"" = @DeltaSquareSum, ""FirstWeight"" = @FirstWeight, ""SmallestPrecision"" = @SmallestPrecision, ""NumberAboveUpperTolerance"" = @NumberAboveUpperTolerance, ""NumberAboveFirstUpperTolerance2"" = @NumberAboveFirstUpperTolerance2, ""NumberAboveFirstUpperTolerance1"" = @NumberAboveFirstUpperTolerance1, ""NumberAboveNominal4"" = @NumberAboveNominal4, ""NumberAboveNominal3"" = @NumberAboveNominal3, ""NumberAboveNominal2"" = @NumberAboveNominal2, ""NumberAboveNominal1"" = @NumberAboveNominal1, ""NumberBelowNominal1"" = @NumberBelowNominal1, ""NumberBelowNominal2"" = @NumberBelowNominal2, ""NumberBelowNominal3"" = @NumberBelowNominal3, ""NumberBelowNominal4"" = @NumberBelowNominal4, ""NumberBelowFirstLowerTolerance1"" = @NumberBelowFirstLowerTolerance1, ""NumberBelowFirstLowerTolerance2"" = @NumberBelowFirstLowerTolerance2, ""NumberBelowLowerTolerance"" = @NumberBelowLowerTolerance, ""Task1Average"" = @Task1Average, ""Task2Average"" = @Task2Average, ""Task3Average"" = @Task3Average, ""Task4Average"" = @Task4Average, ""Task5Average"" = @Task5Average, ""Task6Average"" = @Task6Average, ""Task7Average"" = @Task7Average, ""Task8Average"" = @Task8Average, ""Task9Average"" = @Task9Average, ""Task10Average"" = @Task10Average, ""Task1Range"" = @Task1Range, ""Task2Range"" = @Task2Range, ""Task3Range"" = @Task3Range, ""Task4Range"" = @Task4Range, ""Task5Range"" = @Task5Range, ""Task6Range"" = @Task6Range, ""Task7Range"" = @Task7Range, ""Task8Range"" = @Task8Range, ""Task9Range"" = @Task9Range, ""Task10Range"" = @Task10Range WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@MethodGroup", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@BatchNr", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberOfUsedResults", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@TaskCount", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@StartDate", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", System.Data.DbType.DateTime);
                _commandFactory.AddParameter(command, "@Minimum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Maximum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@TotalSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@DeltaSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@DeltaSquareSum", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@FirstWeight", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@SmallestPrecision", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveUpperTolerance", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveFirstUpperTolerance1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal4", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal3", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberAboveNominal1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal3", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowNominal4", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance1", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowFirstLowerTolerance2", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@NumberBelowLowerTolerance", System.Data.DbType.Int64);
                _commandFactory.AddParameter(command, "@Task1Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task2Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task3Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task4Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task5Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task6Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task7Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task8Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task9Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task10Average", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task1Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task2Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task3Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task4Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task5Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task6Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task7Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task8Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task9Range", System.Data.DbType.Decimal);
                _commandFactory.AddParameter(command, "@Task10Range", System.Data.DbType.Decimal);
                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@MethodGroup"].Value = item.MethodGroup;
                    command.Parameters["@BatchNr"].Value = item.BatchNr;
                    command.Parameters["@NumberOfUsedResults"].Value = item.NumberOfUsedResults;
                    command.Parameters["@TaskCount"].Value = item.TaskCount;
                    command.Parameters["@StartDate"].Value = item.StartDate.HasValue ? (object)item.StartDate : DBNull.Value;
                    command.Parameters["@EndDate"].Value = item.EndDate.HasValue ? (object)item.EndDate : DBNull.Value;
                    command.Parameters["@Minimum"].Value = item.Minimum.HasValue ? (object)item.Minimum : DBNull.Value;
                    command.Parameters["@Maximum"].Value = item.Maximum.HasValue ? (object)item.Maximum : DBNull.Value;
                    command.Parameters["@TotalSum"].Value = item.TotalSum.HasValue ? (object)item.TotalSum : DBNull.Value;
                    command.Parameters["@DeltaSum"].Value = item.DeltaSum.HasValue ? (object)item.DeltaSum : DBNull.Value;
                    command.Parameters["@DeltaSquareSum"].Value = item.DeltaSquareSum.HasValue ? (object)item.DeltaSquareSum : DBNull.Value;
                    command.Parameters["@FirstWeight"].Value = item.FirstWeight.HasValue ? (object)item.FirstWeight : DBNull.Value;
                    command.Parameters["@SmallestPrecision"].Value = item.SmallestPrecision.HasValue ? (object)item.SmallestPrecision : DBNull.Value;
                    command.Parameters["@NumberAboveUpperTolerance"].Value = item.NumberAboveUpperTolerance.HasValue ? (object)item.NumberAboveUpperTolerance : DBNull.Value;
                    command.Parameters["@NumberAboveFirstUpperTolerance2"].Value = item.NumberAboveFirstUpperTolerance2.HasValue ? (object)item.NumberAboveFirstUpperTolerance2 : DBNull.Value;
                    command.Parameters["@NumberAboveFirstUpperTolerance1"].Value = item.NumberAboveFirstUpperTolerance1.HasValue ? (object)item.NumberAboveFirstUpperTolerance1 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal4"].Value = item.NumberAboveNominal4.HasValue ? (object)item.NumberAboveNominal4 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal3"].Value = item.NumberAboveNominal3.HasValue ? (object)item.NumberAboveNominal3 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal2"].Value = item.NumberAboveNominal2.HasValue ? (object)item.NumberAboveNominal2 : DBNull.Value;
                    command.Parameters["@NumberAboveNominal1"].Value = item.NumberAboveNominal1.HasValue ? (object)item.NumberAboveNominal1 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal1"].Value = item.NumberBelowNominal1.HasValue ? (object)item.NumberBelowNominal1 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal2"].Value = item.NumberBelowNominal2.HasValue ? (object)item.NumberBelowNominal2 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal3"].Value = item.NumberBelowNominal3.HasValue ? (object)item.NumberBelowNominal3 : DBNull.Value;
                    command.Parameters["@NumberBelowNominal4"].Value = item.NumberBelowNominal4.HasValue ? (object)item.NumberBelowNominal4 : DBNull.Value;
                    command.Parameters["@NumberBelowFirstLowerTolerance1"].Value = item.NumberBelowFirstLowerTolerance1.HasValue ? (object)item.NumberBelowFirstLowerTolerance1 : DBNull.Value;
                    command.Parameters["@NumberBelowFirstLowerTolerance2"].Value = item.NumberBelowFirstLowerTolerance2.HasValue ? (object)item.NumberBelowFirstLowerTolerance2 : DBNull.Value;
                    command.Parameters["@NumberBelowLowerTolerance"].Value = item.NumberBelowLowerTolerance.HasValue ? (object)item.NumberBelowLowerTolerance : DBNull.Value;
                    command.Parameters["@Task1Average"].Value = item.Task1Average.HasValue ? (object)item.Task1Average : DBNull.Value;
                    command.Parameters["@Task2Average"].Value = item.Task2Average.HasValue ? (object)item.Task2Average : DBNull.Value;
                    command.Parameters["@Task3Average"].Value = item.Task3Average.HasValue ? (object)item.Task3Average : DBNull.Value;
                    command.Parameters["@Task4Average"].Value = item.Task4Average.HasValue ? (object)item.Task4Average : DBNull.Value;
                    command.Parameters["@Task5Average"].Value = item.Task5Average.HasValue ? (object)item.Task5Average : DBNull.Value;
                    command.Parameters["@Task6Average"].Value = item.Task6Average.HasValue ? (object)item.Task6Average : DBNull.Value;
                    command.Parameters["@Task7Average"].Value = item.Task7Average.HasValue ? (object)item.Task7Average : DBNull.Value;
                    command.Parameters["@Task8Average"].Value = item.Task8Average.HasValue ? (object)item.Task8Average : DBNull.Value;
                    command.Parameters["@Task9Average"].Value = item.Task9Average.HasValue ? (object)item.Task9Average : DBNull.Value;
                    command.Parameters["@Task10Average"].Value = item.Task10Average.HasValue ? (object)item.Task10Average : DBNull.Value;
                    command.Parameters["@Task1Range"].Value = item.Task1Range.HasValue ? (object)item.Task1Range : DBNull.Value;
                    command.Parameters["@Task2Range"].Value = item.Task2Range.HasValue ? (object)item.Task2Range : DBNull.Value;
                    command.Parameters["@Task3Range"].Value = item.Task3Range.HasValue ? (object)item.Task3Range : DBNull.Value;
                    command.Parameters["@Task4Range"].Value = item.Task4Range.HasValue ? (object)item.Task4Range : DBNull.Value;
                    command.Parameters["@Task5Range"].Value = item.Task5Range.HasValue ? (object)item.Task5Range : DBNull.Value;
                    command.Parameters["@Task6Range"].Value = item.Task6Range.HasValue ? (object)item.Task6Range : DBNull.Value;
                    command.Parameters["@Task7Range"].Value = item.Task7Range.HasValue ? (object)item.Task7Range : DBNull.Value;
                    command.Parameters["@Task8Range"].Value = item.Task8Range.HasValue ? (object)item.Task8Range : DBNull.Value;
                    command.Parameters["@Task9Range"].Value = item.Task9Range.HasValue ? (object)item.Task9Range : DBNull.Value;
                    command.Parameters["@Task10Range"].Value = item.Task10Range.HasValue ? (object)item.Task10Range : DBNull.Value;

                    int result = command.ExecuteNonQuery();
                    if (result == 0)
                    {
                        Create(item);
                    }
                    else if (result != 1)
                        throw new ArgumentOutOfRangeException("item",
                            string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "Updated {0} item(s) in the database!", result));
                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        ///     Saves the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(BatchStatistic item)
        {
            if (item.IsNew)
                Create(item);
            else
                Update(item);
        }

        /// <summary>
        ///     Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<BatchStatistic> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        #endregion

        #region Count

        /// <summary>
        ///     Counts this instance.
        /// </summary>
        /// <returns>The number of rows</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*) FROM ""BatchStatistic""";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        #endregion

        #region SQLiteTemplate
        private static readonly string BatchStatistic = nameof(BatchStatistic);

        public int DeleteByMethodGroup(long methodGroup)
        {
            int result;

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"" + BatchStatistic + "\" WHERE (\"MethodGroup\" = @MethodGroup);";
                _commandFactory.AddParameter(command, "@MethodGroup", DbType.Int64).Value = methodGroup;
                result = command.ExecuteNonQuery();
            }
            return result;
        }

        public IEnumerable<BatchStatistic> SelectByMethodGroup(long methodGroup)
        {
            var result = new List<BatchStatistic>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"" + BatchStatistic + "\" WHERE (\"MethodGroup\" = @MethodGroup);";
                _commandFactory.AddParameter(command, "@MethodGroup", DbType.Int64).Value = methodGroup;
                ExecuteReader(command, result);
            }
            return result;
        }

        #endregion
    }
}
