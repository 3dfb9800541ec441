/*
 * Adds a Commit operation to a transaction, beyond rollback and enlistment.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface ICommittableTransaction : ITransaction
    {
        void Commit();
    }
}
