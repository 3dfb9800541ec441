namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;

  /// <summary>
  /// The <c>PreparingEnlistment</c> is passed only to IEnlistmentNotification::Prepare where
  /// the participant can indicate its vote.
  /// </summary>
  /// <seealso cref="IPreparingEnlistment"/>
  public class PreparingEnlistment : Enlistment, IPreparingEnlistment
  {
    internal PreparingEnlistment(Action<Enlistment> completedAction)
      : base(completedAction)
    {
    }

    /// <summary>
    /// Gets if the enlistment is prepared.
    /// </summary>
    internal bool IsPrepared { get; private set; }

    /// <summary>
    /// Gets if the enlistment should rollback.
    /// </summary>
    internal bool ShouldRollback { get; private set; }

    /// <summary>
    /// Gets the rollback reason.
    /// </summary>
    internal Exception RollbackReason { get; private set; }

    /// <summary>
    /// This method indicates that the enlisted participant has completed its work.
    /// </summary>
    public override void Done()
    {
      // Each participant gives exactly one answer: Done, Prepared or ForceRollback. A second
      // answer throws.
      if (IsPrepared || ShouldRollback)
      {
        throw new InvalidOperationException("The operation is not valid for the current state of the enlistment!");
      }

      base.Done();
    }

    /// <summary>
    /// This method indicates that the transaction is in doubt. 
    /// Used internally by resource managers to establish a relationship 
    /// between the transaction and the work that it is doing on behalf of the application.
    /// </summary>
    public void Prepared()
    {
      if (IsDone || ShouldRollback)
      {
        throw new InvalidOperationException("The operation is not valid for the current state of the enlistment!");
      }

      // Voting prepared does not set IsDone, so the participant is still sent Commit later.
      IsPrepared = true;
      SignalCompleted();
    }

    /// <summary>
    /// This method causes the transaction to rollback.
    /// </summary>
    public void ForceRollback()
    {
      ForceRollback(null);
    }

    /// <summary>
    /// This method causes the transaction to rollback and adds a reason for the rollback;
    /// </summary>
    /// <param name="reason">The reason as an exception object.</param>
    public void ForceRollback(Exception reason)
    {
      if (IsDone || IsPrepared)
      {
        throw new InvalidOperationException("The operation is not valid for the current state of the enlistment!");
      }

      // The flag is set before the callback runs, because the preparation callback reads it to
      // count the vote.
      ShouldRollback = true;
      RollbackReason = reason;
      SignalCompleted();
    }
  }
}
