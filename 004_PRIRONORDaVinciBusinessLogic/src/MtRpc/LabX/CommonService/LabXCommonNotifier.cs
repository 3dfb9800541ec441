/*
 * Sends the cancel-all callback to the attached LabX client proxy through the base class's logged
 * call, with no parameter text.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    internal class LabXCommonNotifier : LabXNotifier<ILabXCommonServiceCallbackProxy>, ILabXCommonNotifier
    {
        public void SendCancelAllNotification()
        {
            InvokeWithLog("SendCancelAllNotification", null, proxy => proxy.OnCancelAll());
        }
    }
}
