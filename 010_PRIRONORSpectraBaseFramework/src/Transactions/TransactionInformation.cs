namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;
  using System.Globalization;

  /// <summary>
  /// Contains readonly information about a Transaction.
  /// </summary>
  public class TransactionInformation : ITransactionInformation
  {
    private static object _lock;
    private static long _localId;
    private readonly Transaction _transaction;

    /// <summary>
    /// Initializes the <see cref="TransactionInformation"/> class. 
    /// </summary>
    static TransactionInformation()
    {
      _lock = new object();
      // The counter starts from the current ticks, so identifiers from a new process do not begin
      // at the same values as a previous run.
      _localId = DateTime.Now.Ticks;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TransactionInformation"/> class.
    /// </summary>
    /// <param name="transaction">The transaction.</param>
    public TransactionInformation(Transaction transaction)
    {
      _transaction = transaction;
      CreationTime = DateTime.Now;

      lock (_lock)
      {
        // The modulo wraps the counter before it can overflow: at long.MaxValue it becomes 0 + 1 =
        // 1. Checked arithmetic never throws here.
        _localId = checked((_localId % long.MaxValue) + 1);
        // The value is converted inside the lock so the identifier matches the counter value this
        // instance claimed.
        LocalIdentifier = Convert.ToString(_localId, CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Gets the local identifier of the transaction, this property is never <c>null</c>.
    /// </summary>
    public string LocalIdentifier { get; private set; }

    /// <summary>
    /// Gets the time the transaction was created.
    /// </summary>
    public DateTime CreationTime { get; private set; }

    /// <summary>
    /// Gets the status of the transaction.
    /// </summary>
    public TransactionStatus Status
    {
      get
      {
        return _transaction.Status;
      }
    }
  }
}
