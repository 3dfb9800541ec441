using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using Xunit;

namespace PRIRONOR.Spectra.Database.Tests
{
	public sealed class SQLiteDatabaseTests : IDisposable
	{
		private const string InitialScript = "CREATE TABLE T (Id INTEGER PRIMARY KEY, Name TEXT);\nINSERT INTO VersionInfo VALUES ('Test', 1, 0, 0, 0);";

		private readonly string _directory = Path.Combine(Path.GetTempPath(), "spectradb-" + Guid.NewGuid().ToString("N"));
		private readonly ITransactionService _transactionService = new TransactionService();
		private readonly string _connectionString;

		public SQLiteDatabaseTests()
		{
			Directory.CreateDirectory(_directory);
			_connectionString = SQLiteDatabase.BuildConnectionString(Path.Combine(_directory, "test.db"));
		}

		public void Dispose()
		{
			Directory.Delete(_directory, true);
		}

		private SQLiteDatabase CreateAndOpen()
		{
			SQLiteDatabase.CreateEmptyDatabase(_transactionService, _connectionString, InitialScript);
			SQLiteDatabase database = SQLiteDatabase.CreateInstance(_transactionService, _connectionString);
			database.Open();
			return database;
		}

		private static long CountRows(SQLiteDatabase database)
		{
			return Convert.ToInt64(database.ExecuteScalar("SELECT COUNT(*) FROM T", true));
		}

