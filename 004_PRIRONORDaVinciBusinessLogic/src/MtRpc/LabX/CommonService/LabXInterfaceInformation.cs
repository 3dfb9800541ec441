/*
 * Reports version strings for the LabX interface: fixed family and interface constants, plus
 * terminal and bridge module versions shortened through
 * LabXCommonValueConverter.ToShortBuildNumber.
 */
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    public static class LabXInterfaceInformation
    {
        public const string LabXInstrumentFamily = "XPR/XSR";
        public const string LabXInterfaceVersion = "3.0.0.0";
        public static string GetTerminalModuleVersion(IProductSoftwareInfo productSoftwareInfo)
        {
            var terminalVersion = LabXCommonValueConverter.ToShortBuildNumber(productSoftwareInfo.Version);
            return terminalVersion;
        }
        public static string GetBridgeModuleVersion(Devices.Bridge.IBridgeInfo bridgeInformation)
        {
            // The bridge version comes from the localized wrapper's DlcVersion rather than the raw
            // bridge info, so it passes through LocalizedBridgeInformation before shortening.
            var localizedBridgeInfo = LocalizedBridgeInformation.CreateFromBridgeInfo(bridgeInformation);
            var bridgeVersion = LabXCommonValueConverter.ToShortBuildNumber(localizedBridgeInfo.DlcVersion);
            return bridgeVersion;
        }
    }
}
