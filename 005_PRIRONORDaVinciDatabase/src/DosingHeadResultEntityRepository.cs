using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// This class lets you access the database table <c>DosingHeadResultEntity</c> and retrieve <c>DosingHeadResultEntity</c> objects.
    /// </summary>
    public class DosingHeadResultEntityRepository : PRIRONOR.Spectra.Database.IRepository<DosingHeadResultEntity>, PRIRONOR.DaVinci.Database.IDosingHeadResultEntityRepository
    {
        private const string InsertColumns = "\"CreatedAt\", \"TaskId\", \"ItemId\", \"ResultId\", \"SubstanceName\", \"LotId\", \"HeadFillingDate\", \"ExpiryDate\", \"Id1Name\", \"Id1Value\", \"Id2Name\", \"Id2Value\", \"Id3Name\", \"Id3Value\", \"MolarMass\", \"Purity\", \"Density\", \"HeadId\", \"HeadType\", \"IsLiquidHead\"";
        private const string InsertValues = "@CreatedAt, @TaskId, @ItemId, @ResultId, @SubstanceName, @LotId, @HeadFillingDate, @ExpiryDate, @Id1Name, @Id1Value, @Id2Name, @Id2Value, @Id3Name, @Id3Value, @MolarMass, @Purity, @Density, @HeadId, @HeadType, @IsLiquidHead";
        private const string UpdateStatement = "UPDATE \"DosingHeadResultEntity\" SET \"CreatedAt\" = @CreatedAt, \"TaskId\" = @TaskId, \"ItemId\" = @ItemId, \"ResultId\" = @ResultId, \"SubstanceName\" = @SubstanceName, \"LotId\" = @LotId, \"HeadFillingDate\" = @HeadFillingDate, \"ExpiryDate\" = @ExpiryDate, \"Id1Name\" = @Id1Name, \"Id1Value\" = @Id1Value, \"Id2Name\" = @Id2Name, \"Id2Value\" = @Id2Value, \"Id3Name\" = @Id3Name, \"Id3Value\" = @Id3Value, \"MolarMass\" = @MolarMass, \"Purity\" = @Purity, \"Density\" = @Density, \"HeadId\" = @HeadId, \"HeadType\" = @HeadType, \"IsLiquidHead\" = @IsLiquidHead WHERE \"EntityId\" = @EntityId";

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DosingHeadResultEntityRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DosingHeadResultEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull<ICommandFactory>(commandFactory, "commandFactory");
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> ToList()
        {
            var list = new List<DosingHeadResultEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"DosingHeadResultEntity\"";
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DosingHeadResultEntity[] ToArray()
        {
            return ToList().ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> ToList(int count)
        {
            var list = new List<DosingHeadResultEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"DosingHeadResultEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DosingHeadResultEntity[] ToArray(int count)
        {
            return ToList(count).ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByEntityId(long? EntityId)
        {
            return SelectBy("EntityId", EntityId, string.Empty);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByTaskId(long? TaskId)
        {
            return SelectBy("TaskId", TaskId, string.Empty);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByItemId(long? ItemId)
        {
            return SelectBy("ItemId", ItemId, string.Empty);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByResultId(long? ResultId)
        {
            return SelectBy("ResultId", ResultId, string.Empty);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByEntityId(long? EntityId, int count)
        {
            return SelectBy("EntityId", EntityId, LimitClause(count));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByTaskId(long? TaskId, int count)
        {
            return SelectBy("TaskId", TaskId, LimitClause(count));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByItemId(long? ItemId, int count)
        {
            return SelectBy("ItemId", ItemId, LimitClause(count));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<DosingHeadResultEntity> SelectByResultId(long? ResultId, int count)
        {
            return SelectBy("ResultId", ResultId, LimitClause(count));
        }

        private static string LimitClause(int count)
        {
            return " ORDER BY \"EntityId\" LIMIT(" + count + ")";
        }

        private ICollection<DosingHeadResultEntity> SelectBy(string column, long? value, string suffix)
        {
            var list = new List<DosingHeadResultEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (value.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"DosingHeadResultEntity\" WHERE \"" + column + "\"=@" + column + suffix;
                    AddParameterWithValue(command, "@" + column, DbType.Int64, value);
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"DosingHeadResultEntity\" WHERE \"" + column + "\" IS NULL" + suffix;
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<DosingHeadResultEntity> list)
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var entity = new DosingHeadResultEntity();
                    entity.EntityId = Convert.ToInt64(reader["EntityId"]);
                    entity.CreatedAt = (DateTime)reader["CreatedAt"];
                    entity.TaskId = Convert.ToInt64(reader["TaskId"]);
                    entity.ItemId = Convert.ToInt64(reader["ItemId"]);
                    entity.ResultId = Convert.ToInt64(reader["ResultId"]);
                    entity.SubstanceName = ReadString(reader, "SubstanceName");
                    entity.LotId = ReadString(reader, "LotId");
                    entity.HeadFillingDate = ReadNullable<DateTime>(reader, "HeadFillingDate");
                    entity.ExpiryDate = ReadNullable<DateTime>(reader, "ExpiryDate");
                    entity.Id1Name = ReadString(reader, "Id1Name");
                    entity.Id1Value = ReadString(reader, "Id1Value");
                    entity.Id2Name = ReadString(reader, "Id2Name");
                    entity.Id2Value = ReadString(reader, "Id2Value");
                    entity.Id3Name = ReadString(reader, "Id3Name");
                    entity.Id3Value = ReadString(reader, "Id3Value");
                    entity.MolarMass = ReadNullable<decimal>(reader, "MolarMass");
                    entity.Purity = ReadNullable<decimal>(reader, "Purity");
                    entity.Density = ReadNullable<decimal>(reader, "Density");
                    entity.HeadId = reader.IsDBNull(reader.GetOrdinal("HeadId")) ? null : reader["HeadId"] as byte[];
                    entity.HeadType = ReadString(reader, "HeadType");
                    entity.IsLiquidHead = (bool)reader["IsLiquidHead"];
                    list.Add(entity);
                }
            }
        }

        private static string ReadString(IDataRecord record, string name)
        {
            return record.IsDBNull(record.GetOrdinal(name)) ? null : record[name] as string;
        }

        private static T? ReadNullable<T>(IDataRecord record, string name) where T : struct
        {
            return record.IsDBNull(record.GetOrdinal(name)) ? (T?)null : (T)record[name];
        }

        private static void CheckLength(string value, string name)
        {
            if (value != null && value.Length > 32)
            {
                throw new ArgumentException("Max length for " + name + " is 32");
            }
        }

        private static void CheckLengths(string SubstanceName, string LotId, string Id1Name, string Id1Value, string Id2Name, string Id2Value, string Id3Name, string Id3Value, string HeadType)
        {
            CheckLength(SubstanceName, "SubstanceName");
            CheckLength(LotId, "LotId");
            CheckLength(Id1Name, "Id1Name");
            CheckLength(Id1Value, "Id1Value");
            CheckLength(Id2Name, "Id2Name");
            CheckLength(Id2Value, "Id2Value");
            CheckLength(Id3Name, "Id3Name");
            CheckLength(Id3Value, "Id3Value");
            CheckLength(HeadType, "HeadType");
        }

        private void AddParameterWithValue(IDbCommand command, string name, DbType type, object value)
        {
            _commandFactory.AddParameter(command, name, type);
            SetValue(command, name, value);
        }

        private static void SetValue(IDbCommand command, string name, object value)
        {
            ((IDataParameter)command.Parameters[name]).Value = value ?? DBNull.Value;
        }

        private void AddDataParameters(IDbCommand command)
        {
            _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
            _commandFactory.AddParameter(command, "@TaskId", DbType.Int64);
            _commandFactory.AddParameter(command, "@ItemId", DbType.Int64);
            _commandFactory.AddParameter(command, "@ResultId", DbType.Int64);
            _commandFactory.AddParameter(command, "@SubstanceName", DbType.String);
            _commandFactory.AddParameter(command, "@LotId", DbType.String);
            _commandFactory.AddParameter(command, "@HeadFillingDate", DbType.DateTime);
            _commandFactory.AddParameter(command, "@ExpiryDate", DbType.DateTime);
            _commandFactory.AddParameter(command, "@Id1Name", DbType.String);
            _commandFactory.AddParameter(command, "@Id1Value", DbType.String);
            _commandFactory.AddParameter(command, "@Id2Name", DbType.String);
            _commandFactory.AddParameter(command, "@Id2Value", DbType.String);
            _commandFactory.AddParameter(command, "@Id3Name", DbType.String);
            _commandFactory.AddParameter(command, "@Id3Value", DbType.String);
            _commandFactory.AddParameter(command, "@MolarMass", DbType.Decimal);
            _commandFactory.AddParameter(command, "@Purity", DbType.Decimal);
            _commandFactory.AddParameter(command, "@Density", DbType.Decimal);
            _commandFactory.AddParameter(command, "@HeadId", DbType.Binary);
            _commandFactory.AddParameter(command, "@HeadType", DbType.String);
            _commandFactory.AddParameter(command, "@IsLiquidHead", DbType.Boolean);
        }

        private static void SetDataValues(IDbCommand command, DosingHeadResultEntity item)
        {
            SetValue(command, "@CreatedAt", item.CreatedAt);
            SetValue(command, "@TaskId", item.TaskId);
            SetValue(command, "@ItemId", item.ItemId);
            SetValue(command, "@ResultId", item.ResultId);
            SetValue(command, "@SubstanceName", item.SubstanceName);
            SetValue(command, "@LotId", item.LotId);
            SetValue(command, "@HeadFillingDate", item.HeadFillingDate);
            SetValue(command, "@ExpiryDate", item.ExpiryDate);
            SetValue(command, "@Id1Name", item.Id1Name);
            SetValue(command, "@Id1Value", item.Id1Value);
            SetValue(command, "@Id2Name", item.Id2Name);
            SetValue(command, "@Id2Value", item.Id2Value);
            SetValue(command, "@Id3Name", item.Id3Name);
            SetValue(command, "@Id3Value", item.Id3Value);
            SetValue(command, "@MolarMass", item.MolarMass);
            SetValue(command, "@Purity", item.Purity);
            SetValue(command, "@Density", item.Density);
            SetValue(command, "@HeadId", item.HeadId);
            SetValue(command, "@HeadType", item.HeadType);
            SetValue(command, "@IsLiquidHead", item.IsLiquidHead);
        }

        private void AddDataParameters(IDbCommand command, DateTime? CreatedAt, long? TaskId, long? ItemId, long? ResultId, string SubstanceName, string LotId, DateTime? HeadFillingDate, DateTime? ExpiryDate, string Id1Name, string Id1Value, string Id2Name, string Id2Value, string Id3Name, string Id3Value, decimal? MolarMass, decimal? Purity, decimal? Density, byte[] HeadId, string HeadType, bool? IsLiquidHead)
        {
            AddParameterWithValue(command, "@CreatedAt", DbType.DateTime, CreatedAt);
            AddParameterWithValue(command, "@TaskId", DbType.Int64, TaskId);
            AddParameterWithValue(command, "@ItemId", DbType.Int64, ItemId);
            AddParameterWithValue(command, "@ResultId", DbType.Int64, ResultId);
            AddParameterWithValue(command, "@SubstanceName", DbType.String, SubstanceName);
            AddParameterWithValue(command, "@LotId", DbType.String, LotId);
            AddParameterWithValue(command, "@HeadFillingDate", DbType.DateTime, HeadFillingDate);
            AddParameterWithValue(command, "@ExpiryDate", DbType.DateTime, ExpiryDate);
            AddParameterWithValue(command, "@Id1Name", DbType.String, Id1Name);
            AddParameterWithValue(command, "@Id1Value", DbType.String, Id1Value);
            AddParameterWithValue(command, "@Id2Name", DbType.String, Id2Name);
            AddParameterWithValue(command, "@Id2Value", DbType.String, Id2Value);
            AddParameterWithValue(command, "@Id3Name", DbType.String, Id3Name);
            AddParameterWithValue(command, "@Id3Value", DbType.String, Id3Value);
            AddParameterWithValue(command, "@MolarMass", DbType.Decimal, MolarMass);
            AddParameterWithValue(command, "@Purity", DbType.Decimal, Purity);
            AddParameterWithValue(command, "@Density", DbType.Decimal, Density);
            AddParameterWithValue(command, "@HeadId", DbType.Binary, HeadId);
            AddParameterWithValue(command, "@HeadType", DbType.String, HeadType);
            AddParameterWithValue(command, "@IsLiquidHead", DbType.Boolean, IsLiquidHead);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(DosingHeadResultEntity item)
        {
            item.EntityId = Create(item.CreatedAt, item.TaskId, item.ItemId, item.ResultId, item.SubstanceName, item.LotId, item.HeadFillingDate, item.ExpiryDate, item.Id1Name, item.Id1Value, item.Id2Name, item.Id2Value, item.Id3Name, item.Id3Value, item.MolarMass, item.Purity, item.Density, item.HeadId, item.HeadType, item.IsLiquidHead);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(DateTime? CreatedAt, long? TaskId, long? ItemId, long? ResultId, string SubstanceName, string LotId, DateTime? HeadFillingDate, DateTime? ExpiryDate, string Id1Name, string Id1Value, string Id2Name, string Id2Value, string Id3Name, string Id3Value, decimal? MolarMass, decimal? Purity, decimal? Density, byte[] HeadId, string HeadType, bool? IsLiquidHead)
        {
            CheckLengths(SubstanceName, LotId, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, HeadType);
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"DosingHeadResultEntity\" (" + InsertColumns + ")  VALUES (" + InsertValues + ")";
                AddDataParameters(command, CreatedAt, TaskId, ItemId, ResultId, SubstanceName, LotId, HeadFillingDate, ExpiryDate, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density, HeadId, HeadType, IsLiquidHead);
                command.ExecuteNonQuery();
                return _commandFactory.LastInsertRowId;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, DateTime? CreatedAt, long? TaskId, long? ItemId, long? ResultId, string SubstanceName, string LotId, DateTime? HeadFillingDate, DateTime? ExpiryDate, string Id1Name, string Id1Value, string Id2Name, string Id2Value, string Id3Name, string Id3Value, decimal? MolarMass, decimal? Purity, decimal? Density, byte[] HeadId, string HeadType, bool? IsLiquidHead)
        {
            CheckLengths(SubstanceName, LotId, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, HeadType);
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"DosingHeadResultEntity\" (\"EntityId\", " + InsertColumns + ")  VALUES (@EntityId, " + InsertValues + ")";
                AddParameterWithValue(command, "@EntityId", DbType.Int64, EntityId);
                AddDataParameters(command, CreatedAt, TaskId, ItemId, ResultId, SubstanceName, LotId, HeadFillingDate, ExpiryDate, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density, HeadId, HeadType, IsLiquidHead);
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<DosingHeadResultEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                foreach (DosingHeadResultEntity item in items)
                {
                    CheckLengths(item.SubstanceName, item.LotId, item.Id1Name, item.Id1Value, item.Id2Name, item.Id2Value, item.Id3Name, item.Id3Value, item.HeadType);
                }
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"DosingHeadResultEntity\" (" + InsertColumns + ") VALUES (" + InsertValues + ")";
                AddDataParameters(command);
                foreach (DosingHeadResultEntity item in items)
                {
                    SetDataValues(command, item);
                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(DosingHeadResultEntity item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"DosingHeadResultEntity\" WHERE \"EntityId\" = @EntityId";
                AddParameterWithValue(command, "@EntityId", DbType.Int64, item.EntityId);
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<DosingHeadResultEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            if (items.Any(item => item.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"DosingHeadResultEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                foreach (DosingHeadResultEntity item in items)
                {
                    SetValue(command, "@EntityId", item.EntityId);
                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            return DeleteBy("EntityId", EntityId);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTaskId(long TaskId)
        {
            return DeleteBy("TaskId", TaskId);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByItemId(long ItemId)
        {
            return DeleteBy("ItemId", ItemId);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByResultId(long ResultId)
        {
            return DeleteBy("ResultId", ResultId);
        }

        private int DeleteBy(string column, long value)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"DosingHeadResultEntity\" WHERE \"" + column + "\"=@" + column;
                AddParameterWithValue(command, "@" + column, DbType.Int64, value);
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"DosingHeadResultEntity\"";
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(DosingHeadResultEntity item)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = UpdateStatement;
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                SetValue(command, "@EntityId", item.EntityId);
                AddDataParameters(command);
                SetDataValues(command, item);
                int updated = command.ExecuteNonQuery();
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
        private void Update(IEnumerable<DosingHeadResultEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = UpdateStatement;
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                AddDataParameters(command);
                command.Prepare();
                foreach (DosingHeadResultEntity item in items)
                {
                    SetValue(command, "@EntityId", item.EntityId);
                    SetDataValues(command, item);
                    int updated = command.ExecuteNonQuery();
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
        public void Save(DosingHeadResultEntity item)
        {
            if (item.IsNew)
            {
                Create(item);
                return;
            }
            Update(item);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<DosingHeadResultEntity> items)
        {
            Update(items.Where(item => !item.IsNew));
            Create(items.Where(item => item.IsNew));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"DosingHeadResultEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
