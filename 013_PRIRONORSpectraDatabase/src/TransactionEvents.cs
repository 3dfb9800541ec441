namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// Raised after a database transaction has committed.
	/// </summary>
	public delegate void TransactionComited();

	/// <summary>
	/// Raised after a database transaction has rolled back.
	/// </summary>
	public delegate void TransactionRolledback();
}
