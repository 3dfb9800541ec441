#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using System.CodeDom.Compiler;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Globalization;

using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.BaseFramework;

#endregion

namespace PRIRONOR.DaVinci.Database
{
    [SuppressMessage("Microsoft.Design", "CA1063:DisposeMethodsMustReturnNormally")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
    public class RoutineTestHistoryRepository : IRoutineTestHistoryRepository, IRepository<RoutineTestHistory>
    {
        #region Fields

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        #endregion Fields

        #region Life Cycle

        /// <summary>
        /// Do not use anywhere but this class and tests!
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private RoutineTestHistoryRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestHistoryRepository(ICommandFactory commandFactory)
        {
            this._commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #endregion Life Cycle

        #region Properties

        #endregion

        #region Query

        /// <summary>
        /// Select everything. Returns empty enumerable if no items were found.
        /// </summary>
        /// <returns></returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> ToList()
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"RoutineTestHistory\"";
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select everything. Returns an empty array if no items were found.
        /// </summary>
        /// <returns></returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestHistory[] ToArray()
        {
            var list = ToList();
            return list.ToArray();
        }

        /// <summary>
        /// Select a set number of items. Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> ToList(int count)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"RoutineTestHistory\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select a set number of items. Returns an empty array if no items were found.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public RoutineTestHistory[] ToArray(int count)
        {
            var list = ToList(count);
            return list.ToArray();
        }

        /// <summary>
        /// Select items by the primary key(s). Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="EntityId"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectByEntityId(
            long? EntityId)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""EntityId""=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""EntityId"" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select items by the unique key(s). Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="OriginalId"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectByOriginalId(
            long? OriginalId)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""OriginalId""=@OriginalId";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    command.Parameters["@OriginalId"].Value = OriginalId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""OriginalId"" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select a set number of items by the primary key(s). Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="EntityId"></param>
        /// <param name="count"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectByEntityId(
            long? EntityId, int count)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select a set number of items by the unique key(s). Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="OriginalId"></param>
        /// <param name="count"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectByOriginalId(
            long? OriginalId, int count)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""OriginalId""=@OriginalId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    command.Parameters["@OriginalId"].Value = OriginalId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""RoutineTestHistory"" WHERE ""OriginalId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select a range of items by the non unique column. Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="fromStartDate"></param>
        /// <param name="toStartDate"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectRangeByStartDate(DateTime fromStartDate, DateTime toStartDate)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"RoutineTestHistory\" "
                + "WHERE "
                + "(\"StartDate\">=@fromStartDate) AND (\"StartDate\"<@toStartDate)";
                _commandFactory.AddParameter(command, "@fromStartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@toStartDate", DbType.DateTime);
                command.Parameters["@fromStartDate"].Value = fromStartDate;
                command.Parameters["@toStartDate"].Value = toStartDate;
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Select a set number of items by the non unique column. Returns empty enumerable if no items were found.
        /// </summary>
        /// <param name="fromStartDate"></param>
        /// <param name="toStartDate"></param>
        /// <param name="count"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<RoutineTestHistory> SelectRangeByStartDate(DateTime fromStartDate, DateTime toStartDate, int count)
        {
            var list = new List<RoutineTestHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"RoutineTestHistory\" "
                + "WHERE "
                + "(\"StartDate\">=@fromStartDate) AND (\"StartDate\"<@toStartDate) "
                + "ORDER BY \"EntityId\" LIMIT(" + count + ")";
                _commandFactory.AddParameter(command, "@fromStartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@toStartDate", DbType.DateTime);
                command.Parameters["@fromStartDate"].Value = fromStartDate;
                command.Parameters["@toStartDate"].Value = toStartDate;
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<RoutineTestHistory> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new RoutineTestHistory();
                    item.EntityId = Convert.ToInt64(reader["EntityId"]);
                    item.OriginalId = Convert.ToInt64(reader["OriginalId"]);
                    item.OriginalRevision = Convert.ToInt64(reader["OriginalRevision"]);
                    item.CreatedAt = (DateTime)reader["CreatedAt"];
                    item.TestType = Convert.ToInt32(reader["TestType"]);
                    item.Name = reader["Name"] as string;
                    item.Abbreviation = reader["Abbreviation"] as string;
                    item.Trigger = Convert.ToInt32(reader["Trigger"]);
                    item.StartDate = (DateTime)reader["StartDate"];
                    item.EndDate = (DateTime)reader["EndDate"];
                    item.UserName = reader["UserName"] as string;
                    item.Result = Convert.ToInt32(reader["Result"]);
                    item.InLevel = reader.IsDBNull(reader.GetOrdinal("InLevel")) ? (bool?)null : (bool)reader["InLevel"];
                    item.Temperature = reader.IsDBNull(reader.GetOrdinal("Temperature")) ? (decimal?)null : (decimal)reader["Temperature"];
                    item.StandardDeviation = reader.IsDBNull(reader.GetOrdinal("StandardDeviation")) ? (decimal?)null : (decimal)reader["StandardDeviation"];
                    item.InstructionConfirmed = (bool)reader["InstructionConfirmed"];
                    item.ErrorInstructionConfirmed = (bool)reader["ErrorInstructionConfirmed"];
                    item.ExternalId = reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? (Guid?)null : (Guid)reader["ExternalId"];
                    item.ModificationId = reader.IsDBNull(reader.GetOrdinal("ModificationId")) ? (Guid?)null : (Guid)reader["ModificationId"];
                    item.DeviationResult = (reader.IsDBNull(reader.GetOrdinal("DeviationResult")) ? (int?)null : Convert.ToInt32(reader["DeviationResult"]));
                    item.InLevelResult = reader.IsDBNull(reader.GetOrdinal("InLevelResult")) ? (bool?)null : (bool)reader["InLevelResult"];
                    item.Automation = (reader.IsDBNull(reader.GetOrdinal("Automation")) ? (int?)null : Convert.ToInt32(reader["Automation"]));
                    item.Abbreviation2 = reader.IsDBNull(reader.GetOrdinal("Abbreviation2")) ? null : reader["Abbreviation2"] as string;
                    list.Add(item);
                }
            }

        }
        #endregion Query

        #region CRUD

        /// <summary>
        /// Do not use this! Primary/unique keys are assumed to be calculated/assigned! If you want to create an 
        /// empty row, use "INSERT into &lt;table_name&gt; DEFAULT VALUES".
        /// </summary>
        /// <param name="item"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(RoutineTestHistory item)
        {
            item.EntityId = Create(
                item.OriginalId, 
                item.OriginalRevision, 
                item.CreatedAt, 
                item.TestType, 
                item.Name, 
                item.Abbreviation, 
                item.Trigger, 
                item.StartDate, 
                item.EndDate, 
                item.UserName, 
                item.Result, 
                item.InLevel, 
                item.Temperature, 
                item.StandardDeviation, 
                item.InstructionConfirmed, 
                item.ErrorInstructionConfirmed, 
                item.ExternalId, 
                item.ModificationId, 
                item.DeviationResult, 
                item.InLevelResult, 
                item.Automation, 
                item.Abbreviation2);
        }


        /// <summary>
        /// Returns the automatically assigned next key value of the newly created row.
        /// </summary>
        /// <param name="OriginalId"></param>
        /// <param name="OriginalRevision"></param>
        /// <param name="CreatedAt"></param>
        /// <param name="TestType"></param>
        /// <param name="Name"></param>
        /// <param name="Abbreviation"></param>
        /// <param name="Trigger"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="UserName"></param>
        /// <param name="Result"></param>
        /// <param name="InLevel"></param>
        /// <param name="Temperature"></param>
        /// <param name="StandardDeviation"></param>
        /// <param name="InstructionConfirmed"></param>
        /// <param name="ErrorInstructionConfirmed"></param>
        /// <param name="ExternalId"></param>
        /// <param name="ModificationId"></param>
        /// <param name="DeviationResult"></param>
        /// <param name="InLevelResult"></param>
        /// <param name="Automation"></param>
        /// <param name="Abbreviation2"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(
            long? OriginalId, 
            long? OriginalRevision, 
            DateTime? CreatedAt, 
            int? TestType, 
            string Name, 
            string Abbreviation, 
            int? Trigger, 
            DateTime? StartDate, 
            DateTime? EndDate, 
            string UserName, 
            int? Result, 
            bool? InLevel, 
            decimal? Temperature, 
            decimal? StandardDeviation, 
            bool? InstructionConfirmed, 
            bool? ErrorInstructionConfirmed, 
            Guid? ExternalId, 
            Guid? ModificationId, 
            int? DeviationResult, 
            bool? InLevelResult, 
            int? Automation, 
            string Abbreviation2)
        {
            if (Name != null && Name.Length > 32)
            {
                throw new ArgumentException("Max length for Name is 32");
            }


            if (Abbreviation != null && Abbreviation.Length > 4)
            {
                throw new ArgumentException("Max length for Abbreviation is 4");
            }


            if (UserName != null && UserName.Length > 128)
            {
                throw new ArgumentException("Max length for UserName is 128");
            }


            if (Abbreviation2 != null && Abbreviation2.Length > 15)
            {
                throw new ArgumentException("Max length for Abbreviation2 is 15");
            }




            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                "INSERT INTO \"RoutineTestHistory\" " +
                "(\"OriginalId\", " +
                "\"OriginalRevision\", " +
                "\"CreatedAt\", " +
                "\"TestType\", " +
                "\"Name\", " +
                "\"Abbreviation\", " +
                "\"Trigger\", " +
                "\"StartDate\", " +
                "\"EndDate\", " +
                "\"UserName\", " +
                "\"Result\", " +
                "\"InLevel\", " +
                "\"Temperature\", " +
                "\"StandardDeviation\", " +
                "\"InstructionConfirmed\", " +
                "\"ErrorInstructionConfirmed\", " +
                "\"ExternalId\", " +
                "\"ModificationId\", " +
                "\"DeviationResult\", " +
                "\"InLevelResult\", " +
                "\"Automation\", " +
                "\"Abbreviation2\") " +
                " VALUES (" +
                "@OriginalId," +
                "@OriginalRevision," +
                "@CreatedAt," +
                "@TestType," +
                "@Name," +
                "@Abbreviation," +
                "@Trigger," +
                "@StartDate," +
                "@EndDate," +
                "@UserName," +
                "@Result," +
                "@InLevel," +
                "@Temperature," +
                "@StandardDeviation," +
                "@InstructionConfirmed," +
                "@ErrorInstructionConfirmed," +
                "@ExternalId," +
                "@ModificationId," +
                "@DeviationResult," +
                "@InLevelResult," +
                "@Automation," +
                "@Abbreviation2)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                command.Parameters["@OriginalId"].Value = OriginalId.HasValue ? (object)OriginalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
                command.Parameters["@OriginalRevision"].Value = OriginalRevision.HasValue ? (object)OriginalRevision : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@TestType", DbType.Int32);
                command.Parameters["@TestType"].Value = TestType.HasValue ? (object)TestType : DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = Name == null ? (object)DBNull.Value : Name;
                _commandFactory.AddParameter(command, "@Abbreviation", DbType.String);
                command.Parameters["@Abbreviation"].Value = Abbreviation == null ? (object)DBNull.Value : Abbreviation;
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                command.Parameters["@Trigger"].Value = Trigger.HasValue ? (object)Trigger : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                command.Parameters["@StartDate"].Value = StartDate.HasValue ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                command.Parameters["@EndDate"].Value = EndDate.HasValue ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                command.Parameters["@UserName"].Value = UserName == null ? (object)DBNull.Value : UserName;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                command.Parameters["@Result"].Value = Result.HasValue ? (object)Result : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                command.Parameters["@InLevel"].Value = InLevel.HasValue ? (object)InLevel : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                command.Parameters["@Temperature"].Value = Temperature.HasValue ? (object)Temperature : DBNull.Value;
                _commandFactory.AddParameter(command, "@StandardDeviation", DbType.Decimal);
                command.Parameters["@StandardDeviation"].Value = StandardDeviation.HasValue ? (object)StandardDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@InstructionConfirmed", DbType.Boolean);
                command.Parameters["@InstructionConfirmed"].Value = InstructionConfirmed.HasValue ? (object)InstructionConfirmed : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorInstructionConfirmed", DbType.Boolean);
                command.Parameters["@ErrorInstructionConfirmed"].Value = ErrorInstructionConfirmed.HasValue ? (object)ErrorInstructionConfirmed : DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                command.Parameters["@ExternalId"].Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                command.Parameters["@ModificationId"].Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                command.Parameters["@DeviationResult"].Value = DeviationResult.HasValue ? (object)DeviationResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                command.Parameters["@InLevelResult"].Value = InLevelResult.HasValue ? (object)InLevelResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@Automation", DbType.Int32);
                command.Parameters["@Automation"].Value = Automation.HasValue ? (object)Automation : DBNull.Value;
                _commandFactory.AddParameter(command, "@Abbreviation2", DbType.String);
                command.Parameters["@Abbreviation2"].Value = Abbreviation2 == null ? (object)DBNull.Value : Abbreviation2;
                command.ExecuteNonQuery();
                var lastInsertRowId = (long?)_commandFactory.LastInsertRowId;
                return lastInsertRowId;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(
            long? EntityId, 
            long? OriginalId, 
            long? OriginalRevision, 
            DateTime? CreatedAt, 
            int? TestType, 
            string Name, 
            string Abbreviation, 
            int? Trigger, 
            DateTime? StartDate, 
            DateTime? EndDate, 
            string UserName, 
            int? Result, 
            bool? InLevel, 
            decimal? Temperature, 
            decimal? StandardDeviation, 
            bool? InstructionConfirmed, 
            bool? ErrorInstructionConfirmed, 
            Guid? ExternalId, 
            Guid? ModificationId, 
            int? DeviationResult, 
            bool? InLevelResult, 
            int? Automation, 
            string Abbreviation2) 
        {
            if (Name != null && Name.Length > 32)
            {
                throw new ArgumentException("Max length for Name is 32");
            }


            if (Abbreviation != null && Abbreviation.Length > 4)
            {
                throw new ArgumentException("Max length for Abbreviation is 4");
            }


            if (UserName != null && UserName.Length > 128)
            {
                throw new ArgumentException("Max length for UserName is 128");
            }


            if (Abbreviation2 != null && Abbreviation2.Length > 15)
            {
                throw new ArgumentException("Max length for Abbreviation2 is 15");
            }




            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                "INSERT INTO \"RoutineTestHistory\" " +
                "(\"EntityId\", " +
                "\"OriginalId\", " +
                "\"OriginalRevision\", " +
                "\"CreatedAt\", " +
                "\"TestType\", " +
                "\"Name\", " +
                "\"Abbreviation\", " +
                "\"Trigger\", " +
                "\"StartDate\", " +
                "\"EndDate\", " +
                "\"UserName\", " +
                "\"Result\", " +
                "\"InLevel\", " +
                "\"Temperature\", " +
                "\"StandardDeviation\", " +
                "\"InstructionConfirmed\", " +
                "\"ErrorInstructionConfirmed\", " +
                "\"ExternalId\", " +
                "\"ModificationId\", " +
                "\"DeviationResult\", " +
                "\"InLevelResult\", " +
                "\"Automation\", " +
                "\"Abbreviation2\") " +
                " VALUES (" +
                "@EntityId," +
                "@OriginalId," +
                "@OriginalRevision," +
                "@CreatedAt," +
                "@TestType," +
                "@Name," +
                "@Abbreviation," +
                "@Trigger," +
                "@StartDate," +
                "@EndDate," +
                "@UserName," +
                "@Result," +
                "@InLevel," +
                "@Temperature," +
                "@StandardDeviation," +
                "@InstructionConfirmed," +
                "@ErrorInstructionConfirmed," +
                "@ExternalId," +
                "@ModificationId," +
                "@DeviationResult," +
                "@InLevelResult," +
                "@Automation," +
                "@Abbreviation2)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                command.Parameters["@OriginalId"].Value = OriginalId.HasValue ? (object)OriginalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
                command.Parameters["@OriginalRevision"].Value = OriginalRevision.HasValue ? (object)OriginalRevision : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@TestType", DbType.Int32);
                command.Parameters["@TestType"].Value = TestType.HasValue ? (object)TestType : DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = Name == null ? (object)DBNull.Value : Name;
                _commandFactory.AddParameter(command, "@Abbreviation", DbType.String);
                command.Parameters["@Abbreviation"].Value = Abbreviation == null ? (object)DBNull.Value : Abbreviation;
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                command.Parameters["@Trigger"].Value = Trigger.HasValue ? (object)Trigger : DBNull.Value;
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                command.Parameters["@StartDate"].Value = StartDate.HasValue ? (object)StartDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                command.Parameters["@EndDate"].Value = EndDate.HasValue ? (object)EndDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                command.Parameters["@UserName"].Value = UserName == null ? (object)DBNull.Value : UserName;
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                command.Parameters["@Result"].Value = Result.HasValue ? (object)Result : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                command.Parameters["@InLevel"].Value = InLevel.HasValue ? (object)InLevel : DBNull.Value;
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                command.Parameters["@Temperature"].Value = Temperature.HasValue ? (object)Temperature : DBNull.Value;
                _commandFactory.AddParameter(command, "@StandardDeviation", DbType.Decimal);
                command.Parameters["@StandardDeviation"].Value = StandardDeviation.HasValue ? (object)StandardDeviation : DBNull.Value;
                _commandFactory.AddParameter(command, "@InstructionConfirmed", DbType.Boolean);
                command.Parameters["@InstructionConfirmed"].Value = InstructionConfirmed.HasValue ? (object)InstructionConfirmed : DBNull.Value;
                _commandFactory.AddParameter(command, "@ErrorInstructionConfirmed", DbType.Boolean);
                command.Parameters["@ErrorInstructionConfirmed"].Value = ErrorInstructionConfirmed.HasValue ? (object)ErrorInstructionConfirmed : DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                command.Parameters["@ExternalId"].Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                command.Parameters["@ModificationId"].Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                command.Parameters["@DeviationResult"].Value = DeviationResult.HasValue ? (object)DeviationResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                command.Parameters["@InLevelResult"].Value = InLevelResult.HasValue ? (object)InLevelResult : DBNull.Value;
                _commandFactory.AddParameter(command, "@Automation", DbType.Int32);
                command.Parameters["@Automation"].Value = Automation.HasValue ? (object)Automation : DBNull.Value;
                _commandFactory.AddParameter(command, "@Abbreviation2", DbType.String);
                command.Parameters["@Abbreviation2"].Value = Abbreviation2 == null ? (object)DBNull.Value : Abbreviation2;
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<RoutineTestHistory> items)
        {
            if (!items.Any())
            {
                // Do nothing!
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.Name != null && item.Name.Length > 32)
                    {
                        throw new ArgumentException("Max length for Name is 32");
                    }


                    if (item.Abbreviation != null && item.Abbreviation.Length > 4)
                    {
                        throw new ArgumentException("Max length for Abbreviation is 4");
                    }


                    if (item.UserName != null && item.UserName.Length > 128)
                    {
                        throw new ArgumentException("Max length for UserName is 128");
                    }


                    if (item.Abbreviation2 != null && item.Abbreviation2.Length > 15)
                    {
                        throw new ArgumentException("Max length for Abbreviation2 is 15");
                    }




                }
                command.Parameters.Clear();
                command.CommandText =
                "INSERT INTO \"RoutineTestHistory\" " +
                "(\"OriginalId\", " +
                "\"OriginalRevision\", " +
                "\"CreatedAt\", " +
                "\"TestType\", " +
                "\"Name\", " +
                "\"Abbreviation\", " +
                "\"Trigger\", " +
                "\"StartDate\", " +
                "\"EndDate\", " +
                "\"UserName\", " +
                "\"Result\", " +
                "\"InLevel\", " +
                "\"Temperature\", " +
                "\"StandardDeviation\", " +
                "\"InstructionConfirmed\", " +
                "\"ErrorInstructionConfirmed\", " +
                "\"ExternalId\", " +
                "\"ModificationId\", " +
                "\"DeviationResult\", " +
                "\"InLevelResult\", " +
                "\"Automation\", " +
                "\"Abbreviation2\") " +
                "VALUES (" +
                "@OriginalId," +
                "@OriginalRevision," +
                "@CreatedAt," +
                "@TestType," +
                "@Name," +
                "@Abbreviation," +
                "@Trigger," +
                "@StartDate," +
                "@EndDate," +
                "@UserName," +
                "@Result," +
                "@InLevel," +
                "@Temperature," +
                "@StandardDeviation," +
                "@InstructionConfirmed," +
                "@ErrorInstructionConfirmed," +
                "@ExternalId," +
                "@ModificationId," +
                "@DeviationResult," +
                "@InLevelResult," +
                "@Automation," +
                "@Abbreviation2)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@TestType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@Abbreviation", DbType.String);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@StandardDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@InstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ErrorInstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Automation", DbType.Int32);
                _commandFactory.AddParameter(command, "@Abbreviation2", DbType.String);


                foreach (var item in items)
                {
                    command.Parameters["@OriginalId"].Value = item.OriginalId;
                    command.Parameters["@OriginalRevision"].Value = item.OriginalRevision;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@TestType"].Value = item.TestType;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@Abbreviation"].Value = item.Abbreviation;
                    command.Parameters["@Trigger"].Value = item.Trigger;
                    command.Parameters["@StartDate"].Value = item.StartDate;
                    command.Parameters["@EndDate"].Value = item.EndDate;
                    command.Parameters["@UserName"].Value = item.UserName;
                    command.Parameters["@Result"].Value = item.Result;
                    command.Parameters["@InLevel"].Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
                    command.Parameters["@Temperature"].Value = item.Temperature.HasValue ? (object)item.Temperature : DBNull.Value;
                    command.Parameters["@StandardDeviation"].Value = item.StandardDeviation.HasValue ? (object)item.StandardDeviation : DBNull.Value;
                    command.Parameters["@InstructionConfirmed"].Value = item.InstructionConfirmed;
                    command.Parameters["@ErrorInstructionConfirmed"].Value = item.ErrorInstructionConfirmed;
                    command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                    command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                    command.Parameters["@DeviationResult"].Value = item.DeviationResult.HasValue ? (object)item.DeviationResult : DBNull.Value;
                    command.Parameters["@InLevelResult"].Value = item.InLevelResult.HasValue ? (object)item.InLevelResult : DBNull.Value;
                    command.Parameters["@Automation"].Value = item.Automation.HasValue ? (object)item.Automation : DBNull.Value;
                    command.Parameters["@Abbreviation2"].Value = item.Abbreviation2 == null ? (object)DBNull.Value : item.Abbreviation2;


                    command.ExecuteNonQuery();
                    item.EntityId = (long?)_commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(RoutineTestHistory item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand())
            {

                command.CommandText = "DELETE FROM \"RoutineTestHistory\" "
                 + " WHERE \"EntityId\" = @EntityId";


                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);


                command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;




                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<RoutineTestHistory> items)
        {
            if (!items.Any())
            {
                // Do nothing!
                return;
            }
            if (items.Any(i => i.IsNew))
            {
				throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (var command = _commandFactory.CreateCommand())
            {

                command.CommandText = "DELETE FROM \"RoutineTestHistory\" "
                 + " WHERE \"EntityId\" = @EntityId";


                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);


                command.Prepare();
                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;




                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {


            using (var command = _commandFactory.CreateCommand())
            {


                command.CommandText = @"DELETE FROM ""RoutineTestHistory"" WHERE ""EntityId""=@EntityId";


                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);


                command.Parameters["@EntityId"].Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByOriginalId(long OriginalId)
        {


            using (var command = _commandFactory.CreateCommand())
            {


                command.CommandText = @"DELETE FROM ""RoutineTestHistory"" WHERE ""OriginalId""=@OriginalId";


                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);


                command.Parameters["@OriginalId"].Value = OriginalId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete a range of items by the non unique column. 
        /// </summary>
        /// <param name="fromStartDate"></param>
        /// <param name="toStartDate"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteRangeByStartDate(DateTime fromStartDate, DateTime toStartDate)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"RoutineTestHistory\" "
                + "WHERE "
                + "(\"StartDate\">=@fromStartDate) AND (\"StartDate\"<@toStartDate)";
                _commandFactory.AddParameter(command, "@fromStartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@toStartDate", DbType.DateTime);
                command.Parameters["@fromStartDate"].Value = fromStartDate;
                command.Parameters["@toStartDate"].Value = toStartDate;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete all
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""RoutineTestHistory""";
                return command.ExecuteNonQuery();
            }
        }


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(RoutineTestHistory item)
        {

            using (var command = _commandFactory.CreateCommand())
            {

                command.CommandText = "UPDATE \"RoutineTestHistory\" "
                + "SET "
                + "\"OriginalId\" = @OriginalId, "
                + "\"OriginalRevision\" = @OriginalRevision, "
                + "\"CreatedAt\" = @CreatedAt, "
                + "\"TestType\" = @TestType, "
                + "\"Name\" = @Name, "
                + "\"Abbreviation\" = @Abbreviation, "
                + "\"Trigger\" = @Trigger, "
                + "\"StartDate\" = @StartDate, "
                + "\"EndDate\" = @EndDate, "
                + "\"UserName\" = @UserName, "
                + "\"Result\" = @Result, "
                + "\"InLevel\" = @InLevel, "
                + "\"Temperature\" = @Temperature, "
                + "\"StandardDeviation\" = @StandardDeviation, "
                + "\"InstructionConfirmed\" = @InstructionConfirmed, "
                + "\"ErrorInstructionConfirmed\" = @ErrorInstructionConfirmed, "
                + "\"ExternalId\" = @ExternalId, "
                + "\"ModificationId\" = @ModificationId, "
                + "\"DeviationResult\" = @DeviationResult, "
                + "\"InLevelResult\" = @InLevelResult, "
                + "\"Automation\" = @Automation, "
                + "\"Abbreviation2\" = @Abbreviation2"
                + " WHERE \"EntityId\" = @EntityId";


                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@TestType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@Abbreviation", DbType.String);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@StandardDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@InstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ErrorInstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Automation", DbType.Int32);
                _commandFactory.AddParameter(command, "@Abbreviation2", DbType.String);


                command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                command.Parameters["@OriginalId"].Value = item.OriginalId;
                command.Parameters["@OriginalRevision"].Value = item.OriginalRevision;
                command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                command.Parameters["@TestType"].Value = item.TestType;
                command.Parameters["@Name"].Value = item.Name;
                command.Parameters["@Abbreviation"].Value = item.Abbreviation;
                command.Parameters["@Trigger"].Value = item.Trigger;
                command.Parameters["@StartDate"].Value = item.StartDate;
                command.Parameters["@EndDate"].Value = item.EndDate;
                command.Parameters["@UserName"].Value = item.UserName;
                command.Parameters["@Result"].Value = item.Result;
                command.Parameters["@InLevel"].Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
                command.Parameters["@Temperature"].Value = item.Temperature.HasValue ? (object)item.Temperature : DBNull.Value;
                command.Parameters["@StandardDeviation"].Value = item.StandardDeviation.HasValue ? (object)item.StandardDeviation : DBNull.Value;
                command.Parameters["@InstructionConfirmed"].Value = item.InstructionConfirmed;
                command.Parameters["@ErrorInstructionConfirmed"].Value = item.ErrorInstructionConfirmed;
                command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                command.Parameters["@DeviationResult"].Value = item.DeviationResult.HasValue ? (object)item.DeviationResult : DBNull.Value;
                command.Parameters["@InLevelResult"].Value = item.InLevelResult.HasValue ? (object)item.InLevelResult : DBNull.Value;
                command.Parameters["@Automation"].Value = item.Automation.HasValue ? (object)item.Automation : DBNull.Value;
                command.Parameters["@Abbreviation2"].Value = item.Abbreviation2 == null ? (object)DBNull.Value : item.Abbreviation2;


                var rowsAffected = command.ExecuteNonQuery();
                if (rowsAffected == 0)
                {
                    Create(item);
                }
                else if (rowsAffected != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                }
            }
        }


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<RoutineTestHistory> items)
        {
            if (!items.Any())
            {
                // Do nothing!
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {

                command.CommandText = "UPDATE \"RoutineTestHistory\" "
                + "SET "
                + "\"OriginalId\" = @OriginalId, "
                + "\"OriginalRevision\" = @OriginalRevision, "
                + "\"CreatedAt\" = @CreatedAt, "
                + "\"TestType\" = @TestType, "
                + "\"Name\" = @Name, "
                + "\"Abbreviation\" = @Abbreviation, "
                + "\"Trigger\" = @Trigger, "
                + "\"StartDate\" = @StartDate, "
                + "\"EndDate\" = @EndDate, "
                + "\"UserName\" = @UserName, "
                + "\"Result\" = @Result, "
                + "\"InLevel\" = @InLevel, "
                + "\"Temperature\" = @Temperature, "
                + "\"StandardDeviation\" = @StandardDeviation, "
                + "\"InstructionConfirmed\" = @InstructionConfirmed, "
                + "\"ErrorInstructionConfirmed\" = @ErrorInstructionConfirmed, "
                + "\"ExternalId\" = @ExternalId, "
                + "\"ModificationId\" = @ModificationId, "
                + "\"DeviationResult\" = @DeviationResult, "
                + "\"InLevelResult\" = @InLevelResult, "
                + "\"Automation\" = @Automation, "
                + "\"Abbreviation2\" = @Abbreviation2"
                + " WHERE \"EntityId\" = @EntityId";


                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@TestType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@Abbreviation", DbType.String);
                _commandFactory.AddParameter(command, "@Trigger", DbType.Int32);
                _commandFactory.AddParameter(command, "@StartDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@EndDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                _commandFactory.AddParameter(command, "@Result", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevel", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Temperature", DbType.Decimal);
                _commandFactory.AddParameter(command, "@StandardDeviation", DbType.Decimal);
                _commandFactory.AddParameter(command, "@InstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ErrorInstructionConfirmed", DbType.Boolean);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@DeviationResult", DbType.Int32);
                _commandFactory.AddParameter(command, "@InLevelResult", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Automation", DbType.Int32);
                _commandFactory.AddParameter(command, "@Abbreviation2", DbType.String);


                command.Prepare();
                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    command.Parameters["@OriginalId"].Value = item.OriginalId;
                    command.Parameters["@OriginalRevision"].Value = item.OriginalRevision;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@TestType"].Value = item.TestType;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@Abbreviation"].Value = item.Abbreviation;
                    command.Parameters["@Trigger"].Value = item.Trigger;
                    command.Parameters["@StartDate"].Value = item.StartDate;
                    command.Parameters["@EndDate"].Value = item.EndDate;
                    command.Parameters["@UserName"].Value = item.UserName;
                    command.Parameters["@Result"].Value = item.Result;
                    command.Parameters["@InLevel"].Value = item.InLevel.HasValue ? (object)item.InLevel : DBNull.Value;
                    command.Parameters["@Temperature"].Value = item.Temperature.HasValue ? (object)item.Temperature : DBNull.Value;
                    command.Parameters["@StandardDeviation"].Value = item.StandardDeviation.HasValue ? (object)item.StandardDeviation : DBNull.Value;
                    command.Parameters["@InstructionConfirmed"].Value = item.InstructionConfirmed;
                    command.Parameters["@ErrorInstructionConfirmed"].Value = item.ErrorInstructionConfirmed;
                    command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                    command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                    command.Parameters["@DeviationResult"].Value = item.DeviationResult.HasValue ? (object)item.DeviationResult : DBNull.Value;
                    command.Parameters["@InLevelResult"].Value = item.InLevelResult.HasValue ? (object)item.InLevelResult : DBNull.Value;
                    command.Parameters["@Automation"].Value = item.Automation.HasValue ? (object)item.Automation : DBNull.Value;
                    command.Parameters["@Abbreviation2"].Value = item.Abbreviation2 == null ? (object)DBNull.Value : item.Abbreviation2;


                    var rowsAffected = command.ExecuteNonQuery();
                    if (rowsAffected == 0)
                    {
                        Create(item);
                    }
                    else if (rowsAffected != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                    }
                }
            }
        }

        /// <summary>
        /// Save item
        /// </summary>
        /// <param name="item"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(RoutineTestHistory item)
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
        /// Save items
        /// </summary>
        /// <param name="items"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<RoutineTestHistory> items)
        {
            // The following rows (if any) need to be updated
            Update(items.Where(i => !i.IsNew));
            // The following rows (if any) need to be created
            Create(items.Where(i => i.IsNew));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*) FROM ""RoutineTestHistory""";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
        #endregion CRUD

        #region custom code


        /// <inheritdoc />
        public ICollection<RoutineTestHistory> SelectByUserNameList(IEnumerable<string> userNames)
        {
            return SelectByUserNameList(userNames, int.MaxValue);
        }


        /// <inheritdoc />
        public ICollection<RoutineTestHistory> SelectByUserNameList(IEnumerable<string> userNames, int count)
        {
            List<RoutineTestHistory> list = new List<RoutineTestHistory>();
            if (userNames != null)
            {
                var unm = userNames.ToArray();
                if (unm.Any())
                {
                    using (var command = _commandFactory.CreateCommand())
                    {
                        command.CommandText =
                            @"SELECT * FROM ""RoutineTestHistory"" WHERE ""UserName"" IN (" +
                            unm.Select((s, index) => "@UserName" + index)
                                .Aggregate((total, next) => total + ", " + next) + @") ORDER BY ""EntityId"" LIMIT(" +
                            count + ")";
                        var i = 0;
                        foreach (var unmPar in unm)
                        {
                            _commandFactory.AddParameter(command, "@UserName" + i, DbType.String);
                            command.Parameters["@UserName" + i].Value = unmPar;
                            i++;
                        }
                        ExecuteReader(command, list);
                    }
                }
            }
            return list;
        }


        /// <inheritdoc />
        public ICollection<string> SelectUserNames()
        {
            List<string> list = new List<string>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    "SELECT DISTINCT UserName FROM \"RoutineTestHistory\"";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(reader["UserName"] as string);
                    }
                }
            }
            return list.Distinct(new StringComparer()).ToArray();
        }

        private class StringComparer : IEqualityComparer<string>
        {
            /// <inheritdoc />
            public bool Equals(string x, string y)
            {
                return
                    string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
            }

            /// <inheritdoc />
            public int GetHashCode(string obj)
            {
                if (!ReferenceEquals(obj, null))
                {
                    return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
                }
                return 0;
            }
        }
        #endregion custom code
    }
}
