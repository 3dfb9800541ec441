/*
 * Wraps bridge information together with two pairing-validity flags; both flags start as true and
 * can be changed only inside this assembly, as their setters are internal.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Balance
{
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Devices.Bridge;

    public class Balance : IBalance
    {
        public Balance(IBridgeInfo bridgeInfo)
        {
            BridgeInfo = ParameterHelper.ThrowIfNull(bridgeInfo, "bridgeInfo");
            IsSoftwarePairingValid = IsHardwarePairingValid = true;
        }

        public IBridgeInfo BridgeInfo { get; private set; }
        public bool IsSoftwarePairingValid { get; internal set; } 
        public bool IsHardwarePairingValid { get; internal set; } 
    }
}
