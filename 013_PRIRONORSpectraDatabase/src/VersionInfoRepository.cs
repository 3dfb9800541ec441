using System;
using System.Data;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{

    /// <summary>
    /// Generated repository that encapsulates basic 'select','insert','update' and 'delete' query operations on the 'VersionInfo' database table.
    /// </summary>
    public class VersionInfoRepository : IVersionInfoRepository, IRepository<VersionInfo>
    {
    
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private VersionInfoRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public VersionInfoRepository(ICommandFactory commandFactory)
        {
    	    _commandFactory = commandFactory.ThrowIfNull("commandFactory");
        }

        /// <summary>
        /// Will create a <see cref="ICollection"/> item containing all VersionInfo objects from the database. This method is most useful for mapping between different databases with similar schemas.
        /// </summary>
        /// <returns>An <see cref="ICollection{T}"/> object containing all <see cref="VersionInfo"/> objects in the database.</returns>		
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<VersionInfo> ToList ()
		{
            List<VersionInfo> list = new List<VersionInfo>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"VersionInfo\"";
                ExecuteReader(command, list);		    
            }
            return list;
		}
	
    
        /// <summary>
        /// Will create a <see cref="T[]"/> array containing all VersionInfo objects from the database. This method is most useful for mapping between different databases with similar schemas.
        /// </summary>
        /// <returns>An <see cref="T[] array"/> object containing all <see cref="VersionInfo"/> objects in the database.</returns>		
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public VersionInfo[] ToArray ()
        {
            ICollection<VersionInfo> list = ToList();
            return list.ToArray();
        }
    
        /// <summary>
        /// Will select and populate a collection of 'VersionInfo' objects from the database filtered by the specified 'Count'.
        /// The 'Count' must be greater than zero.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>				
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<VersionInfo> ToList (int count)
		{
            List<VersionInfo> list = new List<VersionInfo>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"VersionInfo\" ORDER BY \"VersionedObject\" LIMIT({0}) ", count);
                ExecuteReader(command, list);               
            }
            return list;
		}

        /// <summary>
        /// Will select and populate an array of 'VersionInfo' objects from the database filtered by the specified 'Count'.
        /// The 'Count' must be greater than zero.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>				
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public VersionInfo[] ToArray (int count)
        {
            ICollection<VersionInfo> list = ToList(count);
            return list.ToArray();
        }
    

        /// <summary>
        /// Will select and populate the specified collection of 'VersionInfo' objects by filtering query results by the 'VersionedObject' column.		
        /// All results are guaranteed to be in the same order as returned from the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<VersionInfo> SelectByVersionedObject (string VersionedObject)
		{
            List<VersionInfo> list = new List<VersionInfo>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (VersionedObject != null)
                {
                    command.CommandText = "SELECT * FROM \"VersionInfo\" WHERE \"VersionedObject\"=@VersionedObject";
                    _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                    command.Parameters["@VersionedObject"].Value = VersionedObject;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"VersionInfo\" WHERE \"VersionedObject\" IS NULL";
                }
                ExecuteReader(command, list);               
            }
            return list;
		}	
	
    
        /// <summary>
        /// Will select and populate the specified collection of 'VersionInfo' objects by filtering query results by the specified 'VersionedObject' and 'Count'.		
        /// All results are guaranteed to be in the same order as returned from the database.
        /// The 'Count' must be greater than zero.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<VersionInfo> SelectByVersionedObject (string VersionedObject, int count)
        {
            List<VersionInfo> list = new List<VersionInfo>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (VersionedObject != null)
                {
                    command.CommandText = "SELECT * FROM \"VersionInfo\" WHERE \"VersionedObject\"=@VersionedObject ORDER BY \"VersionedObject\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@VersionedObject", DbType.String); 
                    command.Parameters["@VersionedObject"].Value = VersionedObject; 
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"VersionInfo\" WHERE \"VersionedObject\" IS NULL ORDER BY \"VersionedObject\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);               
            }
            return list;
        }
	
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader (IDbCommand command, List<VersionInfo> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    VersionInfo item =new VersionInfo();
                    item.VersionedObject = reader["VersionedObject"] as string;
                    item.MajorVersion = Convert.ToInt32(reader["MajorVersion"]);
                    item.MinorVersion = Convert.ToInt32(reader["MinorVersion"]);
                    item.BuildNumber = Convert.ToInt32(reader["BuildNumber"]);
                    item.Revision = Convert.ToInt32(reader["Revision"]);
                    list.Add(item);
                }
            }			
        }
  	
    	    
        /// <summary>
        /// Creates a new entry in the 'VersionInfo' table.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(VersionInfo item)
        {
            Create(item.VersionedObject, item.MajorVersion, item.MinorVersion, item.BuildNumber, item.Revision);
        }

        /// <summary>
        /// Creates a new entry in the 'VersionInfo' table.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create (string VersionedObject, int? MajorVersion, int? MinorVersion, int? BuildNumber, int? Revision)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"VersionInfo\" (\"VersionedObject\", \"MajorVersion\", \"MinorVersion\", \"BuildNumber\", \"Revision\")  VALUES (@VersionedObject, @MajorVersion, @MinorVersion, @BuildNumber, @Revision)";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                command.Parameters["@VersionedObject"].Value = VersionedObject != null ? VersionedObject : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MajorVersion", DbType.Int32);
                command.Parameters["@MajorVersion"].Value = MajorVersion.HasValue ? MajorVersion : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MinorVersion", DbType.Int32);
                command.Parameters["@MinorVersion"].Value = MinorVersion.HasValue ? MinorVersion : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@BuildNumber", DbType.Int32);
                command.Parameters["@BuildNumber"].Value = BuildNumber.HasValue ? BuildNumber : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                command.Parameters["@Revision"].Value = Revision.HasValue ? Revision : (object)DBNull.Value;
                command.ExecuteNonQuery();
            }		
        }

        /// <summary>
        /// Will create a new entry in the 'VersionInfo' database table in batch mode.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<VersionInfo> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"VersionInfo\" (\"VersionedObject\", \"MajorVersion\", \"MinorVersion\", \"BuildNumber\", \"Revision\") VALUES (@VersionedObject, @MajorVersion, @MinorVersion, @BuildNumber, @Revision)";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                _commandFactory.AddParameter(command, "@MajorVersion", DbType.Int32);
                _commandFactory.AddParameter(command, "@MinorVersion", DbType.Int32);
                _commandFactory.AddParameter(command, "@BuildNumber", DbType.Int32);
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);

                foreach (var item in items)
                {
                    command.Parameters["@VersionedObject"].Value = item.VersionedObject != null ? item.VersionedObject : (object)DBNull.Value;
                    command.Parameters["@MajorVersion"].Value = item.MajorVersion;
                    command.Parameters["@MinorVersion"].Value = item.MinorVersion;
                    command.Parameters["@BuildNumber"].Value = item.BuildNumber;
                    command.Parameters["@Revision"].Value = item.Revision;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes a record from the 'VersionInfo' table using the primary key.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(VersionInfo item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }
    	    using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"VersionInfo\" WHERE \"VersionedObject\" = @VersionedObject";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                command.Parameters["@VersionedObject"].Value = item.VersionedObject != null ? item.VersionedObject : (object)DBNull.Value;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes a batch of items using SQL parameters in a fast and efficient way.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<VersionInfo> items)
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
                command.CommandText = "DELETE FROM \"VersionInfo\" WHERE \"VersionedObject\" = @VersionedObject";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@VersionedObject"].Value = item.VersionedObject != null ? item.VersionedObject : (object)DBNull.Value;
                    command.ExecuteNonQuery();
                }
            }
        }
    
        /// <summary>
        /// Deletes all records from the 'VersionInfo' table by filtering the 'VersionedObject' column.
        /// </summary>
        /// <remarks>Returns the number of deleted rows from the database.</remarks>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByVersionedObject(string VersionedObject) 
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"VersionInfo\" WHERE \"VersionedObject\"=@VersionedObject";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                command.Parameters["@VersionedObject"].Value = VersionedObject;                
                return command.ExecuteNonQuery();
            }            
        }

        /// <summary>
        /// Deletes all records from the 'VersionInfo' table.
        /// </summary>
        /// <returns>Returns number of rows deleted.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"VersionInfo\"";
                return command.ExecuteNonQuery();            
            }
        }
    
    
        /// <summary>
        /// Updates an item in the 'VersionInfo' table. If result of the operation is not equal to '1' then item will be created in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(VersionInfo item)
        {
    	    using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"VersionInfo\" SET \"MajorVersion\" = @MajorVersion, \"MinorVersion\" = @MinorVersion, \"BuildNumber\" = @BuildNumber, \"Revision\" = @Revision WHERE \"VersionedObject\" = @VersionedObject";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                command.Parameters["@VersionedObject"].Value = item.VersionedObject != null ? item.VersionedObject : (object)DBNull.Value;
                _commandFactory.AddParameter(command, "@MajorVersion", DbType.Int32);
                command.Parameters["@MajorVersion"].Value = item.MajorVersion;
                _commandFactory.AddParameter(command, "@MinorVersion", DbType.Int32);
                command.Parameters["@MinorVersion"].Value = item.MinorVersion;
                _commandFactory.AddParameter(command, "@BuildNumber", DbType.Int32);
                command.Parameters["@BuildNumber"].Value = item.BuildNumber;
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                command.Parameters["@Revision"].Value = item.Revision;
                int result = command.ExecuteNonQuery();                 
                if (result == 0)
                {
                    Create(item);                
                }
                else if (result != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
                }  
            }		
        }

        /// <summary>
        /// Updates a collection of items in the 'VersionInfo' table. If result of the operation is not equal to '1' then item will be created in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<VersionInfo> items)
        {
            if (!items.Any())
            {
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"VersionInfo\" SET \"MajorVersion\" = @MajorVersion, \"MinorVersion\" = @MinorVersion, \"BuildNumber\" = @BuildNumber, \"Revision\" = @Revision WHERE \"VersionedObject\" = @VersionedObject";
                _commandFactory.AddParameter(command, "@VersionedObject", DbType.String);
                _commandFactory.AddParameter(command, "@MajorVersion", DbType.Int32);
                _commandFactory.AddParameter(command, "@MinorVersion", DbType.Int32);
                _commandFactory.AddParameter(command, "@BuildNumber", DbType.Int32);
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@VersionedObject"].Value = item.VersionedObject != null ? item.VersionedObject : (object)DBNull.Value;
                    command.Parameters["@MajorVersion"].Value = item.MajorVersion;
                    command.Parameters["@MinorVersion"].Value = item.MinorVersion;
                    command.Parameters["@BuildNumber"].Value = item.BuildNumber;
                    command.Parameters["@Revision"].Value = item.Revision;
                    int result = command.ExecuteNonQuery();
                    if (result == 0)
                    {
                        Create(item);                
                    }
                    else if (result != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
                    }  
                }
            }		
        }

        /// <summary>
        /// Will save data changes using the current connection.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(VersionInfo item)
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
        /// Will save a batch of items in an efficient way using the specified command.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<VersionInfo> items)
        {                
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }


        /// <summary>
        /// Returns a total number of items in the table as integer.
        /// </summary>        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"VersionInfo\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }       
        }
    }
}
