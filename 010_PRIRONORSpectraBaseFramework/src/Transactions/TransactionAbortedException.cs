namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;

  /// <summary>
  /// Thrown by a commit that a participant voted to roll back.
  /// </summary>
  [Serializable]
  public class TransactionAbortedException : Exception
  {
    public TransactionAbortedException()
      : base("The transaction has been aborted.")
    {
    }
  }
}
