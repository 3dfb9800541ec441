using System;
using System.Linq;
using Xunit;

namespace PRIRONOR.Spectra.Database.Tests
{
	/// <summary>
	/// 013's SQLiteDatabase script splitting: no statement of a script is cut or left out.
	/// </summary>
	public sealed class SQLiteDatabaseScriptSplittingTests
	{
		[Fact]
		public void ReadCommands_KeepsAStatementStartedAfterASemicolonAndTheLastStatement()
		{
			var commands = SQLiteDatabase.ReadCommands("CREATE TABLE a (id INT); CREATE TABLE b (\nid INT\n);\nINSERT INTO a VALUES (1)").ToList();

			Assert.Equal(new[]
			{
				"CREATE TABLE a (id INT)",
				" CREATE TABLE b (" + Environment.NewLine + "id INT" + Environment.NewLine + ")" + Environment.NewLine,
				"INSERT INTO a VALUES (1)" + Environment.NewLine
			}, commands);
		}
	}
}
