/*
 * Cancels whatever it runs and calls back once cancellation has completed.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    public interface ILabXCancelProvider
    {
        void CancelAll(Action completedCallback);
    }
}
