namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// A data access layer registered with an <see cref="IDatabase"/>; its version is checked against
	/// the stored version of its object when the connection opens.
	/// </summary>
	public interface IDataAccessLayer
	{
		VersionInfo DalVersion { get; }

		void OnConnectionOpened();

		void OnConnectionClosed();
	}
}
