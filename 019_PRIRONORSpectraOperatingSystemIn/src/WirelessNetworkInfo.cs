/*
 * Defines the public description of a wireless network and its authentication modes, filled by
 * profile XML parsing and by conversions from native scan and connection data.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    // DO NOT CHANGE ORDER of enum values, these are derived from WLANProfile.xsd
    public enum AuthenticationMode
    {
        Open = 0,
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Well known abbreviation.")]
        WEP,
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Well known abbreviation.")]
        WPAPersonal,
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Well known abbreviation.")]
        WPA,
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Well known abbreviation.")]
        WPA2Personal,
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Well known abbreviation.")]
        WPA2,
        /// <summary>
        /// Other covers native algorithms with no closer match and is written to profile XML as
        /// open.
        /// </summary>
        Other
    }

    public class WirelessNetworkInfo
    {
        #region Fields

        #region Properties
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification="Well known abbreviation.")]
        public string SSID { get; set; }
        public string ProfileName { get; set; }
        public SignalQuality SignalQuality { get; set; }
        /// <summary>
        /// Set separately from the two modes: copied from the native security flag, or derived from
        /// the modes when a profile is parsed.
        /// </summary>
        public bool IsSecured { get; set; }
        public AuthenticationMode AuthenticationMode { get; set; }
        public EncryptionMode EncryptionMode { get; set; }
        public bool IsConnectable { get; set; }
        public bool IsConnected { get; set; }
        /// <summary>
        /// True whenever the network came with a non-empty profile name, and always for parsed
        /// profiles.
        /// </summary>
        public bool IsSavedNetwork { get; set; }
        [SuppressMessage("Microsoft.Performance", "CA1819", Justification="Collection would be overkill.")]
        public byte[] PhysicalAddress { get; set; }
        #endregion

        #endregion
    }
}
