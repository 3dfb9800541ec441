/*
 * Extends the base framework transaction service so it can also serve as a factory for lock
 * transaction scopes.
 */
using PRIRONOR.Spectra.BaseFramework.Transactions;


namespace PRIRONOR.DaVinci.Base
{
    public class TransactionService : Spectra.BaseFramework.Transactions.TransactionService, ILockTransactionScopeFactory, ITransactionService
    {
        #region ILockTransactionScopeFactory Members

        public ITransactionScope CreateLockTransactionScope()
        {
            // Each call returns a new scope, and none is cached or shared between callers.
            return new LockTransactionScope();
        }

        #endregion
    }
}
