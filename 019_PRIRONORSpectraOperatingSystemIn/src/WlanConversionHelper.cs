/*
 * Translates native WLAN values into the managed wireless types, and the managed authentication
 * and encryption modes to and from the strings used in WLAN profile XML. The byte helpers treat
 * each byte as the character with the same code and stop at the first zero byte, which is how
 * native SSID arrays are read and how the profile's hex SSID is written. The two
 * ConvertNetworkInfo overloads build a WirelessNetworkInfo from a scan entry with its BSS entry,
 * or from current connection attributes, through the enum and signal mappings below. Unrecognized
 * native values fall back to NotReady, Unknown or Other instead of throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using static PRIRONOR.Spectra.OperatingSystemInterface.NativeWifiTypes;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal class WlanConversionHelper
    {
        /// <summary>
        /// Treats each byte as the character with the same code, stopping at the first zero; for
        /// example 0x41, 0x42, 0, 0x43 gives AB, and an array with no zero is read to its end.
        /// </summary>
        public static string ConvertASCIIArrayToUnicode(byte[] bytes)
        {
            string uni = String.Empty;
            foreach (byte byt in bytes)
            {
                if (byt == 0)
                {
                    break; // nulls are termination 
                }
                uni += (char)byt;
            }
            return uni;
        }

        /// <summary>
        /// Returns exactly size bytes, zero-padded; characters past size are dropped, and any
        /// character above 255 among those read makes it return an all-zero array instead.
        /// </summary>
        public static byte[] ConvertUnicodeToASCIIArray(string str, int size)
        {
            byte[] bytes = new byte[size];
            int nextbyte = 0;
            foreach (char c in str)
            {
                // The bound check comes before the character check, so at most size bytes are
                // written and a longer string is truncated rather than rejected.
                if (nextbyte >= size)
                {
                    break;
                }
                if (c > 255)
                {
                    // Callers that stop at the first zero read this result as an empty string.
                    return new byte[size];
                }
                bytes[nextbyte++] = (byte)c;
            }
            
            return bytes;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "Convert bytes to hex, no user string involved")]
        public static string ConvertUnicodeToHexString(string str, int size)
        {
            byte[] bytes = ConvertUnicodeToASCIIArray(str, size);
            StringBuilder sb = new StringBuilder(str.Length * 2);
            foreach (byte byt in bytes)
            {
                if (byt == 0)
                {
                    break; // nulls terminate the string 
                }

                sb.AppendFormat("{0:x2}", byt);
            }
            return sb.ToString();
        }

        /// <summary>
        /// SSID, link quality and BSSID come from the BSS entry, while profile, security and
        /// connectability come from the available-network entry.
        /// </summary>
        public static WirelessNetworkInfo ConvertNetworkInfo(WLAN_AVAILABLE_NETWORK net, WLAN_BSS_ENTRY bss)
        {
            WirelessNetworkInfo info = new WirelessNetworkInfo();
            info.IsConnected = false;
            info.IsSavedNetwork = false;

            info.SSID = ConvertASCIIArrayToUnicode(bss.Dot11Ssid.Ssid);
            // A non-empty profile name is what marks the network as saved.
            if (!String.IsNullOrEmpty(net.ProfileName))
            {
                info.ProfileName = net.ProfileName;
                info.IsSavedNetwork = true;
            }

            info.AuthenticationMode = ConvertAuthenticationMode(net.Dot11DefaultAuthAlgorithm);
            info.EncryptionMode = ConvertEncryptionMode(net.Dot11DefaultCipherAlgorithm);
            info.IsConnectable = net.NetworkConnectable;
            // Taken from the native security flag rather than derived from the converted modes.
            info.IsSecured = net.SecurityEnabled;
            info.SignalQuality = CovertSignalQuality(bss.LinkQuality);

            // The address is the BSSID array from the BSS entry, assigned as is.
            info.PhysicalAddress = bss.Dot11Bssid;
            return info;                
        }

        /// <summary>
        /// Returns null while the interface is not ready or still associating, so callers must
        /// handle a null result.
        /// </summary>
        public static WirelessNetworkInfo ConvertNetworkInfo(WLAN_CONNECTION_ATTRIBUTES connection)
        {
            if (connection.State == WLAN_INTERFACE_STATE.wlan_interface_state_not_ready ||
                connection.State == WLAN_INTERFACE_STATE.wlan_interface_state_associating)
            {
                return null;
            }

            WirelessNetworkInfo info = new WirelessNetworkInfo();
            info.IsConnected = true;
            info.IsSavedNetwork = false;
            info.IsConnectable = true;

            // SSID and BSSID come from the association attributes, authentication and cipher from
            // the security attributes.
            info.SSID = ConvertASCIIArrayToUnicode(connection.WlanAssociationAttributes.Dot11Ssid.Ssid);
            if (!String.IsNullOrEmpty(connection.ProfileName))
            {
                info.ProfileName = connection.ProfileName;
                info.IsSavedNetwork = true;
            }

            info.AuthenticationMode = ConvertAuthenticationMode(connection.WlanSecurityAttributes.Dot11AuthAlgorithm);
            info.EncryptionMode = ConvertEncryptionMode(connection.WlanSecurityAttributes.Dot11CipherAlgorithm);
            info.IsSecured = connection.WlanSecurityAttributes.SecurityEnabled;
            // WlanSignalQuality goes through the same 20-point thresholds used for scan results.
            info.SignalQuality = CovertSignalQuality(connection.WlanAssociationAttributes.WlanSignalQuality);
            info.PhysicalAddress = connection.WlanAssociationAttributes.Dot11Bssid;
            return info;
        }

        /// <summary>
        /// Each listed native state maps to its namesake; any value outside the switch falls back
        /// to NotReady.
        /// </summary>
        public static WirelessAdapterState ConvertAdapterState(WLAN_INTERFACE_STATE value)
        {
            switch (value)
            {
                case WLAN_INTERFACE_STATE.wlan_interface_state_connected:
                    return WirelessAdapterState.Connected;
                case WLAN_INTERFACE_STATE.wlan_interface_state_associating:
                    return WirelessAdapterState.Associating;
                case WLAN_INTERFACE_STATE.wlan_interface_state_authenticating:
                    return WirelessAdapterState.Authenticating;
                case WLAN_INTERFACE_STATE.wlan_interface_state_disconnected:
                    return WirelessAdapterState.Disconnected;
                case WLAN_INTERFACE_STATE.wlan_interface_state_discovering:
                    return WirelessAdapterState.Discovering;
                case WLAN_INTERFACE_STATE.wlan_interface_state_disconnecting:
                    return WirelessAdapterState.Disconnecting;
                case WLAN_INTERFACE_STATE.wlan_interface_state_ad_hoc_network_formed:
                    return WirelessAdapterState.AdHoc;
                case WLAN_INTERFACE_STATE.wlan_interface_state_not_ready:
                    return WirelessAdapterState.NotReady;
                default:
                    return WirelessAdapterState.NotReady;
            }
        }

        /// <summary>
        /// Values other than on and off map to Unknown.
        /// </summary>
        public static WirelessRadioState ConvertRadioState(DOT11_RADIO_STATE value)
        {
            switch (value)
            {
                case DOT11_RADIO_STATE.dot11_radio_state_on:
                    return WirelessRadioState.On;
                case DOT11_RADIO_STATE.dot11_radio_state_off:
                    return WirelessRadioState.Off;
                case DOT11_RADIO_STATE.dot11_radio_state_unknown:
                    return WirelessRadioState.Unknown;
                default:
                    return WirelessRadioState.Unknown;
            }
        }

        /// <summary>
        /// The PSK algorithms map to the personal modes and shared key maps to WEP; anything
        /// unlisted becomes Other.
        /// </summary>
        public static AuthenticationMode ConvertAuthenticationMode(DOT11_AUTH_ALGORITHM value)
        {
            switch (value)
            {
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN:
                    return AuthenticationMode.Open;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_SHARED_KEY:
                    return AuthenticationMode.WEP;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA:
                    return AuthenticationMode.WPA;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA: // Windows XP SP3 defines WAP2 as RSNA
                    return AuthenticationMode.WPA2;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA_PSK:
                    return AuthenticationMode.WPAPersonal;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK:
                    return AuthenticationMode.WPA2Personal;
                case DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA_NONE: // On Vista this is for ad-hoc networks
                    return AuthenticationMode.Other;
                default:
                    return AuthenticationMode.Other;
            }
        }

        /// <summary>
        /// The three WEP ciphers collapse into one WEP value and CCMP maps to AES; unlisted ciphers
        /// become Other.
        /// </summary>
        public static EncryptionMode ConvertEncryptionMode(DOT11_CIPHER_ALGORITHM value)
        {
            switch (value)
            {
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_NONE:
                    return EncryptionMode.None;
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP40:
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP104:
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP:
                    return EncryptionMode.WEP;
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_TKIP:
                    return EncryptionMode.TKIP;
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP: // Windows XP SP2 defines WAP2 as CCMP
                    return EncryptionMode.AES;
                case DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WPA_USE_GROUP: // On Vista this is for ad-hoc networks
                    return EncryptionMode.Other;
                default:
                    return EncryptionMode.Other;
            }
        }

        /// <summary>
        /// Thresholds are inclusive lower bounds in steps of 20: 80 gives Excellent, 79 gives
        /// Strong, 40 gives Medium and 19 gives Poor.
        /// </summary>
        public static SignalQuality CovertSignalQuality(uint value)
        {
            if (value >= 80)
            {
                return SignalQuality.Excellent;
            }
            else if (value >= 60)
            {
                return SignalQuality.Strong;
            }
            else if (value >= 40)
            {
                return SignalQuality.Medium;
            }
            else if (value >= 20)
            {
                return SignalQuality.Low;
            }
            else
            {
                return SignalQuality.Poor;
            }
        }

        /// <summary>
        /// Matches the profile XML strings after lowering or uppering them, so wpa2psk and WPA2PSK
        /// both give WPA2Personal; unknown text gives Other and a null string throws.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1304", Justification = "Fixed string from XML schema")]
        public static AuthenticationMode ConvertStringToAuthenticationMode(string str)
        {
            if (str.ToLower() == "open")
            {
                return AuthenticationMode.Open;
            }
            else if (str.ToLower() == "shared")
            {
                return AuthenticationMode.WEP;
            }
            else if (str.ToUpper() == "WPA")
            {
                return AuthenticationMode.WPA;
            }
            else if (str.ToUpper() == "WPAPSK")
            {
                return AuthenticationMode.WPAPersonal;
            }
            else if (str.ToUpper() == "WPA2")
            {
                return AuthenticationMode.WPA2;
            }
            else if (str.ToUpper() == "WPA2PSK")
            {
                return AuthenticationMode.WPA2Personal;
            }
            return AuthenticationMode.Other;
        }

        /// <summary>
        /// Inverse of the parser for the six named modes; Other and unlisted values become open, so
        /// Other read back from XML turns into Open.
        /// </summary>
        public static string ConvertAuthenticationModeToString(AuthenticationMode mode)
        {
            switch (mode)
            {
                case AuthenticationMode.Open:
                    return "open";
                case AuthenticationMode.WEP:
                    return "shared";
                case AuthenticationMode.WPA:
                    return "WPA";
                case AuthenticationMode.WPAPersonal:
                    return "WPAPSK";
                case AuthenticationMode.WPA2:
                    return "WPA2";
                case AuthenticationMode.WPA2Personal:
                    return "WPA2PSK";
                case AuthenticationMode.Other:
                    return "open";
                default:
                    return "open";
            }
        }

        /// <summary>
        /// Only none, AES, WEP and TKIP are recognized; any other string becomes Other.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1304", Justification = "Fixed string from XML schema")]
        public static EncryptionMode ConvertStringToEncryptionMode(string str)
        {
            if (str.ToLower() == "none")
            {
                return EncryptionMode.None;
            }
            else if (str.ToUpper() == "AES")
            {
                return EncryptionMode.AES;
            }
            else if (str.ToUpper() == "WEP")
            {
                return EncryptionMode.WEP;
            }
            else if (str.ToUpper() == "TKIP")
            {
                return EncryptionMode.TKIP;
            }
            return EncryptionMode.Other;
        }

        /// <summary>
        /// Other and unlisted values serialize as none, so they parse back as None.
        /// </summary>
        public static string ConvertEncryptionModeToString(EncryptionMode mode)
        {
            switch (mode)
            {
                case EncryptionMode.None:
                    return "none";
                case EncryptionMode.AES:
                    return "AES";
                case EncryptionMode.TKIP:
                    return "TKIP";
                case EncryptionMode.WEP:
                    return "WEP";
                case EncryptionMode.Other:
                    return "none";
                default:
                    return "none";
            }
        }
    }
}
