using System.Data;

namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// Creates the commands that repositories run on the database's current connection.
	/// </summary>
	public interface ICommandFactory
	{
		IDbCommand CreateCommand();

		IDbDataParameter AddParameter(IDbCommand command, string name, DbType type);

		/// <summary>
		/// The row id of the last insert on the connection.
		/// </summary>
		long LastInsertRowId { get; }
	}
}
