namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Database;

    public class TypeDataEntityRepository : ITypeDataEntityRepository, IRepository<TypeDataEntity>
    {
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private TypeDataEntityRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public TypeDataEntityRepository(ICommandFactory commandFactory)
        {
            this._commandFactory = commandFactory.ThrowIfNull("commandFactory");
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> ToList()
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"TypeDataEntity\"";
                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public TypeDataEntity[] ToArray()
        {
            var list = this.ToList();
            return list.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> ToList(Int32 count)
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = String.Format("SELECT * FROM \"TypeDataEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public TypeDataEntity[] ToArray(Int32 count)
        {
            var list = this.ToList(count);
            return list.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> SelectByEntityId( Int64? EntityId )
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                if (EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"EntityId\"=@EntityId";
                    this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter) command.Parameters["@EntityId"]).Value = EntityId.Value;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"EntityId\" IS NULL";
                }

                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> SelectByKey( String Key )
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                if (Key != null)
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"Key\"=@Key";
                    this._commandFactory.AddParameter(command, "@Key", DbType.String);
                    ((IDataParameter) command.Parameters["@Key"]).Value = Key;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"Key\" IS NULL";
                }

                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> SelectByEntityId( Int64? EntityId, Int32 count )
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                if (EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter) command.Parameters["@EntityId"]).Value = EntityId.Value;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ICollection<TypeDataEntity> SelectByKey( String Key, Int32 count )
        {
            var list = new List<TypeDataEntity>();
            using (var command = this._commandFactory.CreateCommand())
            {
                if (Key != null)
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"Key\"=@Key ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    this._commandFactory.AddParameter(command, "@Key", DbType.String);
                    ((IDataParameter) command.Parameters["@Key"]).Value = Key;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TypeDataEntity\" WHERE \"Key\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                this.ExecuteReader(command, list);
            }

            return list;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<TypeDataEntity> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new TypeDataEntity();
                    item.EntityId = Convert.ToInt64(reader["EntityId"]);
                    item.Key = reader["Key"] as String;
                    item.Value = reader.IsDBNull(reader.GetOrdinal("Value")) ? null : reader["Value"] as String;
                    item.CreatedAt = (DateTime) reader["CreatedAt"];
                    list.Add(item);
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private void Create(TypeDataEntity item)
        {
            item.EntityId = this.Create(item.Key, item.Value, item.CreatedAt);
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int64? Create(String Key, String Value, DateTime? CreatedAt)
        {
            if (Key != null && Key.Length > TypeDataEntity.Key_Max_Length)
            {
                throw new ArgumentException("Max length for Key is 32");
            }
            if (Value != null && Value.Length > TypeDataEntity.Value_Max_Length)
            {
                throw new ArgumentException("Max length for Value is 256");
            }
            Int64? lastInsertRowId;
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TypeDataEntity\" (\"Key\", \"Value\", \"CreatedAt\") " + " VALUES (@Key, @Value, @CreatedAt)";
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                ((IDataParameter) command.Parameters["@Key"]).Value = Key == null ? (object) DBNull.Value : Key;
                this._commandFactory.AddParameter(command, "@Value", DbType.String);
                ((IDataParameter) command.Parameters["@Value"]).Value = Value == null ? (object) DBNull.Value : Value;
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter) command.Parameters["@CreatedAt"]).Value = (Object) CreatedAt ?? DBNull.Value;
                command.ExecuteNonQuery();
                lastInsertRowId = this._commandFactory.LastInsertRowId;
            }

            return lastInsertRowId;
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public void Create(Int64? EntityId, String Key, String Value, DateTime? CreatedAt)
        {
            if (Key != null && Key.Length > TypeDataEntity.Key_Max_Length)
            {
                throw new ArgumentException("Max length for Key is 32");
            }
            if (Value != null && Value.Length > TypeDataEntity.Value_Max_Length)
            {
                throw new ArgumentException("Max length for Value is 256");
            }
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TypeDataEntity\" (\"EntityId\", \"Key\", \"Value\", \"CreatedAt\") " + " VALUES (@EntityId, @Key, @Value, @CreatedAt)";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter) command.Parameters["@EntityId"]).Value = (Object) EntityId ?? DBNull.Value;
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                ((IDataParameter) command.Parameters["@Key"]).Value = Key == null ? (object) DBNull.Value : Key;
                this._commandFactory.AddParameter(command, "@Value", DbType.String);
                ((IDataParameter) command.Parameters["@Value"]).Value = Value == null ? (object) DBNull.Value : Value;
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter) command.Parameters["@CreatedAt"]).Value = (Object) CreatedAt ?? DBNull.Value;
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private void Create(IEnumerable<TypeDataEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (var command = this._commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.Key != null && item.Key.Length > TypeDataEntity.Key_Max_Length)
                    {
                        throw new ArgumentException("Max length for Key is 32");
                    }
                    if (item.Value != null && item.Value.Length > TypeDataEntity.Value_Max_Length)
                    {
                        throw new ArgumentException("Max length for Value is 256");
                    }
                }

                command.Parameters.Clear();

                command.CommandText = "INSERT INTO \"TypeDataEntity\" (\"Key\", \"Value\", \"CreatedAt\") VALUES (@Key, @Value, @CreatedAt)";
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                this._commandFactory.AddParameter(command, "@Value", DbType.String);
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                foreach (var item in items)
                {
                    ((IDataParameter) command.Parameters["@Key"]).Value = item.Key;
                    ((IDataParameter) command.Parameters["@Value"]).Value = item.Value == null ? (object) DBNull.Value : item.Value;
                    ((IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    command.ExecuteNonQuery();
                    item.EntityId = this._commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public void Delete(TypeDataEntity item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TypeDataEntity\" WHERE \"EntityId\" = @EntityId";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId == null ? (object) DBNull.Value : item.EntityId;
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public void Delete(IEnumerable<TypeDataEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            if (items.Any((i)=>i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TypeDataEntity\" WHERE \"EntityId\" = @EntityId";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();

                foreach (var item in items)
                {
                    ((IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId == null ? (object) DBNull.Value : item.EntityId;
                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int32 DeleteByEntityId(Int64 EntityId)
        {
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TypeDataEntity\" WHERE \"EntityId\"=@EntityId";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter) command.Parameters["@EntityId"]).Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int32 DeleteByKey(String Key)
        {
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TypeDataEntity\" WHERE \"Key\"=@Key";
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                ((IDataParameter) command.Parameters["@Key"]).Value = Key;
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int32 Purge()
        {
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TypeDataEntity\"";
                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private void Update(TypeDataEntity item)
        {
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TypeDataEntity\" SET \"Key\" = @Key, \"Value\" = @Value, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId == null ? (object) DBNull.Value : item.EntityId;
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                ((IDataParameter) command.Parameters["@Key"]).Value = item.Key;
                this._commandFactory.AddParameter(command, "@Value", DbType.String);
                ((IDataParameter) command.Parameters["@Value"]).Value = item.Value == null ? (object) DBNull.Value : item.Value;
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                var numberOfEntitiesDeleted = command.ExecuteNonQuery();
                if (numberOfEntitiesDeleted == 0)
                {
                    this.Create(item);
                }
                else if (numberOfEntitiesDeleted != 1)
                {
                    throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!",numberOfEntitiesDeleted));
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private void Update(IEnumerable<TypeDataEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TypeDataEntity\" SET \"Key\" = @Key, \"Value\" = @Value, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                this._commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                this._commandFactory.AddParameter(command, "@Key", DbType.String);
                this._commandFactory.AddParameter(command, "@Value", DbType.String);
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Prepare();

                foreach (var item in items)
                {
                    ((IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId == null ? (object) DBNull.Value : item.EntityId;
                    ((IDataParameter) command.Parameters["@Key"]).Value = item.Key;
                    ((IDataParameter) command.Parameters["@Value"]).Value = item.Value == null ? (object) DBNull.Value : item.Value;
                    ((IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    var numberOfEntitiesDeleted = command.ExecuteNonQuery();

                    if (numberOfEntitiesDeleted == 0)
                    {
                        this.Create(item);
                    }
                    else if (numberOfEntitiesDeleted != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!",numberOfEntitiesDeleted));
                    }
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public void Save(TypeDataEntity item)
        {
            if (item.IsNew)
            {
                this.Create(item);
            }
            else
            {
                this.Update(item);
            }
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public void Save(IEnumerable<TypeDataEntity> items)
        {
            this.Update(items.Where((i) => !i.IsNew));
            this.Create(items.Where((i) => i.IsNew));
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int32 Count()
        {
            using (var command = this._commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"TypeDataEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
