namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;

  /// <summary>
  /// The <c>Enlistment</c> class defines methods that are used by the resource manager to indicate the outcome of the commit or rollback 
  /// operation in response to a notification from the transaction.
  /// </summary>
  public class Enlistment : IEnlistment
  {
    private readonly Action<Enlistment> _completedAction;

    internal Enlistment(Action<Enlistment> completedAction)
    {
      _completedAction = completedAction;
    }

    /// <summary>
    /// Gets if the enlistment is done.
    /// </summary>
    internal bool IsDone { get; private set; }

    /// <summary>
    /// Executes the completed action.
    /// </summary>
    protected void SignalCompleted()
    {
      // A null callback is allowed; completing then only updates local state.
      if (_completedAction != null)
      {
        _completedAction(this);
      }
    }

    /// <summary>
    /// This method indicates that the enlisted participant has completed its work.
    /// </summary>
    public virtual void Done()
    {
      // IsDone is set before the callback runs, so the callback already sees the enlistment as
      // done.
      IsDone = true;
      SignalCompleted();
    }
  }
}
