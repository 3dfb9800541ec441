/*
 * Registers cancel providers and cancels all of them, reporting completion through a callback;
 * CancelAllAndClear additionally clears.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    public interface ILabXCancelController
    {
        void RegisterProvider(ILabXCancelProvider provider);
        void CancelAll(Action cancelAllCompletedCallback);
        void CancelAllAndClear(Action cancelAllCompletedCallback);
    }
}