		private static void Insert(DatabaseConnection connection, string name)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "INSERT INTO T (Name) VALUES (@name)";
				var parameter = command.CreateParameter();
				parameter.ParameterName = "@name";
				parameter.Value = name;
				command.Parameters.Add(parameter);
				command.ExecuteNonQuery();
			}
		}

		[Fact]
		public void CreateEmptyDatabase_RunsSchemaAndInitialScript()
		{
			using (SQLiteDatabase database = CreateAndOpen())
			{
				Assert.True(database.ContainsTable("VersionInfo"));
				Assert.True(database.ContainsTable("T"));
				Assert.Equal(new VersionInfo("Test", 1, 0, 0, 0), database.SystemDal.GetObjectVersion("Test"));
			}
		}

		[Fact]
		public void CreateEmptyDatabase_FailingScript_ThrowsWithScriptAttached()
		{
			const string badScript = "CREATE TABLE Broken (;";
			var exception = Assert.Throws<SpectraDatabaseException>(() => SQLiteDatabase.CreateEmptyDatabase(_transactionService, _connectionString, badScript));
			Assert.Contains(badScript, exception.Message);
		}

		[Fact]
		public void Migrate_RunsPendingStepsOnceAndStoresTheVersion()
		{
			var version10 = new VersionInfo("Test", 1, 0, 0, 0);
			var version11 = new VersionInfo("Test", 1, 1, 0, 0);
			var steps = new List<DatabaseMigrationStep> { new DatabaseMigrationStep(version11, new DatabaseMigrationScript("ALTER TABLE T ADD COLUMN Extra TEXT;", version10, version11)) };
			using (SQLiteDatabase database = CreateAndOpen())
			{
				database.Migrate(steps);
				Assert.True(database.ContainsColumn("T", "Extra"));
				Assert.Equal(version11, database.SystemDal.GetObjectVersion("Test"));

				// Run again: the step is already applied, so the ALTER (which would fail now) is skipped.
				database.Migrate(steps);
				Assert.Equal(version11, database.SystemDal.GetObjectVersion("Test"));
			}
		}

		[Fact]
		public void Migrate_FailingStep_ThrowsAndLeavesVersionAndSchema()
		{
			var version12 = new VersionInfo("Test", 1, 2, 0, 0);
			var script = new DatabaseMigrationScript("CREATE TABLE U (x INTEGER);\nALTER TABLE Missing ADD COLUMN y TEXT;", version12);
			using (SQLiteDatabase database = CreateAndOpen())
			{
				Assert.Throws<SpectraDatabaseException>(() => database.Migrate(new[] { new DatabaseMigrationStep(version12, script) }));
				Assert.False(database.ContainsTable("U"));
				Assert.Equal(new VersionInfo("Test", 1, 0, 0, 0), database.SystemDal.GetObjectVersion("Test"));
			}
		}

		[Fact]
		public void Migrate_StepsOutOfOrder_Throw()
		{
			var steps = new[]
			{
				new DatabaseMigrationStep(new VersionInfo("Test", 2, 0, 0, 0), new DatabaseMigrationScript("CREATE TABLE A (x);", new VersionInfo("Test", 2, 0, 0, 0))),
				new DatabaseMigrationStep(new VersionInfo("Test", 1, 5, 0, 0), new DatabaseMigrationScript("CREATE TABLE B (x);", new VersionInfo("Test", 1, 5, 0, 0)))
			};
			using (SQLiteDatabase database = CreateAndOpen())
			{
				Assert.Throws<SpectraDatabaseException>(() => database.Migrate(steps));
				Assert.False(database.ContainsTable("A"));
			}
		}

		[Fact]
		public void Open_DalVersionDiffersFromStoredVersion_Throws()
		{
			SQLiteDatabase.CreateEmptyDatabase(_transactionService, _connectionString, InitialScript);
			using (var database = new SQLiteDatabase(_transactionService, _connectionString, new VersionInfo("Test", 2, 0, 0, 0)))
			{
				Assert.Throws<SpectraDatabaseException>(() => database.Open());
			}
			using (var database = new SQLiteDatabase(_transactionService, _connectionString, new VersionInfo("Test", 1, 0, 0, 0)))
			{
				database.Open();
			}
		}

		[Fact]
		public void LocalTransaction_CommitAndRollback_RaiseEventsAndKeepOrDropRows()
		{
			using (SQLiteDatabase database = CreateAndOpen())
			{
				DatabaseConnection connection = database.Connection;
				bool committed = false, rolledBack = false;

				DatabaseTransaction transaction = connection.BeginTransaction();
				transaction.Commited += () => committed = true;
				Insert(connection, "kept");
				transaction.Commit();
				Assert.True(committed);
				Assert.False(connection.IsTransactionActive);

				transaction = connection.BeginTransaction();
				transaction.Rolledback += () => rolledBack = true;
				Insert(connection, "dropped");
				Assert.Throws<SpectraOperationFailedException>(() => connection.BeginTransaction());
				transaction.Rollback();
				Assert.True(rolledBack);
				Assert.False(connection.IsTransactionActive);

				Assert.Equal(1, CountRows(database));
			}
		}

		[Fact]
		public void AmbientTransaction_CommitsOnlyCompletedScopes()
		{
			using (SQLiteDatabase database = CreateAndOpen())
			{
				using (var scope = new TransactionScope())
				{
					Insert(database.Connection, "kept");
					scope.Complete();
				}
				using (new TransactionScope())
				{
					Insert(database.Connection, "dropped");
				}
				Assert.False(database.Connection.IsTransactionActive);
				Assert.Equal(1, CountRows(database));
			}
		}

		[Fact]
		public void ExecuteScript_FailingCommand_ReturnsErrorAndRollsBackEarlierCommands()
		{
			using (SQLiteDatabase database = CreateAndOpen())
			{
				string error = database.ExecuteScript("INSERT INTO T (Name) VALUES ('a');\nINSERT INTO Missing VALUES (1);");
				Assert.Contains("Missing", error);
				Assert.Equal(0, CountRows(database));
			}
		}

		[Fact]
		public void ReadCommands_SplitsOnSemicolonAndGoAndSkipsComments()
		{
			var commands = SQLiteDatabase.ReadCommands("-- comment\nCREATE TABLE a (\nid INT\n);\n\nSELECT 1\nGO\nSELECT 2; SELECT 3;").ToList();
			Assert.Equal(new[] { "CREATE TABLE a (" + Environment.NewLine + "id INT" + Environment.NewLine + ")" + Environment.NewLine, "SELECT 1" + Environment.NewLine, "SELECT 2", " SELECT 3" }, commands);
		}
	}
}
