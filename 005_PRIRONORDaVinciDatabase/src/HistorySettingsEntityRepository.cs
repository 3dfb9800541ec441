#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Database
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.Database;


	public class HistorySettingsEntityRepository : IHistorySettingsEntityRepository, IRepository<HistorySettingsEntity>
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private readonly ICommandFactory _commandFactory;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private HistorySettingsEntityRepository()
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public HistorySettingsEntityRepository(ICommandFactory commandFactory)
		{
			_commandFactory = ParameterHelper.ThrowIfNull(commandFactory, nameof(commandFactory));
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> ToList()
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				// Select all entities
				command.CommandText = "SELECT * FROM \"HistorySettingsEntity\"";
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public HistorySettingsEntity[] ToArray()
		{
			ICollection<HistorySettingsEntity> items = this.ToList();

			return items.ToArray();
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> ToList(int count)
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = $"SELECT * FROM \"HistorySettingsEntity\" ORDER BY \"EntityId\" LIMIT({count}) ";
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public HistorySettingsEntity[] ToArray(int count)
		{
			ICollection<HistorySettingsEntity> items = this.ToList(count);

			return items.ToArray();
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> SelectByEntityId(long? EntityId)
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"EntityId\"=@EntityId";
					_commandFactory.AddParameter(command, $"@{nameof(EntityId)}", DbType.Int64);
					((IDataParameter)command.Parameters[$"@{nameof(EntityId)}"]).Value = EntityId;
				}
				else 
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"EntityId\" IS NULL";
				}
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> SelectByKey(string Key)
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				if (Key != null)
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"Key\"=@Key";
					_commandFactory.AddParameter(command, $"@{nameof(Key)}", DbType.String);
					((IDataParameter)command.Parameters[$"@{nameof(Key)}"]).Value = Key;
				}
				else 
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"Key\" IS NULL";
				}
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> SelectByEntityId(long? EntityId, int count)
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(command, $"@{nameof(EntityId)}", DbType.Int64);
					((IDataParameter)command.Parameters[$"@{nameof(EntityId)}"]).Value = EntityId;
				}
				else 
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<HistorySettingsEntity> SelectByKey(string Key, int count)
		{
			List<HistorySettingsEntity> list = new List<HistorySettingsEntity>();
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				if (Key != null)
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"Key\"=@Key ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(command, $"@{nameof(Key)}", DbType.String);
					((IDataParameter)command.Parameters[$"@{nameof(Key)}"]).Value = Key;
				}
				else 
				{
					command.CommandText = "SELECT * FROM \"HistorySettingsEntity\" WHERE \"Key\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(command, list);
			}
			return list;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void ExecuteReader(IDbCommand command, List<HistorySettingsEntity> list)
		{
			using (IDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					HistorySettingsEntity item = new HistorySettingsEntity();
					item.EntityId = Convert.ToInt64(reader["EntityId"]);
					item.CreatedAt = (DateTime)reader["CreatedAt"];
					item.Key = reader["Key"] as String;
					item.Value = reader.IsDBNull(reader.GetOrdinal("Value")) ? null : reader["Value"] as String;

					list.Add(item);
				}
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Create(HistorySettingsEntity item)
		{
			item.EntityId = Create(item.CreatedAt, item.Key, item.Value);
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public long? Create(DateTime? CreatedAt, string Key, string Value)
		{
			if (Key != null && Key.Length > 32)
				throw new ArgumentException("Max length for Key is 32");
			if (Value != null && Value.Length > 256)
				throw new ArgumentException("Max length for Value is 256");

			long? EntityId;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"HistorySettingsEntity\" (\"CreatedAt\", \"Key\", \"Value\") " +
								 " VALUES (@CreatedAt, @Key, @Value)";

				_commandFactory.AddParameter(command, $"@{nameof(CreatedAt)}", DbType.DateTime);
				((IDataParameter)command.Parameters[$"@{nameof(CreatedAt)}"]).Value = (object)CreatedAt ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(Key)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(Key)}"]).Value = (object)Key ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(Value)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(Value)}"]).Value = (object)Value ?? DBNull.Value;
				
				command.ExecuteNonQuery();

				EntityId = _commandFactory.LastInsertRowId;
			}
			return EntityId;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Create(long? EntityId, DateTime? CreatedAt, string Key, string Value)
		{
			if (Key != null && Key.Length > 32)
				throw new ArgumentException("Max length for Key is 32");
			if (Value != null && Value.Length > 256)
				throw new ArgumentException("Max length for Value is 256");

			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"HistorySettingsEntity\" (\"EntityId\", \"CreatedAt\", \"Key\", \"Value\") " +
								 " VALUES (@EntityId, @CreatedAt, @Key, @Value)";

				_commandFactory.AddParameter(command, $"@{nameof(EntityId)}", DbType.Int64);
				((IDataParameter)command.Parameters[$"@{nameof(EntityId)}"]).Value = (object)EntityId ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(CreatedAt)}", DbType.DateTime);
				((IDataParameter)command.Parameters[$"@{nameof(CreatedAt)}"]).Value = (object)CreatedAt ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(Key)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(Key)}"]).Value = (object)Key ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(Value)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(Value)}"]).Value = (object)Value ?? DBNull.Value;
				
				command.ExecuteNonQuery();
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Create(IEnumerable<HistorySettingsEntity> items)
		{
			if (!items.Any())
				return;

			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				foreach (HistorySettingsEntity item in items)
				{
					if (item.Key != null && item.Key.Length > 32)
						throw new ArgumentException("Max length for Key is 32");
					if (item.Value != null && item.Value.Length > 256)
						throw new ArgumentException("Max length for Value is 256");
				}

				command.Parameters.Clear();
				command.CommandText = "INSERT INTO \"HistorySettingsEntity\" (\"CreatedAt\", \"Key\", \"Value\") " +
									  "VALUES (@CreatedAt, @Key, @Value)";

				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.CreatedAt)}", DbType.DateTime);
				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.Key)}", DbType.String);
				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.Value)}", DbType.String);

				foreach (HistorySettingsEntity item in items)
				{
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.CreatedAt)}"]).Value = item.CreatedAt;
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.Key)}"]).Value = item.Key;
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.Value)}"]).Value = item.Value ?? (object)DBNull.Value;
					
					command.ExecuteNonQuery();
					
					item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(HistorySettingsEntity item)
		{
			if (item.IsNew)
				throw new ArgumentOutOfRangeException(nameof(item), "A new item cannot be deleted!");

			// Delete from database
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"HistorySettingsEntity\" WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, $"@{nameof(item.EntityId)}", DbType.Int64);
				((IDataParameter)command.Parameters[$"@{nameof(item.EntityId)}"]).Value = (object)item.EntityId ?? DBNull.Value;
				
				command.ExecuteNonQuery();
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(IEnumerable<HistorySettingsEntity> items)
		{
			if (!items.Any())
				return;

			if (items.Any(i => i.IsNew))
				throw new ArgumentOutOfRangeException(nameof(items), "A new item cannot be deleted!");

			// Delete from database
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"HistorySettingsEntity\" WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.EntityId)}", DbType.Int64);
				command.Prepare();

				foreach (HistorySettingsEntity item in items)
				{
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.EntityId)}"]).Value = (object)item.EntityId ?? DBNull.Value;
					command.ExecuteNonQuery();
				}
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByEntityId(Int64 EntityId)
		{
			int affectedRows;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"HistorySettingsEntity\" WHERE \"EntityId\"=@EntityId";
				
				_commandFactory.AddParameter(command, $"@{nameof(EntityId)}", DbType.Int64);
				((IDataParameter)command.Parameters[$"@{nameof(EntityId)}"]).Value = EntityId;
				
				affectedRows = command.ExecuteNonQuery();
			}
			return affectedRows;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByKey(String Key)
		{
			int affectedRows;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"HistorySettingsEntity\" WHERE \"Key\"=@Key";
				
				_commandFactory.AddParameter(command, $"@{nameof(Key)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(Key)}"]).Value = Key;
				
				affectedRows = command.ExecuteNonQuery();
			}
			return affectedRows;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int Purge()
		{
			int affectedRows;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"HistorySettingsEntity\"";
				affectedRows = command.ExecuteNonQuery();
			}
			return affectedRows;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Update(HistorySettingsEntity item)
		{
			// Update existing item
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"HistorySettingsEntity\" SET \"CreatedAt\" = @CreatedAt, \"Key\" = @Key, \"Value\" = @Value" +
								  " WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, $"@{nameof(item.EntityId)}", DbType.Int64);
				((IDataParameter)command.Parameters[$"@{nameof(item.EntityId)}"]).Value = (object)item.EntityId ?? DBNull.Value;
				
				_commandFactory.AddParameter(command, $"@{nameof(item.CreatedAt)}", DbType.DateTime);
				((IDataParameter)command.Parameters[$"@{nameof(item.CreatedAt)}"]).Value = item.CreatedAt;
				
				_commandFactory.AddParameter(command, $"@{nameof(item.Key)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(item.Key)}"]).Value = item.Key;
				
				_commandFactory.AddParameter(command, $"@{nameof(item.Value)}", DbType.String);
				((IDataParameter)command.Parameters[$"@{nameof(item.Value)}"]).Value = (object)item.Value ?? DBNull.Value;
				
				int affected = command.ExecuteNonQuery();
				if (affected == 0)
					Create(item);  // Nothing was updated, item might not exist; try to create it
				else if (affected != 1)
					throw new ArgumentOutOfRangeException(nameof(item),
						string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affected));
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Update(IEnumerable<HistorySettingsEntity> items)
		{
			if (!items.Any())
				return;

			// Update existing item
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"HistorySettingsEntity\" SET \"CreatedAt\" = @CreatedAt, \"Key\" = @Key, \"Value\" = @Value" +
								  " WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.EntityId)}", DbType.Int64);
				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.CreatedAt)}", DbType.DateTime);
				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.Key)}", DbType.String);
				_commandFactory.AddParameter(command, $"@{nameof(HistorySettingsEntity.Value)}", DbType.String);

				command.Prepare();
				foreach (HistorySettingsEntity item in items)
				{
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.EntityId)}"]).Value = (object)item.EntityId ?? DBNull.Value;
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.CreatedAt)}"]).Value = item.CreatedAt;
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.Key)}"]).Value = item.Key;
					((IDataParameter)command.Parameters[$"@{nameof(HistorySettingsEntity.Value)}"]).Value = (object)item.Value ?? DBNull.Value;
					
					int affected = command.ExecuteNonQuery();
					if (affected == 0)
						Create(item);  // Nothing was updated, item might not exist; try to create it
					else if (affected != 1)
						throw new ArgumentOutOfRangeException(nameof(item),
							string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affected));
				}
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(HistorySettingsEntity item)
		{
			if (item.IsNew)
			{
				// New item needs to be saved
				Create(item);
			}
			else
			{
				// Existing item needs to be updated
				Update(item);
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<HistorySettingsEntity> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int Count()
		{
			int count;
			using (IDbCommand command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT COUNT(*) FROM \"HistorySettingsEntity\"";
				count = Convert.ToInt32(command.ExecuteScalar());
			}
			return count;
		}
	}
}
