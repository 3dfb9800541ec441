namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;

  /// <summary>
	/// This class defines event arguments that are passed to completion events on a <see cref="Transaction"/> object.
  /// </summary>
  public class TransactionEventArgs : EventArgs
  {
    internal TransactionEventArgs(Transaction trans)
    {
      // The constructor is internal, so only this assembly raises transaction events.
      Transaction = trans;
    }

    /// <summary>
    /// Gets the transaction.
    /// </summary>
    /// <value>The transaction.</value>
    public Transaction Transaction { get; private set; }
  }
}
