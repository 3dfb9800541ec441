/*
 * Declares a disposable transaction that exposes its information, raises a completion event, rolls
 * back with an optional reason, and enlists volatile participants, returning an enlistment handle.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface ITransaction : IDisposable
    {
        event EventHandler<TransactionEventArgs> TransactionCompleted;

        ITransactionInformation TransactionInformation { get; }

        void Rollback();

        void Rollback(Exception reason);

        IEnlistment EnlistVolatile(IEnlistmentNotification enlistmentNotification, EnlistmentOptions enlistmentOptions);
    }
}
