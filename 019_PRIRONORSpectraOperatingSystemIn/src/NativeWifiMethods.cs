using System;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Return codes of the native WLAN API (winerror.h).
    /// </summary>
    internal static partial class NativeWifiTypes
    {
        public const int ERROR_SUCCESS = 0;

        public const int ERROR_BAD_PROFILE = 1206;
    }

    /// <summary>
    /// Platform invokes into the native WLAN API (wlanapi.dll).
    /// </summary>
    internal static class NativeWifiMethods
    {
        private const string WlanApi = "wlanapi.dll";

        [DllImport(WlanApi)]
        public static extern int WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport(WlanApi)]
        public static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport(WlanApi)]
        public static extern void WlanFreeMemory(IntPtr pMemory);

        [DllImport(WlanApi)]
        public static extern int WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport(WlanApi)]
        public static extern int WlanGetAvailableNetworkList(IntPtr hClientHandle, ref Guid pInterfaceGuid, NativeWifiTypes.WLAN_AVAILABLE_NETWORK_FLAGS dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList);

        [DllImport(WlanApi)]
        public static extern int WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, NativeWifiTypes.DOT11_BSS_TYPE dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);

        [DllImport(WlanApi)]
        public static extern int WlanRegisterNotification(IntPtr hClientHandle, NativeWifiTypes.WLAN_NOTIFICATION_SOURCE dwNotifSource, bool bIgnoreDuplicate, NativeWifiTypes.WLAN_NOTIFICATION_CALLBACK funcCallback, IntPtr pCallbackContext, IntPtr pReserved, out NativeWifiTypes.WLAN_NOTIFICATION_SOURCE pdwPrevNotifSource);

        [DllImport(WlanApi)]
        public static extern int WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, NativeWifiTypes.WLAN_INTF_OPCODE opCode, IntPtr pReserved, out uint pdwDataSize, out IntPtr ppData, IntPtr pWlanOpcodeValueType);

        [DllImport(WlanApi)]
        public static extern int WlanSetInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, NativeWifiTypes.WLAN_INTF_OPCODE opCode, uint dwDataSize, IntPtr pData, IntPtr pReserved);

        [DllImport(WlanApi)]
        public static extern int WlanGetProfileList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved, out IntPtr ppProfileList);

        [DllImport(WlanApi, CharSet = CharSet.Unicode)]
        public static extern int WlanGetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved, [MarshalAs(UnmanagedType.LPWStr)] out string pstrProfileXml, IntPtr pdwFlags, IntPtr pdwGrantedAccess);

        [DllImport(WlanApi, CharSet = CharSet.Unicode)]
        public static extern int WlanSetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr dwFlags, string strProfileXml, IntPtr strAllUserProfileSecurity, bool bOverwrite, IntPtr pReserved, out NativeWifiTypes.WLAN_REASON_CODE pdwReasonCode);

        [DllImport(WlanApi, CharSet = CharSet.Unicode)]
        public static extern int WlanDeleteProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved);

        [DllImport(WlanApi)]
        public static extern int WlanConnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pConnectionParameters, IntPtr pReserved);

        [DllImport(WlanApi)]
        public static extern int WlanDisconnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved);

        [DllImport(WlanApi)]
        public static extern int WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);
    }
}
