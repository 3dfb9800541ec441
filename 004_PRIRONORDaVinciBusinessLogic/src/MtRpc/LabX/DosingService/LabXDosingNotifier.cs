using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    /// <summary>
    /// Dosing notifier on the shared LabX notifier base, typed to the dosing callback proxy.
    /// </summary>
    public class LabXDosingNotifier : LabXNotifier<ILabXDosingServiceCallbackProxy>, ILabXDosingNotifier
    {
    }
}
