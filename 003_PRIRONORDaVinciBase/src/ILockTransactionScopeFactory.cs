namespace PRIRONOR.DaVinci.Base
{
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    /// <summary>
    /// Prepresents a service usable for transaction scope handling.
    /// </summary>
    public interface ILockTransactionScopeFactory : ITransactionService
    {
        /// <summary>
        /// Creates a lock transaction scope.
        /// </summary>
        /// <returns>Transaction scope.</returns>
        ITransactionScope CreateLockTransactionScope();
    }
}
