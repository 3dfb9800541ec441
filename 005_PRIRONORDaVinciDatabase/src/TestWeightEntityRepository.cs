using System;
using System.Collections.Generic;
using System.Data;
using System.CodeDom.Compiler;
using System.Linq;
using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Database
{
    public class TestWeightEntityRepository : ITestWeightEntityRepository, IRepository<TestWeightEntity>
    {
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private TestWeightEntityRepository()
        {
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> ToList()
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"TestWeightEntity\"";
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightEntity[] ToArray()
        {
            ICollection<TestWeightEntity> list = ToList();
            return list.ToArray();
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> ToList(int count)
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = $"SELECT * FROM \"TestWeightEntity\" ORDER BY \"EntityId\" LIMIT({count}) ";
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightEntity[] ToArray(int count)
        {
            ICollection<TestWeightEntity> list = ToList(count);
            return list.ToArray();
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> SelectByEntityId(long? EntityId)
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                if (EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"EntityId\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> SelectByName(string Name)
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                if (Name != null)
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"Name\"=@Name";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    ((IDataParameter)command.Parameters["@Name"]).Value = Name;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"Name\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> SelectByEntityId(long? EntityId, int count)
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                if (EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<TestWeightEntity> SelectByName(string Name, int count)
        {
            var list = new List<TestWeightEntity>();
            using ( var command = _commandFactory.CreateCommand())
            {
                if (Name != null)
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"Name\"=@Name ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    ((IDataParameter)command.Parameters["@Name"]).Value = Name;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"TestWeightEntity\" WHERE \"Name\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<TestWeightEntity> list)
        {
            using ( IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var entity = new TestWeightEntity
                    {
                        EntityId = Convert.ToInt64(reader["EntityId"]), 
                        SortOrder = Convert.ToInt64(reader["SortOrder"]), 
                        CreatedAt = (DateTime) reader["CreatedAt"], 
                        Name = reader["Name"] as string, 
                        WeightClass = Convert.ToInt32(reader["WeightClass"]), 
                        NominalWeight = (decimal) reader["NominalWeight"], 
                        NominalWeightUnit = Convert.ToInt32(reader["NominalWeightUnit"]), 
                        ActualWeight = reader.IsDBNull(reader.GetOrdinal("ActualWeight")) ? null : (decimal?) reader["ActualWeight"], 
                        ActualWeightUnit = reader.IsDBNull(reader.GetOrdinal("ActualWeightUnit")) ? null : (int?) Convert.ToInt32(reader["ActualWeightUnit"]), 
                        WeightId = reader.IsDBNull(reader.GetOrdinal("WeightId")) ? null : reader["WeightId"] as string, 
                        WeightSetId = reader.IsDBNull(reader.GetOrdinal("WeightSetId")) ? null : reader["WeightSetId"] as string, 
                        CertificateId = reader.IsDBNull(reader.GetOrdinal("CertificateId")) ? null : reader["CertificateId"] as string, 
                        CertificateDate = reader.IsDBNull(reader.GetOrdinal("CertificateDate")) ? null : (DateTime?) reader["CertificateDate"], 
                        NextCalibrationDate = reader.IsDBNull(reader.GetOrdinal("NextCalibrationDate")) ? null : (DateTime?) reader["NextCalibrationDate"], 
                        Revision = Convert.ToInt32(reader["Revision"]), 
                        ExternalId = reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? null : (Guid?) reader["ExternalId"], 
                        ModificationId = reader.IsDBNull(reader.GetOrdinal("ModificationId")) ? null : (Guid?) reader["ModificationId"], 
                        NominalWeightPrecision = reader.IsDBNull(reader.GetOrdinal("NominalWeightPrecision")) ? null : (int?) Convert.ToInt32(reader["NominalWeightPrecision"]), 
                        ActualWeightPrecision = reader.IsDBNull(reader.GetOrdinal("ActualWeightPrecision")) ? null : (int?) Convert.ToInt32(reader["ActualWeightPrecision"]), 
                    };
                    list.Add(entity);
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(TestWeightEntity item)
        {
            item.EntityId = Create(item.SortOrder, item.CreatedAt, item.Name, item.WeightClass, item.NominalWeight, item.NominalWeightUnit, item.ActualWeight, item.ActualWeightUnit, item.WeightId, item.WeightSetId, item.CertificateId, item.CertificateDate, item.NextCalibrationDate, item.Revision, item.ExternalId, item.ModificationId, item.NominalWeightPrecision, item.ActualWeightPrecision);
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? SortOrder, DateTime? CreatedAt, string Name, int? WeightClass, decimal? NominalWeight, int? NominalWeightUnit, decimal? ActualWeight, int? ActualWeightUnit, string WeightId, string WeightSetId, string CertificateId, DateTime? CertificateDate, DateTime? NextCalibrationDate, int? Revision, Guid? ExternalId, Guid? ModificationId, int? NominalWeightPrecision, int? ActualWeightPrecision)
        {
            if (Name != null && Name.Length > 32){ throw new ArgumentException("Max length for Name is 32"); }
            if (WeightId != null && WeightId.Length > 32){ throw new ArgumentException("Max length for WeightId is 32"); }
            if (WeightSetId != null && WeightSetId.Length > 32){ throw new ArgumentException("Max length for WeightSetId is 32"); }
            if (CertificateId != null && CertificateId.Length > 32){ throw new ArgumentException("Max length for CertificateId is 32"); }
            long? returnValue;
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TestWeightEntity\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", \"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", \"NextCalibrationDate\", \"Revision\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\")  VALUES (@SortOrder, @CreatedAt, @Name, @WeightClass, @NominalWeight, @NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, @NextCalibrationDate, @Revision, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision)";
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = (object)SortOrder ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)CreatedAt ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                ((IDataParameter)command.Parameters["@Name"]).Value = (object)Name ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightClass"]).Value = (object)WeightClass ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NominalWeight"]).Value = (object)NominalWeight ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightUnit"]).Value = (object)NominalWeightUnit ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ActualWeight"]).Value = (object)ActualWeight ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightUnit"]).Value = (object)ActualWeightUnit ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightId"]).Value = (object)WeightId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightSetId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightSetId"]).Value = (object)WeightSetId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                ((IDataParameter)command.Parameters["@CertificateId"]).Value = (object)CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CertificateDate"]).Value = (object)CertificateDate ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NextCalibrationDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@NextCalibrationDate"]).Value = (object)NextCalibrationDate ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                ((IDataParameter)command.Parameters["@Revision"]).Value = (object)Revision ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = (object)ExternalId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ModificationId"]).Value = (object)ModificationId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightPrecision"]).Value = (object)NominalWeightPrecision ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightPrecision"]).Value = (object)ActualWeightPrecision ?? DBNull.Value;
                command.ExecuteNonQuery();
                returnValue = _commandFactory.LastInsertRowId;
            }
            return returnValue;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? SortOrder, DateTime? CreatedAt, string Name, int? WeightClass, decimal? NominalWeight, int? NominalWeightUnit, decimal? ActualWeight, int? ActualWeightUnit, string WeightId, string WeightSetId, string CertificateId, DateTime? CertificateDate, DateTime? NextCalibrationDate, int? Revision, Guid? ExternalId, Guid? ModificationId, int? NominalWeightPrecision, int? ActualWeightPrecision)
        {
            if (Name != null && Name.Length > 32){ throw new ArgumentException("Max length for Name is 32"); }
            if (WeightId != null && WeightId.Length > 32){ throw new ArgumentException("Max length for WeightId is 32"); }
            if (WeightSetId != null && WeightSetId.Length > 32){ throw new ArgumentException("Max length for WeightSetId is 32"); }
            if (CertificateId != null && CertificateId.Length > 32){ throw new ArgumentException("Max length for CertificateId is 32"); }
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TestWeightEntity\" (\"EntityId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", \"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", \"NextCalibrationDate\", \"Revision\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\")  VALUES (@EntityId, @SortOrder, @CreatedAt, @Name, @WeightClass, @NominalWeight, @NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, @NextCalibrationDate, @Revision, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)EntityId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = (object)SortOrder ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = (object)CreatedAt ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                ((IDataParameter)command.Parameters["@Name"]).Value = (object)Name ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightClass"]).Value = (object)WeightClass ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NominalWeight"]).Value = (object)NominalWeight ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightUnit"]).Value = (object)NominalWeightUnit ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ActualWeight"]).Value = (object)ActualWeight ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightUnit"]).Value = (object)ActualWeightUnit ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightId"]).Value = (object)WeightId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightSetId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightSetId"]).Value = (object)WeightSetId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                ((IDataParameter)command.Parameters["@CertificateId"]).Value = (object)CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CertificateDate"]).Value = (object)CertificateDate ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NextCalibrationDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@NextCalibrationDate"]).Value = (object)NextCalibrationDate ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                ((IDataParameter)command.Parameters["@Revision"]).Value = (object)Revision ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = (object)ExternalId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ModificationId"]).Value = (object)ModificationId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightPrecision"]).Value = (object)NominalWeightPrecision ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightPrecision"]).Value = (object)ActualWeightPrecision ?? DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<TestWeightEntity> items)
        {
            if (!items.Any()) { return; }
            using ( var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.Name != null && item.Name.Length > 32){ throw new ArgumentException("Max length for Name is 32"); }
                    if (item.WeightId != null && item.WeightId.Length > 32){ throw new ArgumentException("Max length for WeightId is 32"); }
                    if (item.WeightSetId != null && item.WeightSetId.Length > 32){ throw new ArgumentException("Max length for WeightSetId is 32"); }
                    if (item.CertificateId != null && item.CertificateId.Length > 32){ throw new ArgumentException("Max length for CertificateId is 32"); }
                }
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"TestWeightEntity\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", \"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", \"NextCalibrationDate\", \"Revision\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\") VALUES (@SortOrder, @CreatedAt, @Name, @WeightClass, @NominalWeight, @NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, @NextCalibrationDate, @Revision, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision)";
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
                _commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ActualWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightId", DbType.String);
                _commandFactory.AddParameter(command, "@WeightSetId", DbType.String);
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                _commandFactory.AddParameter(command, "@CertificateDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@NextCalibrationDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@Name"]).Value = item.Name;
                    ((IDataParameter)command.Parameters["@WeightClass"]).Value = item.WeightClass;
                    ((IDataParameter)command.Parameters["@NominalWeight"]).Value = item.NominalWeight;
                    ((IDataParameter)command.Parameters["@NominalWeightUnit"]).Value = item.NominalWeightUnit;
                    ((IDataParameter)command.Parameters["@ActualWeight"]).Value = item.ActualWeight != null ? (object)item.ActualWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ActualWeightUnit"]).Value = item.ActualWeightUnit != null ? (object)item.ActualWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightId"]).Value = (object)item.WeightId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightSetId"]).Value = (object)item.WeightSetId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@CertificateId"]).Value = (object)item.CertificateId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@CertificateDate"]).Value = item.CertificateDate != null ? (object)item.CertificateDate : DBNull.Value;
                    ((IDataParameter)command.Parameters["@NextCalibrationDate"]).Value = item.NextCalibrationDate != null ? (object)item.NextCalibrationDate : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
                    ((IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId != null ? (object)item.ModificationId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@NominalWeightPrecision"]).Value = item.NominalWeightPrecision != null ? (object)item.NominalWeightPrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ActualWeightPrecision"]).Value = item.ActualWeightPrecision != null ? (object)item.ActualWeightPrecision : DBNull.Value;
                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(TestWeightEntity item)
        {
            if (item.IsNew){ throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!"); }
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)item.EntityId ?? DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<TestWeightEntity> items)
        {
            if (!items.Any()) { return; }
            if (items.Any(i => i.IsNew)){ throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!"); }
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)item.EntityId ?? DBNull.Value;
                    command.ExecuteNonQuery();
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByName(string Name)
        {
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightEntity\" WHERE \"Name\"=@Name";
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                ((IDataParameter)command.Parameters["@Name"]).Value = Name;
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightEntity\"";
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(TestWeightEntity item)
        {
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TestWeightEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"WeightClass\" = @WeightClass, \"NominalWeight\" = @NominalWeight, \"NominalWeightUnit\" = @NominalWeightUnit, \"ActualWeight\" = @ActualWeight, \"ActualWeightUnit\" = @ActualWeightUnit, \"WeightId\" = @WeightId, \"WeightSetId\" = @WeightSetId, \"CertificateId\" = @CertificateId, \"CertificateDate\" = @CertificateDate, \"NextCalibrationDate\" = @NextCalibrationDate, \"Revision\" = @Revision, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"NominalWeightPrecision\" = @NominalWeightPrecision, \"ActualWeightPrecision\" = @ActualWeightPrecision WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)item.EntityId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                ((IDataParameter)command.Parameters["@Name"]).Value = item.Name;
                _commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
                ((IDataParameter)command.Parameters["@WeightClass"]).Value = item.WeightClass;
                _commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@NominalWeight"]).Value = item.NominalWeight;
                _commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightUnit"]).Value = item.NominalWeightUnit;
                _commandFactory.AddParameter(command, "@ActualWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@ActualWeight"]).Value = item.ActualWeight != null ? (object)item.ActualWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightUnit"]).Value = item.ActualWeightUnit != null ? (object)item.ActualWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightId"]).Value = (object)item.WeightId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@WeightSetId", DbType.String);
                ((IDataParameter)command.Parameters["@WeightSetId"]).Value = (object)item.WeightSetId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                ((IDataParameter)command.Parameters["@CertificateId"]).Value = (object)item.CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@CertificateDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CertificateDate"]).Value = item.CertificateDate != null ? (object)item.CertificateDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@NextCalibrationDate", DbType.DateTime);
                ((IDataParameter)command.Parameters["@NextCalibrationDate"]).Value = item.NextCalibrationDate != null ? (object)item.NextCalibrationDate : DBNull.Value;
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                ((IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                ((IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId != null ? (object)item.ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@NominalWeightPrecision"]).Value = item.NominalWeightPrecision != null ? (object)item.NominalWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@ActualWeightPrecision"]).Value = item.ActualWeightPrecision != null ? (object)item.ActualWeightPrecision : DBNull.Value;
                int affectedRecords = command.ExecuteNonQuery();
                if (affectedRecords == 0)
                {
                    Create(item);
                }
                else if (affectedRecords != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affectedRecords));
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<TestWeightEntity> items)
        {
            if (!items.Any()) { return; }
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TestWeightEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"WeightClass\" = @WeightClass, \"NominalWeight\" = @NominalWeight, \"NominalWeightUnit\" = @NominalWeightUnit, \"ActualWeight\" = @ActualWeight, \"ActualWeightUnit\" = @ActualWeightUnit, \"WeightId\" = @WeightId, \"WeightSetId\" = @WeightSetId, \"CertificateId\" = @CertificateId, \"CertificateDate\" = @CertificateDate, \"NextCalibrationDate\" = @NextCalibrationDate, \"Revision\" = @Revision, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"NominalWeightPrecision\" = @NominalWeightPrecision, \"ActualWeightPrecision\" = @ActualWeightPrecision WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@WeightClass", DbType.Int32);
                _commandFactory.AddParameter(command, "@NominalWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@NominalWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@ActualWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeightId", DbType.String);
                _commandFactory.AddParameter(command, "@WeightSetId", DbType.String);
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                _commandFactory.AddParameter(command, "@CertificateDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@NextCalibrationDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Revision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                command.Prepare();
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = (object)item.EntityId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@Name"]).Value = item.Name;
                    ((IDataParameter)command.Parameters["@WeightClass"]).Value = item.WeightClass;
                    ((IDataParameter)command.Parameters["@NominalWeight"]).Value = item.NominalWeight;
                    ((IDataParameter)command.Parameters["@NominalWeightUnit"]).Value = item.NominalWeightUnit;
                    ((IDataParameter)command.Parameters["@ActualWeight"]).Value = item.ActualWeight != null ? (object)item.ActualWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ActualWeightUnit"]).Value = item.ActualWeightUnit != null ? (object)item.ActualWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightId"]).Value = (object)item.WeightId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@WeightSetId"]).Value = (object)item.WeightSetId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@CertificateId"]).Value = (object)item.CertificateId ?? DBNull.Value;
                    ((IDataParameter)command.Parameters["@CertificateDate"]).Value = item.CertificateDate != null ? (object)item.CertificateDate : DBNull.Value;
                    ((IDataParameter)command.Parameters["@NextCalibrationDate"]).Value = item.NextCalibrationDate != null ? (object)item.NextCalibrationDate : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
                    ((IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId != null ? (object)item.ExternalId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId != null ? (object)item.ModificationId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@NominalWeightPrecision"]).Value = item.NominalWeightPrecision != null ? (object)item.NominalWeightPrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@ActualWeightPrecision"]).Value = item.ActualWeightPrecision != null ? (object)item.ActualWeightPrecision : DBNull.Value;
                    int affectedRecords = command.ExecuteNonQuery();
                    if (affectedRecords == 0)
                    {
                        Create(item);
                    }
                    else if (affectedRecords != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", affectedRecords));
                    }
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(TestWeightEntity item)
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
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<TestWeightEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using ( var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"TestWeightEntity\"";
                var count = Convert.ToInt32(command.ExecuteScalar());
                return count;
            }
        }
    }
}
