namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// A database whose one connection is shared by the data access layers registered with it.
	/// </summary>
	public interface IDatabase
	{
		DatabaseConnection Connection { get; }

		/// <summary>
		/// Registered layers are told when the connection opens or closes.
		/// </summary>
		void RegisterDal(IDataAccessLayer dataAccessLayer);

		long LastInsertRowId { get; }
	}
}
