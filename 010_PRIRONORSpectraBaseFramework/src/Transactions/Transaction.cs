namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Base of the transactions: holds the volatile enlistments, the status and the ambient transaction of the thread.
  /// </summary>
  public abstract class Transaction : ITransaction
  {
    [ThreadStatic]
    private static Transaction _current;

    private readonly Dictionary<IEnlistmentNotification, Enlistment> _enlistments = new Dictionary<IEnlistmentNotification, Enlistment>();

    protected Transaction()
    {
      Status = TransactionStatus.Active;
      TransactionInformation = new TransactionInformation(this);
    }

    /// <summary>
    /// Gets the ambient transaction of the calling thread, or <c>null</c> outside a transaction scope.
    /// </summary>
    public static Transaction Current
    {
      get { return _current; }
      internal set { _current = value; }
    }

    public event EventHandler<TransactionEventArgs> TransactionCompleted;

    public ITransactionInformation TransactionInformation { get; private set; }

    /// <summary>
    /// Gets the reason given to the rollback, if any.
    /// </summary>
    public Exception RollbackReason { get; private set; }

    internal TransactionStatus Status { get; set; }

    internal bool Disposed { get; private set; }

    internal Dictionary<IEnlistmentNotification, Enlistment> Enlistments
    {
      get { return _enlistments; }
    }

    public IEnlistment EnlistVolatile(IEnlistmentNotification enlistmentNotification, EnlistmentOptions enlistmentOptions)
    {
      if (Disposed)
      {
        throw new ObjectDisposedException("Transaction");
      }

      if (Status != TransactionStatus.Active)
      {
        throw new InvalidOperationException("Transaction already completed!");
      }

      var enlistment = new Enlistment(null);
      _enlistments[ParameterHelper.ThrowIfNull(enlistmentNotification, "enlistmentNotification")] = enlistment;
      return enlistment;
    }

    public void Rollback()
    {
      Rollback(null);
    }

    /// <summary>
    /// Aborts the transaction and sends Rollback to every participant that is not done.
    /// </summary>
    public void Rollback(Exception reason)
    {
      if (Status != TransactionStatus.Active)
      {
        return;
      }

      Status = TransactionStatus.Aborted;
      RollbackReason = reason;
      IEnlistmentNotification[] notifications = _enlistments.Keys.Where(e => !_enlistments[e].IsDone).ToArray();
      if (notifications.Length > 0)
      {
        var waiter = new EnlistmentWaiter(notifications.Length);
        foreach (IEnlistmentNotification resMan in notifications)
        {
          resMan.Rollback(new Enlistment(completed => waiter.EnlistmentDone(false)));
        }

        waiter.WaitForResult();
      }

      OnTransactionCompleted();
    }

    /// <summary>
    /// Raises <see cref="TransactionCompleted"/>.
    /// </summary>
    protected void OnTransactionCompleted()
    {
      EventHandler<TransactionEventArgs> handler = TransactionCompleted;
      if (handler != null)
      {
        handler(this, new TransactionEventArgs(this));
      }
    }

    /// <summary>
    /// Rolls back a transaction that is still active.
    /// </summary>
    public void Dispose()
    {
      if (Disposed)
      {
        return;
      }

      Rollback();
      Disposed = true;
    }
  }
}
