using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Repository implementation of repository interface <see cref="ICombinedTestWeightEntityRepository"/>
	/// </summary>
	public class CombinedTestWeightEntityRepository : ICombinedTestWeightEntityRepository
	{
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Local")]
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Original name required here!")]
		private readonly ICommandFactory _commandFactory;


		#region Constructor


		/// <summary>
		/// Constructor for IRepository interface <see cref="ICombinedTestWeightEntityRepository"/>
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private CombinedTestWeightEntityRepository()
		{
		}

		/// <summary>
		/// Constructor for IRepository interface <see cref="ICombinedTestWeightEntityRepository"/>
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CombinedTestWeightEntityRepository(ICommandFactory commandFactory)
		{
			_commandFactory = commandFactory.ThrowIfNull(nameof(commandFactory));
		}
		#endregion
		#region SELECT
		/// <summary>
		/// Returns all rows from the CombinedTestWeightEntity table.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> ToList()
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\"";
				ExecuteReader(cmd, list);
			}
			return list;
		}
		/// <summary>
		/// Returns all rows from the CombinedTestWeightEntity table.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CombinedTestWeightEntity[] ToArray()
		{
			var l = ToList();
			return l.ToArray();
		}

		/// <summary>
		/// Returns at most count rows from the CombinedTestWeightEntity table.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> ToList(int count)
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" ORDER BY \"EntityId\" LIMIT({count}) ";
				ExecuteReader(cmd, list);
			}
			return list;
		}
		/// <summary>
		/// Returns at most count rows from the CombinedTestWeightEntity table.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CombinedTestWeightEntity[] ToArray(int count)
		{
			var l = ToList(count);
			return l.ToArray();
		}
		/// <summary>
		///  Select records from the CombinedTestWeightEntity table by EntityId
		/// </summary>
		/// <remarks>
		/// Generated from index 'sqlite_autoindex_CombinedTestWeightEntity_1'.
		/// </remarks>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> SelectByEntityId(long? EntityId)
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\"=@EntityId";
					_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\" IS NULL";
				}

				ExecuteReader(cmd, list);
			}
			return list;
		}
		/// <summary>
		///  Select records from the CombinedTestWeightEntity table by Name
		/// </summary>
		/// <remarks>
		/// Generated from index 'CombinedTestWeightEntity_index_2'.
		/// </remarks>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> SelectByName(string Name)
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				if (Name != null)
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"Name\"=@Name";
					_commandFactory.AddParameter(cmd, "@Name", DbType.String);
					((IDataParameter)cmd.Parameters["@Name"]).Value = Name;
				}
				else
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"Name\" IS NULL";
				}

				ExecuteReader(cmd, list);
			}
			return list;
		}
		/// <summary>
		///  Select records from the CombinedTestWeightEntity table by EntityId and
		///  limit the result set length
		/// </summary>
		/// <remarks>
		/// Generated from index 'sqlite_autoindex_CombinedTestWeightEntity_1'.
		/// </remarks>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> SelectByEntityId(long? EntityId, int count)
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				if (EntityId != null)
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT({count})";
					_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT({count})";
				}

				ExecuteReader(cmd, list);
			}
			return list;
		}
		/// <summary>
		///  Select records from the CombinedTestWeightEntity table by Name and
		///  limit the result set length
		/// </summary>
		/// <remarks>
		/// Generated from index 'CombinedTestWeightEntity_index_2'.
		/// </remarks>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CombinedTestWeightEntity> SelectByName(string Name, int count)
		{
			var list = new List<CombinedTestWeightEntity>();

			using (var cmd = _commandFactory.CreateCommand())
			{
				if (Name != null)
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"Name\"=@Name ORDER BY \"EntityId\" LIMIT({count})";
					_commandFactory.AddParameter(cmd, "@Name", DbType.String);
					((IDataParameter)cmd.Parameters["@Name"]).Value = Name;
				}
				else
				{
					cmd.CommandText = $"SELECT * FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"Name\" IS NULL ORDER BY \"EntityId\" LIMIT({count})";
				}

				ExecuteReader(cmd, list);
			}
			return list;
		}
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		private void ExecuteReader(IDbCommand command, List<CombinedTestWeightEntity> list)
		{
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var item = new CombinedTestWeightEntity { EntityId = Convert.ToInt64(reader["EntityId"]), SortOrder = Convert.ToInt64(reader["SortOrder"]), CreatedAt = (System.DateTime)reader["CreatedAt"], Name = reader["Name"] as System.String, WeightClass = Convert.ToInt32(reader["WeightClass"]), Revision = Convert.ToInt32(reader["Revision"]), ExternalId = reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? null : (System.Guid?)reader["ExternalId"], ModificationId = reader.IsDBNull(reader.GetOrdinal("ModificationId")) ? null : (System.Guid?)reader["ModificationId"] };

					list.Add(item);
				}
			}
		}
		#endregion
		#region INSERT
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		private void Create(CombinedTestWeightEntity item)
		{
			item.EntityId = Create(item.SortOrder, item.CreatedAt, item.Name, item.WeightClass, item.Revision, item.ExternalId, item.ModificationId);
		}

		/// <summary>
		/// Inserts a new row to the CombinedTestWeightEntity table.
		/// </summary>
		/// <returns>The primary key value ("automatic value")</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public long? Create(long? SortOrder, DateTime? CreatedAt, string Name, int? WeightClass, int? Revision, Guid? ExternalId, Guid? ModificationId)
		{
			if (Name != null && Name.Length > 32) throw new ArgumentException("Max length for Name is 32");
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"INSERT INTO \"{nameof(CombinedTestWeightEntity)}\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"Revision\", \"ExternalId\", \"ModificationId\") " +
					" VALUES (@SortOrder, @CreatedAt, @Name, @WeightClass, @Revision, @ExternalId, @ModificationId)";
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = (SortOrder != null) ? (object)SortOrder : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = (CreatedAt != null) ? (object)CreatedAt : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				((IDataParameter)cmd.Parameters["@Name"]).Value = (Name == null) ? (object)DBNull.Value : Name;
				_commandFactory.AddParameter(cmd, "@WeightClass", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightClass"]).Value = (WeightClass != null) ? (object)WeightClass : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Revision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Revision"]).Value = (Revision != null) ? (object)Revision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ExternalId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ExternalId"]).Value = (ExternalId != null) ? (object)ExternalId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ModificationId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ModificationId"]).Value = (ModificationId != null) ? (object)ModificationId : DBNull.Value;
				cmd.ExecuteNonQuery();
				var result = _commandFactory.LastInsertRowId;
				return result;
			}
		}
		/// <summary>
		/// Inserts a new row to the CombinedTestWeightEntity table <strong>with predefined primary key value</strong>.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public void Create(long? EntityId, long? SortOrder, DateTime? CreatedAt, string Name, int? WeightClass, int? Revision, Guid? ExternalId, Guid? ModificationId)
		{
			if (Name != null && Name.Length > 32) throw new ArgumentException("Max length for Name is 32");
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"INSERT INTO \"{nameof(CombinedTestWeightEntity)}\" " +
					"(\"EntityId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"Revision\", \"ExternalId\", \"ModificationId\") " +
					" VALUES (@EntityId, @SortOrder, @CreatedAt, @Name, @WeightClass, @Revision, @ExternalId, @ModificationId)";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = (EntityId != null) ? (object)EntityId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = (SortOrder != null) ? (object)SortOrder : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = (CreatedAt != null) ? (object)CreatedAt : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				((IDataParameter)cmd.Parameters["@Name"]).Value = (Name == null) ? (object)DBNull.Value : Name;
				_commandFactory.AddParameter(cmd, "@WeightClass", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightClass"]).Value = (WeightClass != null) ? (object)WeightClass : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@Revision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Revision"]).Value = (Revision != null) ? (object)Revision : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ExternalId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ExternalId"]).Value = (ExternalId != null) ? (object)ExternalId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ModificationId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ModificationId"]).Value = (ModificationId != null) ? (object)ModificationId : DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Inserts new rows to the CombinedTestWeightEntity table. "Primary key" values are calculated automatically
		/// and they are updated to the passed items.
		/// </summary>
		/// <param name="items">Enumeration of item objects those are used to insert rows to the table.</param>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		private void Create(IEnumerable<CombinedTestWeightEntity> items)
		{
			if (!items.Any())
				return;
			using (var cmd = _commandFactory.CreateCommand())
			{
				foreach (var item in items)
				{
					if (item.Name != null && item.Name.Length > 32) throw new ArgumentException("Max length for Name is 32");
				}
				cmd.Parameters.Clear();
				cmd.CommandText = $"INSERT INTO \"{nameof(CombinedTestWeightEntity)}\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"Revision\", \"ExternalId\", \"ModificationId\")" +
					$" VALUES (@SortOrder, @CreatedAt, @Name, @WeightClass, @Revision, @ExternalId, @ModificationId)";
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				_commandFactory.AddParameter(cmd, "@WeightClass", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@Revision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ExternalId", DbType.Guid);
				_commandFactory.AddParameter(cmd, "@ModificationId", DbType.Guid);
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder; // is not null
					((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt; // is not null
					((IDataParameter)cmd.Parameters["@Name"]).Value = item.Name; // is not null
					((IDataParameter)cmd.Parameters["@WeightClass"]).Value = item.WeightClass; // is not null
					((IDataParameter)cmd.Parameters["@Revision"]).Value = item.Revision; // is not null
					((IDataParameter)cmd.Parameters["@ExternalId"]).Value = (item.ExternalId != null) ? (object)item.ExternalId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ModificationId"]).Value = (item.ModificationId != null) ? (object)item.ModificationId : DBNull.Value;
					cmd.ExecuteNonQuery();
					// assign entity to its row number
					item.EntityId = _commandFactory.LastInsertRowId;
				}
			}
		}
		#endregion
		#region DELETE
		/// <summary>
		/// Deletes one row from the CombinedTestWeightEntity table using the primary key
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public void Delete(CombinedTestWeightEntity item)
		{
			if (item.IsNew)
				throw new ArgumentOutOfRangeException(nameof(item), "A new item cannot be deleted!");
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"DELETE FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes a batch of item objects using the primary key values.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall"), SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod"), SuppressMessage("ReSharper", "ExtractCommonBranchingCode")]
		public void Delete(IEnumerable<CombinedTestWeightEntity> items)
		{
			if (!items.Any())
				return;
			if (items.Any(i => i.IsNew))
				throw new ArgumentOutOfRangeException(nameof(items), "A new item cannot be deleted!");
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"DELETE FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				cmd.Prepare();
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@EntityId"]) // can be null
						.Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <returns>Number of deleted row count</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public int DeleteByEntityId(long EntityId)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"DELETE FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"EntityId\"=@EntityId";
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
				var rows = cmd.ExecuteNonQuery();
				return rows;
			}
		}

		/// <returns>Number of deleted row count</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public int DeleteByName(string Name)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"DELETE FROM \"{nameof(CombinedTestWeightEntity)}\" WHERE \"Name\"=@Name";
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				((IDataParameter)cmd.Parameters["@Name"]).Value = Name;
				var rows = cmd.ExecuteNonQuery();
				return rows;
			}
		}

		/// <summary>
		/// Deletes all rows from the CombinedTestWeightEntity table.
		/// </summary>
		/// <returns>Number of deleted row count</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public int Purge()
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"DELETE FROM \"{nameof(CombinedTestWeightEntity)}\"";
				var rows = cmd.ExecuteNonQuery();
				return rows;
			}
		}
		#endregion
		#region INSERT OR UPDATE functions

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		private void Update(CombinedTestWeightEntity item)
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"UPDATE \"{nameof(CombinedTestWeightEntity)}\" SET "
					// non-pk columns are not null; update all the columns from their original values
					+ $"\"SortOrder\" = @SortOrder, "
					+ $"\"CreatedAt\" = @CreatedAt, "
					+ $"\"Name\" = @Name, "
					+ $"\"WeightClass\" = @WeightClass, "
					+ $"\"Revision\" = @Revision, "
					+ $"\"ExternalId\" = @ExternalId, "
					+ $"\"ModificationId\" = @ModificationId "
					+ $"WHERE \"EntityId\" = @EntityId";
				// values for WHERE clause
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;
				// non-pk columns
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder; // is not null
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt; // is not null
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				((IDataParameter)cmd.Parameters["@Name"]).Value = item.Name; // is not null
				_commandFactory.AddParameter(cmd, "@WeightClass", DbType.Int32);
				((IDataParameter)cmd.Parameters["@WeightClass"]).Value = item.WeightClass; // is not null
				_commandFactory.AddParameter(cmd, "@Revision", DbType.Int32);
				((IDataParameter)cmd.Parameters["@Revision"]).Value = item.Revision; // is not null
				_commandFactory.AddParameter(cmd, "@ExternalId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;
				_commandFactory.AddParameter(cmd, "@ModificationId", DbType.Guid);
				((IDataParameter)cmd.Parameters["@ModificationId"]).Value = item.ModificationId != null ? (object)item.ModificationId : DBNull.Value;
				var affectedRows = cmd.ExecuteNonQuery();
				switch (affectedRows)
				{
					case 0: // update was not successful <==> row was not found with given primary key values <==> insert a new row instead
						Create(item);
						return;
					case 1: // OK
						return;
					default:
						throw new ArgumentOutOfRangeException(nameof(item), string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affectedRows));
				}
			}
		}
		/// <summary>
		/// Inserts or updates all the passed in items.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		private void Update(IEnumerable<CombinedTestWeightEntity> items)
		{
			if (!items.Any())
				return;

			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"UPDATE \"{nameof(CombinedTestWeightEntity)}\" SET "
					// non-pk columns are not null; update all the columns from their original values
					+ $"\"SortOrder\" = @SortOrder, "
					+ $"\"CreatedAt\" = @CreatedAt, "
					+ $"\"Name\" = @Name, "
					+ $"\"WeightClass\" = @WeightClass, "
					+ $"\"Revision\" = @Revision, "
					+ $"\"ExternalId\" = @ExternalId, "
					+ $"\"ModificationId\" = @ModificationId "
					+ $"WHERE \"EntityId\" = @EntityId";
				// values for WHERE clause
				_commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
				// non-pk columns
				_commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
				_commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(cmd, "@Name", DbType.String);
				_commandFactory.AddParameter(cmd, "@WeightClass", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@Revision", DbType.Int32);
				_commandFactory.AddParameter(cmd, "@ExternalId", DbType.Guid);
				_commandFactory.AddParameter(cmd, "@ModificationId", DbType.Guid);
				cmd.Prepare();
				foreach (var item in items)
				{
					((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId != null ? (object)item.EntityId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@SortOrder"]).Value = item.SortOrder; // is not null
					((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = item.CreatedAt; // is not null
					((IDataParameter)cmd.Parameters["@Name"]).Value = item.Name; // is not null
					((IDataParameter)cmd.Parameters["@WeightClass"]).Value = item.WeightClass; // is not null
					((IDataParameter)cmd.Parameters["@Revision"]).Value = item.Revision; // is not null
					((IDataParameter)cmd.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;
					((IDataParameter)cmd.Parameters["@ModificationId"]).Value = item.ModificationId != null ? (object)item.ModificationId : DBNull.Value;
					var affectedRows = cmd.ExecuteNonQuery();
					switch (affectedRows)
					{
						case 0: // update was not successful <==> row was not found with given primary key values <==> insert a new row instead
							Create(item);
							continue;
						case 1: // OK
							continue;
						default:
							throw new ArgumentOutOfRangeException(nameof(item), string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affectedRows));
					}
				}
			}
		}
		/// <summary>
		/// Saves (updates or inserts depending on item state) the given items.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(CombinedTestWeightEntity item)
		{
			if (item.IsNew)
				Create(item);
			else
				Update(item);
		}

		/// <summary>
		/// Saves (updates or inserts depending on item state) the given items.
		/// </summary>
		/// <param name="items">Enumeration of items to save.</param>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public void Save(IEnumerable<CombinedTestWeightEntity> items)
		{
			Update(items.Where(i => !i.IsNew));
			Create(items.Where(i => i.IsNew));
		}
		#endregion
		#region UTILITY functions

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4"), SuppressMessage("ReSharper", "RedundantStringFormatCall")]
		public int Count()
		{
			using (var cmd = _commandFactory.CreateCommand())
			{
				cmd.CommandText = $"SELECT COUNT(*) FROM \"{nameof(CombinedTestWeightEntity)}\"";
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}
		#endregion
	}
}
