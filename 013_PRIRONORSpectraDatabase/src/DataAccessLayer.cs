/*
 * Base for data access layers that share one IDatabase: the constructor checks and stores the
 * database and expected version, then registers itself with it, and every command, transaction,
 * connection state and last inserted row id comes from that database's connection. Subclasses
 * supply the connection opened and closed handlers.
 */
using System.Data;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
    public abstract class DataAccessLayer : IDataAccessLayer, ICommandFactory
    {
        private readonly IDatabase _database;
        public VersionInfo DalVersion { get; private set; }

        public DatabaseConnection Connection
        {
            get
            {
                return Database.Connection;
            }
        }

        protected IDatabase Database
        {
            get
            {
                return _database;
            }
        }

        public bool Connected
        {
            get
            {
                return Connection.State == System.Data.ConnectionState.Open;
            }
        }

        protected DataAccessLayer(IDatabase database, VersionInfo expectedVersion)
        {            
            DalVersion = expectedVersion.ThrowIfNull("expectedVersion");
            _database = database.ThrowIfNull("database");
            // Runs after both null checks, so a null argument throws before registration, and the
            // database receives an instance whose fields are already set.
            _database.RegisterDal(this);            
        }

        public DatabaseTransaction BeginTransaction()
        {
            return Database.Connection.BeginTransaction();
        }

        public abstract void OnConnectionOpened();

        public abstract void OnConnectionClosed();

        public IDbCommand CreateCommand()
        {
            return Connection.CreateCommand();
        }

        public IDbDataParameter AddParameter(IDbCommand command, string name, DbType type)
        {
            IDbDataParameter parameter = command.ThrowIfNull("command").CreateParameter();
            parameter.DbType = type;
            // A null or empty name throws here, before the parameter is added, so the command's
            // parameters stay unchanged.
            parameter.ParameterName = name.ThrowIfNullOrEmpty("name");
            command.Parameters.Add(parameter);
            return parameter;
        }

        public long LastInsertRowId
        {
            get
            {
                return Database.LastInsertRowId;
            }
        }
    }

}
