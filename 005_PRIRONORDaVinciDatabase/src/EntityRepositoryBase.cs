namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Common part of the table repositories whose table has an "EntityId" key and one column per
    /// entity property of the same name: select, insert, update and delete with parameters.
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    public abstract class EntityRepositoryBase<T> : IRepository<T>
        where T : class, new()
    {
        private const string IdColumn = "EntityId";

        private readonly ICommandFactory _commandFactory;

        private readonly string _table;

        private readonly PropertyInfo[] _columns;

        private readonly PropertyInfo _id;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRepositoryBase{T}"/> class.
        /// </summary>
        /// <param name="commandFactory">The command factory.</param>
        /// <param name="columns">The column names other than EntityId, in insert order.</param>
        protected EntityRepositoryBase(ICommandFactory commandFactory, params string[] columns)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
            _table = typeof(T).Name;
            _id = typeof(T).GetProperty(IdColumn);
            _columns = columns.Select(c => typeof(T).GetProperty(c)).ToArray();
        }

        public ICollection<T> ToList()
        {
            return Select(null, null, null);
        }

        public void Save(T item)
        {
            Save(new[] { item });
        }

        public void Save(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
            {
                if (GetId(item) == null || Update(item) == 0)
                {
                    long? id = Insert(GetId(item), _columns.Select(c => c.GetValue(item, null)).ToArray());
                    _id.SetValue(item, id, null);
                }
            }
        }

        public void Delete(IEnumerable<T> items)
        {
            if (items.Any(i => GetId(i) == null))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            foreach (T item in items)
            {
                DeleteBy(IdColumn, GetId(item));
            }
        }

        public int Purge()
        {
            return Execute("DELETE FROM \"" + _table + "\"", null, null).ExecuteNonQueryAndDispose();
        }

        public int Count()
        {
            using (IDbCommand command = Execute("SELECT COUNT(*) FROM \"" + _table + "\"", null, null))
            {
                return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Selects the rows whose <paramref name="column"/> equals <paramref name="value"/> (or is
        /// NULL when the value is null), ordered by EntityId, at most <paramref name="count"/> rows.
        /// </summary>
        protected ICollection<T> Select(string column, object value, int? count)
        {
            string sql = "SELECT * FROM \"" + _table + "\"";
            if (column != null)
            {
                sql += value == null ? " WHERE \"" + column + "\" IS NULL" : " WHERE \"" + column + "\"=@Value";
            }

            if (count != null)
            {
                sql += " ORDER BY \"EntityId\" LIMIT(@Count)";
            }

            var list = new List<T>();
            using (IDbCommand command = Execute(sql, value, count))
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new T();
                    _id.SetValue(item, Convert.ToInt64(reader[IdColumn], CultureInfo.InvariantCulture), null);
                    foreach (PropertyInfo column2 in _columns)
                    {
                        object raw = reader[column2.Name];
                        Type type = Nullable.GetUnderlyingType(column2.PropertyType) ?? column2.PropertyType;
                        column2.SetValue(item, raw is DBNull ? null : (raw.GetType() == type ? raw : Convert.ChangeType(raw, type, CultureInfo.InvariantCulture)), null);
                    }

                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Deletes the rows whose <paramref name="column"/> equals <paramref name="value"/>.
        /// </summary>
        protected int DeleteBy(string column, object value)
        {
            return Execute("DELETE FROM \"" + _table + "\" WHERE \"" + column + "\"=@Value", value, null).ExecuteNonQueryAndDispose();
        }

        /// <summary>
        /// Inserts a row with the given column values (in the order of the columns) and returns its
        /// EntityId; with a null <paramref name="entityId"/> the database assigns it.
        /// </summary>
        protected long? Insert(long? entityId, params object[] values)
        {
            IEnumerable<string> names = _columns.Select(c => c.Name);
            if (entityId != null)
            {
                names = new[] { IdColumn }.Concat(names);
                values = new object[] { entityId }.Concat(values).ToArray();
            }

            string sql = "INSERT INTO \"" + _table + "\" (\"" + string.Join("\", \"", names.ToArray()) + "\") VALUES ("
                         + string.Join(", ", values.Select((v, i) => "@P" + i).ToArray()) + ")";
            using (IDbCommand command = Execute(sql, null, null))
            {
                AddValues(command, values);
                command.ExecuteNonQuery();
            }

            return entityId ?? _commandFactory.LastInsertRowId;
        }

        private int Update(T item)
        {
            string sql = "UPDATE \"" + _table + "\" SET "
                         + string.Join(", ", _columns.Select((c, i) => "\"" + c.Name + "\" = @P" + i).ToArray())
                         + " WHERE \"EntityId\" = @Value";
            using (IDbCommand command = Execute(sql, GetId(item), null))
            {
                AddValues(command, _columns.Select(c => c.GetValue(item, null)).ToArray());
                return command.ExecuteNonQuery();
            }
        }

        private long? GetId(T item)
        {
            return (long?)_id.GetValue(item, null);
        }

        private IDbCommand Execute(string sql, object value, int? count)
        {
            IDbCommand command = _commandFactory.CreateCommand();
            command.CommandText = sql;
            if (value != null)
            {
                AddValue(command, "@Value", value);
            }

            if (count != null)
            {
                AddValue(command, "@Count", count.Value);
            }

            return command;
        }

        private void AddValues(IDbCommand command, object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                AddValue(command, "@P" + i, values[i]);
            }
        }

        private void AddValue(IDbCommand command, string name, object value)
        {
            IDbDataParameter parameter = _commandFactory.AddParameter(command, name, ToDbType(value));
            parameter.Value = value ?? DBNull.Value;
        }

        private static DbType ToDbType(object value)
        {
            if (value is long) return DbType.Int64;
            if (value is int) return DbType.Int32;
            if (value is DateTime) return DbType.DateTime;
            if (value is decimal) return DbType.Decimal;
            if (value is bool) return DbType.Boolean;
            if (value is Guid) return DbType.Guid;
            return DbType.String;
        }
    }

    /// <summary>
    /// Runs a command and disposes it.
    /// </summary>
    internal static class DbCommandExtensions
    {
        public static int ExecuteNonQueryAndDispose(this IDbCommand command)
        {
            using (command)
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
