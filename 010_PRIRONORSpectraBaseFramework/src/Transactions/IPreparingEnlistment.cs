/*
 * Prepare-phase enlistment: vote Prepared, or ForceRollback with or without an exception reason.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface IPreparingEnlistment : IEnlistment
    {
        void Prepared();

        void ForceRollback();

        void ForceRollback(Exception reason);
    }
}
