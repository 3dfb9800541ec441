namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    internal static partial class NativeWifiTypes
    {
        /// <summary>
        /// Represents the authentication algorithm used for an 802.11 network.
        /// </summary>
        internal enum DOT11_AUTH_ALGORITHM : uint
        {
            /// <summary>
            /// 802.11 Open System authentication.
            /// </summary>
            DOT11_AUTH_ALGO_80211_OPEN = 1,

            /// <summary>
            /// 802.11 Shared Key authentication. This requires the use of the wired
            /// equivalent privacy (WEP) algorithm.
            /// </summary>
            DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
            /// <summary>
            /// The WPA members continue the numbering after Shared Key and must keep these exact
            /// values.
            /// </summary>
            DOT11_AUTH_ALGO_WPA = 3,
            DOT11_AUTH_ALGO_WPA_PSK = 4,
            DOT11_AUTH_ALGO_WPA_NONE = 5,

            /// <summary>
            /// Reserved for security vendors.
            /// </summary>
            DOT11_AUTH_ALGO_RSNA = 6,

            /// <summary>
            /// Reserved for security vendors.
            /// </summary>
            DOT11_AUTH_ALGO_RSNA_PSK = 7,

            /// <summary>
            /// Test start value. Do not use.
            /// </summary>
            DOT11_AUTH_ALGO_IHV_START = 0x80000000,

            /// <summary>
            /// Test end value. Do not use.
            /// </summary>
            DOT11_AUTH_ALGO_IHV_END = 0xffffffff
        }

        /// <summary>
        /// Defines the basic service set (BSS) type of an 802.11 wireless LAN.
        /// </summary>
        public enum DOT11_BSS_TYPE : uint
        {
            /// <summary>
            /// The wireless LAN is defined by an infrastructure basic service set.
            /// </summary>
            dot11_BSS_type_infrastructure = 1,

            /// <summary>
            /// The wireless LAN is defined by an independent basic service set.
            /// </summary>
            dot11_BSS_type_independent = 2,

            /// <summary>
            /// Either a infrastructure BSS or an independent BSS is acceptable.
            /// </summary>
            dot11_BSS_type_any = 3
        }

        /// <summary>
        /// Represents the cipher algorithm used for an 802.11 network.
        /// This enumeration is defined in Wlanapi.h.
        /// </summary>
        internal enum DOT11_CIPHER_ALGORITHM : uint
        {
            /// <summary>
            /// These values are compared numerically against the native field, so each listed value
            /// must stay as written.
            /// </summary>
            DOT11_CIPHER_ALGO_NONE = 0x00,
            DOT11_CIPHER_ALGO_WEP40 = 0x01,
            DOT11_CIPHER_ALGO_TKIP = 0x02,
            DOT11_CIPHER_ALGO_CCMP = 0x04,
            DOT11_CIPHER_ALGO_WEP104 = 0x05,
            DOT11_CIPHER_ALGO_WPA_USE_GROUP = 0x100,
            /// <summary>
            /// Both group-cipher names share 0x100, so a value of 0x100 cannot show which one was
            /// meant.
            /// </summary>
            DOT11_CIPHER_ALGO_RSN_USE_GROUP = 0x100,
            DOT11_CIPHER_ALGO_WEP = 0x101,
            DOT11_CIPHER_ALGO_IHV_START = 0x80000000,
            DOT11_CIPHER_ALGO_IHV_END = 0xffffffff
        }

        /// <summary>
        /// Represents a MAC layer address.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct DOT11_MAC_ADDRESS
        {
            /// <summary>
            /// Gets or sets the bytes of the MAC address.
            /// </summary>
            /// Array must be exactly 6 bytes: http://msdn.microsoft.com/en-us/library/ms182215.aspx
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
        }

        /// <summary>
        /// This managed form holds a copied array, not the inline native array, so it cannot be
        /// passed directly as a native structure. Fill it from a pointer with the constructor.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DOT11_BSSID_LIST
        {
            /// <summary>
            /// Only the first 4 bytes of the buffer are taken as the header before the counts are
            /// read.
            /// </summary>
            public NDIS_OBJECT_HEADER Header;
            public uint NumOfEntries;
            public uint TotalNumOfEntries;

#pragma warning disable SA1201 // Elements should appear in the correct order
            public DOT11_MAC_ADDRESS[] BssIds;

            /// <summary>
            /// This builds the list from a native buffer: a header, two counts, then the MAC
            /// entries. A count of zero gives an empty array, and no entry memory is touched.
            /// </summary>
            public DOT11_BSSID_LIST(IntPtr data)
            {
                var offset = 0;
                this.Header = (NDIS_OBJECT_HEADER)Marshal.PtrToStructure(data, typeof(NDIS_OBJECT_HEADER));
                // The NDIS header is 4 bytes (byte Type, byte Revision, ushort Size), so the
                // counters start at offset 4.
                offset += 4;
                // Reading through Int32 and then casting to uint keeps the full 32-bit count, even
                // for values above int.MaxValue.
                this.NumOfEntries = (uint)Marshal.ReadInt32(data, offset);
                offset += 4;
                this.TotalNumOfEntries = (uint)Marshal.ReadInt32(data, offset);
                offset += 4;

                // Entries are read at a 6-byte stride, matching the packed native DOT11_MAC_ADDRESS.
                // The offsets below depend on this stride.
                var macSize = 6;
                this.BssIds = new DOT11_MAC_ADDRESS[this.NumOfEntries];
                for (var i = 0; i < this.NumOfEntries; i++)
                {
                    // For example, entry 2 is read at data + 12 + 12 = data + 24. Only
                    // NumOfEntries entries are read; TotalNumOfEntries is stored but never used to
                    // size the array.
                    var iter = new IntPtr(data.ToInt64() + offset + (i * macSize));
                    this.BssIds[i] = (DOT11_MAC_ADDRESS)Marshal.PtrToStructure(iter, typeof(DOT11_MAC_ADDRESS));
                }
            }
        }

        /// <summary>
        /// Represents the physical layer type of an 802.11 network.
        /// </summary>
        internal enum DOT11_PHY_TYPE : uint
        {
            /// <summary>
            /// The numbers are compared directly with the native PHY type, so the explicit values
            /// must not be renumbered.
            /// </summary>
            dot11_phy_type_unknown = 0,
            dot11_phy_type_any = 0,
            dot11_phy_type_fhss = 1,
            dot11_phy_type_dsss = 2,
            dot11_phy_type_irbaseband = 3,
            dot11_phy_type_ofdm = 4,
            dot11_phy_type_hrdsss = 5,
            dot11_phy_type_erp = 6,
            dot11_phy_type_ht = 7,
            /// <summary>
            /// IHV start and end are given here as 9 and 10.
            /// </summary>
            dot11_phy_type_IHV_start = 9, // minimum value for IHV-defined PHY types
            dot11_phy_type_IHV_end = 10 // maximum value for IHV-defined PHY types
        }

        /// <summary>
        /// Indicates whether a physical interface is disabled by either hardware or software.
        /// </summary>
        internal enum DOT11_RADIO_STATE : uint
        {
            /// <summary>
            /// Both the software and hardware radio states in WLAN_PHY_RADIO_STATE use these three
            /// values.
            /// </summary>
            dot11_radio_state_unknown = 0,
            dot11_radio_state_on = 1,
            dot11_radio_state_off = 2
        }

        /// <summary>
        /// Represents the service set identifier name for an 802.11 network.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct DOT11_SSID
        {
            /// <summary>
            /// The length, in bytes, of an SSID.
            /// </summary>
            public uint SsidLength;

            /// <summary>
            /// The value of the SSID.
            /// When SsidLength is less than DOT11_SSID_MAX_LENGTH(32),
            /// there are non-zero characters after the zero termination character.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Ssid;
        }

        /// <summary>
        /// Represents the header of an NDIS object.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct NDIS_OBJECT_HEADER
        {
            /// <remarks>
            /// Values for Type are defined in Ntddndis.h and are prefixed with NDIS_OBJECT_TYPE_ .
            /// </remarks>
            public byte Type;
            /// <summary>
            /// Together with Type and Size, this makes the header 4 bytes, which the BSSID list
            /// decoding assumes.
            /// </summary>
            public byte Revision;
            [SuppressMessage("Microsoft.Design", "CA1051", Justification = "Design is given by WinAPI.")]
            public ushort Size;
        }

        /// <summary>
        /// Represents the attributes of an 802.11 network.
        /// </summary>
        /// Structure is defined in Wlanapi.h.
        [StructLayout(LayoutKind.Explicit)]
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        internal struct WLAN_ASSOCIATION_ATTRIBUTES
        {
            /// <summary>
            /// Gets or sets the service set identifier name for the association.
            /// </summary>
            /// The length, in bytes, of an SSID is given by the specified uSSIDLength member.
            [FieldOffset(0)]
            public DOT11_SSID Dot11Ssid;

            /// <summary>
            /// Gets or sets the BSS type for the association.
            /// </summary>
            [FieldOffset(36)]
            public DOT11_BSS_TYPE Dot11BssType;

            /// <summary>
            /// Gets or sets the BSSID for the association.
            /// </summary>
            [FieldOffset(40)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Dot11Bssid;

            /// <summary>
            /// Gets or sets the PHY algorithm used for the association.
            /// </summary>
            [FieldOffset(48)]
            public DOT11_PHY_TYPE Dot11PhyType;

            /// <summary>
            /// Gets or sets the PHY identifier of the adapter that creates the BSS entry.
            /// The minimum value is 1.
            /// </summary>
            [FieldOffset(52)]
            public uint Dot11PhyIndex;

            /// <summary>
            /// Gets or sets the strength of the wireless signal.
            /// </summary>
            [FieldOffset(56)]
            public uint WlanSignalQuality;

            /// <summary>
            /// Gets or sets the receive (Rx) rate, in Kbps, of the wireless association.
            /// </summary>
            [FieldOffset(60)]
            public uint RxRate;

            /// <summary>
            /// Gets or sets the transmit (Tx) rate, in Kbps, of the wireless association.
            /// </summary>
            [FieldOffset(64)]
            public uint TxRate;
        }

        /// <summary>
        /// Contains configurations for an AD-hoc created network.
        /// </summary>
        /// Source: http://msdn.microsoft.com/en-us/library/ms706556(VS.85).aspx.
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_AVAILABLE_NETWORK
        {
            /// <summary>
            /// Gets the profile name of the ad-hoc network.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            /// <summary>
            /// Gets the SSID of the ad-hoc network.
            /// </summary>
            public DOT11_SSID Dot11Ssid;

            /// <summary>
            /// Gets the BSS type of the ad-hoc network.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051", Justification = "Design is given by WinAPI.")]
            public DOT11_BSS_TYPE Dot11BssType;

            /// <summary>
            /// Gets the number of basic service set identifiers (BSSIDs) visible in this type of network.
            /// </summary>
            public uint NumberOfBssids;

            /// <summary>
            /// Gets the network type that is visible or customized.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool NetworkConnectable;

            /// <summary>
            /// Gets the reason code that is returned from WlanReasonCodeToString.
            /// </summary>
            public uint WlanNotConnectableReason;

            /// <summary>
            /// Gets the number of PHYs that are used in the ad-hoc network.
            /// </summary>
            public uint NumberOfPhyTypes;

            /// <summary>
            /// Gets the PHY types that are used in the ad-hoc network.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public DOT11_PHY_TYPE[] Dot11PhyTypes;

            /// <summary>
            /// Gets a value indicating whether the network uses more PHYs than DOT11_MAX_PHY_TYPE_NUMBER (8).
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool MorePhyTypes;

            /// <summary>
            /// This member contains a value that describes the quality of the wireless connection.
            /// </summary>
            /// This member contains a value in the range of 0 to 100 that represents the strength of the wireless signal. The
            /// API calculates this value, which may fluctuate.
            public uint WlanSignalQuality;

            /// <summary>
            /// Gets a value indicating whether security is enabled on the network.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;

            /// <summary>
            /// Gets the default authentication algorithm that was used when joining this network.
            /// </summary>
            public DOT11_AUTH_ALGORITHM Dot11DefaultAuthAlgorithm;

            /// <summary>
            /// Gets the default cipher algorithm that was used when joining this network.
            /// </summary>
            public DOT11_CIPHER_ALGORITHM Dot11DefaultCipherAlgorithm;

            /// <summary>
            /// Gets flags that are defined as WLAN_AVAILABLE_NETWORK_*.
            /// </summary>
            public uint Flags;

            /// <summary>
            /// This member is reserved for future use.
            /// </summary>
            public uint Reserved;
        }

        /// <summary>
        /// Specifies whether an ad-hoc network is customized or all profiles are included.
        /// These flags are defined in Wlanapi.h.
        /// </summary>
        internal enum WLAN_AVAILABLE_NETWORK_FLAGS : uint
        {
            /// <summary>
            /// A new profile is created for this network. All profiles of this network are returned.
            /// </summary>
            WLAN_AVAILABLE_NETWORK_INCLUDE_ALL_ADHOC_PROFILES = 1,

            /// <summary>
            /// A new profile is created for this hidden network.
            /// </summary>
            WLAN_AVAILABLE_NETWORK_INCLUDE_ALL_MANUAL_HIDDEN_PROFILES = 2
        }

        /// <summary>
        /// Provides network basic service set (BSS) information.
        /// Source: http://msdn.microsoft.com/en-us/library/ms706761(VS.85).aspx.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        public struct WLAN_BSS_ENTRY
        {
            /// <summary>
            /// Gets or sets the service set identifier name for this BSS entry.
            /// </summary>
            [FieldOffset(0)]
            public DOT11_SSID Dot11Ssid;

            /// <summary>
            /// Gets or sets the identifier of the physical layer (PHY) adapter that creates the BSS entry.
            /// </summary>
            [FieldOffset(36)]
            public uint PhyId;

            /// <summary>
            /// Gets or sets the 48-bit IEEE MAC address of the BSS entry PHY adapter.
            /// </summary>
            [FieldOffset(40)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Dot11Bssid;

            /// <summary>
            /// Gets or sets the type of wireless LAN (WLAN) infrastructure.
            /// </summary>
            [FieldOffset(48)]
            public DOT11_BSS_TYPE Dot11BssType;

            /// <summary>
            /// Gets or sets the PHY type that the adapter identified in the PhyId member uses for its
            /// connection to the BSS entry.
            /// </summary>
            [FieldOffset(52)]
            public DOT11_PHY_TYPE Dot11BssPhyType;

            /// <summary>
            /// Gets or sets the received signal power, in dBm.
            /// </summary>
            [FieldOffset(56)]
            public int Rssi;

            /// <summary>
            /// Gets or sets the signal quality of the received beacons or probe responses. The value is in a range of 0 to 100.
            /// </summary>
            [FieldOffset(60)]
            public uint LinkQuality;

            /// <summary>
            /// Gets or sets a value indicating whether the PHY adapter is operating in the 802.11d regulatory domain.
            /// </summary>
            [FieldOffset(64)]
            [MarshalAs(UnmanagedType.Bool)]
            public bool InRegDomain;

            /// <summary>
            /// Gets or sets the interval of time between two consecutive network beacon frames, in time units (TU).
            /// </summary>
            [FieldOffset(68)]
            public ushort BeaconPeriod;

            /// <summary>
            /// Gets or sets the timestamp the PHY adapter receives from its most recent beacon frame.
            /// </summary>
            [FieldOffset(72)]
            public ulong Timestamp;

            /// <summary>
            /// Gets or sets the system timestamp when the beacon frame is received.
            /// </summary>
            [FieldOffset(80)]
            public ulong HostTimestamp;

            /// <summary>
            /// Gets or sets capability information defined in 802.11 standards.
            /// </summary>
            [FieldOffset(88)]
            public ushort CapabilityInformation;

            /// <summary>
            /// Gets or sets the center frequency of the connected channel, in kHz.
            /// </summary>
            [FieldOffset(92)]
            public uint ChCenterFrequency;

            /// <summary>
            /// Gets or sets the supported data rates to communicate with the BSS entry. Can be basic or extended rates.
            /// </summary>
            [FieldOffset(96)]
            public WLAN_RATE_SET WlanRateSet;

            /// <summary>
            /// Gets or sets the offset, in bytes, from the beginning of the list structure.
            /// </summary>
            [FieldOffset(352)]
            public uint IeOffset;

            /// <summary>
            /// Gets or sets the size, in bytes, of all the information elements (IEs) in the beacon or probe response frame.
            /// </summary>
            [FieldOffset(356)]
            public uint IeSize;
        }

        /// <summary>
        /// The entries array is filled by the pointer constructor, not by the default marshaller,
        /// because its length is known only at run time.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct WLAN_BSS_LIST
        {
            /// <summary>
            /// Specifies the total size of a WLAN_BSS_ENTRY array that starts at WlanBssEntries[0],
            /// in bytes. This value is the sum of the dwTotalSize member and the size of contiguous
            /// variable-length fields associated with the array.
            /// </summary>
            public uint TotalSize;

            /// <summary>
            /// Specifies the number of WLAN_BSS_ENTRY structures that are contained in the array.
            /// </summary>
            public uint NumberOfItems;

            /// <summary>
            /// Specifies an array of WLAN_BSS_ENTRY items, where the array contains a count equal
            /// to the value specified in NumberOfItems.
            /// </summary>
            public WLAN_BSS_ENTRY[] WlanBssEntries;
#pragma warning restore SA1201 // Elements should appear in the correct order

            /// <summary>
            /// This walks the native BSS list using TotalSize and NumberOfItems followed by packed
            /// entries. The data argument must stay valid until the constructor returns. Afterwards
            /// the managed copies no longer depend on it, except that IeOffset and IeSize still
            /// refer to the native buffer.
            /// </summary>
            public WLAN_BSS_LIST(IntPtr data)
            {
                var offset = 0;
                // TotalSize is stored but not used to bound the reads. Only NumberOfItems controls
                // how many entries are read.
                this.TotalSize = (uint)Marshal.ReadInt32(data);
                offset = 4;
                this.NumberOfItems = (uint)Marshal.ReadInt32(data, offset);
                offset += 4;

                // 360 is the byte size of one native WLAN_BSS_ENTRY. The last field, IeSize, sits
                // at offset 356 and takes 4 bytes. Entries are packed back to back after the
                // 8-byte list header.
                var size = 360;
                this.WlanBssEntries = new WLAN_BSS_ENTRY[this.NumberOfItems];
                for (var i = 0; i < this.NumberOfItems; i++)
                {
                    // For example, entry 1 starts at data + 8 + 360 = data + 368. The information
                    // elements referenced by IeOffset are not copied. They stay in the native
                    // buffer, relative to the list start.
                    var iterData = new IntPtr(data.ToInt64() + (size * i) + offset);
                    this.WlanBssEntries[i] = (WLAN_BSS_ENTRY)Marshal.PtrToStructure(iterData, typeof(WLAN_BSS_ENTRY));
                }
            }
        }

        /// <summary>
        /// Defines the connection mode of a profile.
        /// </summary>
        internal enum WLAN_CONNECTION_MODE : uint
        {
            /// <summary>
            /// No values are given, so the modes run 0 to 5 in declaration order. Inserting or
            /// reordering members shifts the values the native side sees.
            /// </summary>
            wlan_connection_mode_profile,
            wlan_connection_mode_temporary_profile,
            wlan_connection_mode_discovery_secure,
            wlan_connection_mode_discovery_unsecure,
            wlan_connection_mode_auto,
            wlan_connection_mode_invalid
        }

        /// <summary>
        /// Contains the notification data that is specific to a connection notification.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WLAN_CONNECTION_NOTIFICATION_DATA
        {
            /// <summary>
            /// Gets the mode that is used to create the connection.
            /// </summary>
            public WLAN_CONNECTION_MODE ConnectionMode;

            /// <summary>
            /// Gets the name of the profile used for the connection.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            /// <summary>
            /// Gets the SSID of the network to which the connection is being established.
            /// </summary>
            public DOT11_SSID Dot11Ssid;

            /// <summary>
            /// Gets the BSS type of the network.
            /// </summary>
            public DOT11_BSS_TYPE Dot11BssType;

            /// <summary>
            /// Gets a boolean that specifies if security is enabled on this connection.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;

            /// <summary>
            /// Gets the reason code for connection success or failure.
            /// </summary>
            public WLAN_REASON_CODE ReasonCode;

            /// <summary>
            /// Gets the XML presentation of the profile used for the connection.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ProfileXml;

            /// <summary>
            /// This decodes the notification payload by hand at fixed byte offsets, not by a single
            /// PtrToStructure call. The trailing profile XML is stored inline after the fixed
            /// fields, and its length is known only from the payload size. The data argument must
            /// point at a payload of at least size bytes.
            /// </summary>
            public WLAN_CONNECTION_NOTIFICATION_DATA(IntPtr data, uint size)
            {
                var offset = 0;
                // The mode is the first 4 bytes of the payload.
                this.ConnectionMode = (WLAN_CONNECTION_MODE)Marshal.ReadInt32(data, offset);
                offset += 4;
                var ptr = new IntPtr(data.ToInt64() + offset);
                // This reads all 256 characters, so the string can carry the terminator and any
                // bytes after it.
                this.ProfileName = Marshal.PtrToStringUni(ptr, 256);
                // The profile name is a fixed block of 256 UTF-16 characters, which is 512 bytes.
                // This is true whatever the actual name length is, so the next field always starts
                // at offset 516.
                offset += 256 << 1;
                this.Dot11Ssid = default(DOT11_SSID);
                ptr = new IntPtr(data.ToInt64() + offset);
                // 588 is 520 plus the 68-byte association attributes, whose last field TxRate ends
                // at offset 68.
                this.Dot11Ssid = (DOT11_SSID)Marshal.PtrToStructure(ptr, typeof(DOT11_SSID));
                // The DOT11_SSID is 4 bytes of length plus a fixed 32-byte buffer, which is 36
                // bytes.
                offset += 36;
                // The BSS type starts at offset 552.
                this.Dot11BssType = (DOT11_BSS_TYPE)Marshal.ReadInt32(data, offset);
                offset += 4;
                // The native BOOL is a 4-byte integer. Any nonzero value counts as true.
                this.SecurityEnabled = Marshal.ReadInt32(data, offset) != 0;
                offset += 4;
                // The reason code starts at offset 560, and the fixed part ends 4 bytes later.
                this.ReasonCode = (WLAN_REASON_CODE)Marshal.ReadInt32(data, offset);
                offset += 4;

                // The XML length is whatever remains of the reported notification size after the
                // fixed fields, which end at offset 564 (4 + 512 + 36 + 4 + 4 + 4). For example, a
                // size of 580 leaves 16 bytes, which is 8 UTF-16 characters. One is the
                // terminator, so 7 characters are read.
                var profileXmlSize = (int)size - offset;
                // A remainder of 0 or 1 byte cannot hold even a terminator, so the XML becomes an
                // empty string. A size smaller than 564 makes the remainder negative and also
                // lands here.
                if (profileXmlSize > 1)
                {
                    ptr = new IntPtr(data.ToInt64() + offset);
                    this.ProfileXml = Marshal.PtrToStringUni(ptr, (profileXmlSize / 2) - 1);
                    offset += profileXmlSize << 1;
                }
                else
                {
                    this.ProfileXml = string.Empty;
                }
            }
        }

        /// <summary>
        /// Defines the connection attributes for a wireless connection.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct WLAN_CONNECTION_ATTRIBUTES
        {
            /// <summary>
            /// Gets or sets the state of the interface.
            /// </summary>
            [FieldOffset(0)]
            public WLAN_INTERFACE_STATE State;

            /// <summary>
            /// Gets or sets the mode of the connection.
            /// </summary>
            [FieldOffset(4)]
            public WLAN_CONNECTION_MODE WlanConnectionMode;

            /// <summary>
            /// Gets or sets the name of the profile used for the connection.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            [FieldOffset(8)]
            public string ProfileName;

            /// <summary>
            /// Gets or sets the association attributes for the connection.
            /// </summary>
            [FieldOffset(520)]
            public WLAN_ASSOCIATION_ATTRIBUTES WlanAssociationAttributes;

            /// <summary>
            /// Gets or sets the security attributes for the connection.
            /// </summary>
            [FieldOffset(588)]
            public WLAN_SECURITY_ATTRIBUTES WlanSecurityAttributes;
        }

        /// <summary>
        /// The flags that specify the network connection parameter.
        /// </summary>
        [Flags]
        internal enum WLAN_CONNECTION_FLAGS : uint
        {
            /// <summary>
            /// The flags are single bits, so they can be ORed together into
            /// WLAN_CONNECTION_PARAMETERS.Flags.
            /// </summary>
            WLAN_CONNECTION_HIDDEN_NETWORK = 0x00000001,
            WLAN_CONNECTION_ADHOC_JOIN_ONLY = 0x00000002,
            WLAN_CONNECTION_IGNORE_PRIVACY_BIT = 0x00000004,
            WLAN_CONNECTION_EAPOL_PASSTHROUGH = 0x00000008,
        }

        /// <summary>
        /// Specifies parameters required to connect to a network.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WLAN_CONNECTION_PARAMETERS
        {
            /// <summary>
            /// The mode of interest.
            /// </summary>
            public WLAN_CONNECTION_MODE WlanConnectionMode;

            /// <summary>
            /// The profile XML presentation or profile name.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Profile;

            /// <summary>
            /// A pointer to a DOT11_SSID structure that specifies the SSID of the network to connect to.
            /// </summary>
            public IntPtr Dot11Ssid;

            /// <summary>
            /// A pointer to a DOT11_BSSID_LIST structure that specifies the desired BSSIDs of the network
            /// to connect to.
            /// </summary>
            public IntPtr DesiredBssidList;

            /// <summary>
            /// The BSS type of the network.
            /// </summary>
            public DOT11_BSS_TYPE Dot11BssType;

            /// <summary>
            /// A DWORD value that specifies operation mode flags as a bitwise-OR combination of
            /// the WLAN_CONNECTION_FLAGS enumeration values.
            /// </summary>
            public WLAN_CONNECTION_FLAGS Flags;
        }

        /// <summary>
        /// Contains information about a wireless interface.
        /// Source: http://msdn.microsoft.com/en-us/library/ms706521(VS.85).aspx.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WLAN_INTERFACE_INFO
        {
            /// <summary>
            /// Gets the GUID of the interface.
            /// </summary>
            public Guid InterfaceGuid;

            /// <summary>
            /// Gets the description of the interface.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string InterfaceDescription;

            /// <summary>
            /// Gets the state of the interface.
            /// </summary>
            public WLAN_INTERFACE_STATE State;
        }

        /// <summary>
        /// Indicates the current state of an interface.
        /// </summary>
        internal enum WLAN_INTERFACE_STATE : uint
        {
            /// <summary>
            /// Only the first two members are explicit. The later states continue from 2 up to 7 in
            /// declaration order, so their order must not change.
            /// </summary>
            wlan_interface_state_not_ready = 0,
            wlan_interface_state_connected = 1,
            wlan_interface_state_ad_hoc_network_formed,
            wlan_interface_state_disconnecting,
            wlan_interface_state_disconnected,
            wlan_interface_state_associating,
            wlan_interface_state_discovering,
            wlan_interface_state_authenticating
        }

        /// <summary>
        /// The struct has no layout attribute and an array field, so it is meant to be filled
        /// through its constructor rather than marshalled directly.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        internal struct WLAN_INTERFACE_INFO_LIST
        {
            /// <summary>
            /// This is the count read from the native buffer. It sets the length of InterfaceInfo.
            /// </summary>
            public uint NumberOfItems;
            /// <summary>
            /// The index is read and kept but does not affect decoding.
            /// </summary>
            public uint Index;
            /// <summary>
            /// The array has exactly NumberOfItems elements, each copied out of native memory.
            /// </summary>
            public WLAN_INTERFACE_INFO[] InterfaceInfo;

            /// <summary>
            /// This copies each interface record out of the native list into a managed array. Zero
            /// items give an empty array.
            /// </summary>
            public WLAN_INTERFACE_INFO_LIST(IntPtr list)
            {
                var offset = 0;
                this.NumberOfItems = (uint)Marshal.ReadInt32(list, offset);
                offset += 4;
                this.Index = (uint)Marshal.ReadInt32(list, offset);
                offset += 4;
                this.InterfaceInfo = new WLAN_INTERFACE_INFO[this.NumberOfItems];
                // 532 bytes per interface is 16 for the GUID, 512 for 256 UTF-16 description
                // characters, and 4 for the state.
                var size = 532;

                for (var i = 0; i < this.NumberOfItems; i++)
                {
                    // Entries follow the 8-byte header of count and index. For example, interface
                    // 1 is at list + 8 + 532 = list + 540.
                    var ptr = new IntPtr(list.ToInt64() + (i * size) + offset);
                    this.InterfaceInfo[i] = (WLAN_INTERFACE_INFO)Marshal.PtrToStructure(ptr, typeof(WLAN_INTERFACE_INFO));
                }
            }
        }

        /// <summary>
        /// Defines the opcode for an interface operation.
        /// </summary>
        internal enum WLAN_INTF_OPCODE : uint
        {
            /// <summary>
            /// The members after each explicit value count up from it. For example, statistics is
            /// 0x10000101 because it follows msm_start. Reordering members changes those values.
            /// </summary>
            wlan_intf_opcode_autoconf_start = 0x000000000,
            wlan_intf_opcode_autoconf_enabled,
            wlan_intf_opcode_autoconf_background_scan_enabled,
            wlan_intf_opcode_autoconf_media_streaming_mode,
            wlan_intf_opcode_autoconf_radio_state,
            wlan_intf_opcode_autoconf_bss_type,
            wlan_intf_opcode_autoconf_interface_state,
            wlan_intf_opcode_autoconf_current_connection,
            wlan_intf_opcode_autoconf_channel_number,
            wlan_intf_opcode_autoconf_supported_infrastructure_auth_cipher_pairs,
            wlan_intf_opcode_autoconf_supported_adhoc_auth_ciper_pairs,
            wlan_intf_opcode_autoconf_supported_country_or_region_string_list,
            wlan_intf_opcode_autoconf_current_operation_mode,
            wlan_intf_opcode_autoconf_supported_safe_mode,
            wlan_intf_opcode_autoconf_certified_safe_mode,
            wlan_intf_opcode_autoconf_autoconf_end = 0x0fffffff,
            /// <summary>
            /// The MSM range restarts at 0x10000100, not 0x10000000, so the statistics and rssi
            /// values depend on this base.
            /// </summary>
            wlan_intf_opcode_autoconf_msm_start = 0x10000100,
            wlan_intf_opcode_autoconf_statistics,
            wlan_intf_opcode_autoconf_rssi,
            wlan_intf_opcode_autoconf_msm_end = 0x1fffffff,
            wlan_intf_opcode_autoconf_security_start = 0x20010000,
            wlan_intf_opcode_autoconf_security_end = 0x2fffffff,
            wlan_intf_opcode_autoconf_ihv_start = 0x30000000,
            wlan_intf_opcode_autoconf_ihv_end = 0x3fffffff,
        }

        /// <summary>
        /// Defines the type of the wireless network notification callback function.
        /// </summary>
        /// <param name="notification">A pointer to a WLAN_NOTIFICATION_DATA structure. The structure contains
        /// the notification data that is passed to a registered notification callback function.</param>
        public delegate void WLAN_NOTIFICATION_CALLBACK(ref WLAN_NOTIFICATION_DATA notification, IntPtr context);

        /// <summary>
        /// Contains information about ad-hoc or access point networks.
        /// </summary>
        /// Source: http://msdn.microsoft.com/en-us/library/ms706756(VS.85).aspx.
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct WLAN_AVAILABLE_NETWORK_LIST
        {
            /// <summary>
            /// Specifies the number of wireless LAN networks in the list.
            /// </summary>
            public uint NumberOfItems;

            /// <summary>
            /// Reserved; do not use.
            /// </summary>
            public uint Index;

            /// <summary>
            /// Specifies an array of wireless LAN networks, where NumberOfItems contains the number of networks in the array.
            /// </summary>
            public WLAN_AVAILABLE_NETWORK[] WlanAvailableNetwork;

            /// <summary>
            /// This copies the native available-network list into a managed array. Zero networks
            /// give an empty array.
            /// </summary>
            public WLAN_AVAILABLE_NETWORK_LIST(IntPtr availableNetworkList)
            {
                var offset = 0;
                // The count occupies the first 4 bytes, and the index occupies the next 4.
                this.NumberOfItems = (uint)Marshal.ReadInt32(availableNetworkList);
                offset = 4;
                this.Index = (uint)Marshal.ReadInt32(availableNetworkList, offset);
                offset += 4;
                // Unlike the other lists, the stride comes from the marshaller's size for
                // WLAN_AVAILABLE_NETWORK. A change to that struct's fields therefore changes the
                // stride too.
                var size = Marshal.SizeOf(typeof(WLAN_AVAILABLE_NETWORK));
                this.WlanAvailableNetwork = new WLAN_AVAILABLE_NETWORK[this.NumberOfItems];

                for (var i = 0; i < this.NumberOfItems; i++)
                {
                    // Entries start after the 8-byte count and index header.
                    var ptr = new IntPtr(availableNetworkList.ToInt64() + offset + (i * size));
                    this.WlanAvailableNetwork[i] = (WLAN_AVAILABLE_NETWORK)Marshal.PtrToStructure(ptr, typeof(WLAN_AVAILABLE_NETWORK));
                }
            }
        }

        /// <summary>
        /// Specifies the WLAN notification codes for the ACM notification source.
        /// Source: http://msdn.microsoft.com/en-us/library/ms706902(VS.85).aspx.
        /// </summary>
        internal enum WLAN_NOTIFICATION_CODE_ACM : uint
        {
            /// <summary>
            /// The codes run in sequence from 0 in declaration order and are matched against the
            /// raw uint in WLAN_NOTIFICATION_DATA.
            /// </summary>
            wlan_notification_acm_start = 0,
            wlan_notification_acm_autoconf_enabled,
            wlan_notification_acm_autoconf_disabled,
            wlan_notification_acm_background_scan_enabled,
            wlan_notification_acm_background_scan_disabled,
            wlan_notification_acm_bss_type_change,
            wlan_notification_acm_power_setting_change,
            wlan_notification_acm_scan_complete,
            wlan_notification_acm_scan_fail,
            wlan_notification_acm_connection_start,
            wlan_notification_acm_connection_complete,
            wlan_notification_acm_connection_attempt_fail,
            wlan_notification_acm_filter_list_change,
            wlan_notification_acm_interface_arrival,
            wlan_notification_acm_interface_removal,
            wlan_notification_acm_profile_change,
            wlan_notification_acm_profile_name_change,
            wlan_notification_acm_profiles_exhausted,
            wlan_notification_acm_network_not_available,
            wlan_notification_acm_network_available,
            wlan_notification_acm_disconnecting,
            wlan_notification_acm_disconnected,
            wlan_notification_acm_adhoc_network_state_change,
            wlan_notification_acm_end
        }

        /// <summary>
        /// Contains notification data.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_NOTIFICATION_DATA
        {
            /// <summary>
            /// Gets a value indicating the notification source.
            /// </summary>
            /// Value can be a member of the WLAN_NOTIFICATION_SOURCE enumeration type or a combination of
            /// one or more of these members.
            public WLAN_NOTIFICATION_SOURCE NotificationSource;

            /// <summary>
            /// Gets a numeric value that indicates the notification code that is specific to the notification
            /// source.
            /// </summary>
            public uint NotificationCodeRaw;

            /// <summary>
            /// Gets a value that indicates which interface generated the notification.
            /// </summary>
            public Guid InterfaceGuid;

            /// <summary>
            /// Gets the size, in bytes, of the data that is pointed to by pData.
            /// </summary>
            public uint DataSize;

            /// <summary>
            /// Gets the notification code that is specific to the notification source.
            /// </summary>
            /// Notification source for the ACM is defined in the WLAN_NOTIFICATION_CODE_ACM enumeration type. Notification source for the MSM is defined
            /// in the WLAN_NOTIFICATION_CODE_MSM enumeration.
            public object NotificationCode
            {
                // This returns a boxed enum whose type depends on the source. Comparing the result
                // with a value of a different enum type is always false.
                get
                {
                    // The source is compared for equality, so a source value combining several
                    // flags matches neither branch.
                    if (this.NotificationSource == WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_MSM)
                    {
                        return (WLAN_NOTIFICATION_CODE_MSM)this.NotificationCodeRaw;
                    }
                    else if (this.NotificationSource == WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_ACM)
                    {
                        return (WLAN_NOTIFICATION_CODE_ACM)this.NotificationCodeRaw;
                    }

                    // For sources other than MSM or ACM, the raw code is returned boxed as a uint.
                    // Callers must therefore check the runtime type before casting.
                    return this.NotificationCodeRaw;
                }
            }

            /// <summary>
            /// Gets a pointer to data that is specific to the notification.
            /// </summary>
            public IntPtr Data;
        }

        /// <summary>
        /// Specifies the message notification for the MSM source.
        /// Source: http://msdn.microsoft.com/en-us/library/ms706903(VS.85).aspx.
        /// </summary>
        internal enum WLAN_NOTIFICATION_CODE_MSM : uint
        {
            /// <summary>
            /// These MSM codes also count up from 0. They overlap the ACM numbers, so a code means
            /// something only when read together with its source.
            /// </summary>
            wlan_notification_msm_start = 0,
            wlan_notification_msm_associating,
            wlan_notification_msm_associated,
            wlan_notification_msm_authenticating,
            wlan_notification_msm_connected,
            wlan_notification_msm_roaming_start,
            wlan_notification_msm_roaming_end,
            wlan_notification_msm_radio_state_change,
            wlan_notification_msm_signal_quality_change,
            wlan_notification_msm_disassociating,
            wlan_notification_msm_disconnected,
            wlan_notification_msm_peer_join,
            wlan_notification_msm_peer_leave,
            wlan_notification_msm_adapter_removal,
            wlan_notification_msm_adapter_operation_mode_change,
            wlan_notification_msm_end
        }

        /// <summary>
        /// Specifies the WLAN notification source. These sources are defined in Wlanapi.h.
        /// </summary>
        internal enum WLAN_NOTIFICATION_SOURCE : uint
        {
            /// <summary>
            /// Includes all notification sources.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_ALL = 0x0000FFFF,

            /// <summary>
            /// No notifications.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_NONE = 0x00000000,

            /// <summary>
            /// Auto Configuration Module (ACM) notifications are enabled.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_ACM = 0x00000008,

            /// <summary>
            /// Media-Specific Module notifications are enabled.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_MSM = 0x00000010,

            /// <summary>
            /// Security notifications are enabled.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_SECURITY = 0x00000020,

            /// <summary>
            /// Independent Hardware Vendor (IHV) notifications are enabled.
            /// </summary>
            WLAN_NOTIFICATION_SOURCE_IHV = 0x00000040,
        }

        /// <summary>
        /// Contains identification and radio state information about a physical wireless device.
        /// </summary>
        /// Source: http://msdn.microsoft.com/en-us/library/bb204914(VS.85).aspx.
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct WLAN_PHY_RADIO_STATE
        {
            /// <summary>
            /// Gets the PHY identifier for the physical device.
            /// </summary>
            public uint PhyIndex;

            /// <summary>
            /// Gets the software radio state of the PHY.
            /// </summary>
            public DOT11_RADIO_STATE Dot11SoftwareRadioState;

            /// <summary>
            /// Gets the hardware radio state of the PHY.
            /// </summary>
            public DOT11_RADIO_STATE Dot11HardwareRadioState;
        }

        /// <summary>
        /// Specifies flags of a profile.
        /// </summary>
        internal enum WLAN_PROFILE_FLAGS : uint
        {
            /// <summary>
            /// The profile is specific to the current user. If flags are not set, the profile is set up specifically
            /// for all users of the computer.
            /// </summary>
            WLAN_PROFILE_USER = 0x00000002,
        }

        /// <summary>
        /// Contains profile information.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WLAN_PROFILE_INFO
        {
            /// <summary>
            /// Gets the name of the profile.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            /// <summary>
            /// Gets flags that are defined as WLAN_PROFILE_*.
            /// </summary>
            public WLAN_PROFILE_FLAGS Flags;
        }

        /// <summary>
        /// Like the interface list, this is populated only by the pointer constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        internal struct WLAN_PROFILE_INFO_LIST
        {
            /// <summary>
            /// This is the count read from native memory. It sizes ProfileInfo.
            /// </summary>
            public uint NumberOfItems;
            /// <summary>
            /// The index is stored but not used when the entries are read.
            /// </summary>
            public uint Index;
            /// <summary>
            /// The array has exactly NumberOfItems entries, each 516 native bytes apart.
            /// </summary>
            public WLAN_PROFILE_INFO[] ProfileInfo;

            /// <summary>
            /// This copies the native profile list the same way as the interface list: an 8-byte
            /// header of count and index, then fixed-size records.
            /// </summary>
            public WLAN_PROFILE_INFO_LIST(IntPtr list)
            {
                var offset = 0;
                this.NumberOfItems = (uint)Marshal.ReadInt32(list, offset);
                offset += 4;
                this.Index = (uint)Marshal.ReadInt32(list, offset);
                offset += 4;
                this.ProfileInfo = new WLAN_PROFILE_INFO[this.NumberOfItems];
                // 516 bytes per profile is 512 for 256 UTF-16 name characters plus 4 for the
                // flags.
                var size = 516;

                for (var i = 0; i < this.NumberOfItems; i++)
                {
                    // For example, profile 2 is at list + 8 + 1032 = list + 1040.
                    var ptr = new IntPtr(list.ToInt64() + (i * size) + offset);
                    this.ProfileInfo[i] = (WLAN_PROFILE_INFO)Marshal.PtrToStructure(ptr, typeof(WLAN_PROFILE_INFO));
                }
            }
        }

        /// <summary>
        /// The native radio state has only a count before its entries, and no index field.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        internal struct WLAN_RADIO_STATE
        {
            /// <summary>
            /// This count sizes PhyRadioState.
            /// </summary>
            public uint NumberOfItems;
            /// <summary>
            /// Each entry is a 12-byte native PHY radio state.
            /// </summary>
            public WLAN_PHY_RADIO_STATE[] PhyRadioState;

            /// <summary>
            /// This reads a count followed by that many PHY radio states. Only the count from
            /// memory bounds the loop.
            /// </summary>
            public WLAN_RADIO_STATE(IntPtr list)
            {
                var offset = 0;
                this.NumberOfItems = (uint)Marshal.ReadInt32(list, offset);
                offset += 4;
                this.PhyRadioState = new WLAN_PHY_RADIO_STATE[this.NumberOfItems];
                // Each PHY radio state is three 4-byte values: index, software state and hardware
                // state.
                var size = 12;

                for (var i = 0; i < this.NumberOfItems; i++)
                {
                    // The header here is only the 4-byte count, with no index field. So PHY 1 is
                    // at list + 4 + 12 = list + 16.
                    var ptr = new IntPtr(list.ToInt64() + (i * size) + offset);
                    this.PhyRadioState[i] = (WLAN_PHY_RADIO_STATE)Marshal.PtrToStructure(ptr, typeof(WLAN_PHY_RADIO_STATE));
                }
            }
        }

        /// <summary>
        /// Describes rate set configurations.
        /// Source: http://msdn.microsoft.com/en-us/library/ms706741(VS.85).aspx.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct WLAN_RATE_SET
        {
            /// <summary>
            /// Specifies the length, in bytes, of the rateSet array.
            /// </summary>
            public uint RateSetLength;

            /// <summary>
            /// Note  The Constant Name of UI4 type "(WLAN_MAX_NAME_LENGTH*16 - 4)" can not be resolved.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)]
            public ushort[] RateSet;
        }

        /// <summary>
        /// Indicates the reason for the success or failure of a request.
        /// These codes are defined in Wlanapi.h .
        /// </summary>
        public enum WLAN_REASON_CODE : uint
        {
            // Common success/failure reason code
            WLAN_REASON_CODE_SUCCESS = 0,

            // Generic codes
            WLAN_REASON_CODE_UNKNOWN = (1 << 16) + 1,
            /// <summary>
            /// Each reason code carries its category in the upper 16 bits. Within a category,
            /// adding 0x8000 marks the second group of that category. For example, NOT_VISIBLE is
            /// 131072 + 32768 + 2 = 163842.
            /// </summary>
            WLAN_REASON_CODE_NETWORK_NOT_COMPATIBLE = (2 << 16) + 1,
            WLAN_REASON_CODE_PROFILE_NOT_COMPATIBLE = (2 << 16) + 2,

            // AutoConf reason codes
            WLAN_REASON_CODE_NO_AUTO_CONNECTION = (2 << 16) + 0x8000 + 1,
            /// <summary>
            /// Category 2 with the 0x8000 bit marks the auto-configuration reasons, which sit apart
            /// from the category-2 compatibility codes above.
            /// </summary>
            WLAN_REASON_CODE_NOT_VISIBLE = (2 << 16) + 0x8000 + 2,
            WLAN_REASON_CODE_GP_DENIED = (2 << 16) + 0x8000 + 3,
            WLAN_REASON_CODE_USER_DENIED = (2 << 16) + 0x8000 + 4,
            WLAN_REASON_CODE_BSS_TYPE_NOT_ALLOWED = (2 << 16) + 0x8000 + 5,
            WLAN_REASON_CODE_IN_FAILED_LIST = (2 << 16) + 0x8000 + 6,
            WLAN_REASON_CODE_IN_BLOCKED_LIST = (2 << 16) + 0x8000 + 7,
            WLAN_REASON_CODE_SSID_LIST_TOO_LONG = (2 << 16) + 0x8000 + 8,
            WLAN_REASON_CODE_CONNECT_CALL_FAIL = (2 << 16) + 0x8000 + 9,
            WLAN_REASON_CODE_SCAN_CALL_FAIL = (2 << 16) + 0x8000 + 10,
            WLAN_REASON_CODE_NETWORK_NOT_AVAILABLE = (2 << 16) + 0x8000 + 11,
            WLAN_REASON_CODE_PROFILE_CHANGED_OR_DELETED = (2 << 16) + 0x8000 + 12,
            WLAN_REASON_CODE_KEY_MISMATCH = (2 << 16) + 0x8000 + 13,
            WLAN_REASON_CODE_USER_NOT_RESPOND = (2 << 16) + 0x8000 + 14,

            // Profile validation errors
            WLAN_REASON_CODE_INVALID_PROFILE_SCHEMA = (8 << 16) + 1,
            /// <summary>
            /// Category 8 holds the profile validation errors. Their values follow in sequence from
            /// (8 &lt;&lt; 16) + 1.
            /// </summary>
            WLAN_REASON_CODE_PROFILE_MISSING = (8 << 16) + 2,
            WLAN_REASON_CODE_INVALID_PROFILE_NAME = (8 << 16) + 3,
            WLAN_REASON_CODE_INVALID_PROFILE_TYPE = (8 << 16) + 4,
            WLAN_REASON_CODE_INVALID_PHY_TYPE = (8 << 16) + 5,
            WLAN_REASON_CODE_MSM_SECURITY_MISSING = (8 << 16) + 6,
            WLAN_REASON_CODE_IHV_SECURITY_NOT_SUPPORTED = (8 << 16) + 7,
            WLAN_REASON_CODE_IHV_OUI_MISMATCH = (8 << 16) + 8,
            WLAN_REASON_CODE_IHV_OUI_MISSING = (8 << 16) + 9,
            WLAN_REASON_CODE_IHV_SETTINGS_MISSING = (8 << 16) + 10,
            WLAN_REASON_CODE_CONFLICT_SECURITY = (8 << 16) + 11,
            WLAN_REASON_CODE_SECURITY_MISSING = (8 << 16) + 12,
            WLAN_REASON_CODE_INVALID_BSS_TYPE = (8 << 16) + 13,
            WLAN_REASON_CODE_INVALID_ADHOC_CONNECTION_MODE = (8 << 16) + 14,
            WLAN_REASON_CODE_NON_BROADCAST_SET_FOR_ADHOC = (8 << 16) + 15,
            WLAN_REASON_CODE_AUTO_SWITCH_SET_FOR_ADHOC = (8 << 16) + 16,
            WLAN_REASON_CODE_AUTO_SWITCH_SET_FOR_MANUAL_CONNECTION = (8 << 16) + 17,
            WLAN_REASON_CODE_IHV_SECURITY_ONEX_MISSING = (8 << 16) + 18,
            WLAN_REASON_CODE_PROFILE_SSID_INVALID = (8 << 16) + 19,
            WLAN_REASON_CODE_TOO_MANY_SSID = (8 << 16) + 20,
            WLAN_REASON_CODE_IHV_CONNECTIVITY_NOT_SUPPORTED = (8 << 16) + 21,

            // Network config mismatch
            WLAN_REASON_CODE_UNSUPPORTED_SECURITY_SET_BY_OS = (3 << 16) + 1,
            /// <summary>
            /// Category 3 without 0x8000 holds the configuration mismatches, and category 3 with
            /// 0x8000 holds the connection failures below.
            /// </summary>
            WLAN_REASON_CODE_UNSUPPORTED_SECURITY_SET = (3 << 16) + 2,
            WLAN_REASON_CODE_BSS_TYPE_UNMATCH = (3 << 16) + 3,
            WLAN_REASON_CODE_PHY_TYPE_UNMATCH = (3 << 16) + 4,
            WLAN_REASON_CODE_DATARATE_UNMATCH = (3 << 16) + 5,

            // Connection failure
            WLAN_REASON_CODE_USER_CANCELLED = (3 << 16) + 0x8000 + 1,
            WLAN_REASON_CODE_ASSOCIATION_FAILURE = (3 << 16) + 0x8000 + 2,
            WLAN_REASON_CODE_ASSOCIATION_TIMEOUT = (3 << 16) + 0x8000 + 3,
            WLAN_REASON_CODE_PRE_SECURITY_FAILURE = (3 << 16) + 0x8000 + 4,
            WLAN_REASON_CODE_START_SECURITY_FAILURE = (3 << 16) + 0x8000 + 5,
            WLAN_REASON_CODE_SECURITY_FAILURE = (3 << 16) + 0x8000 + 6,
            WLAN_REASON_CODE_SECURITY_TIMEOUT = (3 << 16) + 0x8000 + 7,
            WLAN_REASON_CODE_ROAMING_FAILURE = (3 << 16) + 0x8000 + 8,
            WLAN_REASON_CODE_ROAMING_SECURITY_FAILURE = (3 << 16) + 0x8000 + 9,
            WLAN_REASON_CODE_ADHOC_SECURITY_FAILURE = (3 << 16) + 0x8000 + 10,
            WLAN_REASON_CODE_DRIVER_DISCONNECTED = (3 << 16) + 0x8000 + 11,
            WLAN_REASON_CODE_DRIVER_OPERATION_FAILURE = (3 << 16) + 0x8000 + 12,
            WLAN_REASON_CODE_IHV_NOT_AVAILABLE = (3 << 16) + 0x8000 + 13,
            WLAN_REASON_CODE_IHV_NOT_RESPONDING = (3 << 16) + 0x8000 + 14,
            WLAN_REASON_CODE_DISCONNECT_TIMEOUT = (3 << 16) + 0x8000 + 15,
            WLAN_REASON_CODE_INTERNAL_FAILURE = (3 << 16) + 0x8000 + 16,
            WLAN_REASON_CODE_UI_REQUEST_TIMEOUT = (3 << 16) + 0x8000 + 17,
            WLAN_REASON_CODE_TOO_MANY_SECURITY_ATTEMPTS = (3 << 16) + 0x8000 + 18,

            // MSM Security errors
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_KEY_INDEX = (4 << 16) + 1,
            /// <summary>
            /// Category 4 without 0x8000 holds the security profile and capability errors.
            /// </summary>
            WLAN_REASON_CODE_MSMSEC_PROFILE_PSK_PRESENT = (4 << 16) + 2,
            WLAN_REASON_CODE_MSMSEC_PROFILE_KEY_LENGTH = (4 << 16) + 3,
            WLAN_REASON_CODE_MSMSEC_PROFILE_PSK_LENGTH = (4 << 16) + 4,
            WLAN_REASON_CODE_MSMSEC_PROFILE_NO_AUTH_CIPHER_SPECIFIED = (4 << 16) + 5,
            WLAN_REASON_CODE_MSMSEC_PROFILE_TOO_MANY_AUTH_CIPHER_SPECIFIED = (4 << 16) + 6,
            WLAN_REASON_CODE_MSMSEC_PROFILE_DUPLICATE_AUTH_CIPHER = (4 << 16) + 7,
            WLAN_REASON_CODE_MSMSEC_PROFILE_RAWDATA_INVALID = (4 << 16) + 8,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_AUTH_CIPHER = (4 << 16) + 9,
            WLAN_REASON_CODE_MSMSEC_PROFILE_ONEX_DISABLED = (4 << 16) + 10,
            WLAN_REASON_CODE_MSMSEC_PROFILE_ONEX_ENABLED = (4 << 16) + 11,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_MODE = (4 << 16) + 12,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_SIZE = (4 << 16) + 13,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_TTL = (4 << 16) + 14,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PREAUTH_MODE = (4 << 16) + 15,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PREAUTH_THROTTLE = (4 << 16) + 16,
            WLAN_REASON_CODE_MSMSEC_PROFILE_PREAUTH_ONLY_ENABLED = (4 << 16) + 17,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_NETWORK = (4 << 16) + 18,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_NIC = (4 << 16) + 19,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE = (4 << 16) + 20,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_DISCOVERY = (4 << 16) + 21,
            WLAN_REASON_CODE_MSMSEC_PROFILE_PASSPHRASE_CHAR = (4 << 16) + 22,
            WLAN_REASON_CODE_MSMSEC_PROFILE_KEYMATERIAL_CHAR = (4 << 16) + 23,
            WLAN_REASON_CODE_MSMSEC_PROFILE_WRONG_KEYTYPE = (4 << 16) + 24,
            WLAN_REASON_CODE_MSMSEC_MIXED_CELL = (4 << 16) + 25,
            WLAN_REASON_CODE_MSMSEC_PROFILE_AUTH_TIMERS_INVALID = (4 << 16) + 26,
            WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_GKEY_INTV = (4 << 16) + 27,
            WLAN_REASON_CODE_MSMSEC_TRANSITION_NETWORK = (4 << 16) + 28,
            WLAN_REASON_CODE_MSMSEC_PROFILE_KEY_UNMAPPED_CHAR = (4 << 16) + 29,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_AUTH = (4 << 16) + 30,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_CIPHER = (4 << 16) + 31,
            WLAN_REASON_CODE_MSMSEC_PROFILE_SAFE_MODE = (4 << 16) + 32,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_SAFE_MODE_NIC = (4 << 16) + 33,
            WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_SAFE_MODE_NW = (4 << 16) + 34,

            // MSMSEC failures
            WLAN_REASON_CODE_MSMSEC_UI_REQUEST_FAILURE = (4 << 16) + 0x8000 + 1,
            /// <summary>
            /// For example, AUTH_START_TIMEOUT is (4 &lt;&lt; 16) + 0x8000 + 2 = 262144 + 32768 + 2
            /// = 294914.
            /// </summary>
            WLAN_REASON_CODE_MSMSEC_AUTH_START_TIMEOUT = (4 << 16) + 0x8000 + 2,
            WLAN_REASON_CODE_MSMSEC_AUTH_SUCCESS_TIMEOUT = (4 << 16) + 0x8000 + 3,
            WLAN_REASON_CODE_MSMSEC_KEY_START_TIMEOUT = (4 << 16) + 0x8000 + 4,
            WLAN_REASON_CODE_MSMSEC_KEY_SUCCESS_TIMEOUT = (4 << 16) + 0x8000 + 5,
            WLAN_REASON_CODE_MSMSEC_M3_MISSING_KEY_DATA = (4 << 16) + 0x8000 + 6,
            WLAN_REASON_CODE_MSMSEC_M3_MISSING_IE = (4 << 16) + 0x8000 + 7,
            WLAN_REASON_CODE_MSMSEC_M3_MISSING_GRP_KEY = (4 << 16) + 0x8000 + 8,
            WLAN_REASON_CODE_MSMSEC_PR_IE_MATCHING = (4 << 16) + 0x8000 + 9,
            WLAN_REASON_CODE_MSMSEC_SEC_IE_MATCHING = (4 << 16) + 0x8000 + 10,
            WLAN_REASON_CODE_MSMSEC_NO_PAIRWISE_KEY = (4 << 16) + 0x8000 + 11,
            WLAN_REASON_CODE_MSMSEC_G1_MISSING_KEY_DATA = (4 << 16) + 0x8000 + 12,
            WLAN_REASON_CODE_MSMSEC_G1_MISSING_GRP_KEY = (4 << 16) + 0x8000 + 13,
            WLAN_REASON_CODE_MSMSEC_PEER_INDICATED_INSECURE = (4 << 16) + 0x8000 + 14,
            WLAN_REASON_CODE_MSMSEC_NO_AUTHENTICATOR = (4 << 16) + 0x8000 + 15,
            WLAN_REASON_CODE_MSMSEC_NIC_FAILURE = (4 << 16) + 0x8000 + 16,
            WLAN_REASON_CODE_MSMSEC_CANCELLED = (4 << 16) + 0x8000 + 17,
            WLAN_REASON_CODE_MSMSEC_KEY_FORMAT = (4 << 16) + 0x8000 + 18,
            WLAN_REASON_CODE_MSMSEC_DOWNGRADE_DETECTED = (4 << 16) + 0x8000 + 19,
            WLAN_REASON_CODE_MSMSEC_PSK_MISMATCH_SUSPECTED = (4 << 16) + 0x8000 + 20,
            WLAN_REASON_CODE_MSMSEC_FORCED_FAILURE = (4 << 16) + 0x8000 + 21,
            WLAN_REASON_CODE_MSMSEC_SECURITY_UI_FAILURE = (4 << 16) + 0x8000 + 22
        }

        /// <summary>
        /// Contains information that relates to an association's security settings.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815", Justification = "Not adding additional stuff to wrapper struct.")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct WLAN_SECURITY_ATTRIBUTES
        {
            /// <summary>
            /// Gets a value indicating whether security is enabled.
            /// </summary>
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;

            /// <summary>
            /// Gets a value indicating whether authentication is via 802.1X.
            /// </summary>
            [FieldOffset(4)]
            [MarshalAs(UnmanagedType.Bool)]
            public bool OneXEnabled;

            /// <summary>
            /// Gets the authentication algorithm that is used to guard wireless connection.
            /// </summary>
            [FieldOffset(8)]
            public DOT11_AUTH_ALGORITHM Dot11AuthAlgorithm;

            /// <summary>
            /// Gets the cipher algorithm that is used to protect wireless traffic.
            /// </summary>
            [FieldOffset(12)]
            public DOT11_CIPHER_ALGORITHM Dot11CipherAlgorithm;
        }
    }
}
