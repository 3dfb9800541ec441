namespace PRIRONOR.DaVinci.Database
{
	using Spectra.Database;
	using System;
    using System.Collections.Generic;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using Spectra.BaseFramework;

	public class UserEntityRepository : IUserEntityRepository, IRepository<UserEntity>
	{
		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        readonly ICommandFactory _commandFactory;

		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        UserEntityRepository()
		{
		}

		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public UserEntityRepository(ICommandFactory commandFactory)
		{
			_commandFactory = commandFactory.ThrowIfNull("commandFactory");
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<UserEntity> ToList()
        {
            var reval = new List<UserEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"UserEntity\"";
                ExecuteReader(command, reval);
            }
            return reval;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public UserEntity[] ToArray()
        {
            var list = ToList();
            return list.ToArray();
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<UserEntity> ToList(int count)
        {
            var reval = new List<UserEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = String.Format("SELECT * FROM \"UserEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, reval);
            }
            return reval;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public UserEntity[] ToArray(int count)
        {
            var list = ToList(count);
            return list.ToArray();
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<UserEntity> SelectByEntityId(long? EntityId)
		{
			var list = new List<UserEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"EntityId\" IS NULL";
                }
				ExecuteReader(command, list);
			}
			return list;
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<UserEntity> SelectByUserName(string UserName)
		{
			var list = new List<UserEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
                if (UserName != null)
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"UserName\"=@UserName";
                    _commandFactory.AddParameter(command, "@UserName", DbType.String);
                    ((IDataParameter)command.Parameters["@UserName"]).Value = UserName;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"UserName\" IS NULL";
                }
				ExecuteReader(command, list);
			}
			return list;
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<UserEntity> SelectByEntityId(long? EntityId, int count)
        {
            var list = new List<UserEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<UserEntity> SelectByUserName(string UserName, int count)
        {
            var list = new List<UserEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if (UserName != null)
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"UserName\"=@UserName ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@UserName", DbType.String);
                    ((IDataParameter)command.Parameters["@UserName"]).Value = UserName;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"UserEntity\" WHERE \"UserName\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		void ExecuteReader(IDbCommand command, List<UserEntity> list)
		{
			using (IDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var newItem = new UserEntity();
                    newItem.EntityId = Convert.ToInt64(reader["EntityId"]);
                    newItem.CreatedAt = (DateTime) reader["CreatedAt"];
                    newItem.UserName = reader["UserName"] as string;
                    newItem.FirstName = reader.IsDBNull(reader.GetOrdinal("FirstName")) ? null : reader["FirstName"] as string;
                    newItem.LastName = reader.IsDBNull(reader.GetOrdinal("LastName")) ? null : reader["LastName"] as string;
                    newItem.IsActive = (bool) reader["IsActive"];
                    newItem.Data1 = reader.IsDBNull(reader.GetOrdinal("Data1")) ? null : reader["Data1"] as byte[];
                    newItem.Data2 = reader.IsDBNull(reader.GetOrdinal("Data2")) ? null : reader["Data2"] as byte[];
                    newItem.Data3 = reader.IsDBNull(reader.GetOrdinal("Data3")) ? null : reader["Data3"] as byte[];
                    newItem.Language = reader.IsDBNull(reader.GetOrdinal("Language")) ? (Int32?) null : Convert.ToInt32(reader["Language"]);
					list.Add(newItem);
				}
			}
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		void Create(UserEntity item)
		{
            item.EntityId = Create(item.CreatedAt, item.UserName, item.FirstName, item.LastName, item.IsActive, item.Data1, item.Data2, item.Data3, item.Language);
		}
		
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public Int64? Create(DateTime? CreatedAt, String UserName, String FirstName, String LastName, Boolean? IsActive, Byte[] Data1, Byte[] Data2, Byte[] Data3, Int32? Language)
		{
			if (UserName != null && UserName.Length > 32) 
			{
				throw new ArgumentException("Max length for UserName is 32");
			}
			if (FirstName != null && FirstName.Length > 32) 
			{
				throw new ArgumentException("Max length for FirstName is 32");
			}
			if (LastName != null && LastName.Length > 32) 
			{
				throw new ArgumentException("Max length for LastName is 32");
			}

			long? reval;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"UserEntity\" (\"CreatedAt\", \"UserName\", \"FirstName\", \"LastName\", \"IsActive\", \"Data1\", \"Data2\", \"Data3\", \"Language\") "+
				" VALUES (@CreatedAt, @UserName, @FirstName, @LastName, @IsActive, @Data1, @Data2, @Data3, @Language)";
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object) CreatedAt : DBNull.Value;
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				((IDataParameter)command.Parameters["@UserName"]).Value = UserName == null ? DBNull.Value : (object) UserName;
				_commandFactory.AddParameter(command, "@FirstName", DbType.String);
				((IDataParameter)command.Parameters["@FirstName"]).Value = FirstName == null ? DBNull.Value : (object) FirstName;
				_commandFactory.AddParameter(command, "@LastName", DbType.String);
				((IDataParameter)command.Parameters["@LastName"]).Value = LastName == null ? DBNull.Value : (object) LastName;
                _commandFactory.AddParameter(command, "@IsActive", DbType.Boolean);
                ((IDataParameter)command.Parameters["@IsActive"]).Value = IsActive.HasValue ? (object) IsActive : DBNull.Value;
				_commandFactory.AddParameter(command, "@Data1", DbType.Binary);
				((IDataParameter)command.Parameters["@Data1"]).Value = Data1 == null ? DBNull.Value : (object)Data1;
				_commandFactory.AddParameter(command, "@Data2", DbType.Binary);
				((IDataParameter)command.Parameters["@Data2"]).Value = Data2 == null ? DBNull.Value : (object)Data2;
				_commandFactory.AddParameter(command, "@Data3", DbType.Binary);
				((IDataParameter)command.Parameters["@Data3"]).Value = Data3 == null ? DBNull.Value : (object)Data3;
                _commandFactory.AddParameter(command, "@Language", DbType.Int32);
                ((IDataParameter)command.Parameters["@Language"]).Value = Language.HasValue ? (object) Language : DBNull.Value;
				command.ExecuteNonQuery();
                reval = _commandFactory.LastInsertRowId;
			}
			return reval;
		}


        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(Int64? EntityId, DateTime? CreatedAt, String UserName, String FirstName, String LastName, Boolean? IsActive, Byte[] Data1, Byte[] Data2, Byte[] Data3, Int32? Language)
        {
            if(UserName != null && UserName.Length > 32)
            {
                throw new ArgumentException("Max length for UserName is 32");
            }
            if(FirstName != null && FirstName.Length > 32)
            {
                throw new ArgumentException("Max length for FirstName is 32");
            }
            if(LastName != null && LastName.Length > 32)
            {
                throw new ArgumentException("Max length for LastName is 32");
            }

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"UserEntity\" (\"EntityId\", \"CreatedAt\", \"UserName\", \"FirstName\", \"LastName\", \"IsActive\", \"Data1\", \"Data2\", \"Data3\", \"Language\") " + 
                " VALUES (@EntityId, @CreatedAt, @UserName, @FirstName, @LastName, @IsActive, @Data1, @Data2, @Data3, @Language)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId.HasValue ? (object) EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object) CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                ((IDataParameter)command.Parameters["@UserName"]).Value = UserName == null ? DBNull.Value : (object) UserName;
                _commandFactory.AddParameter(command, "@FirstName", DbType.String);
                ((IDataParameter)command.Parameters["@FirstName"]).Value = FirstName == null ? DBNull.Value : (object) FirstName;
                _commandFactory.AddParameter(command, "@LastName", DbType.String);
                ((IDataParameter)command.Parameters["@LastName"]).Value = LastName == null ? DBNull.Value : (object) LastName;
                _commandFactory.AddParameter(command, "@IsActive", DbType.Boolean);
                ((IDataParameter)command.Parameters["@IsActive"]).Value = IsActive.HasValue ? (object) IsActive : DBNull.Value;
                _commandFactory.AddParameter(command, "@Data1", DbType.Binary);
                ((IDataParameter)command.Parameters["@Data1"]).Value = Data1 == null ? DBNull.Value : (object)Data1;
                _commandFactory.AddParameter(command, "@Data2", DbType.Binary);
                ((IDataParameter)command.Parameters["@Data2"]).Value = Data2 == null ? DBNull.Value : (object)Data2;
                _commandFactory.AddParameter(command, "@Data3", DbType.Binary);
                ((IDataParameter)command.Parameters["@Data3"]).Value = Data3 == null ? DBNull.Value : (object)Data3;
                _commandFactory.AddParameter(command, "@Language", DbType.Int32);
                ((IDataParameter)command.Parameters["@Language"]).Value = Language.HasValue ? (object) Language : DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
  
		
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		void Create(IEnumerable<UserEntity> items)
		{
			if (!items.Any())
			{
				return;
			}
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				foreach (var item in items)
				{
					if (item.UserName != null && item.UserName.Length > 32)
					{
						throw new ArgumentException("Max length for UserName is 32");
					}
					if (item.FirstName != null && item.FirstName.Length > 32)
					{
						throw new ArgumentException("Max length for FirstName is 32");
					}
					if (item.LastName != null && item.LastName.Length > 32)
					{
						throw new ArgumentException("Max length for LastName is 32");
					}
				}
				command.Parameters.Clear();
				command.CommandText = "INSERT INTO \"UserEntity\" (\"CreatedAt\", \"UserName\", \"FirstName\", \"LastName\", \"IsActive\", \"Data1\", \"Data2\", \"Data3\", \"Language\") VALUES (@CreatedAt, @UserName, @FirstName, @LastName, @IsActive, @Data1, @Data2, @Data3, @Language)";
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				_commandFactory.AddParameter(command, "@FirstName", DbType.String);
				_commandFactory.AddParameter(command, "@LastName", DbType.String);
                _commandFactory.AddParameter(command, "@IsActive", DbType.Boolean);
				_commandFactory.AddParameter(command, "@Data1", DbType.Binary);
				_commandFactory.AddParameter(command, "@Data2", DbType.Binary);
				_commandFactory.AddParameter(command, "@Data3", DbType.Binary);
                _commandFactory.AddParameter(command, "@Language", DbType.Int32);
				foreach (var item in items)
				{
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@UserName"]).Value = item.UserName;
					((IDataParameter)command.Parameters["@FirstName"]).Value = item.FirstName == null ? DBNull.Value : (object) item.FirstName;
					((IDataParameter)command.Parameters["@LastName"]).Value = item.LastName == null ? DBNull.Value : (object) item.LastName;
                    ((IDataParameter)command.Parameters["@IsActive"]).Value = item.IsActive;
					((IDataParameter)command.Parameters["@Data1"]).Value = item.Data1 == null ? DBNull.Value : (object)item.Data1;
					((IDataParameter)command.Parameters["@Data2"]).Value = item.Data2 == null ? DBNull.Value : (object)item.Data2;
					((IDataParameter)command.Parameters["@Data3"]).Value = item.Data3 == null ? DBNull.Value : (object)item.Data3;
                    ((IDataParameter)command.Parameters["@Language"]).Value = item.Language.HasValue ? (object) item.Language : DBNull.Value;
					command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}
		
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(UserEntity item)
		{
			if (item.IsNew)
			{
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
			}
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"UserEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : DBNull.Value;
                command.ExecuteNonQuery();
            }
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<UserEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            if (items.Any(i => i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"UserEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : DBNull.Value;
                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByEntityId(Int64 EntityId)
		{
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"UserEntity\" WHERE \"EntityId\"=@EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
				return command.ExecuteNonQuery();
			}
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByUserName(String UserName)
		{
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"UserEntity\" WHERE \"UserName\"=@UserName";
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				((IDataParameter)command.Parameters["@UserName"]).Value = UserName;
				return command.ExecuteNonQuery();
			}
		}

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"UserEntity\"";
                return command.ExecuteNonQuery();
            }
        }
		
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		void Update(UserEntity item)
		{
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"UserEntity\" SET "+
				"\"CreatedAt\" = @CreatedAt, " +
				"\"UserName\" = @UserName, " +
				"\"FirstName\" = @FirstName, " +
				"\"LastName\" = @LastName, " +
				"\"IsActive\" = @IsActive, " +
				"\"Data1\" = @Data1, " +
				"\"Data2\" = @Data2, " +
				"\"Data3\" = @Data3, " +
				"\"Language\" = @Language WHERE "+
				"\"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				((IDataParameter)command.Parameters["@UserName"]).Value = item.UserName;
				_commandFactory.AddParameter(command, "@FirstName", DbType.String);
				((IDataParameter)command.Parameters["@FirstName"]).Value = item.FirstName == null ? DBNull.Value : (object) item.FirstName;
				_commandFactory.AddParameter(command, "@LastName", DbType.String);
				((IDataParameter)command.Parameters["@LastName"]).Value = item.LastName == null ? DBNull.Value : (object) item.LastName;
                _commandFactory.AddParameter(command, "@IsActive", DbType.Boolean);
                ((IDataParameter)command.Parameters["@IsActive"]).Value = item.IsActive;
				_commandFactory.AddParameter(command, "@Data1", DbType.Binary);
				((IDataParameter)command.Parameters["@Data1"]).Value = item.Data1 == null ? DBNull.Value : (object)item.Data1;
				_commandFactory.AddParameter(command, "@Data2", DbType.Binary);
				((IDataParameter)command.Parameters["@Data2"]).Value = item.Data2 == null ? DBNull.Value : (object)item.Data2;
				_commandFactory.AddParameter(command, "@Data3", DbType.Binary);
				((IDataParameter)command.Parameters["@Data3"]).Value = item.Data3 == null ? DBNull.Value : (object)item.Data3;
                _commandFactory.AddParameter(command, "@Language", DbType.Int32);
                ((IDataParameter)command.Parameters["@Language"]).Value = item.Language.HasValue ? (object) item.Language : DBNull.Value;
				var result = command.ExecuteNonQuery();
                if (result == 0)
                {
                    Create(item);
                }
                else if (result != 1)
                {
                    throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
                }

			}
		}
		
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		void Update(IEnumerable<UserEntity> items)
		{
			if (!items.Any())
			{
				return;
			}
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"UserEntity\" SET "+
				"\"CreatedAt\" = @CreatedAt, " +
				"\"UserName\" = @UserName, " +
				"\"FirstName\" = @FirstName, " +
				"\"LastName\" = @LastName, " +
				"\"IsActive\" = @IsActive, " +
				"\"Data1\" = @Data1, " +
				"\"Data2\" = @Data2, " +
				"\"Data3\" = @Data3, " +
				"\"Language\" = @Language WHERE "+
				"\"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				_commandFactory.AddParameter(command, "@FirstName", DbType.String);
				_commandFactory.AddParameter(command, "@LastName", DbType.String);
                _commandFactory.AddParameter(command, "@IsActive", DbType.Boolean);
				_commandFactory.AddParameter(command, "@Data1", DbType.Binary);
				_commandFactory.AddParameter(command, "@Data2", DbType.Binary);
				_commandFactory.AddParameter(command, "@Data3", DbType.Binary);
                _commandFactory.AddParameter(command, "@Language", DbType.Int32);
				command.Prepare();
				foreach (var item in items)
				{
					((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@UserName"]).Value = item.UserName;
					((IDataParameter)command.Parameters["@FirstName"]).Value = item.FirstName == null ? DBNull.Value : (object) item.FirstName;
					((IDataParameter)command.Parameters["@LastName"]).Value = item.LastName == null ? DBNull.Value : (object) item.LastName;
                    ((IDataParameter)command.Parameters["@IsActive"]).Value = item.IsActive;
					((IDataParameter)command.Parameters["@Data1"]).Value = item.Data1 == null ? DBNull.Value : (object)item.Data1;
					((IDataParameter)command.Parameters["@Data2"]).Value = item.Data2 == null ? DBNull.Value : (object)item.Data2;
					((IDataParameter)command.Parameters["@Data3"]).Value = item.Data3 == null ? DBNull.Value : (object)item.Data3;
                    ((IDataParameter)command.Parameters["@Language"]).Value = item.Language.HasValue ? (object) item.Language : DBNull.Value;
					var result = command.ExecuteNonQuery();
                    if (result == 0)
                    {
                        Create(item);
                    }
                    else if (result != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
                    }

				}
			}
		}

		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(UserEntity item)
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

		[GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<UserEntity> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}
 
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"UserEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
	}
}
