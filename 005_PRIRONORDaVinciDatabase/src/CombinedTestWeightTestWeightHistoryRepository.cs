namespace PRIRONOR.DaVinci.Database {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Database;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// A repository which works with underlying data from SQLite DB: CombinedTestWeightTestWeightHistory.
    /// </summary>
    /// <remarks>
    /// This class is auto-generated. Do not modify manually.
    /// </remarks>
    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public class CombinedTestWeightTestWeightHistoryRepository : ICombinedTestWeightTestWeightHistoryRepository, IRepository<CombinedTestWeightTestWeightHistory> {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private CombinedTestWeightTestWeightHistoryRepository() {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightHistoryRepository(ICommandFactory commandFactory) {
            _commandFactory = commandFactory.ThrowIfNull("commandFactory");

        }

        /// <summary>
        /// Loads all <see cref="CombinedTestWeightTestWeightHistory"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> ToList() {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\"";
                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads all <see cref="CombinedTestWeightTestWeightHistory"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightHistory[] ToArray() {
            var items = ToList();
            return items.ToArray();
        }

        /// <summary>
        /// Loads all <see cref="CombinedTestWeightTestWeightHistory"/> up to "count" items.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> ToList(int count) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = String.Format("SELECT * FROM \"CombinedTestWeightTestWeightHistory\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads all <see cref="CombinedTestWeightTestWeightHistory"/> up to "count" items.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightHistory[] ToArray(int count) {
            var items = ToList(count);
            return items.ToArray();
        }

        /// <summary>
        /// Loads the <see cref="CombinedTestWeightTestWeightHistory" /> with the specified <see cref="EntityId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByEntityId(Nullable<Int64> EntityId) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (EntityId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\" IS NULL";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads the <see cref="CombinedTestWeightTestWeightHistory" /> with the specified <see cref="CombinedTestWeightId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByCombinedTestWeightId(Nullable<Int64> CombinedTestWeightId) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (CombinedTestWeightId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"CombinedTestWeightId\" IS NULL";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId";
                    _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                    command.Parameters["@CombinedTestWeightId"].Value = CombinedTestWeightId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads the <see cref="CombinedTestWeightTestWeightHistory" /> with the specified <see cref="TestWeightId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByTestWeightId(Nullable<Int64> TestWeightId) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (TestWeightId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"TestWeightId\" IS NULL";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"TestWeightId\"=@TestWeightId";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    command.Parameters["@TestWeightId"].Value = TestWeightId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads up to "count" <see cref="CombinedTestWeightTestWeightHistory"/> with the specified <see cref="EntityId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByEntityId(Nullable<Int64> EntityId, int count) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (EntityId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads up to "count" <see cref="CombinedTestWeightTestWeightHistory"/> with the specified <see cref="CombinedTestWeightId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByCombinedTestWeightId(Nullable<Int64> CombinedTestWeightId, int count) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (CombinedTestWeightId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"CombinedTestWeightId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                    command.Parameters["@CombinedTestWeightId"].Value = CombinedTestWeightId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Loads up to "count" <see cref="CombinedTestWeightTestWeightHistory"/> with the specified <see cref="TestWeightId"/>.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightHistory> SelectByTestWeightId(Nullable<Int64> TestWeightId, int count) {
            List<CombinedTestWeightTestWeightHistory> list = new List<CombinedTestWeightTestWeightHistory>();
            using (var command = _commandFactory.CreateCommand()) {
                if (TestWeightId == null) {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"TestWeightId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                } else {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"TestWeightId\"=@TestWeightId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    command.Parameters["@TestWeightId"].Value = TestWeightId;
                }

                ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<CombinedTestWeightTestWeightHistory> list) {
            using (IDataReader reader = command.ExecuteReader()) {
                while (reader.Read()) {
                    CombinedTestWeightTestWeightHistory item = new CombinedTestWeightTestWeightHistory();
                    item.EntityId = Convert.ToInt64(reader["EntityId"]);
                    item.CombinedTestWeightId = Convert.ToInt64(reader["CombinedTestWeightId"]);
                    item.TestWeightId = Convert.ToInt64(reader["TestWeightId"]);
                    item.CreatedAt = (DateTime)reader["CreatedAt"];
                    list.Add(item);
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(CombinedTestWeightTestWeightHistory item) {
            item.EntityId = Create(CombinedTestWeightId: item.CombinedTestWeightId, TestWeightId: item.TestWeightId, CreatedAt: item.CreatedAt);
        }

        /// <summary>
        /// Creates a new item with the specified values.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> Create(Nullable<Int64> CombinedTestWeightId, Nullable<Int64> TestWeightId, Nullable<DateTime> CreatedAt) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightHistory\" (\"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\")  VALUES (@CombinedTestWeightId, @TestWeightId, @CreatedAt)";
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                command.Parameters["@CombinedTestWeightId"].Value = CombinedTestWeightId == null ? (object)DBNull.Value : (object)CombinedTestWeightId;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                command.Parameters["@TestWeightId"].Value = TestWeightId == null ? (object)DBNull.Value : (object)TestWeightId;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt == null ? (object)DBNull.Value : (object)CreatedAt;

                command.ExecuteNonQuery();
                return _commandFactory.LastInsertRowId;
            }
        }

        /// <summary>
        /// Creates a new item with the specified values, including values for columns with automatically generated values.  Should be used when importing backed-up data.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(Nullable<Int64> EntityId, Nullable<Int64> CombinedTestWeightId, Nullable<Int64> TestWeightId, Nullable<DateTime> CreatedAt) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightHistory\" (\"EntityId\", \"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\")  VALUES (@EntityId, @CombinedTestWeightId, @TestWeightId, @CreatedAt)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId == null ? (object)DBNull.Value : (object)EntityId;
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                command.Parameters["@CombinedTestWeightId"].Value = CombinedTestWeightId == null ? (object)DBNull.Value : (object)CombinedTestWeightId;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                command.Parameters["@TestWeightId"].Value = TestWeightId == null ? (object)DBNull.Value : (object)TestWeightId;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt == null ? (object)DBNull.Value : (object)CreatedAt;

                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<CombinedTestWeightTestWeightHistory> items) {
            if (!items.Any()) {
                return;
            }

            using (var command = _commandFactory.CreateCommand()) {
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightHistory\" (\"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\") VALUES (@CombinedTestWeightId, @TestWeightId, @CreatedAt)";
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);

                foreach (var item in items) {
                    command.Parameters["@CombinedTestWeightId"].Value = item.CombinedTestWeightId;
                    command.Parameters["@TestWeightId"].Value = item.TestWeightId;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;

                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(CombinedTestWeightTestWeightHistory item) {
            if (item.IsNew) {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = item.EntityId == null ? (object)DBNull.Value : (object)item.EntityId;
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<CombinedTestWeightTestWeightHistory> items) {
            if (!items.Any()) {
                return;
            }

            if (items.Any(i => i.IsNew)) {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();

                foreach (var item in items) {
                    command.Parameters["@EntityId"].Value = item.EntityId == null ? (object)DBNull.Value : (object)item.EntityId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes all found matching <see cref="CombinedTestWeightTestWeightHistory" /> with the specified EntityId.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(Int64 EntityId) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes all found matching <see cref="CombinedTestWeightTestWeightHistory" /> with the specified CombinedTestWeightId.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByCombinedTestWeightId(Int64 CombinedTestWeightId) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId";
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                command.Parameters["@CombinedTestWeightId"].Value = CombinedTestWeightId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes all found matching <see cref="CombinedTestWeightTestWeightHistory" /> with the specified TestWeightId.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTestWeightId(Int64 TestWeightId) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\" WHERE \"TestWeightId\"=@TestWeightId";
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                command.Parameters["@TestWeightId"].Value = TestWeightId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes all <see cref="CombinedTestWeightTestWeightHistory" />.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge() {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightHistory\"";
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(CombinedTestWeightTestWeightHistory item) {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "UPDATE \"CombinedTestWeightTestWeightHistory\" SET \"CombinedTestWeightId\" = @CombinedTestWeightId, \"TestWeightId\" = @TestWeightId, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = item.EntityId == null ? (object)DBNull.Value : (object)item.EntityId;
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                command.Parameters["@CombinedTestWeightId"].Value = item.CombinedTestWeightId;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                command.Parameters["@TestWeightId"].Value = item.TestWeightId;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = item.CreatedAt;

                int rows = command.ExecuteNonQuery();
                if (rows == 1) {
                    return;
                }
                if (rows == 0) {
                    Create(item);
                    return;
                }

                throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<CombinedTestWeightTestWeightHistory> items) {
            if (!items.Any()) {
                return;
            }

            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "UPDATE \"CombinedTestWeightTestWeightHistory\" SET \"CombinedTestWeightId\" = @CombinedTestWeightId, \"TestWeightId\" = @TestWeightId, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Prepare();

                foreach (var item in items) {
                    command.Parameters["@EntityId"].Value = item.EntityId == null ? (object)DBNull.Value : (object)item.EntityId;
                    command.Parameters["@CombinedTestWeightId"].Value = item.CombinedTestWeightId;
                    command.Parameters["@TestWeightId"].Value = item.TestWeightId;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;

                    int rows = command.ExecuteNonQuery();
                    if (rows == 1) {
                        continue;
                    }
                    if (rows == 0) {
                        Create(item);
                        continue;
                    }

                    throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(CombinedTestWeightTestWeightHistory item) {
            if (item.IsNew) {
                Create(item);
            } else {
                Update(item);
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<CombinedTestWeightTestWeightHistory> items) {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        /// <summary>
        /// Returns the number of <see cref="CombinedTestWeightTestWeightHistory" /> in the repository.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count() {
            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "SELECT COUNT(*) FROM \"CombinedTestWeightTestWeightHistory\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
