/*
 * Wraps a SQLite connection, runs SQL scripts split into commands, and migrates the schema by
 * version. Construction subscribes to the connection's open and close events. On open, the
 * registered data access layers are optionally checked against the versions SystemDal reads from
 * the database, then notified; on close they are notified again. Migrate validates the ordering of
 * the steps, then runs each pending step's scripts and version save inside its own
 * TransactionScope. ExecuteScript splits text with ReadCommands and hands the commands to
 * ExecuteCommands, which reports SQLite failures as returned strings rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using log4net;
using StringBuilder = System.Text.StringBuilder;

namespace PRIRONOR.Spectra.Database
{
	public class SQLiteDatabase : IDatabase, IDisposable
	{
		private const string SpectraObjectKey = "Spectra.Common";

		private static readonly ILog Trace = LogManager.GetLogger(typeof(SQLiteDatabase));

		private readonly List<IDataAccessLayer> _dataAccessLayers;

		private readonly DatabaseConnection _connection;

		/// <summary>
		/// Defaults to true; only the constructor reached through CreateInstance can turn it off.
		/// </summary>
		private readonly bool _checkDalVersions = true;

		private readonly SystemDal _systemDal;

		private bool _disposed;

		#region Constructor

		/// <summary>
		/// SystemDal receives this instance, so its version queries run through the same connection
		/// and its open/close notifications.
		/// </summary>
		public SQLiteDatabase(ITransactionService transactionService, string connectionString, VersionInfo expectedVersion)
		{
			_connection = new DatabaseConnection(transactionService, connectionString.ThrowIfNullOrEmpty("connectionString"));
			_connection.ConnectionOpened += OnConnectionOpened;
			_connection.ConnectionClosed += OnConnectionClosed;
			_dataAccessLayers = new List<IDataAccessLayer>();
			_systemDal = new SystemDal(this, expectedVersion.ThrowIfNull("expectedVersion"));
		}

		/// <summary>
		/// Unlike the public constructor, expectedVersion is not null-checked here, and the DAL
		/// version check is configurable.
		/// </summary>
		private SQLiteDatabase(ITransactionService transactionService, string connectionString, VersionInfo expectedVersion, bool checkDalVersion)
		{
			_connection = new DatabaseConnection(transactionService, connectionString.ThrowIfNullOrEmpty("connectionString"));
			_connection.ConnectionOpened += OnConnectionOpened;
			_connection.ConnectionClosed += OnConnectionClosed;
			_dataAccessLayers = new List<IDataAccessLayer>();
			_systemDal = new SystemDal(this, expectedVersion);
			_checkDalVersions = checkDalVersion;
		}

		/// <summary>
		/// This minimal form subscribes to no connection events and sets up neither the DAL list
		/// nor SystemDal. Opening it therefore runs no version check and notifies nothing.
		/// CreateEmptyDatabase uses it for an empty file.
		/// </summary>
		private SQLiteDatabase(ITransactionService transactionService, string connectionString)
		{
			_connection = new DatabaseConnection(transactionService, connectionString);
		}

		#endregion Constructor

		/// <summary>
		/// DAL version checking is disabled and SystemDal gets a fixed "DummyVersion" info, so the
		/// instance can open a database whose recorded versions are unknown.
		/// </summary>
		public static SQLiteDatabase CreateInstance(ITransactionService transactionService, string connectionString)
		{
			return new SQLiteDatabase(transactionService, connectionString.ThrowIfNull("connectionString"), new VersionInfo("DummyVersion", 0,0,0,0), false);
		}

		/// <summary>
		/// Runs the embedded framework schema resource first and then the caller's schema script.
		/// The first non-empty error aborts with an exception holding both the error and the
		/// failing script. The using block disposes the instance, and so closes the connection,
		/// even when that exception escapes.
		/// </summary>
		public static void CreateEmptyDatabase(ITransactionService transactionService, string connectionString, string initalSchemaScript)
		{
		    Trace.Warn("UPDATE: Creating new database...");
            using (SQLiteDatabase database = new SQLiteDatabase(transactionService, connectionString))
            {
                database.Open();
		        VersionInfo dbVersion = new VersionInfo("db", 0, 0, 0, 0);
		        ResourceMigrationScript spectraBuildMigrationScript = new ResourceMigrationScript("Spectra.Database.Schema.sql", dbVersion, dbVersion);

                string[] scripts = new[] { spectraBuildMigrationScript.Script, initalSchemaScript };
		        foreach (string script in scripts)
		        {
		            string commandError = database.ExecuteScript(script);
                    if (!string.IsNullOrEmpty(commandError))
                    {
                        throw new SpectraDatabaseException(StringHelper.Format("Error during database initialization:\n{0}\n{1}",
                                                                                  commandError,script));
                    }
		        }
                database.Close();
            }
            Trace.Warn("UPDATE: Database successfully created.");
		}

		public static string BuildConnectionString(string databaseFilePath)
		{
			return DatabaseConnection.BuildConnectionString(databaseFilePath);
		}

		public void Open()
		{
			_connection.Open();
		}

		public void Close()
		{
			_connection.Close();
		}

		public DatabaseConnection Connection
		{
			get { return _connection; }
		}

		public void RegisterDal(IDataAccessLayer dataAccessLayer)
		{
			dataAccessLayer.ThrowIfNull("dataAccessLayer");
			if (_dataAccessLayers.Contains(dataAccessLayer))
			{
				return;
			}
			_dataAccessLayers.Add(dataAccessLayer);
		}


		public SystemDal SystemDal
		{
			get { return _systemDal; }
		}


		/// <summary>
		/// The version check runs before any DAL is notified, so a mismatch throws before a DAL
		/// sees the open connection.
		/// </summary>
		public void OnConnectionOpened(object sender, EventArgs e)
		{
			if (_checkDalVersions)
			{
				VerifyDalVersions();
			}
			foreach (IDataAccessLayer dal in _dataAccessLayers)
			{
				dal.OnConnectionOpened();
			}
		}

		public void OnConnectionClosed(object sender, EventArgs e)
		{
			foreach (IDataAccessLayer dal in _dataAccessLayers)
			{
				dal.OnConnectionClosed();
			}
		}

		/// <summary>
		/// Steps are validated as a whole before any runs, so an ordering error throws without
		/// touching the database. Each pending step then runs all of its scripts and records its
		/// new version. A failing script is wrapped in an exception naming the step's version and
		/// script.
		/// </summary>
		public void Migrate(IList<DatabaseMigrationStep> databaseMigrationSteps)
		{
			databaseMigrationSteps.ThrowIfNull("databaseMigrationSteps");

			// DatabaseMigrationSteps yields a new empty list on each call, so steps is a separate
			// copy and the caller's list is never modified.
			var steps = DatabaseMigrationSteps;
			steps.AddRange(databaseMigrationSteps);
			ValidateMigrationSteps(steps);

			foreach (DatabaseMigrationStep step in steps)
			{
				// A step is skipped when the database already records its version or a higher one
				// for the same versioned object.
				if (!ShouldExecute(step))
				{
					continue;
				}

				// A failure throws out of this using block before Complete, so the failing step's
				// scope is never completed. Steps completed before it have already had their
				// scopes completed.
				using (var scope = new TransactionScope())
				{
					Trace.WarnFormat("MIGRATE: Updating database to version '{0}'...", step.ProductVersion);
					foreach (DatabaseMigrationScript databaseMigrationScript in step.DatabaseMigrationScripts)
					{
						try
						{
							RunDatabaseMigrationScript(databaseMigrationScript);
						}
						catch (SpectraDatabaseException e)
						{
							Trace.Error(e.Message);
							string error = StringHelper.Format("Error during database migration to version {0} in script {1}", step.ProductVersion, databaseMigrationScript);
							throw new SpectraDatabaseException(error, e);
						}
					}
					// The version is saved inside the same scope as the scripts, so it is recorded
					// only on the path that goes on to Complete.
					SystemDal.VersionInfoRepository.Save(step.ProductVersion);
					Trace.WarnFormat("MIGRATE: Database update to version '{0}' successful.", step.ProductVersion);
					scope.Complete();
				}
			}
		}

		private static List<DatabaseMigrationStep> DatabaseMigrationSteps
		{
			get
			{
				return new List<DatabaseMigrationStep>();
			}
		}

		/// <summary>
		/// Each registered DAL's version must equal the version the database records for its
		/// object; a higher or a lower one both throw. With no DALs registered, nothing is checked.
		/// </summary>
		private void VerifyDalVersions()
		{
		    foreach (IDataAccessLayer dal in _dataAccessLayers)
			{
				VersionInfo version = SystemDal.GetObjectVersion(dal.DalVersion.VersionedObject);
				if (version.CompareVersionNumber(dal.DalVersion) != 0)
				{
					string error = StringHelper.Format("The version of the {0} ({1}) doesn't match the version in the database ({2}).", dal.DalVersion.VersionedObject, dal.DalVersion.VersionNumber, version.VersionNumber);
					throw new SpectraDatabaseException(error);
				}
			}
		}

		private static void ValidateMigrationSteps(IEnumerable<DatabaseMigrationStep> databaseMigrationSteps)
		{
			//check components and versions -> a successor must have higher version 
			var componentVersionPairs = new Dictionary<string, VersionInfo>();
			foreach (DatabaseMigrationStep step in databaseMigrationSteps)
			{
				VersionInfo stepVersion = step.ProductVersion;
				VersionInfo knownProductVersion;
				componentVersionPairs.TryGetValue(stepVersion.VersionedObject, out knownProductVersion);
				if (knownProductVersion == null)
				{
					knownProductVersion = new VersionInfo(stepVersion.VersionedObject, 0, 0, 0, 0);
					componentVersionPairs[knownProductVersion.VersionedObject] = knownProductVersion;
				}
				if (stepVersion.Equals(knownProductVersion))
				{
					string error = StringHelper.Format("Error in database migration steps: Migration steps with same product version found ({0})", knownProductVersion.VersionedObject);
					throw new SpectraDatabaseException(error);
				}
				if (stepVersion.CompareVersionNumber(knownProductVersion) < 0)
				{
					string error = StringHelper.Format("Error in database migration steps: A lower product version follows an higher one. (Lower: {0}, Higher: {1})", stepVersion.VersionedObject, knownProductVersion.VersionedObject);
					throw new SpectraDatabaseException(error);
				}
				componentVersionPairs[stepVersion.VersionedObject] = stepVersion;
			}

		}

		private bool ShouldExecute(DatabaseMigrationStep step)
		{
			// Compares the database's recorded version for the step's object with the step's
			// version. The step runs only when the database version is strictly lower, e.g.
			// database 1.2 against step 1.3.
			return step != null && SystemDal != null && SystemDal.GetObjectVersion(step.ProductVersion.VersionedObject).CompareVersionNumber(step.ProductVersion) < 0;
		}

		/// <summary>
		/// When the script declares a CurrentVersion, the database must be at exactly that version
		/// before the script runs. A missing or different version throws without executing
		/// anything. A non-empty error string from execution is turned into an exception, which
		/// Migrate wraps.
		/// </summary>
		private void RunDatabaseMigrationScript(DatabaseMigrationScript databaseMigrationScript)
		{
			VersionInfo currentRequiredStepVersion = databaseMigrationScript.CurrentVersion;
			if (currentRequiredStepVersion != null)
			{
				VersionInfo currentDbVersion = SystemDal.GetObjectVersion(databaseMigrationScript.CurrentVersion.VersionedObject);
				if (currentDbVersion == null)
				{
					throw new SpectraDatabaseException(StringHelper.Format("The database contains no current version of component '{0}'.", currentRequiredStepVersion.VersionedObject));
				}
				if (currentDbVersion.CompareVersionNumber(currentRequiredStepVersion) != 0)
				{
					throw new SpectraDatabaseException(StringHelper.Format("The current version of component '{0}' is wrong.\nExpected: {1} Found: {2}.", currentRequiredStepVersion.VersionedObject, currentRequiredStepVersion.VersionNumber, currentDbVersion.VersionNumber));
				}
			}
			string commandError = ExecuteScript(databaseMigrationScript.Script);
			if (!String.IsNullOrEmpty(commandError))
			{
				throw new SpectraDatabaseException(StringHelper.Format("Error during database migration:\n{0}", commandError));
			}
		}

		/// <summary>
		/// Splits a script into commands line by line, using trimmed lines. Blank lines and lines
		/// starting with "--" are dropped, and a line reading GO or GO; (any case) ends the pending
		/// command. Every semicolon ends a command, and text after the last semicolon on a line
		/// starts a new pending one. For example, "CREATE TABLE t(" followed by "x INT);" yields
		/// the single command "CREATE TABLE t(" + newline + "x INT)". A null or empty script
		/// throws.
		/// </summary>
		public static ICollection<string> ReadCommands(string script)
		{
			script.ThrowIfNullOrEmpty("script");
			var commands = new List<string>();
			using (var sr = new StringReader(script))
			{
				string line;
				var cmdBuilder = string.Empty;
				var builderOpen = false;
				while ((line = sr.ReadLine()) != null)
				{
					string trimmedLine = line.Trim();
					if (trimmedLine.Length == 0 || trimmedLine.ToUpper(CultureInfo.InvariantCulture).StartsWith("--", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					if (trimmedLine.ToUpper(CultureInfo.InvariantCulture) == "GO" || trimmedLine.ToUpper(CultureInfo.InvariantCulture) == "GO;")
					{
						if (builderOpen)
						{
							commands.Add(cmdBuilder);
							cmdBuilder = string.Empty;
							builderOpen = false;
						}
					}
					else if (trimmedLine.Contains(";"))
					{
						while (trimmedLine.Contains(";"))
						{
							int semicolonIndex = trimmedLine.IndexOf(";", StringComparison.Ordinal);

							if (builderOpen)
							{
								cmdBuilder = cmdBuilder + trimmedLine.Substring(0, semicolonIndex) + Environment.NewLine;
							}
							else
							{
								// With nothing pending, the text before the semicolon alone is the
								// command, with no trailing newline; "a;b;" yields "a" and "b".
								cmdBuilder = trimmedLine.Substring(0, semicolonIndex);
							}
							
							commands.Add(cmdBuilder);
							cmdBuilder = string.Empty;
							builderOpen = false;
							trimmedLine = trimmedLine.Substring(semicolonIndex + 1);
						}
						if (trimmedLine.Trim().Length > 0)
						{
							cmdBuilder = trimmedLine + Environment.NewLine;
							builderOpen = true;
						}
					}
					else
					{
						cmdBuilder += trimmedLine + Environment.NewLine;
						builderOpen = true;
					}
				}
				// Text still pending at the end of the script becomes a final command even without
				// a terminating semicolon or GO.
				if (builderOpen)
				{
					commands.Add(cmdBuilder);
				}
			}
			return commands;
		}

		/// <summary>
		/// Executes the specified script.
		/// </summary>
		/// <param name="script">The script.</param>
		/// <returns>an error message or empty string indicating the success of the operation</returns>
		public string ExecuteScript(string script)
		{
			return ExecuteScript(script, false);
		}

		/// <summary>
		/// Executes the specified script.
		/// </summary>
		/// <param name="script">The script.</param>
		/// <param name="disableTransaction">if set to <c>true</c> [disable transaction].</param>
		/// <returns>an error message or empty string indicating the success of the operation</returns>
		public string ExecuteScript(string script, bool disableTransaction)
		{
			ICollection<string> commands = ReadCommands(script);
			return ExecuteCommands(commands, disableTransaction);
		}

		/// <summary>
		/// Executes the commands.
		/// </summary>
		/// <param name="script">The script.</param>
		/// <returns>an error message or empty string indicating the success of the operation</returns>
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		public string ExecuteCommands(ICollection<string> script)
		{
			return ExecuteCommands(script, false);
		}

		/// <summary>
		/// Executes the commands.
		/// </summary>
		/// <param name="script">The script.</param>
		/// <param name="disableTransaction">if set to <c>true</c> [disable transaction].</param>
		/// <returns>an error message or empty string indicating the success of the operation</returns>
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		public string ExecuteCommands(ICollection<string> script, bool disableTransaction)
		{
			// With a transaction, the scope is completed only when every command succeeded, which
			// ExecuteCommands signals by returning an empty string. A SQLiteException thrown
			// outside the per-command loop, for example while creating the command, is also
			// returned as its message.
			script.ThrowIfNull("script");
			Func<string> func = () => {
				using (IDbCommand command = _connection.CreateCommand())
				{
					return ExecuteCommands(script, command);
				}
			};
			try
			{
				if (disableTransaction)
				{
					return func();
				}
				using (TransactionScope scope = new TransactionScope())
				{
					var executedCommands = func();
					if (string.IsNullOrEmpty(executedCommands))
					{
						scope.Complete();
					}
					return executedCommands;
				}
			}
			catch (SQLiteException e)
			{
				return e.Message;
			}
		}

		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		private static string ExecuteCommands(IEnumerable<string> script, IDbCommand command)
		{
			foreach (string sql in script)
			{
				try
				{
					command.CommandText = sql;
					command.ExecuteNonQuery();
				}
				catch (SQLiteException sqlException)
				{
					Trace.Error(sqlException.Message);
					var commandError = string.Format(CultureInfo.InvariantCulture,
						"SQLiteException ErrorCode: {0}, Message: '{1}', SQL: '{2}'", sqlException.ErrorCode, sqlException.Message, sql);
					return commandError;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Executes the scalar.
		/// </summary>
		/// <param name="query">The query.</param>
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		public object ExecuteScalar(string query)
		{
			return ExecuteScalar(query, false);
		}

		/// <summary>
		/// Executes the scalar.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <param name="disableTransaction">if set to <c>true</c> [disable transaction].</param>
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		public object ExecuteScalar(string query, bool disableTransaction)
		{
			// The scope is completed whenever the query returns, and a SQLiteException's message
			// is returned in place of the result object.
			query.ThrowIfNullOrEmpty("query");
			Func<object> func = () => {
				using (IDbCommand command = _connection.CreateCommand())
				{
					command.CommandText = query;
					return command.ExecuteScalar();
				}
			};
			try
			{
				if (disableTransaction)
				{
					return func();
				}
				using (TransactionScope scope = new TransactionScope())
				{
					var result = func();
					scope.Complete();
					return result;
				}
			}
			catch (SQLiteException e)
			{
				return e.Message;
			}
		}

		public bool ContainsTable(string tableName)
		{
			tableName.ThrowIfNullOrEmpty("tableName");
			using (IDbCommand command = _connection.CreateCommand())
			{
				// ExecuteScalar yields null when no row matches; the cast then gives null and the
				// method returns false.
				command.CommandText = "SELECT [tbl_name] FROM [sqlite_master] WHERE [tbl_name] = @tblName LIMIT (1)";
				AddParameter(command, "@tblName", DbType.String, tableName);
				var result = (string)command.ExecuteScalar();
				return !string.IsNullOrEmpty(result);
			}
		}

		public bool ContainsColumn(string tableName, string columnName)
		{
			tableName.ThrowIfNullOrEmpty("tableName");
			columnName.ThrowIfNullOrEmpty("columnName");
			using (IDbCommand command = _connection.CreateCommand())
			{
				// Matches when the column name appears anywhere in the table's stored CREATE
				// statement, since the parameter is wrapped in % wildcards for LIKE.
				command.CommandText = "SELECT [tbl_name] FROM [sqlite_master] WHERE [tbl_name] = @tblName AND [sql] LIKE @colName LIMIT (1)";
				AddParameter(command, "@tblName", DbType.String, tableName);
				AddParameter(command, "@colName", DbType.String, "%"+columnName+"%");
				var result = (string)command.ExecuteScalar();
				return !string.IsNullOrEmpty(result);
			}
		}

		public bool ContainsIndex(string tableName, string indexName)
		{
			tableName.ThrowIfNullOrEmpty("tableName");
			indexName.ThrowIfNullOrEmpty("indexName");
			using (IDbCommand command = _connection.CreateCommand())
			{
				// An index matches only when its catalog name and its owning table name both equal
				// the given values.
				command.CommandText = "SELECT [name] FROM [sqlite_master] WHERE [tbl_name] = @tblName AND [name] = @indexName LIMIT (1)";
				AddParameter(command, "@tblName", DbType.String, tableName);
				AddParameter(command, "@indexName", DbType.String, indexName);
				var result = (string)command.ExecuteScalar();
				return !string.IsNullOrEmpty(result);
			}
		}

		// after an SQLiteCommand(Text) is executed
		public long LastInsertRowId
		{
			get { return Connection.LastInsertRowId; }
		}

		/// <summary>
		/// The parameter is created by the command itself, typed, named, valued and appended. It is
		/// returned so callers can adjust it further.
		/// </summary>
		protected static IDbDataParameter AddParameter(IDbCommand command, string name, DbType type, object value)
		{
			var dbParameter = command.ThrowIfNull("command").CreateParameter();
			dbParameter.DbType = type;
			dbParameter.ParameterName = name.ThrowIfNullOrEmpty("name");
			dbParameter.Value = value;
			command.Parameters.Add(dbParameter);
			return dbParameter;
		}

		#region IDisposable implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The _disposed flag makes repeated calls do nothing. The connection is closed while the
		/// handlers are still attached, so if closing raises ConnectionClosed, the registered DALs
		/// still receive it. The finalizer path only sets the flag.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			if (disposing)
			{
				_connection.Close();
				_connection.ConnectionOpened -= OnConnectionOpened;
				_connection.ConnectionClosed -= OnConnectionClosed;
				_connection.Dispose();
			}
			_disposed = true;
		}

		~SQLiteDatabase()
		{
			Dispose(false);
		}

		#endregion

	}

}
