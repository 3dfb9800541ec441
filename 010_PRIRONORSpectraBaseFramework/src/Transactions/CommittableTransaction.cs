/*
 * Commits a transaction in two phases. First, each enlistment whose stored entry is not yet done
 * gets a PreparingEnlistment, and the EnlistmentWaiter counts their callbacks; if it reports
 * success, the status becomes Committed and the same pending set gets commit notifications. Each
 * phase blocks in WaitForResult until its callbacks have reported. Otherwise the transaction is
 * rolled back and TransactionAbortedException is thrown.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
  using System;
  using System.Linq;

  /// <summary>
  /// The <see cref="CommittableTransaction"/> is used to create the first stage of a transaction. 
  /// From this instance transactions will be fired and distributed in all nested transaction scopes.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
  public sealed class CommittableTransaction : Transaction, ICommittableTransaction
  {
    /// <summary>
    /// Commits the enlisted transactions and notifies all scopes depending on this
    /// transaction by executing their callback. 
    /// </summary>
    /// <seealso cref="Transaction.OnTransactionCompleted"/>
    public void Commit()
    {
      if (Disposed)
      {
        throw new ObjectDisposedException("Transaction");
      }

      // Commit runs at most once: a transaction that is no longer Active, such as one already
      // committed, is rejected.
      if (TransactionInformation.Status != TransactionStatus.Active)
      {
        throw new InvalidOperationException("Transaction already completed!");
      }

      bool canCommit = ExecutePreparation();

      if (canCommit)
      {
        Status = TransactionStatus.Committed;
        ExecuteCommitment();
        OnTransactionCompleted();
        return;
      }

      Rollback();
      throw new TransactionAbortedException();
    }

    private bool ExecutePreparation()
    {
      // Entries already marked done are skipped.
      IEnlistmentNotification[] notifications =
        Enlistments.Keys.Where(e => !Enlistments[e].IsDone).ToArray();
      int todo = notifications.Count();

      // With no pending enlistments, preparation succeeds at once and no waiter is created.
      if (todo <= 0)
      {
        return true;
      }

      var waiter = new EnlistmentWaiter(todo);

      foreach (IEnlistmentNotification resMan in notifications)
      {
        var enlistment = new PreparingEnlistment(completed =>
        {
          bool rollback = ((PreparingEnlistment)completed).ShouldRollback;

          if (rollback)
          {
            // A rollback vote marks the participant's stored entry done, so later phases skip it.
            Enlistments[resMan].Done();
          }

          waiter.EnlistmentDone(rollback);
        });

        resMan.Prepare(enlistment);

        // Once the waiter reports done, the remaining participants are not asked to prepare.
        if (waiter.IsDone())
        {
          break;
        }
      }

      return waiter.WaitForResult();
    }

    private void ExecuteCommitment()
    {
      IEnlistmentNotification[] notifications =
        Enlistments.Keys.Where(e => !Enlistments[e].IsDone).ToArray();
      int todo = notifications.Count();

      if (todo <= 0)
      {
        return;
      }

      var waiter = new EnlistmentWaiter(todo);
      // Commit callbacks never report a rollback, so the waiter's result at the end is ignored.
      Action<Enlistment> completedAction = completed => waiter.EnlistmentDone(false);

      foreach (IEnlistmentNotification resMan in notifications)
      {
        var enlistment = new Enlistment(completedAction);
        resMan.Commit(enlistment);
      }

      waiter.WaitForResult();
    }
  }
}
