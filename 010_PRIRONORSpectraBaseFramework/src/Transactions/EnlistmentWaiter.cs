namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System.Threading;

  /// <summary>
  /// Counts the answers of the participants of one phase; a single rollback vote settles the outcome.
  /// </summary>
  internal sealed class EnlistmentWaiter
  {
    private readonly object _lock = new object();
    private int _todo;
    private bool _rollback;

    public EnlistmentWaiter(int todo)
    {
      _todo = todo;
    }

    public void EnlistmentDone(bool rollback)
    {
      lock (_lock)
      {
        _todo--;
        _rollback |= rollback;
        Monitor.PulseAll(_lock);
      }
    }

    public bool IsDone()
    {
      lock (_lock)
      {
        return _rollback || _todo <= 0;
      }
    }

    /// <summary>
    /// Waits until every participant answered or one voted rollback.
    /// </summary>
    /// <returns><c>true</c> if no participant voted rollback.</returns>
    public bool WaitForResult()
    {
      lock (_lock)
      {
        while (!_rollback && _todo > 0)
        {
          Monitor.Wait(_lock);
        }

        return !_rollback;
      }
    }
  }
}
