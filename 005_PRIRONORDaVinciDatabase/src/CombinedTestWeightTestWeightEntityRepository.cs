using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PRIRONOR.DaVinci.Database
{ 
    /// <summary>
    /// This object represents the properties and methods of a CombinedTestWeightTestWeightEntityRepository.
    /// </summary>
    public class CombinedTestWeightTestWeightEntityRepository : ICombinedTestWeightTestWeightEntityRepository, PRIRONOR.Spectra.Database.IRepository<CombinedTestWeightTestWeightEntity>
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly PRIRONOR.Spectra.Database.ICommandFactory _commandFactory;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private CombinedTestWeightTestWeightEntityRepository()
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightEntityRepository(PRIRONOR.Spectra.Database.ICommandFactory commandFactory)
        {
            _commandFactory = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #region Interface Methods

        /// <summary>
        /// Returns all items as a collection
        /// </summary>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> ToList()
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Fetch all rows from the table.
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\"";
                ExecuteReader(command, list);
            }

            // Return our generic list.
            return list;
        }


        /// <summary>
        /// Returns all items as an array
        /// </summary>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightEntity[] ToArray()
        {
            var list = ToList();
            return list.ToArray();
        }


        /// <summary>
        /// Returns the number of elements specified by the count parameter.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> ToList(int count)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Fetch all rows from the table.
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"CombinedTestWeightTestWeightEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }

            // Return our generic list.
            return list;
        }


        /// <summary>
        /// Returns the number of elements specified by the count parameter.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public CombinedTestWeightTestWeightEntity[] ToArray(int count)
        {
            var list = ToList(count);
            return list.ToArray();
        }


        /// <summary>
        /// SelectByEntityId selects all entities from the the database by EntityId and returns them as a ICollection
        /// </summary>
        /// <param name="EntityId"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByEntityId(long? EntityId)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }

        /// <summary>
        /// SelectByCombinedTestWeightId selects all entities from the the database by CombinedTestWeightId and returns them as a ICollection
        /// </summary>
        /// <param name="CombinedTestWeightId"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByCombinedTestWeightId(long? CombinedTestWeightId)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (CombinedTestWeightId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId";
                    _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = CombinedTestWeightId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"CombinedTestWeightId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }

        /// <summary>
        /// SelectByTestWeightId selects all entities from the the database by TestWeightId and returns them as a ICollection
        /// </summary>
        /// <param name="TestWeightId"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByTestWeightId(long? TestWeightId)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (TestWeightId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"TestWeightId\"=@TestWeightId";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"TestWeightId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }

        /// <summary>
        /// SelectByEntityId selects all entities from the the database by EntityId and returns them as a ICollection
        /// </summary>
        /// <param name="EntityId"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByEntityId(long? EntityId, int count)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")" ;
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }

        /// <summary>
        /// SelectByCombinedTestWeightId selects all entities from the the database by CombinedTestWeightId and returns them as a ICollection
        /// </summary>
        /// <param name="CombinedTestWeightId"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByCombinedTestWeightId(long? CombinedTestWeightId, int count)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (CombinedTestWeightId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = CombinedTestWeightId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"CombinedTestWeightId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")" ;
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }

        /// <summary>
        /// SelectByTestWeightId selects all entities from the the database by TestWeightId and returns them as a ICollection
        /// </summary>
        /// <param name="TestWeightId"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CombinedTestWeightTestWeightEntity> SelectByTestWeightId(long? TestWeightId, int count)
        {
            // Create a generic list of CombinedTestWeightTestWeightEntity objects.
            var list = new List<CombinedTestWeightTestWeightEntity>();

            // Execute the query, accounting for nullable parameters.
            using (var command = _commandFactory.CreateCommand())
            {
                if (TestWeightId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"TestWeightId\"=@TestWeightId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"TestWeightId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")" ;
                }

                ExecuteReader(command, list);
            }

            // Return the generic list.
            return list;
        }
        #endregion

        #region SQLCommandBuilder methods

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<CombinedTestWeightTestWeightEntity> list)
        {
            using (var dr = command.ExecuteReader())
            {
                while (dr.Read())
                {
                    var item = new CombinedTestWeightTestWeightEntity(); // Make instance of the entity...

                    item.EntityId = Convert.ToInt64(dr["EntityId"]);
                    item.CombinedTestWeightId = Convert.ToInt64(dr["CombinedTestWeightId"]);
                    item.TestWeightId = Convert.ToInt64(dr["TestWeightId"]);
                    item.CreatedAt = (DateTime)dr["CreatedAt"];
                    list.Add(item); // Add the item to the list
                } // while (dr.Read())
            } // using (var dr = command.ExecuteReader())
        }
    
        /// <summary>
        /// Insert a row into the database using POCO properties.
        /// </summary>
        /// <param name="item"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(CombinedTestWeightTestWeightEntity item)
        {
            item.EntityId = Create(item.CombinedTestWeightId, item.TestWeightId, item.CreatedAt);
        }
    
        /// <summary>
        /// Insert a row into the database.
        /// </summary>
        /// <param name="CombinedTestWeightId"></param>
        /// <param name="TestWeightId"></param>
        /// <param name="CreatedAt"></param>

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? CombinedTestWeightId, long? TestWeightId, DateTime? CreatedAt)
        {
            long? EntityId;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightEntity\" (\"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\") " 
                    + " VALUES (@CombinedTestWeightId, @TestWeightId, @CreatedAt)";

                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = ((CombinedTestWeightId != null) ? (object)CombinedTestWeightId : DBNull.Value);

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = ((TestWeightId != null) ? (object)TestWeightId : DBNull.Value);

                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = ((CreatedAt != null) ? (object)CreatedAt : DBNull.Value);

                command.ExecuteNonQuery();
                EntityId = _commandFactory.LastInsertRowId;
            }

            return EntityId;
        }

        /// <summary>
        /// Insert a row into the database with all properties
        /// </summary>
        /// <param name="EntityId"></param>
        /// <param name="CombinedTestWeightId"></param>
        /// <param name="TestWeightId"></param>
        /// <param name="CreatedAt"></param>                
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? CombinedTestWeightId, long? TestWeightId, DateTime? CreatedAt)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightEntity\" (\"EntityId\", \"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\") " 
                    + " VALUES (@EntityId, @CombinedTestWeightId, @TestWeightId, @CreatedAt)";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = ((EntityId != null) ? (object)EntityId : DBNull.Value);

                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = ((CombinedTestWeightId != null) ? (object)CombinedTestWeightId : DBNull.Value);

                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = ((TestWeightId != null) ? (object)TestWeightId : DBNull.Value);

                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = ((CreatedAt != null) ? (object)CreatedAt : DBNull.Value);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Insert multiple rows into the database.
        /// </summary>
        /// <param name="items"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<CombinedTestWeightTestWeightEntity> items)
        {
            if (!items.Any()) return; // Don't do a thing if there is nothing to do.
            
            using (var command = _commandFactory.CreateCommand())
            { 
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"CombinedTestWeightTestWeightEntity\" (\"CombinedTestWeightId\", \"TestWeightId\", \"CreatedAt\") " 
                    + "VALUES (@CombinedTestWeightId, @TestWeightId, @CreatedAt)";

                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64); 
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64); 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime); 
               
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = item.CombinedTestWeightId;
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    command.ExecuteNonQuery();
                    
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
    
        /// <summary>
        /// Delete a row from the database.
        /// </summary>
        /// <param name="item"></param>  
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(CombinedTestWeightTestWeightEntity item)
        {
            if (item.IsNew)
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = ((item.EntityId != null) ? (object)item.EntityId : DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete multiple rows from the database.
        /// </summary>
        /// <param name="items"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<CombinedTestWeightTestWeightEntity> items)
        {
            if (!items.Any()) return; // Don't do a thing if there is nothing to do.

            if (items.Any(i => i.IsNew))
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = ((item.EntityId != null) ? (object)item.EntityId : DBNull.Value);
                    command.ExecuteNonQuery();
                }
            }
        }
    
        /// <summary>
        /// Delete from the database by EntityId.
        /// </summary>
        /// <param name="EntityId"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }
    
        /// <summary>
        /// Delete from the database by CombinedTestWeightId.
        /// </summary>
        /// <param name="CombinedTestWeightId"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByCombinedTestWeightId(long CombinedTestWeightId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"CombinedTestWeightId\"=@CombinedTestWeightId";
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = CombinedTestWeightId;
                return command.ExecuteNonQuery();
            }
        }
    
        /// <summary>
        /// Delete from the database by TestWeightId.
        /// </summary>
        /// <param name="TestWeightId"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTestWeightId(long TestWeightId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\" WHERE \"TestWeightId\"=@TestWeightId";
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = TestWeightId;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete all rows in this table.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CombinedTestWeightTestWeightEntity\"";
                return command.ExecuteNonQuery();
            }
        }
      
        /// <summary>
        /// Update a row in the database using a POCO object.
        /// </summary>
        /// <param name="item"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(CombinedTestWeightTestWeightEntity item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"CombinedTestWeightTestWeightEntity\" SET \"CombinedTestWeightId\" = @CombinedTestWeightId, \"TestWeightId\" = @TestWeightId, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = ((item.EntityId != null) ? (object)item.EntityId : DBNull.Value);
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = item.CombinedTestWeightId;
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64);
                ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;

                int rows = command.ExecuteNonQuery();
                if (rows == 0)
                    Create(item);
                else if (rows != 1)
                    throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
            }
        }

        /// <summary>
        /// Update multiple rows in the database
        /// </summary>
        /// <param name="items"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<CombinedTestWeightTestWeightEntity> items)
        {
            if (!items.Any()) return; // Don't do a thing if there is nothing to do.
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"CombinedTestWeightTestWeightEntity\" SET \"CombinedTestWeightId\" = @CombinedTestWeightId, \"TestWeightId\" = @TestWeightId, \"CreatedAt\" = @CreatedAt WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64); 
                _commandFactory.AddParameter(command, "@CombinedTestWeightId", DbType.Int64); 
                _commandFactory.AddParameter(command, "@TestWeightId", DbType.Int64); 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime); 
                command.Prepare();
                
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = ((item.EntityId != null) ? (object)item.EntityId : DBNull.Value);
                    ((IDataParameter)command.Parameters["@CombinedTestWeightId"]).Value = item.CombinedTestWeightId;
                    ((IDataParameter)command.Parameters["@TestWeightId"]).Value = item.TestWeightId;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    int rows = command.ExecuteNonQuery();
                    
                    if (rows == 0)
                        Create(item);
                    else if (rows != 1)
                        throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
                }
            }
        }
    
        /// <summary>
        /// Saves the item to the database.  Inserts or Updates a row depending on whether the item is new.
        /// </summary>
        /// <param name="item"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(CombinedTestWeightTestWeightEntity item)
        {
            if (item.IsNew)
                Create(item);
            else
                Update(item);
        }

        /// <summary>
        /// Saves multiple items in the database
        /// Inserts or Updates rows depending on whether the item is new.
        /// </summary>
        /// <param name="items"></param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<CombinedTestWeightTestWeightEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }   
        #endregion

        /// <summary>
        /// Returns the number of records in the database.
        /// </summary>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"CombinedTestWeightTestWeightEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
