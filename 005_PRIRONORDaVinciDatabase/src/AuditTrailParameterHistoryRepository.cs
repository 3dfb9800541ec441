using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	public class AuditTrailParameterHistoryRepository: IAuditTrailParameterHistoryRepository, IRepository<AuditTrailParameterHistory>
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private readonly ICommandFactory _commandFactory;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private AuditTrailParameterHistoryRepository() {}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailParameterHistoryRepository(ICommandFactory commandFactory)
		{
			_commandFactory = ParameterHelper.ThrowIfNull(commandFactory, nameof(commandFactory));
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> ToList()
		{
			var result = new List<AuditTrailParameterHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = $@"SELECT * FROM ""AuditTrailParameterHistory""";
				ExecuteReader(command, result);
			}
			return result;
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailParameterHistory[] ToArray()
		{
			var result = ToList();
			return result.ToArray();
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> ToList(int count)
		{
			var result = new List<AuditTrailParameterHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = $@"SELECT * FROM ""AuditTrailParameterHistory"" ORDER BY ""EntityId"" LIMIT({count}) ";
				ExecuteReader(command, result);
			}
			return result;
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailParameterHistory[] ToArray(int count)
		{
			var result = ToList(count);
			return result.ToArray();
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> SelectByEntityId(long? EntityId)
		{
			var result = new List<AuditTrailParameterHistory>();
			using(var command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""EntityId""=@EntityId";
					_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
					( (IDataParameter) command.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""EntityId"" IS NULL";
				}
				ExecuteReader(command, result);
			}
			return result;
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> SelectByAuditTrailId(long? AuditTrailId)
		{
			var result = new List<AuditTrailParameterHistory>();
			using(var command = _commandFactory.CreateCommand())
			{
				if (AuditTrailId != null)
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""AuditTrailId""=@AuditTrailId";
					_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
					( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = AuditTrailId;
				}
				else
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""AuditTrailId"" IS NULL";
				}
				ExecuteReader(command, result);
			}
			return result;
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> SelectByEntityId(long? EntityId, int count)
		{
			var result = new List<AuditTrailParameterHistory>();
			using(var command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT("+count+@")";
					_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
					( (IDataParameter) command.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT("+count+@")";
				}
				ExecuteReader(command, result);
			}
			return result;
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailParameterHistory> SelectByAuditTrailId(long? AuditTrailId, int count)
		{
			var result = new List<AuditTrailParameterHistory>();
			using(var command = _commandFactory.CreateCommand())
			{
				if (AuditTrailId != null)
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""AuditTrailId""=@AuditTrailId ORDER BY ""EntityId"" LIMIT("+count+@")";
					_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
					( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = AuditTrailId;
				}
				else
				{
					command.CommandText = @"SELECT * FROM ""AuditTrailParameterHistory"" WHERE ""AuditTrailId"" IS NULL ORDER BY ""EntityId"" LIMIT("+count+@")";
				}
				ExecuteReader(command, result);
			}
			return result;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void ExecuteReader(IDbCommand command, List<AuditTrailParameterHistory> list)
		{
			using(var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var item = new AuditTrailParameterHistory();
					item.EntityId = Convert.ToInt64(reader["EntityId"]);
					item.AuditTrailId = Convert.ToInt64(reader["AuditTrailId"]);
					item.CreatedAt = (DateTime)reader["CreatedAt"];
					item.Name = reader["Name"] as string;
					item.OldValue = reader.IsDBNull(reader.GetOrdinal("OldValue")) ? null : reader["OldValue"] as string;
						item.NewValue = reader.IsDBNull(reader.GetOrdinal("NewValue")) ? null : reader["NewValue"] as string;
					list.Add(item);
				}
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Create(AuditTrailParameterHistory item)
		{
			item.EntityId = Create(
				item.AuditTrailId,
				item.CreatedAt,
				item.Name,
				item.OldValue,
				item.NewValue);
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public long? Create(long? AuditTrailId, DateTime? CreatedAt, string Name, string OldValue, string NewValue)
		{
			if (Name != null && Name.Length > 128)
			{
				throw new ArgumentException("Max length for Name is 128");
			}
			if (OldValue != null && OldValue.Length > 128)
			{
				throw new ArgumentException("Max length for OldValue is 128");
			}
			if (NewValue != null && NewValue.Length > 128)
			{
				throw new ArgumentException("Max length for NewValue is 128");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"INSERT INTO ""AuditTrailParameterHistory"" (""AuditTrailId"", ""CreatedAt"", ""Name"", ""OldValue"", ""NewValue"")  VALUES (@AuditTrailId, @CreatedAt, @Name, @OldValue, @NewValue)";
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = AuditTrailId ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
				( (IDataParameter) command.Parameters["@CreatedAt"]).Value = CreatedAt ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@Name", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@Name"]).Value = Name ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@OldValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@OldValue"]).Value = OldValue ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@NewValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@NewValue"]).Value = NewValue ?? (object) DBNull.Value;
				command.ExecuteNonQuery();
				return _commandFactory.LastInsertRowId;
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Create(long? EntityId, long? AuditTrailId, DateTime? CreatedAt, string Name, string OldValue, string NewValue)
		{
			if (Name != null && Name.Length > 128)
			{
				throw new ArgumentException("Max length for Name is 128");
			}
			if (OldValue != null && OldValue.Length > 128)
			{
				throw new ArgumentException("Max length for OldValue is 128");
			}
			if (NewValue != null && NewValue.Length > 128)
			{
				throw new ArgumentException("Max length for NewValue is 128");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"INSERT INTO ""AuditTrailParameterHistory"" (""EntityId"", ""AuditTrailId"", ""CreatedAt"", ""Name"", ""OldValue"", ""NewValue"")  VALUES (@EntityId, @AuditTrailId, @CreatedAt, @Name, @OldValue, @NewValue)";
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@EntityId"]).Value = EntityId ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = AuditTrailId ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
				( (IDataParameter) command.Parameters["@CreatedAt"]).Value = CreatedAt ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@Name", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@Name"]).Value = Name ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@OldValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@OldValue"]).Value = OldValue ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@NewValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@NewValue"]).Value = NewValue ?? (object) DBNull.Value;
				command.ExecuteNonQuery();
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Create(IEnumerable<AuditTrailParameterHistory> items)
		{
			if(!items.Any())
			{
				return;
			}
			using (var command = _commandFactory.CreateCommand())
			{
				foreach (var item in items)
				{
					if (item.Name != null && item.Name.Length > 128)
					{
						throw new ArgumentException("Max length for Name is 128");
					}
					if (item.OldValue != null && item.OldValue.Length > 128)
					{
						throw new ArgumentException("Max length for OldValue is 128");
					}
					if (item.NewValue != null && item.NewValue.Length > 128)
					{
						throw new ArgumentException("Max length for NewValue is 128");
					}
				}
				command.Parameters.Clear();
				command.CommandText = @"INSERT INTO ""AuditTrailParameterHistory"" (""AuditTrailId"", ""CreatedAt"", ""Name"", ""OldValue"", ""NewValue"") VALUES (@AuditTrailId, @CreatedAt, @Name, @OldValue, @NewValue)";
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				_commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
				_commandFactory.AddParameter(command, "@Name", System.Data.DbType.String);
				_commandFactory.AddParameter(command, "@OldValue", System.Data.DbType.String);
				_commandFactory.AddParameter(command, "@NewValue", System.Data.DbType.String);
				
				foreach (var item in items)
				{
					( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = item.AuditTrailId;
					( (IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
					( (IDataParameter) command.Parameters["@Name"]).Value = item.Name;
					( (IDataParameter) command.Parameters["@OldValue"]).Value = item.OldValue ?? (object) DBNull.Value;
					( (IDataParameter) command.Parameters["@NewValue"]).Value = item.NewValue ?? (object) DBNull.Value;
					command.ExecuteNonQuery();
					item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(AuditTrailParameterHistory item)
		{
			if(item.IsNew)
			{
				throw new ArgumentOutOfRangeException("item","A new item cannot be deleted!");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"DELETE FROM ""AuditTrailParameterHistory"" WHERE ""EntityId"" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId ?? (object) DBNull.Value;
				command.ExecuteNonQuery();
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(IEnumerable<AuditTrailParameterHistory> items)
		{
			if(!items.Any())
			{
				return;
			}
			if(items.Any(i => i.IsNew))
			{
				throw new ArgumentOutOfRangeException("items","A new item cannot be deleted!");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"DELETE FROM ""AuditTrailParameterHistory"" WHERE ""EntityId"" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				command.Prepare();
				foreach (var item in items)
				{
					( (IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId ?? (object) DBNull.Value;
					command.ExecuteNonQuery();
				}
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByEntityId(long EntityId)
		{
			using(var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"DELETE FROM ""AuditTrailParameterHistory"" WHERE ""EntityId""=@EntityId";
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@EntityId"]).Value = EntityId;
				return command.ExecuteNonQuery();
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByAuditTrailId(long AuditTrailId)
		{
			using(var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"DELETE FROM ""AuditTrailParameterHistory"" WHERE ""AuditTrailId""=@AuditTrailId";
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = AuditTrailId;
				return command.ExecuteNonQuery();
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int Purge()
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"DELETE FROM ""AuditTrailParameterHistory""";
				return command.ExecuteNonQuery();
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Update(AuditTrailParameterHistory item)
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"UPDATE ""AuditTrailParameterHistory"" SET ""AuditTrailId"" = @AuditTrailId, ""CreatedAt"" = @CreatedAt, ""Name"" = @Name, ""OldValue"" = @OldValue, ""NewValue"" = @NewValue WHERE ""EntityId"" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = item.AuditTrailId;
				
				_commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
				( (IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
				
				_commandFactory.AddParameter(command, "@Name", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@Name"]).Value = item.Name;
				
				_commandFactory.AddParameter(command, "@OldValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@OldValue"]).Value = item.OldValue ?? (object) DBNull.Value;
				
				_commandFactory.AddParameter(command, "@NewValue", System.Data.DbType.String);
				( (IDataParameter) command.Parameters["@NewValue"]).Value = item.NewValue ?? (object) DBNull.Value;
				int result = command.ExecuteNonQuery();
				if(result == 0)
				{
					Create(item);
				}
				else if(result != 1)
				{
					throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
				}
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private void Update(IEnumerable<AuditTrailParameterHistory> items)
		{
			if(!items.Any())
			{
				return;
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"UPDATE ""AuditTrailParameterHistory"" SET ""AuditTrailId"" = @AuditTrailId, ""CreatedAt"" = @CreatedAt, ""Name"" = @Name, ""OldValue"" = @OldValue, ""NewValue"" = @NewValue WHERE ""EntityId"" = @EntityId";
				
				_commandFactory.AddParameter(command, "@EntityId", System.Data.DbType.Int64);
				_commandFactory.AddParameter(command, "@AuditTrailId", System.Data.DbType.Int64);
				_commandFactory.AddParameter(command, "@CreatedAt", System.Data.DbType.DateTime);
				_commandFactory.AddParameter(command, "@Name", System.Data.DbType.String);
				_commandFactory.AddParameter(command, "@OldValue", System.Data.DbType.String);
				_commandFactory.AddParameter(command, "@NewValue", System.Data.DbType.String);
				command.Prepare();
				int result = 0;
				foreach (var item in items)
				{
					( (IDataParameter) command.Parameters["@EntityId"]).Value = item.EntityId ?? (object) DBNull.Value;
					( (IDataParameter) command.Parameters["@AuditTrailId"]).Value = item.AuditTrailId;
					( (IDataParameter) command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
					( (IDataParameter) command.Parameters["@Name"]).Value = item.Name;
					( (IDataParameter) command.Parameters["@OldValue"]).Value = item.OldValue ?? (object) DBNull.Value;
					( (IDataParameter) command.Parameters["@NewValue"]).Value = item.NewValue ?? (object) DBNull.Value;
					result = command.ExecuteNonQuery();
										if(result == 0)
					{
						Create(item);
					}
					else if(result != 1)
					{
						throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
					}
				}
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(AuditTrailParameterHistory item)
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
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<AuditTrailParameterHistory> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public int Count()
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = @"SELECT COUNT(*) FROM ""AuditTrailParameterHistory""";
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}
	}
}
