using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService
{
    /// <inheritdoc cref="ILabXManualOperationNotifier"/>
    public class LabXManualOperationNotifier : LabXNotifier<ILabXManualOperationServiceCallbackProxy>, ILabXManualOperationNotifier
    {
        /// <inheritdoc/>
        public void SendOnScreenFinished() => InvokeWithLog(nameof(SendOnScreenFinished), null, proxy => proxy.OnScreenFinished());
    }
}
