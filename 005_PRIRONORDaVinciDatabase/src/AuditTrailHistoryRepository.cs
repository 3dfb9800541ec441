using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data;
using System.Linq;
using System.Globalization;

using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Database
{

	public class AuditTrailHistoryRepository : IAuditTrailHistoryRepository, IRepository<AuditTrailHistory>
	{
		#region Repository interface implementation

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private readonly ICommandFactory _commandFactory;

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private AuditTrailHistoryRepository()
		{
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailHistoryRepository(ICommandFactory commandFactory)
		{
			_commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> ToList()
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT * FROM \"AuditTrailHistory\"";
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailHistory[] ToArray()
		{
			var list = ToList();
			return list.ToArray();
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> ToList(int count)
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = String.Format("SELECT * FROM \"AuditTrailHistory\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public AuditTrailHistory[] ToArray(int count)
		{
			var list = ToList(count);
			return list.ToArray();
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> SelectByEntityId(Int64? EntityId)
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE \"EntityId\"=@EntityId";
					_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
					command.Parameters["@EntityId"].Value = EntityId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE \"EntityId\" IS NULL";
				}
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> SelectByEntityId(Int64? EntityId, int count)
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
					_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
					command.Parameters["@EntityId"].Value = EntityId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
				}
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> SelectRangeByTimestamp(DateTime fromTimestamp, DateTime toTimestamp)
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE (\"Timestamp\">=@fromTimestamp) AND (\"Timestamp\"<@toTimestamp)";
				_commandFactory.AddParameter(command, "@fromTimestamp", DbType.DateTime);
				_commandFactory.AddParameter(command, "@toTimestamp", DbType.DateTime);
				command.Parameters["@fromTimestamp"].Value = fromTimestamp;
				command.Parameters["@toTimestamp"].Value = toTimestamp;
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<AuditTrailHistory> SelectRangeByTimestamp(DateTime fromTimestamp, DateTime toTimestamp, int count)
		{
			var list = new List<AuditTrailHistory>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE (\"Timestamp\">=@fromTimestamp) AND (\"Timestamp\"<@toTimestamp) ORDER BY \"EntityId\" LIMIT(" + count + ")";
				_commandFactory.AddParameter(command, "@fromTimestamp", DbType.DateTime);
				_commandFactory.AddParameter(command, "@toTimestamp", DbType.DateTime);
				command.Parameters["@fromTimestamp"].Value = fromTimestamp;
				command.Parameters["@toTimestamp"].Value = toTimestamp;
				ExecuteReader(command, list);
			}
			return list;
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void ExecuteReader(IDbCommand command, List<AuditTrailHistory> list)
		{
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					AuditTrailHistory item = new AuditTrailHistory();
					item.EntityId = Convert.ToInt64(reader["EntityId"]);
					item.CreatedAt = (DateTime)reader["CreatedAt"];
					item.UserName = reader["UserName"] as string;
					item.Timestamp = (DateTime)reader["Timestamp"];
					item.Action = reader["Action"] as string;
					item.ActionType = Convert.ToInt32(reader["ActionType"]);
					item.ObjectName = reader.IsDBNull(reader.GetOrdinal("ObjectName")) ? null : reader["ObjectName"] as string;
					item.ObjectKey = reader.IsDBNull(reader.GetOrdinal("ObjectKey")) ? null : reader["ObjectKey"] as string;

					list.Add(item);
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Create(AuditTrailHistory item)
		{
			item.EntityId = Create(item.CreatedAt, item.UserName, item.Timestamp, item.Action, item.ActionType, item.ObjectName, item.ObjectKey);
		}



		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public Int64? Create(DateTime? CreatedAt, string UserName, DateTime? Timestamp, string Action, Int32? ActionType, string ObjectName, string ObjectKey)
		{

			if (UserName != null && UserName.Length > 128)
			{
				throw new ArgumentException("Max length for UserName is 128");
			}
			if (Action != null && Action.Length > 128)
			{
				throw new ArgumentException("Max length for Action is 128");
			}
			if (ObjectName != null && ObjectName.Length > 128)
			{
				throw new ArgumentException("Max length for ObjectName is 128");
			}
			if (ObjectKey != null && ObjectKey.Length > 128)
			{
				throw new ArgumentException("Max length for ObjectKey is 128");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"AuditTrailHistory\" "
					+ "(\"CreatedAt\", \"UserName\", \"Timestamp\", \"Action\", \"ActionType\", \"ObjectName\", \"ObjectKey\") "
					+ " VALUES "
					+ "(@CreatedAt, @UserName, @Timestamp, @Action, @ActionType, @ObjectName, @ObjectKey)";
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = CreatedAt == null ? DBNull.Value : (object)CreatedAt;
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				command.Parameters["@UserName"].Value = UserName == null ? DBNull.Value : (object)UserName;
				_commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
				command.Parameters["@Timestamp"].Value = Timestamp == null ? DBNull.Value : (object)Timestamp;
				_commandFactory.AddParameter(command, "@Action", DbType.String);
				command.Parameters["@Action"].Value = Action == null ? DBNull.Value : (object)Action;
				_commandFactory.AddParameter(command, "@ActionType", DbType.Int32);
				command.Parameters["@ActionType"].Value = ActionType == null ? DBNull.Value : (object)ActionType;
				_commandFactory.AddParameter(command, "@ObjectName", DbType.String);
				command.Parameters["@ObjectName"].Value = ObjectName == null ? DBNull.Value : (object)ObjectName;
				_commandFactory.AddParameter(command, "@ObjectKey", DbType.String);
				command.Parameters["@ObjectKey"].Value = ObjectKey == null ? DBNull.Value : (object)ObjectKey;

				command.ExecuteNonQuery();
				return _commandFactory.LastInsertRowId;
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Create(Int64? EntityId, DateTime? CreatedAt, string UserName, DateTime? Timestamp, string Action, Int32? ActionType, string ObjectName, string ObjectKey)
		{

			if (UserName != null && UserName.Length > 128)
			{
				throw new ArgumentException("Max length for UserName is 128");
			}
			if (Action != null && Action.Length > 128)
			{
				throw new ArgumentException("Max length for Action is 128");
			}
			if (ObjectName != null && ObjectName.Length > 128)
			{
				throw new ArgumentException("Max length for ObjectName is 128");
			}
			if (ObjectKey != null && ObjectKey.Length > 128)
			{
				throw new ArgumentException("Max length for ObjectKey is 128");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"AuditTrailHistory\" "
					+ "(\"EntityId\", \"CreatedAt\", \"UserName\", \"Timestamp\", \"Action\", \"ActionType\", \"ObjectName\", \"ObjectKey\") "
					+ " VALUES "
					+ "(@EntityId, @CreatedAt, @UserName, @Timestamp, @Action, @ActionType, @ObjectName, @ObjectKey)";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Parameters["@EntityId"].Value = EntityId == null ? DBNull.Value : (object)EntityId;
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = CreatedAt == null ? DBNull.Value : (object)CreatedAt;
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				command.Parameters["@UserName"].Value = UserName == null ? DBNull.Value : (object)UserName;
				_commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
				command.Parameters["@Timestamp"].Value = Timestamp == null ? DBNull.Value : (object)Timestamp;
				_commandFactory.AddParameter(command, "@Action", DbType.String);
				command.Parameters["@Action"].Value = Action == null ? DBNull.Value : (object)Action;
				_commandFactory.AddParameter(command, "@ActionType", DbType.Int32);
				command.Parameters["@ActionType"].Value = ActionType == null ? DBNull.Value : (object)ActionType;
				_commandFactory.AddParameter(command, "@ObjectName", DbType.String);
				command.Parameters["@ObjectName"].Value = ObjectName == null ? DBNull.Value : (object)ObjectName;
				_commandFactory.AddParameter(command, "@ObjectKey", DbType.String);
				command.Parameters["@ObjectKey"].Value = ObjectKey == null ? DBNull.Value : (object)ObjectKey;

				command.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Create(IEnumerable<AuditTrailHistory> items)
		{
			if (!items.Any())
			{
				return;
			}
			foreach (var item in items)
			{
				if (item.UserName != null && item.UserName.Length > 128)
				{
					throw new ArgumentException("Max length for UserName is 128");
				}
				if (item.Action != null && item.Action.Length > 128)
				{
					throw new ArgumentException("Max length for Action is 128");
				}
				if (item.ObjectName != null && item.ObjectName.Length > 128)
				{
					throw new ArgumentException("Max length for ObjectName is 128");
				}
				if (item.ObjectKey != null && item.ObjectKey.Length > 128)
				{
					throw new ArgumentException("Max length for ObjectKey is 128");
				}
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.Parameters.Clear();
				command.CommandText = "INSERT INTO \"AuditTrailHistory\" (\"CreatedAt\", \"UserName\", \"Timestamp\", \"Action\", \"ActionType\", \"ObjectName\", \"ObjectKey\") VALUES (@CreatedAt, @UserName, @Timestamp, @Action, @ActionType, @ObjectName, @ObjectKey)";
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				_commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
				_commandFactory.AddParameter(command, "@Action", DbType.String);
				_commandFactory.AddParameter(command, "@ActionType", DbType.Int32);
				_commandFactory.AddParameter(command, "@ObjectName", DbType.String);
				_commandFactory.AddParameter(command, "@ObjectKey", DbType.String);

				foreach (var item in items)
				{
					command.Parameters["@CreatedAt"].Value = item.CreatedAt;
					command.Parameters["@UserName"].Value = item.UserName;
					command.Parameters["@Timestamp"].Value = item.Timestamp;
					command.Parameters["@Action"].Value = item.Action;
					command.Parameters["@ActionType"].Value = item.ActionType;
					command.Parameters["@ObjectName"].Value = item.ObjectName == null ? DBNull.Value : (object)item.ObjectName;
					command.Parameters["@ObjectKey"].Value = item.ObjectKey == null ? DBNull.Value : (object)item.ObjectKey;
					command.ExecuteNonQuery();
					item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(AuditTrailHistory item)
		{
			if (item.IsNew)
			{
				throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"AuditTrailHistory\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Parameters["@EntityId"].Value = item.EntityId == null ? DBNull.Value : (object)item.EntityId;
				command.ExecuteNonQuery();
			}
		}


		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Delete(IEnumerable<AuditTrailHistory> items)
		{
			if (!items.Any())
			{
				return;
			}
			if (items.Any(i => i.IsNew))
			{
				throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"AuditTrailHistory\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Prepare();
				foreach (var item in items)
				{
					command.Parameters["@EntityId"].Value = item.EntityId == null ? DBNull.Value : (object)item.EntityId;
					command.ExecuteNonQuery();
				}
			}
		}


		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteByEntityId(Int64 EntityId)
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"AuditTrailHistory\" WHERE \"EntityId\"=@EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Parameters["@EntityId"].Value = EntityId;
				return command.ExecuteNonQuery();
			}
		}


		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int DeleteRangeByTimestamp(DateTime fromTimestamp, DateTime toTimestamp)
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"AuditTrailHistory\" WHERE (\"Timestamp\">=@fromTimestamp) AND (\"Timestamp\"<@toTimestamp)";
				_commandFactory.AddParameter(command, "@fromTimestamp", DbType.DateTime);
				_commandFactory.AddParameter(command, "@toTimestamp", DbType.DateTime);
				command.Parameters["@fromTimestamp"].Value = fromTimestamp;
				command.Parameters["@toTimestamp"].Value = toTimestamp;
				return command.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int Purge()
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "DELETE FROM \"AuditTrailHistory\"";
				return command.ExecuteNonQuery();
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Update(AuditTrailHistory item)
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"AuditTrailHistory\" SET \"CreatedAt\" = @CreatedAt, \"UserName\" = @UserName, \"Timestamp\" = @Timestamp, \"Action\" = @Action, \"ActionType\" = @ActionType, \"ObjectName\" = @ObjectName, \"ObjectKey\" = @ObjectKey WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Parameters["@EntityId"].Value = item.EntityId == null ? DBNull.Value : (object)item.EntityId;
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = item.CreatedAt;
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				command.Parameters["@UserName"].Value = item.UserName;
				_commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
				command.Parameters["@Timestamp"].Value = item.Timestamp;
				_commandFactory.AddParameter(command, "@Action", DbType.String);
				command.Parameters["@Action"].Value = item.Action;
				_commandFactory.AddParameter(command, "@ActionType", DbType.Int32);
				command.Parameters["@ActionType"].Value = item.ActionType;
				_commandFactory.AddParameter(command, "@ObjectName", DbType.String);
				command.Parameters["@ObjectName"].Value = item.ObjectName == null ? DBNull.Value : (object)item.ObjectName;
				_commandFactory.AddParameter(command, "@ObjectKey", DbType.String);
				command.Parameters["@ObjectKey"].Value = item.ObjectKey == null ? DBNull.Value : (object)item.ObjectKey;

				int count = command.ExecuteNonQuery();
				if (count == 0)
				{
					// no entry found in database => Create
					Create(item);
				}
				else if (count != 1)
				{
					// more than one entry was affected => throw exception
					throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private void Update(IEnumerable<AuditTrailHistory> items)
		{
			if (!items.Any())
			{
				return;
			}
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "UPDATE \"AuditTrailHistory\" SET \"CreatedAt\" = @CreatedAt, \"UserName\" = @UserName, \"Timestamp\" = @Timestamp, \"Action\" = @Action, \"ActionType\" = @ActionType, \"ObjectName\" = @ObjectName, \"ObjectKey\" = @ObjectKey WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@UserName", DbType.String);
				_commandFactory.AddParameter(command, "@Timestamp", DbType.DateTime);
				_commandFactory.AddParameter(command, "@Action", DbType.String);
				_commandFactory.AddParameter(command, "@ActionType", DbType.Int32);
				_commandFactory.AddParameter(command, "@ObjectName", DbType.String);
				_commandFactory.AddParameter(command, "@ObjectKey", DbType.String);

				command.Prepare();
				foreach (var item in items)
				{
					command.Parameters["@EntityId"].Value = item.EntityId == null ? DBNull.Value : (object)item.EntityId;
					command.Parameters["@CreatedAt"].Value = item.CreatedAt;
					command.Parameters["@UserName"].Value = item.UserName;
					command.Parameters["@Timestamp"].Value = item.Timestamp;
					command.Parameters["@Action"].Value = item.Action;
					command.Parameters["@ActionType"].Value = item.ActionType;
					command.Parameters["@ObjectName"].Value = item.ObjectName == null ? DBNull.Value : (object)item.ObjectName;
					command.Parameters["@ObjectKey"].Value = item.ObjectKey == null ? DBNull.Value : (object)item.ObjectKey;
					int count = command.ExecuteNonQuery();
					if (count == 0)
					{
						// no entry found in database => Create
						Create(item);
					}
					else if (count != 1)
					{
						// more than one entry was affected => throw exception
						throw new ArgumentOutOfRangeException("item", String.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
					}
				}
			}
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(AuditTrailHistory item)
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

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<AuditTrailHistory> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int Count()
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT COUNT(*) FROM \"AuditTrailHistory\"";
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}

		#endregion
		#region Own code
		public ICollection<AuditTrailHistory> SelectByUserNameList(IEnumerable<string> userNames)
		{
			return SelectByUserNameList(userNames, int.MaxValue);
		}

		public ICollection<AuditTrailHistory> SelectByUserNameList(IEnumerable<string> userNames, int count)
		{
			var list = new List<AuditTrailHistory>();
			if (userNames != null)
			{
				var userNameArray = userNames.ToArray();
				if (userNameArray.Any())
				{
					using (var command = _commandFactory.CreateCommand())
					{
						command.CommandText = "SELECT * FROM \"AuditTrailHistory\" WHERE \"UserName\" IN (" + userNameArray.Select((s, index) => "@UserName" + index).Aggregate((total, next) => total + ", " + next) + ") ORDER BY \"EntityId\" LIMIT(" + count + ")";
						int index = 0;
						foreach (var userName in userNameArray)
						{
							_commandFactory.AddParameter(command, "@UserName" + index, DbType.String);
							command.Parameters["@UserName" + index].Value = userName;
							index++;
						}
						ExecuteReader(command, list);
					}
				}
			}
			return list;
		}

		public ICollection<string> SelectUserNames()
		{
			var list = new List<string>();
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT DISTINCT UserName FROM \"AuditTrailHistory\"";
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

		#region Class StringComparer Definition
		private class StringComparer : IEqualityComparer<string>
		{
			public bool Equals(string x, string y) {
				return String.Equals(x, y, StringComparison.OrdinalIgnoreCase);
			}

			public int GetHashCode(string obj) {
				if (!ReferenceEquals(obj, null)) {
					return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
				}
				else {
					return 0;
				}
			}
		}
		#endregion
		#endregion
	}
}
