using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public class TestWeightHistoryRepository : ITestWeightHistoryRepository, IRepository<TestWeightHistory>
    {
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private TestWeightHistoryRepository()
            : base()
        {
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightHistoryRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> ToList()
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"TestWeightHistory\"";
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightHistory[] ToArray()
        {
            var list =ToList();
            return list.ToArray();
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> ToList(int count)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"TestWeightHistory\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public TestWeightHistory[] ToArray(int count)
        {
            var list =ToList(count);
            return list.ToArray();
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> SelectByEntityId(Nullable<long> EntityId)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue) 
                {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    (command.Parameters["@EntityId"] as IDataParameter).Value = EntityId;
                } else {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\" WHERE \"EntityId\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> SelectByOriginalId(Nullable<long> OriginalId)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue) 
                {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\" WHERE \"OriginalId\"=@OriginalId";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    (command.Parameters["@OriginalId"] as IDataParameter).Value = OriginalId;
                } else {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\" WHERE \"OriginalId\" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> SelectByEntityId(Nullable<long> EntityId, int count)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue) 
                {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\"" + " WHERE \"EntityId\"=@EntityId ORDER BY " + "\"EntityId\"" + " LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    (command.Parameters["@EntityId"] as IDataParameter).Value = EntityId;
                } else {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\"" + " WHERE \"EntityId\" IS NULL ORDER BY " + "\"EntityId\"" + " LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Collections.Generic.ICollection<TestWeightHistory> SelectByOriginalId(Nullable<long> OriginalId, int count)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (OriginalId.HasValue) 
                {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\"" + " WHERE \"OriginalId\"=@OriginalId ORDER BY " + "\"EntityId\"" + " LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                    (command.Parameters["@OriginalId"] as IDataParameter).Value = OriginalId;
                } else {
                    command.CommandText = "SELECT * FROM \"TestWeightHistory\"" + " WHERE \"OriginalId\" IS NULL ORDER BY " + "\"EntityId\"" + " LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<TestWeightHistory> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new TestWeightHistory();
                    item.EntityId = Convert.ToInt64(reader["EntityId"]);
                    item.OriginalId = Convert.ToInt64(reader["OriginalId"]);
                    item.OriginalRevision = Convert.ToInt64(reader["OriginalRevision"]);
                    item.CreatedAt = (DateTime)reader["CreatedAt"];
                    item.Name = reader["Name"] as string;
                    item.WeightClass = Convert.ToInt32(reader["WeightClass"]);
                    item.NominalWeight = (Decimal)reader["NominalWeight"];
                    item.NominalWeightUnit = Convert.ToInt32(reader["NominalWeightUnit"]);
                    item.ActualWeight = (reader.IsDBNull(reader.GetOrdinal("ActualWeight")) ? (Decimal?)null : (Decimal?)reader["ActualWeight"]);
                    item.ActualWeightUnit = (reader.IsDBNull(reader.GetOrdinal("ActualWeightUnit")) ? (Int32?)null : (Int32?)Convert.ToInt32(reader["ActualWeightUnit"]));
                    item.WeightId = (reader.IsDBNull(reader.GetOrdinal("WeightId")) ? null : reader["WeightId"] as string);
                    item.WeightSetId = (reader.IsDBNull(reader.GetOrdinal("WeightSetId")) ? null : reader["WeightSetId"] as string);
                    item.CertificateId = (reader.IsDBNull(reader.GetOrdinal("CertificateId")) ? null : reader["CertificateId"] as string);
                    item.CertificateDate = (reader.IsDBNull(reader.GetOrdinal("CertificateDate")) ? (DateTime?)null : (DateTime?)reader["CertificateDate"]);
                    item.NextCalibrationDate = (reader.IsDBNull(reader.GetOrdinal("NextCalibrationDate")) ? (DateTime?)null : (DateTime?)reader["NextCalibrationDate"]);
                    item.ExternalId = (reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? (Guid?)null : (Guid?)reader["ExternalId"]);
                    item.ModificationId = (reader.IsDBNull(reader.GetOrdinal("ModificationId")) ? (Guid?)null : (Guid?)reader["ModificationId"]);
                    item.NominalWeightPrecision = (reader.IsDBNull(reader.GetOrdinal("NominalWeightPrecision")) ? (Int32?)null : (Int32?)Convert.ToInt32(reader["NominalWeightPrecision"]));
                    item.ActualWeightPrecision = (reader.IsDBNull(reader.GetOrdinal("ActualWeightPrecision")) ? (Int32?)null : (Int32?)Convert.ToInt32(reader["ActualWeightPrecision"]));
                    item.DosingHeadId = (reader.IsDBNull(reader.GetOrdinal("DosingHeadId")) ? null : reader["DosingHeadId"] as string);
                    item.DosingHeadType = (reader.IsDBNull(reader.GetOrdinal("DosingHeadType")) ? null : reader["DosingHeadType"] as string);
                    item.IsCombinedWeight = (reader.IsDBNull(reader.GetOrdinal("IsCombinedWeight")) ? (Boolean?)null : (Boolean?)reader["IsCombinedWeight"]);

                    list.Add(item);
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(TestWeightHistory item)
        {
            item.EntityId = Create(item.OriginalId, item.OriginalRevision, item.CreatedAt, item.Name, item.WeightClass, item.NominalWeight, item.NominalWeightUnit, item.ActualWeight, item.ActualWeightUnit, item.WeightId, item.WeightSetId, item.CertificateId, item.CertificateDate, item.NextCalibrationDate, item.ExternalId, item.ModificationId, item.NominalWeightPrecision, item.ActualWeightPrecision, item.DosingHeadId, item.DosingHeadType, item.IsCombinedWeight);
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<long> Create(Nullable<long> OriginalId, Nullable<long> OriginalRevision, Nullable<DateTime> CreatedAt, string Name, Nullable<int> WeightClass, Nullable<decimal> NominalWeight, Nullable<int> NominalWeightUnit, Nullable<decimal> ActualWeight, Nullable<int> ActualWeightUnit, string WeightId, string WeightSetId, string CertificateId, Nullable<DateTime> CertificateDate, Nullable<DateTime> NextCalibrationDate, Nullable<Guid> ExternalId, Nullable<Guid> ModificationId, Nullable<int> NominalWeightPrecision, Nullable<int> ActualWeightPrecision, string DosingHeadId, string DosingHeadType, Nullable<bool> IsCombinedWeight)
        {
            if (Name != null && Name.Length > 32) 
            {
                throw new ArgumentException("Max length for Name is 32");
            }
            if (WeightId != null && WeightId.Length > 32) 
            {
                throw new ArgumentException("Max length for WeightId is 32");
            }
            if (WeightSetId != null && WeightSetId.Length > 32) 
            {
                throw new ArgumentException("Max length for WeightSetId is 32");
            }
            if (CertificateId != null && CertificateId.Length > 32) 
            {
                throw new ArgumentException("Max length for CertificateId is 32");
            }
            if (DosingHeadId != null && DosingHeadId.Length > 32) 
            {
                throw new ArgumentException("Max length for DosingHeadId is 32");
            }
            if (DosingHeadType != null && DosingHeadType.Length > 32) 
            {
                throw new ArgumentException("Max length for DosingHeadType is 32");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TestWeightHistory\" (";
                command.CommandText += "\"OriginalId\", \"OriginalRevision\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", " + "\"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", " + "\"NextCalibrationDate\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\", \"DosingHeadId\", \"DosingHeadType\", " + "\"IsCombinedWeight\"";
                command.CommandText += ") ";
                command.CommandText += " VALUES (" + "@OriginalId, @OriginalRevision, @CreatedAt, @Name, @WeightClass, @NominalWeight, " + "@NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, " + "@NextCalibrationDate, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision, @DosingHeadId, @DosingHeadType, " + "@IsCombinedWeight)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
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
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@DosingHeadId", DbType.String);
                _commandFactory.AddParameter(command, "@DosingHeadType", DbType.String);
                _commandFactory.AddParameter(command, "@IsCombinedWeight", DbType.Boolean);
                (command.Parameters["@OriginalId"] as IDataParameter).Value = OriginalId.HasValue ? (object)OriginalId : DBNull.Value;
                (command.Parameters["@OriginalRevision"] as IDataParameter).Value = OriginalRevision.HasValue ? (object)OriginalRevision : DBNull.Value;
                (command.Parameters["@CreatedAt"] as IDataParameter).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                (command.Parameters["@Name"] as IDataParameter).Value = ((Name == null) ? DBNull.Value : (object)Name);
                (command.Parameters["@WeightClass"] as IDataParameter).Value = WeightClass.HasValue ? (object)WeightClass : DBNull.Value;
                (command.Parameters["@NominalWeight"] as IDataParameter).Value = NominalWeight.HasValue ? (object)NominalWeight : DBNull.Value;
                (command.Parameters["@NominalWeightUnit"] as IDataParameter).Value = NominalWeightUnit.HasValue ? (object)NominalWeightUnit : DBNull.Value;
                (command.Parameters["@ActualWeight"] as IDataParameter).Value = ActualWeight.HasValue ? (object)ActualWeight : DBNull.Value;
                (command.Parameters["@ActualWeightUnit"] as IDataParameter).Value = ActualWeightUnit.HasValue ? (object)ActualWeightUnit : DBNull.Value;
                (command.Parameters["@WeightId"] as IDataParameter).Value = ((WeightId == null) ? DBNull.Value : (object)WeightId);
                (command.Parameters["@WeightSetId"] as IDataParameter).Value = ((WeightSetId == null) ? DBNull.Value : (object)WeightSetId);
                (command.Parameters["@CertificateId"] as IDataParameter).Value = ((CertificateId == null) ? DBNull.Value : (object)CertificateId);
                (command.Parameters["@CertificateDate"] as IDataParameter).Value = CertificateDate.HasValue ? (object)CertificateDate : DBNull.Value;
                (command.Parameters["@NextCalibrationDate"] as IDataParameter).Value = NextCalibrationDate.HasValue ? (object)NextCalibrationDate : DBNull.Value;
                (command.Parameters["@ExternalId"] as IDataParameter).Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                (command.Parameters["@ModificationId"] as IDataParameter).Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                (command.Parameters["@NominalWeightPrecision"] as IDataParameter).Value = NominalWeightPrecision.HasValue ? (object)NominalWeightPrecision : DBNull.Value;
                (command.Parameters["@ActualWeightPrecision"] as IDataParameter).Value = ActualWeightPrecision.HasValue ? (object)ActualWeightPrecision : DBNull.Value;
                (command.Parameters["@DosingHeadId"] as IDataParameter).Value = ((DosingHeadId == null) ? DBNull.Value : (object)DosingHeadId);
                (command.Parameters["@DosingHeadType"] as IDataParameter).Value = ((DosingHeadType == null) ? DBNull.Value : (object)DosingHeadType);
                (command.Parameters["@IsCombinedWeight"] as IDataParameter).Value = IsCombinedWeight.HasValue ? (object)IsCombinedWeight : DBNull.Value;
                command.ExecuteNonQuery();
                return _commandFactory.LastInsertRowId;
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(Nullable<long> EntityId, Nullable<long> OriginalId, Nullable<long> OriginalRevision, Nullable<DateTime> CreatedAt, string Name, Nullable<int> WeightClass, Nullable<decimal> NominalWeight, Nullable<int> NominalWeightUnit, Nullable<decimal> ActualWeight, Nullable<int> ActualWeightUnit, string WeightId, string WeightSetId, string CertificateId, Nullable<DateTime> CertificateDate, Nullable<DateTime> NextCalibrationDate, Nullable<Guid> ExternalId, Nullable<Guid> ModificationId, Nullable<int> NominalWeightPrecision, Nullable<int> ActualWeightPrecision, string DosingHeadId, string DosingHeadType, Nullable<bool> IsCombinedWeight)
        {
            if (Name != null && Name.Length > 32) 
            {
                throw new ArgumentException("Max length for Name is 32");
            }
            if (WeightId != null && WeightId.Length > 32) 
            {
                throw new ArgumentException("Max length for WeightId is 32");
            }
            if (WeightSetId != null && WeightSetId.Length > 32) 
            {
                throw new ArgumentException("Max length for WeightSetId is 32");
            }
            if (CertificateId != null && CertificateId.Length > 32) 
            {
                throw new ArgumentException("Max length for CertificateId is 32");
            }
            if (DosingHeadId != null && DosingHeadId.Length > 32) 
            {
                throw new ArgumentException("Max length for DosingHeadId is 32");
            }
            if (DosingHeadType != null && DosingHeadType.Length > 32) 
            {
                throw new ArgumentException("Max length for DosingHeadType is 32");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"TestWeightHistory\" (";
                command.CommandText += "\"EntityId\", \"OriginalId\", \"OriginalRevision\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", " + "\"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", " + "\"NextCalibrationDate\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\", \"DosingHeadId\", \"DosingHeadType\", " + "\"IsCombinedWeight\"";
                command.CommandText += ") ";
                command.CommandText += " VALUES (" + "@EntityId, @OriginalId, @OriginalRevision, @CreatedAt, @Name, @WeightClass, @NominalWeight, " + "@NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, " + "@NextCalibrationDate, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision, @DosingHeadId, @DosingHeadType, " + "@IsCombinedWeight)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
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
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@DosingHeadId", DbType.String);
                _commandFactory.AddParameter(command, "@DosingHeadType", DbType.String);
                _commandFactory.AddParameter(command, "@IsCombinedWeight", DbType.Boolean);
                (command.Parameters["@EntityId"] as IDataParameter).Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
                (command.Parameters["@OriginalId"] as IDataParameter).Value = OriginalId.HasValue ? (object)OriginalId : DBNull.Value;
                (command.Parameters["@OriginalRevision"] as IDataParameter).Value = OriginalRevision.HasValue ? (object)OriginalRevision : DBNull.Value;
                (command.Parameters["@CreatedAt"] as IDataParameter).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                (command.Parameters["@Name"] as IDataParameter).Value = ((Name == null) ? DBNull.Value : (object)Name);
                (command.Parameters["@WeightClass"] as IDataParameter).Value = WeightClass.HasValue ? (object)WeightClass : DBNull.Value;
                (command.Parameters["@NominalWeight"] as IDataParameter).Value = NominalWeight.HasValue ? (object)NominalWeight : DBNull.Value;
                (command.Parameters["@NominalWeightUnit"] as IDataParameter).Value = NominalWeightUnit.HasValue ? (object)NominalWeightUnit : DBNull.Value;
                (command.Parameters["@ActualWeight"] as IDataParameter).Value = ActualWeight.HasValue ? (object)ActualWeight : DBNull.Value;
                (command.Parameters["@ActualWeightUnit"] as IDataParameter).Value = ActualWeightUnit.HasValue ? (object)ActualWeightUnit : DBNull.Value;
                (command.Parameters["@WeightId"] as IDataParameter).Value = ((WeightId == null) ? DBNull.Value : (object)WeightId);
                (command.Parameters["@WeightSetId"] as IDataParameter).Value = ((WeightSetId == null) ? DBNull.Value : (object)WeightSetId);
                (command.Parameters["@CertificateId"] as IDataParameter).Value = ((CertificateId == null) ? DBNull.Value : (object)CertificateId);
                (command.Parameters["@CertificateDate"] as IDataParameter).Value = CertificateDate.HasValue ? (object)CertificateDate : DBNull.Value;
                (command.Parameters["@NextCalibrationDate"] as IDataParameter).Value = NextCalibrationDate.HasValue ? (object)NextCalibrationDate : DBNull.Value;
                (command.Parameters["@ExternalId"] as IDataParameter).Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                (command.Parameters["@ModificationId"] as IDataParameter).Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                (command.Parameters["@NominalWeightPrecision"] as IDataParameter).Value = NominalWeightPrecision.HasValue ? (object)NominalWeightPrecision : DBNull.Value;
                (command.Parameters["@ActualWeightPrecision"] as IDataParameter).Value = ActualWeightPrecision.HasValue ? (object)ActualWeightPrecision : DBNull.Value;
                (command.Parameters["@DosingHeadId"] as IDataParameter).Value = ((DosingHeadId == null) ? DBNull.Value : (object)DosingHeadId);
                (command.Parameters["@DosingHeadType"] as IDataParameter).Value = ((DosingHeadType == null) ? DBNull.Value : (object)DosingHeadType);
                (command.Parameters["@IsCombinedWeight"] as IDataParameter).Value = IsCombinedWeight.HasValue ? (object)IsCombinedWeight : DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<TestWeightHistory> items)
        {
            if (!items.Any()) 
            {
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.Name != null && item.Name.Length > 32) 
                    {
                        throw new ArgumentException("Max length for Name is 32");
                    }
                    if (item.WeightId != null && item.WeightId.Length > 32) 
                    {
                        throw new ArgumentException("Max length for WeightId is 32");
                    }
                    if (item.WeightSetId != null && item.WeightSetId.Length > 32) 
                    {
                        throw new ArgumentException("Max length for WeightSetId is 32");
                    }
                    if (item.CertificateId != null && item.CertificateId.Length > 32) 
                    {
                        throw new ArgumentException("Max length for CertificateId is 32");
                    }
                    if (item.DosingHeadId != null && item.DosingHeadId.Length > 32) 
                    {
                        throw new ArgumentException("Max length for DosingHeadId is 32");
                    }
                    if (item.DosingHeadType != null && item.DosingHeadType.Length > 32) 
                    {
                        throw new ArgumentException("Max length for DosingHeadType is 32");
                    }
                }

                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"TestWeightHistory\" (" + "\"OriginalId\", \"OriginalRevision\", \"CreatedAt\", \"Name\", \"WeightClass\", \"NominalWeight\", " + "\"NominalWeightUnit\", \"ActualWeight\", \"ActualWeightUnit\", \"WeightId\", \"WeightSetId\", \"CertificateId\", \"CertificateDate\", " + "\"NextCalibrationDate\", \"ExternalId\", \"ModificationId\", \"NominalWeightPrecision\", \"ActualWeightPrecision\", \"DosingHeadId\", \"DosingHeadType\", " + "\"IsCombinedWeight\"" + ") VALUES (" + "@OriginalId, @OriginalRevision, @CreatedAt, @Name, @WeightClass, @NominalWeight, " + "@NominalWeightUnit, @ActualWeight, @ActualWeightUnit, @WeightId, @WeightSetId, @CertificateId, @CertificateDate, " + "@NextCalibrationDate, @ExternalId, @ModificationId, @NominalWeightPrecision, @ActualWeightPrecision, @DosingHeadId, @DosingHeadType, " + "@IsCombinedWeight)";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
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
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@DosingHeadId", DbType.String);
                _commandFactory.AddParameter(command, "@DosingHeadType", DbType.String);
                _commandFactory.AddParameter(command, "@IsCombinedWeight", DbType.Boolean);
                foreach (var item in items)
                {
                    (command.Parameters["@OriginalId"] as IDataParameter).Value = item.OriginalId;
                    (command.Parameters["@OriginalRevision"] as IDataParameter).Value = item.OriginalRevision;
                    (command.Parameters["@CreatedAt"] as IDataParameter).Value = item.CreatedAt;
                    (command.Parameters["@Name"] as IDataParameter).Value = item.Name;
                    (command.Parameters["@WeightClass"] as IDataParameter).Value = item.WeightClass;
                    (command.Parameters["@NominalWeight"] as IDataParameter).Value = item.NominalWeight;
                    (command.Parameters["@NominalWeightUnit"] as IDataParameter).Value = item.NominalWeightUnit;
                    (command.Parameters["@ActualWeight"] as IDataParameter).Value = item.ActualWeight.HasValue ? (object)item.ActualWeight.Value : DBNull.Value;
                    (command.Parameters["@ActualWeightUnit"] as IDataParameter).Value = item.ActualWeightUnit.HasValue ? (object)item.ActualWeightUnit.Value : DBNull.Value;
                    (command.Parameters["@WeightId"] as IDataParameter).Value = ((item.WeightId == null) ? DBNull.Value : (object)item.WeightId);
                    (command.Parameters["@WeightSetId"] as IDataParameter).Value = ((item.WeightSetId == null) ? DBNull.Value : (object)item.WeightSetId);
                    (command.Parameters["@CertificateId"] as IDataParameter).Value = ((item.CertificateId == null) ? DBNull.Value : (object)item.CertificateId);
                    (command.Parameters["@CertificateDate"] as IDataParameter).Value = item.CertificateDate.HasValue ? (object)item.CertificateDate.Value : DBNull.Value;
                    (command.Parameters["@NextCalibrationDate"] as IDataParameter).Value = item.NextCalibrationDate.HasValue ? (object)item.NextCalibrationDate.Value : DBNull.Value;
                    (command.Parameters["@ExternalId"] as IDataParameter).Value = item.ExternalId.HasValue ? (object)item.ExternalId.Value : DBNull.Value;
                    (command.Parameters["@ModificationId"] as IDataParameter).Value = item.ModificationId.HasValue ? (object)item.ModificationId.Value : DBNull.Value;
                    (command.Parameters["@NominalWeightPrecision"] as IDataParameter).Value = item.NominalWeightPrecision.HasValue ? (object)item.NominalWeightPrecision.Value : DBNull.Value;
                    (command.Parameters["@ActualWeightPrecision"] as IDataParameter).Value = item.ActualWeightPrecision.HasValue ? (object)item.ActualWeightPrecision.Value : DBNull.Value;
                    (command.Parameters["@DosingHeadId"] as IDataParameter).Value = ((item.DosingHeadId == null) ? DBNull.Value : (object)item.DosingHeadId);
                    (command.Parameters["@DosingHeadType"] as IDataParameter).Value = ((item.DosingHeadType == null) ? DBNull.Value : (object)item.DosingHeadType);
                    (command.Parameters["@IsCombinedWeight"] as IDataParameter).Value = item.IsCombinedWeight.HasValue ? (object)item.IsCombinedWeight.Value : DBNull.Value;
                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(TestWeightHistory item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightHistory\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                (command.Parameters["@EntityId"] as IDataParameter).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<TestWeightHistory> items)
        {
            if (!items.Any()) 
            {
                return;
            }
            if (items.Any( i => i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightHistory\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                foreach (var item in items)
                {
                    (command.Parameters["@EntityId"] as IDataParameter).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    command.ExecuteNonQuery();
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightHistory\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                (command.Parameters["@EntityId"] as IDataParameter).Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByOriginalId(long OriginalId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightHistory\" WHERE \"OriginalId\"=@OriginalId";
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                (command.Parameters["@OriginalId"] as IDataParameter).Value = OriginalId;
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"TestWeightHistory\"";
                return command.ExecuteNonQuery();
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(TestWeightHistory item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TestWeightHistory\" SET \"OriginalId\" = @OriginalId, \"OriginalRevision\" = @OriginalRevision, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"WeightClass\" = @WeightClass, \"NominalWeight\" = @NominalWeight, \"NominalWeightUnit\" = @NominalWeightUnit, \"ActualWeight\" = @ActualWeight, \"ActualWeightUnit\" = @ActualWeightUnit, \"WeightId\" = @WeightId, \"WeightSetId\" = @WeightSetId, \"CertificateId\" = @CertificateId, \"CertificateDate\" = @CertificateDate, \"NextCalibrationDate\" = @NextCalibrationDate, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"NominalWeightPrecision\" = @NominalWeightPrecision, \"ActualWeightPrecision\" = @ActualWeightPrecision, \"DosingHeadId\" = @DosingHeadId, \"DosingHeadType\" = @DosingHeadType, \"IsCombinedWeight\" = @IsCombinedWeight WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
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
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@DosingHeadId", DbType.String);
                _commandFactory.AddParameter(command, "@DosingHeadType", DbType.String);
                _commandFactory.AddParameter(command, "@IsCombinedWeight", DbType.Boolean);
                (command.Parameters["@EntityId"] as IDataParameter).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                (command.Parameters["@OriginalId"] as IDataParameter).Value = item.OriginalId;
                (command.Parameters["@OriginalRevision"] as IDataParameter).Value = item.OriginalRevision;
                (command.Parameters["@CreatedAt"] as IDataParameter).Value = item.CreatedAt;
                (command.Parameters["@Name"] as IDataParameter).Value = item.Name;
                (command.Parameters["@WeightClass"] as IDataParameter).Value = item.WeightClass;
                (command.Parameters["@NominalWeight"] as IDataParameter).Value = item.NominalWeight;
                (command.Parameters["@NominalWeightUnit"] as IDataParameter).Value = item.NominalWeightUnit;
                (command.Parameters["@ActualWeight"] as IDataParameter).Value = item.ActualWeight.HasValue ? (object)item.ActualWeight.Value : DBNull.Value;
                (command.Parameters["@ActualWeightUnit"] as IDataParameter).Value = item.ActualWeightUnit.HasValue ? (object)item.ActualWeightUnit.Value : DBNull.Value;
                (command.Parameters["@WeightId"] as IDataParameter).Value = ((item.WeightId == null) ? DBNull.Value : (object)item.WeightId);
                (command.Parameters["@WeightSetId"] as IDataParameter).Value = ((item.WeightSetId == null) ? DBNull.Value : (object)item.WeightSetId);
                (command.Parameters["@CertificateId"] as IDataParameter).Value = ((item.CertificateId == null) ? DBNull.Value : (object)item.CertificateId);
                (command.Parameters["@CertificateDate"] as IDataParameter).Value = item.CertificateDate.HasValue ? (object)item.CertificateDate.Value : DBNull.Value;
                (command.Parameters["@NextCalibrationDate"] as IDataParameter).Value = item.NextCalibrationDate.HasValue ? (object)item.NextCalibrationDate.Value : DBNull.Value;
                (command.Parameters["@ExternalId"] as IDataParameter).Value = item.ExternalId.HasValue ? (object)item.ExternalId.Value : DBNull.Value;
                (command.Parameters["@ModificationId"] as IDataParameter).Value = item.ModificationId.HasValue ? (object)item.ModificationId.Value : DBNull.Value;
                (command.Parameters["@NominalWeightPrecision"] as IDataParameter).Value = item.NominalWeightPrecision.HasValue ? (object)item.NominalWeightPrecision.Value : DBNull.Value;
                (command.Parameters["@ActualWeightPrecision"] as IDataParameter).Value = item.ActualWeightPrecision.HasValue ? (object)item.ActualWeightPrecision.Value : DBNull.Value;
                (command.Parameters["@DosingHeadId"] as IDataParameter).Value = ((item.DosingHeadId == null) ? DBNull.Value : (object)item.DosingHeadId);
                (command.Parameters["@DosingHeadType"] as IDataParameter).Value = ((item.DosingHeadType == null) ? DBNull.Value : (object)item.DosingHeadType);
                (command.Parameters["@IsCombinedWeight"] as IDataParameter).Value = item.IsCombinedWeight.HasValue ? (object)item.IsCombinedWeight.Value : DBNull.Value;
                var rows = command.ExecuteNonQuery();
                if (rows == 0)
                {
                    Create(item);
                }
                else if (rows != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<TestWeightHistory> items)
        {
            if (!items.Any()) 
            {
                return;
            }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"TestWeightHistory\" SET \"OriginalId\" = @OriginalId, \"OriginalRevision\" = @OriginalRevision, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"WeightClass\" = @WeightClass, \"NominalWeight\" = @NominalWeight, \"NominalWeightUnit\" = @NominalWeightUnit, \"ActualWeight\" = @ActualWeight, \"ActualWeightUnit\" = @ActualWeightUnit, \"WeightId\" = @WeightId, \"WeightSetId\" = @WeightSetId, \"CertificateId\" = @CertificateId, \"CertificateDate\" = @CertificateDate, \"NextCalibrationDate\" = @NextCalibrationDate, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"NominalWeightPrecision\" = @NominalWeightPrecision, \"ActualWeightPrecision\" = @ActualWeightPrecision, \"DosingHeadId\" = @DosingHeadId, \"DosingHeadType\" = @DosingHeadType, \"IsCombinedWeight\" = @IsCombinedWeight WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalId", DbType.Int64);
                _commandFactory.AddParameter(command, "@OriginalRevision", DbType.Int64);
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
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@NominalWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@ActualWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@DosingHeadId", DbType.String);
                _commandFactory.AddParameter(command, "@DosingHeadType", DbType.String);
                _commandFactory.AddParameter(command, "@IsCombinedWeight", DbType.Boolean);
                command.Prepare();
                foreach (var item in items)
                {
                    (command.Parameters["@EntityId"] as IDataParameter).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    (command.Parameters["@OriginalId"] as IDataParameter).Value = item.OriginalId;
                    (command.Parameters["@OriginalRevision"] as IDataParameter).Value = item.OriginalRevision;
                    (command.Parameters["@CreatedAt"] as IDataParameter).Value = item.CreatedAt;
                    (command.Parameters["@Name"] as IDataParameter).Value = item.Name;
                    (command.Parameters["@WeightClass"] as IDataParameter).Value = item.WeightClass;
                    (command.Parameters["@NominalWeight"] as IDataParameter).Value = item.NominalWeight;
                    (command.Parameters["@NominalWeightUnit"] as IDataParameter).Value = item.NominalWeightUnit;
                    (command.Parameters["@ActualWeight"] as IDataParameter).Value = item.ActualWeight.HasValue ? (object)item.ActualWeight.Value : DBNull.Value;
                    (command.Parameters["@ActualWeightUnit"] as IDataParameter).Value = item.ActualWeightUnit.HasValue ? (object)item.ActualWeightUnit.Value : DBNull.Value;
                    (command.Parameters["@WeightId"] as IDataParameter).Value = ((item.WeightId == null) ? DBNull.Value : (object)item.WeightId);
                    (command.Parameters["@WeightSetId"] as IDataParameter).Value = ((item.WeightSetId == null) ? DBNull.Value : (object)item.WeightSetId);
                    (command.Parameters["@CertificateId"] as IDataParameter).Value = ((item.CertificateId == null) ? DBNull.Value : (object)item.CertificateId);
                    (command.Parameters["@CertificateDate"] as IDataParameter).Value = item.CertificateDate.HasValue ? (object)item.CertificateDate.Value : DBNull.Value;
                    (command.Parameters["@NextCalibrationDate"] as IDataParameter).Value = item.NextCalibrationDate.HasValue ? (object)item.NextCalibrationDate.Value : DBNull.Value;
                    (command.Parameters["@ExternalId"] as IDataParameter).Value = item.ExternalId.HasValue ? (object)item.ExternalId.Value : DBNull.Value;
                    (command.Parameters["@ModificationId"] as IDataParameter).Value = item.ModificationId.HasValue ? (object)item.ModificationId.Value : DBNull.Value;
                    (command.Parameters["@NominalWeightPrecision"] as IDataParameter).Value = item.NominalWeightPrecision.HasValue ? (object)item.NominalWeightPrecision.Value : DBNull.Value;
                    (command.Parameters["@ActualWeightPrecision"] as IDataParameter).Value = item.ActualWeightPrecision.HasValue ? (object)item.ActualWeightPrecision.Value : DBNull.Value;
                    (command.Parameters["@DosingHeadId"] as IDataParameter).Value = ((item.DosingHeadId == null) ? DBNull.Value : (object)item.DosingHeadId);
                    (command.Parameters["@DosingHeadType"] as IDataParameter).Value = ((item.DosingHeadType == null) ? DBNull.Value : (object)item.DosingHeadType);
                    (command.Parameters["@IsCombinedWeight"] as IDataParameter).Value = item.IsCombinedWeight.HasValue ? (object)item.IsCombinedWeight.Value : DBNull.Value;
                    var rows = command.ExecuteNonQuery();
                    if (rows == 0)
                    {
                        Create(item);
                    }
                    else if (rows != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rows));
                    }
                }
            }
        }
        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(TestWeightHistory item)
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
        public void Save(IEnumerable<TestWeightHistory> items)
        {
            Update(items.Where(i => i.IsNew == false));
            Create(items.Where(i => i.IsNew == true));
        }

        [GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"TestWeightHistory\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public long SelectMaxOriginalId()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT MAX(OriginalId) FROM TestWeightHistory WHERE IsCombinedWeight IS NULL OR IsCombinedWeight = 0;";
                using (var reader = command.ExecuteReader()) 
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        return reader.GetInt64(0);
                    }
                }
                return 0;
            }
        }

        public long SelectMaxCombinedWeightOriginalId()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT MAX(OriginalId) FROM TestWeightHistory WHERE IsCombinedWeight = 1;";
                using (var reader = command.ExecuteReader()) 
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        return reader.GetInt64(0);
                    }
                }
                return 0;
            }
        }

        public System.Collections.Generic.ICollection<TestWeightHistory> SelectByModificationId(Guid modificationId)
        {
            var list = new List<TestWeightHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"TestWeightHistory\" WHERE \"ModificationId\"=@ModificationId";
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                (command.Parameters["@ModificationId"] as IDataParameter).Value = modificationId;
                ExecuteReader(command, list);
            }
            return list;
        }
	}
}
