namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;

  /// <summary>
  /// Makes a block transactional: the outermost scope creates the ambient transaction and commits it on dispose
  /// if completed; a nested scope joins it. A scope disposed without <see cref="Complete"/> rolls the transaction back.
  /// </summary>
  public sealed class TransactionScope : ITransactionScope
  {
    private readonly Transaction _previous;
    private readonly CommittableTransaction _owned;
    private bool _completed;
    private bool _disposed;

    public TransactionScope()
    {
      _previous = Transactions.Transaction.Current;
      if (_previous == null || _previous.Status != TransactionStatus.Active)
      {
        _owned = new CommittableTransaction();
        Transactions.Transaction.Current = _owned;
      }
    }

    public ITransaction Transaction
    {
      get { return Transactions.Transaction.Current; }
    }

    public void Complete()
    {
      if (_completed)
      {
        throw new InvalidOperationException("The transaction scope is already complete.");
      }

      _completed = true;
    }

    public void Dispose()
    {
      if (_disposed)
      {
        return;
      }

      _disposed = true;
      Transaction transaction = Transactions.Transaction.Current;
      try
      {
        if (!_completed)
        {
          if (transaction != null)
          {
            transaction.Rollback();
          }
        }
        else if (_owned != null)
        {
          // A nested scope that ended without Complete has already rolled the transaction back.
          if (_owned.TransactionInformation.Status == TransactionStatus.Aborted)
          {
            throw new TransactionAbortedException();
          }

          _owned.Commit();
        }
      }
      finally
      {
        if (_owned != null)
        {
          Transactions.Transaction.Current = _previous;
          _owned.Dispose();
        }
      }
    }
  }
}
