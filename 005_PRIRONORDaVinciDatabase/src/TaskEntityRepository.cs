using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime;
using System.Security.Policy;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public class TaskEntityRepository : ITaskEntityRepository, PRIRONOR.Spectra.Database.IRepository<TaskEntity>
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly PRIRONOR.Spectra.Database.ICommandFactory _commandFactory;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private TaskEntityRepository()
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TaskEntityRepository(PRIRONOR.Spectra.Database.ICommandFactory commandFactory)
        {
            _commandFactory = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> ToList()
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"TaskEntity\"";
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TaskEntity[] ToArray()
        {
            System.Collections.Generic.ICollection<TaskEntity> list = ToList();
            return System.Linq.Enumerable.ToArray(list);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> ToList(int count)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"TaskEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TaskEntity[] ToArray(int count)
        {
            System.Collections.Generic.ICollection<TaskEntity> list = ToList(count);
            return System.Linq.Enumerable.ToArray(list);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByEntityId(Nullable<long> EntityId)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"EntityId\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByMethodId(Nullable<long> MethodId)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (MethodId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"MethodId\"=@MethodId";
                    _commandFactory.AddParameter(command, "@MethodId", DbType.Int64);
                    command.Parameters["@MethodId"].Value = MethodId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"MethodId\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByStatus(Nullable<int> Status)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (Status.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"Status\"=@Status";
                    _commandFactory.AddParameter(command, "@Status", DbType.Int32);
                    command.Parameters["@Status"].Value = Status;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"Status\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByEntityId(Nullable<long> EntityId, int count)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByMethodId(Nullable<long> MethodId, int count)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (MethodId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"MethodId\"=@MethodId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@MethodId", DbType.Int64);
                    command.Parameters["@MethodId"].Value = MethodId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"MethodId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TaskEntity> SelectByStatus(Nullable<int> Status, int count)
        {
            System.Collections.Generic.List<TaskEntity> list = new System.Collections.Generic.List<TaskEntity>();
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                if (Status.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"Status\"=@Status ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@Status", DbType.Int32);
                    command.Parameters["@Status"].Value = Status;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TaskEntity\" WHERE \"Status\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }


        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(System.Data.IDbCommand command, System.Collections.Generic.List<TaskEntity> list)
        {
            using (System.Data.IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    TaskEntity item = new TaskEntity();
                    item.EntityId = System.Convert.ToInt64(reader["EntityId"]);
                    item.MethodId = System.Convert.ToInt64(reader["MethodId"]);
                    item.SortOrder = System.Convert.ToInt64(reader["SortOrder"]);
                    item.CreatedAt = ((System.DateTime)(reader["CreatedAt"]));
                    item.CreatedBy = (reader.IsDBNull(reader.GetOrdinal("CreatedBy")) ? null : reader["CreatedBy"] as string);
                    item.Status = System.Convert.ToInt32(reader["Status"]);
                    item.TaskIdValue1 = (reader.IsDBNull(reader.GetOrdinal("TaskIdValue1")) ? null : reader["TaskIdValue1"] as string);
                    item.TaskIdValue2 = (reader.IsDBNull(reader.GetOrdinal("TaskIdValue2")) ? null : reader["TaskIdValue2"] as string);
                    item.TaskIdValue3 = (reader.IsDBNull(reader.GetOrdinal("TaskIdValue3")) ? null : reader["TaskIdValue3"] as string);
                    item.Int1 = (reader.IsDBNull(reader.GetOrdinal("Int1")) ? new Nullable<int>() : System.Convert.ToInt32(reader["Int1"]));
                    item.Date1 = ((System.DateTime?)(reader.IsDBNull(reader.GetOrdinal("Date1")) ? null : reader["Date1"]));
                    item.Date2 = ((System.DateTime?)(reader.IsDBNull(reader.GetOrdinal("Date2")) ? null : reader["Date2"]));
                    item.Int2 = (reader.IsDBNull(reader.GetOrdinal("Int2")) ? new Nullable<int>() : System.Convert.ToInt32(reader["Int2"]));
                    item.Decimal1 = ((decimal?)(reader.IsDBNull(reader.GetOrdinal("Decimal1")) ? null : reader["Decimal1"]));
                    item.Int3 = (reader.IsDBNull(reader.GetOrdinal("Int3")) ? new Nullable<int>() : System.Convert.ToInt32(reader["Int3"]));
                    item.Decimal2 = ((decimal?)(reader.IsDBNull(reader.GetOrdinal("Decimal2")) ? null : reader["Decimal2"]));
                    item.String1 = (reader.IsDBNull(reader.GetOrdinal("String1")) ? null : reader["String1"] as string);
                    item.Decimal3 = ((decimal?)(reader.IsDBNull(reader.GetOrdinal("Decimal3")) ? null : reader["Decimal3"]));
                    list.Add(item);
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(TaskEntity item)
        {
            item.EntityId = Create(new Nullable<long>(item.MethodId), new Nullable<long>(item.SortOrder), new Nullable<System.DateTime>(item.CreatedAt), item.CreatedBy, new Nullable<int>(item.Status), item.TaskIdValue1, item.TaskIdValue2, item.TaskIdValue3, item.Int1, item.Date1, item.Date2, item.Int2, item.Decimal1, item.Int3, item.Decimal2, item.String1, item.Decimal3);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<long> Create(Nullable<long> MethodId, Nullable<long> SortOrder, Nullable<System.DateTime> CreatedAt, string CreatedBy, Nullable<int> Status, string TaskIdValue1, string TaskIdValue2, string TaskIdValue3, Nullable<int> Int1, Nullable<System.DateTime> Date1, Nullable<System.DateTime> Date2, Nullable<int> Int2, Nullable<decimal> Decimal1, Nullable<int> Int3, Nullable<decimal> Decimal2, string String1, Nullable<decimal> Decimal3)
        {
            if (((CreatedBy != null) 
                        && (CreatedBy.Length > 32)))
            {
                throw new System.ArgumentException("Max length for CreatedBy is 32");
            }
            if (((TaskIdValue1 != null) 
                        && (TaskIdValue1.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue1 is 32");
            }
            if (((TaskIdValue2 != null) 
                        && (TaskIdValue2.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue2 is 32");
            }
            if (((TaskIdValue3 != null) 
                        && (TaskIdValue3.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue3 is 32");
            }
            if (((String1 != null) 
                        && (String1.Length > 512)))
            {
                throw new System.ArgumentException("Max length for String1 is 512");
            }
            Nullable<long> eNTITYINSTANCE;
            using (System.Data.IDbCommand insertCommand = _commandFactory.CreateCommand())
            {
                insertCommand.CommandText = "INSERT INTO \"TaskEntity\" (\"MethodId\", \"SortOrder\", \"CreatedAt\", \"CreatedBy\", \"Stat" +
                        "us\", \"TaskIdValue1\", \"TaskIdValue2\", \"TaskIdValue3\", \"Int1\", \"Date1\", \"Date2\", \"I" +
                        "nt2\", \"Decimal1\", \"Int3\", \"Decimal2\", \"String1\", \"Decimal3\") " +
                        " VALUES (@MethodId, @SortOrder, @CreatedAt, @CreatedBy, @Status, @TaskIdValue1, @T" +
                        "askIdValue2, @TaskIdValue3, @Int1, @Date1, @Date2, @Int2, @Decimal1, @Int3, @Decimal2," +
                        " @String1, @Decimal3)";
                _commandFactory.AddParameter(insertCommand, "@MethodId", DbType.Int64);
                insertCommand.Parameters["@MethodId"].Value = (MethodId.HasValue ? MethodId : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@SortOrder", DbType.Int64);
                insertCommand.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? SortOrder : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@CreatedAt", DbType.DateTime);
                insertCommand.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? CreatedAt : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@CreatedBy", DbType.String);
                insertCommand.Parameters["@CreatedBy"].Value = ((object)(CreatedBy) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Status", DbType.Int32);
                insertCommand.Parameters["@Status"].Value = (Status.HasValue ? Status : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue1", DbType.String);
                insertCommand.Parameters["@TaskIdValue1"].Value = ((object)(TaskIdValue1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue2", DbType.String);
                insertCommand.Parameters["@TaskIdValue2"].Value = ((object)(TaskIdValue2) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue3", DbType.String);
                insertCommand.Parameters["@TaskIdValue3"].Value = ((object)(TaskIdValue3) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Int1", DbType.Int32);
                insertCommand.Parameters["@Int1"].Value = (Int1.HasValue ? Int1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Date1", DbType.DateTime);
                insertCommand.Parameters["@Date1"].Value = (Date1.HasValue ? Date1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Date2", DbType.DateTime);
                insertCommand.Parameters["@Date2"].Value = (Date2.HasValue ? Date2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Int2", DbType.Int32);
                insertCommand.Parameters["@Int2"].Value = (Int2.HasValue ? Int2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Decimal1", DbType.Decimal);
                insertCommand.Parameters["@Decimal1"].Value = (Decimal1.HasValue ? Decimal1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Int3", DbType.Int32);
                insertCommand.Parameters["@Int3"].Value = (Int3.HasValue ? Int3 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Decimal2", DbType.Decimal);
                insertCommand.Parameters["@Decimal2"].Value = (Decimal2.HasValue ? Decimal2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@String1", DbType.String);
                insertCommand.Parameters["@String1"].Value = ((object)(String1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Decimal3", DbType.Decimal);
                insertCommand.Parameters["@Decimal3"].Value = (Decimal3.HasValue ? Decimal3 : ((object)(System.DBNull.Value)));
                insertCommand.ExecuteNonQuery();
                eNTITYINSTANCE = ((Nullable<long>)(_commandFactory.LastInsertRowId));
            }
            return eNTITYINSTANCE;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(Nullable<long> EntityId, Nullable<long> MethodId, Nullable<long> SortOrder, Nullable<System.DateTime> CreatedAt, string CreatedBy, Nullable<int> Status, string TaskIdValue1, string TaskIdValue2, string TaskIdValue3, Nullable<int> Int1, Nullable<System.DateTime> Date1, Nullable<System.DateTime> Date2, Nullable<int> Int2, Nullable<decimal> Decimal1, Nullable<int> Int3, Nullable<decimal> Decimal2, string String1, Nullable<decimal> Decimal3)
        {
            if (((CreatedBy != null) 
                        && (CreatedBy.Length > 32)))
            {
                throw new System.ArgumentException("Max length for CreatedBy is 32");
            }
            if (((TaskIdValue1 != null) 
                        && (TaskIdValue1.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue1 is 32");
            }
            if (((TaskIdValue2 != null) 
                        && (TaskIdValue2.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue2 is 32");
            }
            if (((TaskIdValue3 != null) 
                        && (TaskIdValue3.Length > 32)))
            {
                throw new System.ArgumentException("Max length for TaskIdValue3 is 32");
            }
            if (((String1 != null) 
                        && (String1.Length > 512)))
            {
                throw new System.ArgumentException("Max length for String1 is 512");
            }
            using (System.Data.IDbCommand insertCommand = _commandFactory.CreateCommand())
            {
                insertCommand.CommandText = "INSERT INTO \"TaskEntity\" (\"EntityId\", \"MethodId\", \"SortOrder\", \"CreatedAt\", \"CreatedBy\", \"S" +
                        "tatus\", \"TaskIdValue1\", \"TaskIdValue2\", \"TaskIdValue3\", \"Int1\", \"Date1\", \"Date2\", \"" +
                        "Int2\", \"Decimal1\", \"Int3\", \"Decimal2\", \"String1\", \"Decimal3\") " +
                        " VALUES (@EntityId, @MethodId, @SortOrder, @CreatedAt, @CreatedBy, @Status, @TaskIdValu" +
                        "e1, @TaskIdValue2, @TaskIdValue3, @Int1, @Date1, @Date2, @Int2, @Decimal1, @Int3, @Decima" +
                        "l2, @String1, @Decimal3)";
                _commandFactory.AddParameter(insertCommand, "@EntityId", DbType.Int64);
                insertCommand.Parameters["@EntityId"].Value = (EntityId.HasValue ? EntityId : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@MethodId", DbType.Int64);
                insertCommand.Parameters["@MethodId"].Value = (MethodId.HasValue ? MethodId : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@SortOrder", DbType.Int64);
                insertCommand.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? SortOrder : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@CreatedAt", DbType.DateTime);
                insertCommand.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? CreatedAt : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@CreatedBy", DbType.String);
                insertCommand.Parameters["@CreatedBy"].Value = ((object)(CreatedBy) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Status", DbType.Int32);
                insertCommand.Parameters["@Status"].Value = (Status.HasValue ? Status : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue1", DbType.String);
                insertCommand.Parameters["@TaskIdValue1"].Value = ((object)(TaskIdValue1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue2", DbType.String);
                insertCommand.Parameters["@TaskIdValue2"].Value = ((object)(TaskIdValue2) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue3", DbType.String);
                insertCommand.Parameters["@TaskIdValue3"].Value = ((object)(TaskIdValue3) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Int1", DbType.Int32);
                insertCommand.Parameters["@Int1"].Value = (Int1.HasValue ? Int1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Date1", DbType.DateTime);
                insertCommand.Parameters["@Date1"].Value = (Date1.HasValue ? Date1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Date2", DbType.DateTime);
                insertCommand.Parameters["@Date2"].Value = (Date2.HasValue ? Date2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Int2", DbType.Int32);
                insertCommand.Parameters["@Int2"].Value = (Int2.HasValue ? Int2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Decimal1", DbType.Decimal);
                insertCommand.Parameters["@Decimal1"].Value = (Decimal1.HasValue ? Decimal1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Int3", DbType.Int32);
                insertCommand.Parameters["@Int3"].Value = (Int3.HasValue ? Int3 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@Decimal2", DbType.Decimal);
                insertCommand.Parameters["@Decimal2"].Value = (Decimal2.HasValue ? Decimal2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(insertCommand, "@String1", DbType.String);
                insertCommand.Parameters["@String1"].Value = ((object)(String1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(insertCommand, "@Decimal3", DbType.Decimal);
                insertCommand.Parameters["@Decimal3"].Value = (Decimal3.HasValue ? Decimal3 : ((object)(System.DBNull.Value)));
                insertCommand.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(System.Collections.Generic.IEnumerable<TaskEntity> items)
        {
            if ((System.Linq.Enumerable.Any(items) == false))
            {
                return;
            }
            using (System.Data.IDbCommand insertCommand = _commandFactory.CreateCommand())
            {
                foreach (TaskEntity entityInstance in items)
                {
                    if (((entityInstance.CreatedBy != null) 
                                && (entityInstance.CreatedBy.Length > 32)))
                    {
                        throw new System.ArgumentException("Max length for CreatedBy is 32");
                    }
                    if (((entityInstance.TaskIdValue1 != null) 
                                && (entityInstance.TaskIdValue1.Length > 32)))
                    {
                        throw new System.ArgumentException("Max length for TaskIdValue1 is 32");
                    }
                    if (((entityInstance.TaskIdValue2 != null) 
                                && (entityInstance.TaskIdValue2.Length > 32)))
                    {
                        throw new System.ArgumentException("Max length for TaskIdValue2 is 32");
                    }
                    if (((entityInstance.TaskIdValue3 != null) 
                                && (entityInstance.TaskIdValue3.Length > 32)))
                    {
                        throw new System.ArgumentException("Max length for TaskIdValue3 is 32");
                    }
                    if (((entityInstance.String1 != null) 
                                && (entityInstance.String1.Length > 512)))
                    {
                        throw new System.ArgumentException("Max length for String1 is 512");
                    }
                }
                insertCommand.Parameters.Clear();
                insertCommand.CommandText = @"INSERT INTO ""TaskEntity"" (""MethodId"", ""SortOrder"", ""CreatedAt"", ""CreatedBy"", ""Status"", ""TaskIdValue1"", ""TaskIdValue2"", ""TaskIdValue3"", ""Int1"", ""Date1"", ""Date2"", ""Int2"", ""Decimal1"", ""Int3"", ""Decimal2"", ""String1"", ""Decimal3"") VALUES (@MethodId, @SortOrder, @CreatedAt, @CreatedBy, @Status, @TaskIdValue1, @TaskIdValue2, @TaskIdValue3, @Int1, @Date1, @Date2, @Int2, @Decimal1, @Int3, @Decimal2, @String1, @Decimal3)";
                _commandFactory.AddParameter(insertCommand, "@MethodId", DbType.Int64);
                _commandFactory.AddParameter(insertCommand, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(insertCommand, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(insertCommand, "@CreatedBy", DbType.String);
                _commandFactory.AddParameter(insertCommand, "@Status", DbType.Int32);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue1", DbType.String);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue2", DbType.String);
                _commandFactory.AddParameter(insertCommand, "@TaskIdValue3", DbType.String);
                _commandFactory.AddParameter(insertCommand, "@Int1", DbType.Int32);
                _commandFactory.AddParameter(insertCommand, "@Date1", DbType.DateTime);
                _commandFactory.AddParameter(insertCommand, "@Date2", DbType.DateTime);
                _commandFactory.AddParameter(insertCommand, "@Int2", DbType.Int32);
                _commandFactory.AddParameter(insertCommand, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(insertCommand, "@Int3", DbType.Int32);
                _commandFactory.AddParameter(insertCommand, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(insertCommand, "@String1", DbType.String);
                _commandFactory.AddParameter(insertCommand, "@Decimal3", DbType.Decimal);
                foreach (TaskEntity entityInstance in items)
                {
                    insertCommand.Parameters["@MethodId"].Value = entityInstance.MethodId;
                    insertCommand.Parameters["@SortOrder"].Value = entityInstance.SortOrder;
                    insertCommand.Parameters["@CreatedAt"].Value = entityInstance.CreatedAt;
                    insertCommand.Parameters["@CreatedBy"].Value = ((object)(entityInstance.CreatedBy) ?? System.DBNull.Value);
                    insertCommand.Parameters["@Status"].Value = entityInstance.Status;
                    insertCommand.Parameters["@TaskIdValue1"].Value = ((object)(entityInstance.TaskIdValue1) ?? System.DBNull.Value);
                    insertCommand.Parameters["@TaskIdValue2"].Value = ((object)(entityInstance.TaskIdValue2) ?? System.DBNull.Value);
                    insertCommand.Parameters["@TaskIdValue3"].Value = ((object)(entityInstance.TaskIdValue3) ?? System.DBNull.Value);
                    insertCommand.Parameters["@Int1"].Value = (entityInstance.Int1.HasValue ? entityInstance.Int1 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Date1"].Value = (entityInstance.Date1.HasValue ? entityInstance.Date1 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Date2"].Value = (entityInstance.Date2.HasValue ? entityInstance.Date2 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Int2"].Value = (entityInstance.Int2.HasValue ? entityInstance.Int2 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Decimal1"].Value = (entityInstance.Decimal1.HasValue ? entityInstance.Decimal1 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Int3"].Value = (entityInstance.Int3.HasValue ? entityInstance.Int3 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@Decimal2"].Value = (entityInstance.Decimal2.HasValue ? entityInstance.Decimal2 : ((object)(System.DBNull.Value)));
                    insertCommand.Parameters["@String1"].Value = ((object)(entityInstance.String1) ?? System.DBNull.Value);
                    insertCommand.Parameters["@Decimal3"].Value = (entityInstance.Decimal3.HasValue ? entityInstance.Decimal3 : ((object)(System.DBNull.Value)));
                    insertCommand.ExecuteNonQuery();
                    entityInstance.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(TaskEntity item)
        {
            if (item.IsNew)
            {
                throw new System.ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }
            using (System.Data.IDbCommand deleteCommand = _commandFactory.CreateCommand())
            {
                deleteCommand.CommandText = "DELETE FROM \"TaskEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(deleteCommand, "@EntityId", DbType.Int64);
                deleteCommand.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : ((object)(System.DBNull.Value)));
                deleteCommand.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(System.Collections.Generic.IEnumerable<TaskEntity> items)
        {
            if ((System.Linq.Enumerable.Any(items) == false))
            {
                return;
            }
            if ((System.Linq.Enumerable.Any(items, i => i.IsNew)))
            {
                throw new System.ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (System.Data.IDbCommand deleteCommand = _commandFactory.CreateCommand())
            {
                deleteCommand.CommandText = "DELETE FROM \"TaskEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(deleteCommand, "@EntityId", DbType.Int64);
                deleteCommand.Prepare();
                foreach (TaskEntity entityInstance in items)
                {
                    deleteCommand.Parameters["@EntityId"].Value = (entityInstance.EntityId.HasValue ? entityInstance.EntityId : ((object)(System.DBNull.Value)));
                    deleteCommand.ExecuteNonQuery();
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TaskEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByMethodId(long MethodId)
        {
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TaskEntity\" WHERE \"MethodId\"=@MethodId";
                _commandFactory.AddParameter(command, "@MethodId", DbType.Int64);
                command.Parameters["@MethodId"].Value = MethodId;
                return command.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByStatus(int Status)
        {
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TaskEntity\" WHERE \"Status\"=@Status";
                _commandFactory.AddParameter(command, "@Status", DbType.Int32);
                command.Parameters["@Status"].Value = Status;
                return command.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TaskEntity\"";
                return command.ExecuteNonQuery();
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(TaskEntity item)
        {
            using (System.Data.IDbCommand updateCommand = _commandFactory.CreateCommand())
            {
                updateCommand.CommandText = "UPDATE \"TaskEntity\" SET \"MethodId\" = @MethodId, \"SortOrder\" = @SortOrder, \"CreatedAt" +
                        "\" = @CreatedAt, \"CreatedBy\" = @CreatedBy, \"Status\" = @Status, \"TaskIdValue1\" = @T" +
                        "askIdValue1, \"TaskIdValue2\" = @TaskIdValue2, \"TaskIdValue3\" = @TaskIdValue3, \"Int1\"" +
                        " = @Int1, \"Date1\" = @Date1, \"Date2\" = @Date2, \"Int2\" = @Int2, \"Decimal1\" = @Decimal" +
                        "1, \"Int3\" = @Int3, \"Decimal2\" = @Decimal2, \"String1\" = @String1, \"Decimal3\" = @Decima" +
                        "l3 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(updateCommand, "@EntityId", DbType.Int64);
                updateCommand.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@MethodId", DbType.Int64);
                updateCommand.Parameters["@MethodId"].Value = item.MethodId;
                _commandFactory.AddParameter(updateCommand, "@SortOrder", DbType.Int64);
                updateCommand.Parameters["@SortOrder"].Value = item.SortOrder;
                _commandFactory.AddParameter(updateCommand, "@CreatedAt", DbType.DateTime);
                updateCommand.Parameters["@CreatedAt"].Value = item.CreatedAt;
                _commandFactory.AddParameter(updateCommand, "@CreatedBy", DbType.String);
                updateCommand.Parameters["@CreatedBy"].Value = ((object)(item.CreatedBy) ?? System.DBNull.Value);
                _commandFactory.AddParameter(updateCommand, "@Status", DbType.Int32);
                updateCommand.Parameters["@Status"].Value = item.Status;
                _commandFactory.AddParameter(updateCommand, "@TaskIdValue1", DbType.String);
                updateCommand.Parameters["@TaskIdValue1"].Value = ((object)(item.TaskIdValue1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(updateCommand, "@TaskIdValue2", DbType.String);
                updateCommand.Parameters["@TaskIdValue2"].Value = ((object)(item.TaskIdValue2) ?? System.DBNull.Value);
                _commandFactory.AddParameter(updateCommand, "@TaskIdValue3", DbType.String);
                updateCommand.Parameters["@TaskIdValue3"].Value = ((object)(item.TaskIdValue3) ?? System.DBNull.Value);
                _commandFactory.AddParameter(updateCommand, "@Int1", DbType.Int32);
                updateCommand.Parameters["@Int1"].Value = (item.Int1.HasValue ? item.Int1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Date1", DbType.DateTime);
                updateCommand.Parameters["@Date1"].Value = (item.Date1.HasValue ? item.Date1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Date2", DbType.DateTime);
                updateCommand.Parameters["@Date2"].Value = (item.Date2.HasValue ? item.Date2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Int2", DbType.Int32);
                updateCommand.Parameters["@Int2"].Value = (item.Int2.HasValue ? item.Int2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Decimal1", DbType.Decimal);
                updateCommand.Parameters["@Decimal1"].Value = (item.Decimal1.HasValue ? item.Decimal1 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Int3", DbType.Int32);
                updateCommand.Parameters["@Int3"].Value = (item.Int3.HasValue ? item.Int3 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@Decimal2", DbType.Decimal);
                updateCommand.Parameters["@Decimal2"].Value = (item.Decimal2.HasValue ? item.Decimal2 : ((object)(System.DBNull.Value)));
                _commandFactory.AddParameter(updateCommand, "@String1", DbType.String);
                updateCommand.Parameters["@String1"].Value = ((object)(item.String1) ?? System.DBNull.Value);
                _commandFactory.AddParameter(updateCommand, "@Decimal3", DbType.Decimal);
                updateCommand.Parameters["@Decimal3"].Value = (item.Decimal3.HasValue ? item.Decimal3 : ((object)(System.DBNull.Value)));
                int count = updateCommand.ExecuteNonQuery();
                if ((count == 0))
                {
                    Create(item);
                }
                else {
                    if ((count != 1))
                    {
                        throw new System.ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
                    }
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(System.Collections.Generic.IEnumerable<TaskEntity> items)
        {
            if ((System.Linq.Enumerable.Any(items) == false))
            {
                return;
            }
            using (System.Data.IDbCommand updatecommand = _commandFactory.CreateCommand())
            {
                updatecommand.CommandText = "UPDATE \"TaskEntity\" SET \"MethodId\" = @MethodId, \"SortOrder\" = @SortOrder, \"CreatedAt" +
                        "\" = @CreatedAt, \"CreatedBy\" = @CreatedBy, \"Status\" = @Status, \"TaskIdValue1\" = @T" +
                        "askIdValue1, \"TaskIdValue2\" = @TaskIdValue2, \"TaskIdValue3\" = @TaskIdValue3, \"Int1\"" +
                        " = @Int1, \"Date1\" = @Date1, \"Date2\" = @Date2, \"Int2\" = @Int2, \"Decimal1\" = @Decimal" +
                        "1, \"Int3\" = @Int3, \"Decimal2\" = @Decimal2, \"String1\" = @String1, \"Decimal3\" = @Decima" +
                        "l3 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(updatecommand, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(updatecommand, "@MethodId", DbType.Int64);
                _commandFactory.AddParameter(updatecommand, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(updatecommand, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(updatecommand, "@CreatedBy", DbType.String);
                _commandFactory.AddParameter(updatecommand, "@Status", DbType.Int32);
                _commandFactory.AddParameter(updatecommand, "@TaskIdValue1", DbType.String);
                _commandFactory.AddParameter(updatecommand, "@TaskIdValue2", DbType.String);
                _commandFactory.AddParameter(updatecommand, "@TaskIdValue3", DbType.String);
                _commandFactory.AddParameter(updatecommand, "@Int1", DbType.Int32);
                _commandFactory.AddParameter(updatecommand, "@Date1", DbType.DateTime);
                _commandFactory.AddParameter(updatecommand, "@Date2", DbType.DateTime);
                _commandFactory.AddParameter(updatecommand, "@Int2", DbType.Int32);
                _commandFactory.AddParameter(updatecommand, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(updatecommand, "@Int3", DbType.Int32);
                _commandFactory.AddParameter(updatecommand, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(updatecommand, "@String1", DbType.String);
                _commandFactory.AddParameter(updatecommand, "@Decimal3", DbType.Decimal);
                updatecommand.Prepare();
                foreach (TaskEntity item in items)
                {
                    updatecommand.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? item.EntityId : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@MethodId"].Value = item.MethodId;
                    updatecommand.Parameters["@SortOrder"].Value = item.SortOrder;
                    updatecommand.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    updatecommand.Parameters["@CreatedBy"].Value = ((object)(item.CreatedBy) ?? System.DBNull.Value);
                    updatecommand.Parameters["@Status"].Value = item.Status;
                    updatecommand.Parameters["@TaskIdValue1"].Value = ((object)(item.TaskIdValue1) ?? System.DBNull.Value);
                    updatecommand.Parameters["@TaskIdValue2"].Value = ((object)(item.TaskIdValue2) ?? System.DBNull.Value);
                    updatecommand.Parameters["@TaskIdValue3"].Value = ((object)(item.TaskIdValue3) ?? System.DBNull.Value);
                    updatecommand.Parameters["@Int1"].Value = (item.Int1.HasValue ? item.Int1 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Date1"].Value = (item.Date1.HasValue ? item.Date1 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Date2"].Value = (item.Date2.HasValue ? item.Date2 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Int2"].Value = (item.Int2.HasValue ? item.Int2 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Decimal1"].Value = (item.Decimal1.HasValue ? item.Decimal1 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Int3"].Value = (item.Int3.HasValue ? item.Int3 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@Decimal2"].Value = (item.Decimal2.HasValue ? item.Decimal2 : ((object)(System.DBNull.Value)));
                    updatecommand.Parameters["@String1"].Value = ((object)(item.String1) ?? System.DBNull.Value);
                    updatecommand.Parameters["@Decimal3"].Value = (item.Decimal3.HasValue ? item.Decimal3 : ((object)(System.DBNull.Value)));
                    int count = updatecommand.ExecuteNonQuery();
                    if ((count == 0))
                    {
                        Create(item);
                    }
                    else {
                        if ((count != 1))
                        {
                            throw new System.ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
                        }
                    }
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(TaskEntity item)
        {
            if (item.IsNew)
            {
                Create(item);
                return;
            }
            Update(item);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(System.Collections.Generic.IEnumerable<TaskEntity> items)
        {
            Update(System.Linq.Enumerable.Where(items, i => (i.IsNew == false)));
            Create(System.Linq.Enumerable.Where(items, i => i.IsNew));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (System.Data.IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"TaskEntity\"";
                return System.Convert.ToInt32(command.ExecuteScalar());
            }
        }

        private static readonly string TaskName = typeof(TaskEntity).Name;
        private static readonly string MethodName = typeof(MethodEntity).Name;

        /// <summary>
        /// Removes all tasks whose method belongs to the given method group.
        /// </summary>
        public int DeleteByMethodGroup(long methodGroup)
        {
            int rowsAffected;
            using (System.Data.IDbCommand deleteCommand = _commandFactory.CreateCommand())
            {
                deleteCommand.CommandText = "DELETE FROM \"" + TaskName + "\" WHERE (\"MethodId\" IN (SELECT \"EntityId\" FROM \"" + MethodName +
                                            "\" WHERE (\"MethodGroup\" = @MethodGroup)));";

                ((IDataParameter) 
                _commandFactory.AddParameter(deleteCommand, "@MethodGroup", DbType.Int64)).Value = methodGroup;
                rowsAffected = deleteCommand.ExecuteNonQuery();

            }
            return rowsAffected;
        }
    }
}
