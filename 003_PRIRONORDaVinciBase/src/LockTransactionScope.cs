using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// A transaction scope that holds the service lock from its creation until it is disposed, so
    /// the work inside it does not interleave with other locked service work.
    /// </summary>
    internal sealed class LockTransactionScope : ITransactionScope
    {
        private readonly LockScope _lockScope;
        private readonly ITransactionScope _transactionScope;

        public LockTransactionScope()
        {
            _lockScope = new LockScope(ServiceLock.Instance);
            _transactionScope = new TransactionScope();
        }

        public ITransaction Transaction
        {
            get { return _transactionScope.Transaction; }
        }

        public void Complete()
        {
            _transactionScope.Complete();
        }

        public void Dispose()
        {
            try
            {
                _transactionScope.Dispose();
            }
            finally
            {
                _lockScope.Dispose();
            }
        }
    }
}
