/*
 * Transaction states: active, committed, aborted or in doubt, numbered zero to three.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public enum TransactionStatus
    {
        Active = 0,
        Committed = 1,
        Aborted = 2,
        InDoubt = 3
    }
}
