/*
 * Read-only transaction details: a local identifier, creation time and current status.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface ITransactionInformation
    {
        string LocalIdentifier { get; }

        DateTime CreationTime { get; }

        TransactionStatus Status { get; }
    }
}
