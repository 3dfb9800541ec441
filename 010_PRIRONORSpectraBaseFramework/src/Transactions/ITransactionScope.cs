/*
 * Disposable scope that exposes its transaction and a Complete call.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface ITransactionScope : IDisposable
    {
        void Complete();

        ITransaction Transaction { get; }
    }
}
