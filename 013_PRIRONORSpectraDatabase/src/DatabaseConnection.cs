/*
 * Wraps a SQLite connection with ambient-transaction enlistment, optional SQL timing logs and
 * database backup. CreateCommand is the path for all SQL. When the transaction service reports an
 * active ambient transaction that is not yet joined, it starts a local transaction and enlists it.
 * Each command then gets the open local transaction attached. _transaction and _enlistment are
 * shared state, cleared by the callbacks set in BeginDbTransaction, so a connection holds at most
 * one transaction at a time. Open and Close raise their events only after the underlying call
 * returns, and Dispose closes before releasing the enlistment, the transaction and the connection.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.Data;
using log4net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.Spectra.Database
{
  public sealed class DatabaseConnection : IDisposable
  {
    #region Fields

    /// <summary>
    /// BuildConnectionString fills the path into this pattern, so every connection built from it
    /// has foreign key enforcement switched on.
    /// </summary>
    private const string ConnectionStringPattern = "Data Source={0} ;Cache Size=8192; Page Size=4096;Foreign Keys=True";

    private static readonly ILog Trace = LogManager.GetLogger(typeof(DatabaseConnection));

    private readonly ITransactionService _transactionService;

    /// <summary>
    /// Both constructors create a SQLiteConnection here, and members that need SQLite-only APIs
    /// cast to it and check the result.
    /// </summary>
    private readonly IDbConnection _databasebConnection;

    /// <summary>
    /// The local transaction open on this connection, or null. The commit and rollback callbacks
    /// reset it.
    /// </summary>
    private DatabaseTransaction _transaction;

    /// <summary>
    /// Non-null once the ambient transaction has been joined, which stops CreateCommand from
    /// starting a second local transaction.
    /// </summary>
    private DatabaseEnlistment _enlistment;

    #endregion

    #region Nested Classes

    /// <summary>
    /// Forwards every IDbCommand member to the wrapped command. The execute, prepare and cancel
    /// calls are also timed and their SQL logged at info level. CreateCommand hands it out only
    /// when info logging is on at creation.
    /// </summary>
    private class LogCommand : IDbCommand
    {
      private IDbCommand _sourceCommand;

      private Stopwatch _stopWatch;

      public LogCommand( IDbCommand sourceCommand )
      {
        _sourceCommand = sourceCommand.ThrowIfNull( "sourceCommand" );

        _stopWatch = new Stopwatch();
      }

      /// <summary>
      /// Restarts timing from zero so the elapsed time covers only the call that follows.
      /// </summary>
      private void RearmLog()
      {
        _stopWatch.Reset();
        _stopWatch.Start();
      }

      /// <summary>
      /// Called from finally blocks, so a call that throws is still logged with its elapsed time.
      /// </summary>
      private void LogExecution( string name )
      {
        _stopWatch.Stop();

        if( !string.IsNullOrEmpty( CommandText ) && Trace.IsInfoEnabled )
        {
          // Every line-break form becomes "\n" and then "«", so a statement logs on one line. For
          // example, "SELECT *\r\nFROM t" becomes "SELECT *«FROM t".
          StringBuilder builder = new StringBuilder( CommandText ).Replace( "\n\r", "\n" ).Replace( "\r\n", "\n" ).Replace( "\r", "\n" );
          builder = builder.Replace("\n", "«").Replace("\t", " ");

          // Parameter values are added only at debug level. With @a=1 and @b=x the builder gets "
          // [@a=1,@b=x," and then the last comma is replaced, giving " [@a=1,@b=x]".
          if( Trace.IsDebugEnabled && Parameters != null && Parameters.Count > 0 )
          {
            builder.Append( " [" );
            foreach( IDataParameter parameter in Parameters.Cast<IDataParameter>() )
            {
              builder.AppendFormat( CultureInfo.InvariantCulture, "{0}={1},", parameter.ParameterName, parameter.Value );
            }
            ///Remove trailing "," and to close the string
            builder.Remove( builder.Length - 1, 1 ).Append( "]" );
          }
          // With this placeholder order the line reads: name, elapsed milliseconds, then the SQL.
          Trace.InfoFormat( CultureInfo.InvariantCulture, "SQL: {0} - {2}ms - {1}", name, builder, _stopWatch.ElapsedMilliseconds );
        }
      }

      public void Cancel()
      {
        try
        {
          RearmLog();
          _sourceCommand.Cancel();
        }
        finally
        {
          LogExecution( "Cancel" );
        }
      }

      [SuppressMessage( "Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities" )]
      public string CommandText
      {
        get { return _sourceCommand.CommandText; }
        set { _sourceCommand.CommandText = value; }
      }

      public int CommandTimeout
      {
        get { return _sourceCommand.CommandTimeout; }
        set { _sourceCommand.CommandTimeout = value; }
      }

      public CommandType CommandType
      {
        get { return _sourceCommand.CommandType; }
        set { _sourceCommand.CommandType = value; }
      }

      public IDbConnection Connection
      {
        get { return _sourceCommand.Connection; }
        set { _sourceCommand.Connection = value; }
      }

      public IDbDataParameter CreateParameter()
      {
        return _sourceCommand.CreateParameter();
      }

      public int ExecuteNonQuery()
      {
        try
        {
          RearmLog();
          return _sourceCommand.ExecuteNonQuery();
        }
        finally
        {
          LogExecution( "ExecuteNonQuery" );
        }
      }

      /// <summary>
      /// This overload logs as "ExecuteReader()" and the parameterless one as "ExecuteReader". In
      /// both, the timing ends when the reader is returned, so reading rows is not included.
      /// </summary>
      public IDataReader ExecuteReader( CommandBehavior behavior )
      {
        try
        {
          RearmLog();
          return _sourceCommand.ExecuteReader( behavior );
        }
        finally
        {
          LogExecution( "ExecuteReader()" );
        }
      }

      public IDataReader ExecuteReader()
      {
        try
        {
          RearmLog();
          return _sourceCommand.ExecuteReader();
        }
        finally
        {
          LogExecution( "ExecuteReader" );
        }
      }

      public object ExecuteScalar()
      {
        try
        {
          RearmLog();
          return _sourceCommand.ExecuteScalar();

        }
        finally
        {
          LogExecution( "ExecuteScalar" );
        }
      }

      public IDataParameterCollection Parameters
      {
        get { return _sourceCommand.Parameters; }
      }

      public void Prepare()
      {
        try
        {
          RearmLog();
          _sourceCommand.Prepare();
        }
        finally
        {
          LogExecution( "Prepare" );
        }
      }

      public IDbTransaction Transaction
      {
        get { return _sourceCommand.Transaction; }
        set { _sourceCommand.Transaction = value; }
      }

      public UpdateRowSource UpdatedRowSource
      {
        get { return _sourceCommand.UpdatedRowSource; }
        set { _sourceCommand.UpdatedRowSource = value; }
      }

      /// <summary>
      /// The fields are nulled, so a second call does nothing.
      /// </summary>
      public void Dispose()
      {
        if( _sourceCommand != null )
        {
          _sourceCommand.Dispose();
          _sourceCommand = null;
        }
        if( _stopWatch != null )
        {
          _stopWatch.Stop();
          _stopWatch = null;
        }
        GC.SuppressFinalize( this );
      }
    }

    #endregion

    #region Properties

    public string ConnectionString
    {
      get { return _databasebConnection.ConnectionString; }
      set { _databasebConnection.ConnectionString = value; }
    }

    public int ConnectionTimeout
    {
      get { return _databasebConnection.ConnectionTimeout; }
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
    public string DatabaseIdentifier
    {
      // Always null.
      get { return null; }
    }

    /// <summary>
    /// Returns an empty string when the wrapped connection is not SQLite.
    /// </summary>
    public string ServerVersion
    {

      get
      {
        SQLiteConnection connection = _databasebConnection as SQLiteConnection;
        if( connection != null )
        {
          return connection.ServerVersion;
        }
        return string.Empty;
      }
    }

    public ConnectionState State
    {
      get { return _databasebConnection.State; }
    }

    #endregion

    #region Events
    public event EventHandler<EventArgs> ConnectionOpened;

    public event EventHandler<EventArgs> ConnectionClosed;

    #endregion

    #region Public Methods

    /// <summary>
    /// The connection string is empty here and has to be set through ConnectionString before Open.
    /// The UTC DateTimeKind check below is not applied on this path.
    /// </summary>
    public DatabaseConnection(ITransactionService transactionService)
    {
      _transactionService = transactionService.ThrowIfNull( "transactionService" );
      _databasebConnection = new SQLiteConnection();
    }

    public DatabaseConnection( ITransactionService transactionService, string connectionString )
    {
      _transactionService = transactionService.ThrowIfNull( "transactionService" );
      connectionString.ThrowIfNullOrEmpty( "connectionString" );
      // Enforces UTC dates. A string without a DateTimeKind key gets ";DateTimeKind=UTC" appended.
      // A string with one must contain "UTC" somewhere (case-insensitive) or the constructor
      // throws, so "Data Source=a.db;DateTimeKind=Local" is rejected.
      if (!connectionString.ToUpper(CultureInfo.InvariantCulture).Contains("DATETIMEKIND"))
      {
          connectionString += ";DateTimeKind=UTC";
      }
      else if (!connectionString.ToUpper(CultureInfo.InvariantCulture).Contains("UTC"))
      {
          throw new InvalidOperationException("Only DateTimeKind=UTC is supported.");
      }

      _databasebConnection = new SQLiteConnection( connectionString );
    }

    /// <summary>
    /// Defaults to ReadCommitted.
    /// </summary>
    public DatabaseTransaction BeginTransaction()
    {
      return BeginDbTransaction( IsolationLevel.ReadCommitted );
    }

    public DatabaseTransaction BeginTransaction( IsolationLevel isolationLevel )
    {
      return BeginDbTransaction( isolationLevel );
    }

    public bool IsTransactionActive
    {
      get { return _transaction != null; }
    }

    /// <summary>
    /// ConnectionClosed fires after Close returns, and Dispose also fires it.
    /// </summary>
    public void Close()
    {
      _databasebConnection.Close();
      EventHandler<EventArgs> handler = ConnectionClosed;
      if( handler != null )
      {
        handler( this, new EventArgs() );
      }
    }

    public IDbCommand CreateCommand()
    {
      // Joins the ambient transaction lazily. The first command created during an active ambient
      // transaction opens a ReadCommitted local transaction and enlists it. Later commands reuse
      // it until commit or rollback clears both fields.
      if( _transactionService.CurrentTransaction != null && _enlistment == null && _transactionService.CurrentTransaction.TransactionInformation.Status == TransactionStatus.Active )
      {
        // A local transaction opened through BeginTransaction cannot also join an ambient one.
        if( _transaction != null )
        {
          throw new SpectraOperationFailedException( "Nested transaction not supported! Use local or ambient transactions, but not both!" );
        }
        _transaction = BeginTransaction();
        _enlistment = new DatabaseEnlistment( _transactionService, this, _transaction );
      }
      var command = _databasebConnection.CreateCommand();
      if ( command != null )
      {
          // Sets the command's transaction to the open local one, or to null, so the command runs
          // in whichever transaction is current.
          command.Transaction = _transaction == null ? null : _transaction.Transaction;
      }

      // The wrapper is chosen at creation, so a later change of log level leaves existing commands
      // as they are.
      if ( Trace.IsInfoEnabled )
      {

        return new LogCommand( command );
      }
      return command;
    }

    /// <summary>
    /// Throws InvalidOperationException when the wrapped connection is not SQLite.
    /// </summary>
    public long LastInsertRowId
    {
      get
      {
        var connection = _databasebConnection as SQLiteConnection;
        if( connection == null )
        {
          throw new InvalidOperationException();
        }
        return connection.LastInsertRowId;
      }
    }

    /// <summary>
    /// Throws for a null or empty path. The result has no DateTimeKind key, so the string-taking
    /// constructor appends the UTC one.
    /// </summary>
    internal static string BuildConnectionString( string databaseFilePath )
    {
      return string.Format( CultureInfo.InvariantCulture, ConnectionStringPattern, databaseFilePath.ThrowIfNullOrEmpty( "databaseFilePath" ) );
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// The finalizer passes false, so nothing is released on that path.
    /// </summary>
    void Dispose( bool disposing )
    {
      if( disposing )
      {
        // Closing first raises ConnectionClosed before the enlistment and transaction are
        // disposed.
        Close();
        if( _enlistment != null )
        { 
          _enlistment.Dispose();
          _enlistment = null;
        }
        if( _transaction != null )
        {
          _transaction.Dispose();
          _transaction = null;
        }
        _databasebConnection.Dispose();
      }
    }

    ~DatabaseConnection()
    {
      Dispose( false );
    }
    #endregion

    #region Methods

    /// <summary>
    /// ConnectionOpened fires only after Open succeeds.
    /// </summary>
    public void Open()
    {
      _databasebConnection.Open();
      EventHandler<EventArgs> handler = ConnectionOpened;
      if( handler != null )
      {
        handler( this, new EventArgs() );
      }
    }

    /// <summary>
    /// Uses SQLite's online backup to copy each database attached to this connection into the
    /// same-named database on the destination. The page count -1 copies all pages in one step.
    /// Throws if either side is not SQLite or no names are found.
    /// </summary>
    public void BackupDatabase(DatabaseConnection destination)
    {
      SQLiteConnection sourceConnection = _databasebConnection as SQLiteConnection;
      SQLiteConnection destinationConnection = destination._databasebConnection as SQLiteConnection;

      if( sourceConnection == null || destinationConnection == null )
      {
        throw new ArgumentException("No SQLiteConnection for backup available.");
      }

      // Only "temp" is excluded, compared case-insensitively. "main" and any attached databases
      // are kept.
      List<string> dbNames = GetDatabaseNames().Where(dbName => !dbName.Equals("temp", StringComparison.OrdinalIgnoreCase)).ToList();
      
      if( !dbNames.Any() )
      {
        throw new InvalidOperationException("No databases available.");
      }

      foreach( var dbname in dbNames )
      {
        sourceConnection.BackupDatabase(destinationConnection, dbname, dbname, -1, null, -1 );
      }
    }
    private IEnumerable<string> GetDatabaseNames( )
    {
      var retval = new List<string>();

      using( var command = CreateCommand() )
      {
        command.CommandText = "PRAGMA database_list";
        using( var reader = command.ExecuteReader() )
        {
          while( reader.Read() )
          {
            string name = reader["name"] as string;
            if( !string.IsNullOrEmpty( name ) )
            {
              retval.Add( name );
            }
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Refuses to open a second transaction while one is open or an enlistment exists.
    /// </summary>
    private DatabaseTransaction BeginDbTransaction( IsolationLevel isolationLevel )
    {

      if( _transaction != null )
      {
        throw new SpectraOperationFailedException( "There is already an open transaction for this connection." );
      }

      if( _enlistment != null )
      {
        throw new SpectraOperationFailedException( "Nested transaction not supported! Use local or ambient transactions, but not both!" );
      }

      ///Set up Transaction
      _transaction = new DatabaseTransaction( _databasebConnection.BeginTransaction( isolationLevel ) );
      // Both callbacks clear _transaction and _enlistment. Without this, every later
      // BeginTransaction and every later ambient join would throw.
      _transaction.Commited  += () =>
                                    {
                                      _transaction = null;
                                      _enlistment = null;
                                    };
      _transaction.Rolledback += () =>
                                    {
                                      _transaction = null;
                                      _enlistment = null;
                                    };
      return _transaction;
    }
    #endregion

    }    
}
