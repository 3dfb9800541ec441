/*
 * Flags enum of enlistment options; only None is declared, with value zero.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    using System;

    [Flags]
    public enum EnlistmentOptions
    {
        None = 0
    }
}
