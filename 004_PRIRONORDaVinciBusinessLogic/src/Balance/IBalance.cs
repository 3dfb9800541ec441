/*
 * Exposes a balance's bridge info and whether its software and hardware pairing are valid.
 */
using PRIRONOR.DaVinci.Devices.Bridge;

namespace PRIRONOR.DaVinci.BusinessLogic.Balance
{
    public interface IBalance
    {
        IBridgeInfo BridgeInfo { get; }

        bool IsSoftwarePairingValid { get; }

        bool IsHardwarePairingValid { get; }
    }
}
