/*
 * Creates transaction scopes and exposes the current transaction.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface ITransactionService
    {
        ITransactionScope CreateTransactionScope();

        ITransaction CurrentTransaction { get; }
    }
}
