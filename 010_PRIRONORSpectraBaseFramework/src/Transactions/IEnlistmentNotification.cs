/*
 * Callbacks for an enlisted participant: Prepare receives a preparing handle, while Commit,
 * Rollback and InDoubt receive a plain enlistment.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface IEnlistmentNotification
    {
        void Prepare(IPreparingEnlistment preparingEnlistment);

        void Commit(IEnlistment enlistment);

        void Rollback(IEnlistment enlistment);

        void InDoubt(IEnlistment enlistment);
    }
}
