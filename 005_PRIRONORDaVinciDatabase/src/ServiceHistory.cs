#pragma warning disable 1591
#pragma warning disable 0612

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PRIRONOR.Spectra.Database;
namespace PRIRONOR.DaVinci.Database
{
    #region ServiceHistory

    public class ServiceHistory : ICloneable
    {
        #region Properties

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int UserName_Max_Length = 32;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int64? _EntityId;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int64? EntityId {
            get {
                return _EntityId;
            }
            internal set {
                _EntityId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt {
            get {
                return _CreatedAt;
            }
            set {
                _CreatedAt = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime? _LastServiceDate;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime? LastServiceDate {
            get {
                return _LastServiceDate;
            }
            set {
                _LastServiceDate = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime? _NextServiceDate;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime? NextServiceDate {
            get {
                return _NextServiceDate;
            }
            set {
                _NextServiceDate = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private String _UserName;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public String UserName {
            get {
                return _UserName;
            }
            set {
                if (value != null && value.Length > UserName_Max_Length) throw new ArgumentException("Max length for UserName is 32");
                _UserName = value;
            }
        }

        #endregion

        #region Methods

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new ServiceHistory
            {
                CreatedAt = this.CreatedAt,
                LastServiceDate = this.LastServiceDate,
                NextServiceDate = this.NextServiceDate,
                UserName = this.UserName
            };
        }

        #endregion

        #region Helpers

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get { return !this.EntityId.HasValue; }
        }

        public ServiceHistory()
        {
            CreatedAt = DateTime.UtcNow;
        }

        #endregion

    }
    #endregion

    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public class ServiceHistoryRepository : IServiceHistoryRepository
    {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private ServiceHistoryRepository()
        {
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ServiceHistoryRepository(ICommandFactory commandFactory)
        {
            if (commandFactory == null) throw new ArgumentNullException("commandFactory");

            _commandFactory = commandFactory;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ServiceHistory> ToList()
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""ServiceHistory""";
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ServiceHistory[] ToArray()
        {
            var collection = ToList();
            return collection.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ServiceHistory> ToList(int count)
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format(@"SELECT * FROM ""ServiceHistory"" ORDER BY ""EntityId"" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;

        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ServiceHistory[] ToArray(int count)
        {
            var collection = this.ToList(count);
            return collection.ToArray();
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ServiceHistory> SelectByEntityId(Int64? EntityId)
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""ServiceHistory"" WHERE ""EntityId""=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""ServiceHistory"" WHERE ""EntityId"" IS NULL";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ServiceHistory> SelectByEntityId(Int64? EntityId, int count)
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = @"SELECT * FROM ""ServiceHistory"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = @"SELECT * FROM ""ServiceHistory"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }
                ExecuteReader(command, list);
            }
            return list;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<ServiceHistory> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new ServiceHistory();
                    item.EntityId = Convert.ToInt64(reader["EntityId"]);
                    item.CreatedAt = (DateTime)reader["CreatedAt"];
                    item.LastServiceDate = reader.IsDBNull(reader.GetOrdinal("LastServiceDate")) ? (DateTime?)null : (DateTime?)reader["LastServiceDate"];
                    item.NextServiceDate = reader.IsDBNull(reader.GetOrdinal("NextServiceDate")) ? (DateTime?)null : (DateTime?)reader["NextServiceDate"];
                    item.UserName = reader.IsDBNull(reader.GetOrdinal("UserName")) ? null : reader["UserName"] as string;
                    list.Add(item);
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(ServiceHistory item)
        {
            item.EntityId = Create(item.CreatedAt, item.LastServiceDate, item.NextServiceDate, item.UserName);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int64? Create(DateTime? CreatedAt, DateTime? LastServiceDate, DateTime? NextServiceDate, String UserName)
        {
           if (UserName != null && UserName.Length > ServiceHistory.UserName_Max_Length) throw new ArgumentException("Max length for UserName is 32");
            Int64? result;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""ServiceHistory"" (""CreatedAt"", ""LastServiceDate"", ""NextServiceDate"", ""UserName"")  VALUES (@CreatedAt, @LastServiceDate, @NextServiceDate, @UserName)";
                
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@LastServiceDate", DbType.DateTime);
                command.Parameters["@LastServiceDate"].Value = (LastServiceDate.HasValue ? (object)LastServiceDate : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@NextServiceDate", DbType.DateTime);
                command.Parameters["@NextServiceDate"].Value = (NextServiceDate.HasValue ? (object)NextServiceDate : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                command.Parameters["@UserName"].Value = (UserName == null? DBNull.Value : (object)UserName);

                command.ExecuteNonQuery();
                result = _commandFactory.LastInsertRowId;
            }
            return result;
        }


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(Int64? EntityId, DateTime? CreatedAt, DateTime? LastServiceDate, DateTime? NextServiceDate, String UserName)
        {
           if (UserName != null && UserName.Length > ServiceHistory.UserName_Max_Length) throw new ArgumentException("Max length for UserName is 32");
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"INSERT INTO ""ServiceHistory"" (""EntityId"", ""CreatedAt"", ""LastServiceDate"", ""NextServiceDate"", ""UserName"")  VALUES (@EntityId, @CreatedAt, @LastServiceDate, @NextServiceDate, @UserName)";
                
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (EntityId.HasValue ? (object)EntityId : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@LastServiceDate", DbType.DateTime);
                command.Parameters["@LastServiceDate"].Value = (LastServiceDate.HasValue ? (object)LastServiceDate : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@NextServiceDate", DbType.DateTime);
                command.Parameters["@NextServiceDate"].Value = (NextServiceDate.HasValue ? (object)NextServiceDate : DBNull.Value);
                
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                command.Parameters["@UserName"].Value = (UserName == null? DBNull.Value : (object)UserName);

                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<ServiceHistory> items)
        {
            if (items.Any() == false) return;
            using (var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                     if (item.UserName != null && item.UserName.Length > ServiceHistory.UserName_Max_Length) throw new ArgumentException("Max length for UserName is 32");
                }

                command.Parameters.Clear();
                command.CommandText = @"INSERT INTO ""ServiceHistory"" (""CreatedAt"", ""LastServiceDate"", ""NextServiceDate"", ""UserName"") VALUES (@CreatedAt, @LastServiceDate, @NextServiceDate, @UserName)";
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@LastServiceDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@NextServiceDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);

                foreach (var item in items)
                {
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@LastServiceDate"].Value = (item.LastServiceDate.HasValue ? (object)item.LastServiceDate : DBNull.Value);
                    command.Parameters["@NextServiceDate"].Value = (item.NextServiceDate.HasValue ? (object)item.NextServiceDate : DBNull.Value);
                    command.Parameters["@UserName"].Value = (item.UserName == null? DBNull.Value : (object)item.UserName);
                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(ServiceHistory item)
        {
            if (item.IsNew) throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""ServiceHistory"" WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<ServiceHistory> items)
        {
            if (items.Any() == false) return;
            if (items.Any(i => i.IsNew)) throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""ServiceHistory"" WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);

                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value);
                    command.ExecuteNonQuery();
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(Int64 EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""ServiceHistory"" WHERE ""EntityId""=@EntityId";
                
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ""ServiceHistory""";

                return command.ExecuteNonQuery();
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(ServiceHistory item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"UPDATE ""ServiceHistory"" SET ""CreatedAt"" = @CreatedAt, ""LastServiceDate"" = @LastServiceDate, ""NextServiceDate"" = @NextServiceDate, ""UserName"" = @UserName WHERE ""EntityId"" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@LastServiceDate", DbType.DateTime);
                command.Parameters["@LastServiceDate"].Value = (item.LastServiceDate.HasValue ? (object)item.LastServiceDate : DBNull.Value);
                _commandFactory.AddParameter(command, "@NextServiceDate", DbType.DateTime);
                command.Parameters["@NextServiceDate"].Value = (item.NextServiceDate.HasValue ? (object)item.NextServiceDate : DBNull.Value);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);
                command.Parameters["@UserName"].Value = (item.UserName == null? DBNull.Value : (object)item.UserName);

                var rowCount = command.ExecuteNonQuery();
                if (rowCount == 0)
                    this.Create(item);
                else if (rowCount != 1)
                    throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowCount));

            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<ServiceHistory> items)
        {
            if (items.Any() == false) return;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"UPDATE ""ServiceHistory"" SET ""CreatedAt"" = @CreatedAt, ""LastServiceDate"" = @LastServiceDate, ""NextServiceDate"" = @NextServiceDate, ""UserName"" = @UserName WHERE ""EntityId"" = @EntityId";

                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@LastServiceDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@NextServiceDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@UserName", DbType.String);

                command.Prepare();

                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value);
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@LastServiceDate"].Value = (item.LastServiceDate.HasValue ? (object)item.LastServiceDate : DBNull.Value);
                    command.Parameters["@NextServiceDate"].Value = (item.NextServiceDate.HasValue ? (object)item.NextServiceDate : DBNull.Value);
                    command.Parameters["@UserName"].Value = (item.UserName == null? DBNull.Value : (object)item.UserName);

                    var rowCount = command.ExecuteNonQuery();
                    if (rowCount == 0)
                        this.Create(item);
                    else if (rowCount != 1)
                        throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowCount));
                }
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(ServiceHistory item)
        {
            if (item.IsNew)
                this.Create(item);
            else
                this.Update(item);
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<ServiceHistory> items)
        {
            this.Update(items.Where(i => !i.IsNew));
            this.Create(items.Where(i => i.IsNew));
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*) FROM ""ServiceHistory""";

                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
        #region Custom Queries

        public ICollection<ServiceHistory> SelectNewestEntries(int count)
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format(@"SELECT * FROM ""ServiceHistory"" ORDER BY ""EntityId"" DESC LIMIT({0})", count);
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Get the distinct names of all service technicians recorded in the service history, ignoring case
        /// </summary>
        public ICollection<string> SelectServiceTechnicianNames()
        {
            var serviceTechnicianNames = new List<string>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT DISTINCT UserName FROM ""ServiceHistory""";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        serviceTechnicianNames.Add(reader["UserName"] as string);
                    }
                }
                return serviceTechnicianNames.Distinct(new StringComparer()).ToArray();
            }
        }

        private class StringComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(string obj)
            {
                return obj == null ? 0 : System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
            }
        }

        /// <summary>
        /// Select all entries whos LastServiceDate is within a given range
        /// </summary>
        public IEnumerable<ServiceHistory> SelectRangeByLastServiceDate(DateTime? minDate, DateTime? maxDate)
        {
            var list = new List<ServiceHistory>();
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =
                    @"SELECT * FROM ""ServiceHistory"" WHERE (""LastServiceDate"">=@minDate) AND (""LastServiceDate""<@maxDate)";
                _commandFactory.AddParameter(command, "@minDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@maxDate", DbType.DateTime);
                command.Parameters["@minDate"].Value = minDate;
                command.Parameters["@maxDate"].Value = maxDate;
                ExecuteReader(command, list);
            }
            return list;
        }

        public IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames)
        {
            return SelectByServiceTechnicianList(serviceTechnicianNames, int.MaxValue);
        }

        public IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames, int count)
        {
            var list = new List<ServiceHistory>();
            if (serviceTechnicianNames == null) return list;
            var sts = serviceTechnicianNames.ToArray();
            if (!sts.Any()) return list;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM ""ServiceHistory"" WHERE ""UserName"" IN (" +
                                      sts.Select((s, index) => "@UserName" + index).Aggregate((total, next) => total + ", " + next) + 
                                      ") ORDER BY \"EntityId\" LIMIT(" + count + ")";
                
                var i = 0;
                foreach (var serviceTechnicianName in sts)
                {
                    _commandFactory.AddParameter(command, "@UserName" + i, DbType.String);
                    command.Parameters["@UserName" + i].Value = serviceTechnicianName;
                    ++i;
                }
                ExecuteReader(command, list);
            }
            return list;

        }

        #endregion
    }

    #region IServiceHistoryRepository

    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public interface IServiceHistoryRepository : IRepository<ServiceHistory>
    {
        #region Custom Queries
        ICollection<ServiceHistory> SelectNewestEntries(int count);
        ICollection<string> SelectServiceTechnicianNames();
        IEnumerable<ServiceHistory> SelectRangeByLastServiceDate(DateTime? minDate, DateTime? maxDate);
        IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames);
        IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames, int count);
        #endregion
    }
    #endregion
}
