namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System;
  using System.Collections.Generic;
  using PRIRONOR.Spectra.BaseFramework.Transactions;
  using Xunit;

  public class TransactionTests
  {
    private sealed class Participant : IEnlistmentNotification
    {
      private readonly bool _voteRollback;

      public Participant(List<string> log, string name, bool voteRollback = false)
      {
        Log = log;
        Name = name;
        _voteRollback = voteRollback;
      }

      private List<string> Log { get; }

      private string Name { get; }

      public void Prepare(IPreparingEnlistment preparingEnlistment)
      {
        Log.Add(Name + ".Prepare");
        if (_voteRollback) preparingEnlistment.ForceRollback(); else preparingEnlistment.Prepared();
      }

      public void Commit(IEnlistment enlistment) { Log.Add(Name + ".Commit"); enlistment.Done(); }

      public void Rollback(IEnlistment enlistment) { Log.Add(Name + ".Rollback"); enlistment.Done(); }

      public void InDoubt(IEnlistment enlistment) { enlistment.Done(); }
    }

    [Fact]
    public void CompletedScope_PreparesThenCommitsItsParticipants()
    {
      var service = new TransactionService();
      var log = new List<string>();
      Assert.Null(service.CurrentTransaction);

      using (ITransactionScope scope = service.CreateTransactionScope())
      {
        service.CurrentTransaction.EnlistVolatile(new Participant(log, "a"), EnlistmentOptions.None);
        scope.Complete();
      }

      Assert.Equal(new[] { "a.Prepare", "a.Commit" }, log);
      Assert.Null(service.CurrentTransaction);
    }

    [Fact]
    public void ScopeWithoutComplete_RollsBack()
    {
      var log = new List<string>();
      ITransaction transaction;
      using (var scope = new TransactionScope())
      {
        transaction = scope.Transaction;
        transaction.EnlistVolatile(new Participant(log, "a"), EnlistmentOptions.None);
      }

      Assert.Equal(new[] { "a.Rollback" }, log);
      Assert.Equal(TransactionStatus.Aborted, transaction.TransactionInformation.Status);
    }

    [Fact]
    public void RollbackVote_AbortsTheCommitAndRollsBackTheOthers()
    {
      var log = new List<string>();
      var scope = new TransactionScope();
      scope.Transaction.EnlistVolatile(new Participant(log, "a"), EnlistmentOptions.None);
      scope.Transaction.EnlistVolatile(new Participant(log, "b", voteRollback: true), EnlistmentOptions.None);
      scope.Complete();

      Assert.Throws<TransactionAbortedException>(() => scope.Dispose());
      Assert.Equal(new[] { "a.Prepare", "b.Prepare", "a.Rollback" }, log);
      Assert.Null(Transaction.Current);
    }

    [Fact]
    public void NestedScope_JoinsTheOuterTransactionAndItsFailureAbortsIt()
    {
      var outer = new TransactionScope();
      using (var inner = new TransactionScope())
      {
        Assert.Same(outer.Transaction, inner.Transaction);
      }

      Assert.Equal(TransactionStatus.Aborted, outer.Transaction.TransactionInformation.Status);
      outer.Complete();
      Assert.Throws<TransactionAbortedException>(() => outer.Dispose());
      Assert.Null(Transaction.Current);
    }

    [Fact]
    public void CommittedTransaction_CannotBeCommittedAgainOrJoined()
    {
      var transaction = new CommittableTransaction();
      transaction.Commit();

      Assert.Throws<InvalidOperationException>(() => transaction.Commit());
      Assert.Throws<InvalidOperationException>(() => transaction.EnlistVolatile(new Participant(new List<string>(), "x"), EnlistmentOptions.None));
    }

    [Fact]
    public void PreparingEnlistment_AcceptsOnlyOneAnswer()
    {
      int signals = 0;
      var enlistment = new PreparingEnlistment(e => signals++);
      enlistment.Prepared();

      Assert.Throws<InvalidOperationException>(() => enlistment.ForceRollback());
      Assert.Throws<InvalidOperationException>(() => enlistment.Done());
      Assert.Equal(1, signals);
    }

    [Fact]
    public void TransactionInformation_GivesEachTransactionItsOwnIdentifier()
    {
      Assert.NotEqual(new CommittableTransaction().TransactionInformation.LocalIdentifier, new CommittableTransaction().TransactionInformation.LocalIdentifier);
    }
  }
}
