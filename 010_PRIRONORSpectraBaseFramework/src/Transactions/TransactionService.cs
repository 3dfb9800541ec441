namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  /// <summary>
  /// Substitute service for System.Transactions.TransactionScope.
	/// </summary>
  public class TransactionService : ITransactionService
  {
    /// <summary>
    /// Creates the transaction scope.
    /// </summary>
    public ITransactionScope CreateTransactionScope()
    {
      return new TransactionScope();
    }

    /// <summary>
    /// Returns the current transaction.
    /// </summary>
    public ITransaction CurrentTransaction
    {
      get
      {
        // The current transaction is read from Transaction.Current at each call and is not cached.
        return Transaction.Current;
      }
    }
  }
}
