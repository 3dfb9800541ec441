/*
 * Declares the internal numeric vocabularies used by the Bluetooth layer: event codes in blocks of
 * one hundred per subsystem, controller error codes, hardware and radio states, and the SSP
 * keypress, bonding and IO capability values. Only enum declarations appear here, so nothing
 * checks incoming numbers, and a raw value cast to one of these types keeps its number even when
 * no member has it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Media;
using static PRIRONOR.Spectra.OperatingSystemInterface.NativeBluetoothTypes;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Each subsystem owns its own hundred block, and later members in a block are written as the
    /// block's first member plus an offset, so changing one block's base moves that whole block and
    /// leaves the others alone.
    /// </summary>
    internal enum BluetoothEvents
    {
        // Connection Manager events
        BTE_CONNECTION = 100,
        /// <summary>
        /// Offsets count up from 100, so BTE_SSR_EVENT below ends up as 106.
        /// </summary>
        BTE_DISCONNECTION = BTE_CONNECTION + 1,
        BTE_ROLE_SWITCH = BTE_CONNECTION + 2,
        BTE_MODE_CHANGE = BTE_CONNECTION + 3,
        BTE_PAGE_TIMEOUT = BTE_CONNECTION + 4,

        BTE_CONNECTION_AUTH_FAILURE = BTE_CONNECTION + 5,
        BTE_SSR_EVENT = BTE_CONNECTION + 6,

        //Security Manager events
        BTE_KEY_NOTIFY = 200,
        BTE_KEY_REVOKED = BTE_KEY_NOTIFY + 1,

        //Settings Manager events
        BTE_LOCAL_NAME = 300,
        BTE_COD = BTE_LOCAL_NAME + 1,
        BTE_SCAN_MODE = BTE_LOCAL_NAME + 2,

        //Service Initialization related
        BTE_STACK_UP = 400,
        BTE_STACK_DOWN = BTE_STACK_UP + 1,
        BTE_WINSOCK_UP = BTE_STACK_UP + 2,

        //A2DP events
        BTE_AVDTP_STATE = 500,

        BTE_PAN_CONNECTIONS = 600,

        // Inquiry events
        BTE_INQUIRY_RESULT = 700,
        /// <summary>
        /// Inquiry codes are written as literals rather than offsets, so changing
        /// BTE_INQUIRY_RESULT does not move these three.
        /// </summary>
        BTE_INQUIRY_COMPLETE = 701,
        BTE_INQUIRY_CANCEL = 702,
        BTE_INQUIRY_STARTED = 703,

        // SSP related events
        BTE_SSP_USER_CONFIRMATION_REQUEST = 801,
        /// <summary>
        /// The SSP block starts at 801, not 800, so this member is 802 and
        /// BTE_SSP_AUTHENTICATION_COMPLETED is 811.
        /// </summary>
        BTE_SSP_USER_PASSKEY_REQUEST = BTE_SSP_USER_CONFIRMATION_REQUEST + 1,
        BTE_SSP_PAIRING_COMPLETE = BTE_SSP_USER_CONFIRMATION_REQUEST + 2,
        BTE_SSP_USER_PASSKEY_NOTIFICATION = BTE_SSP_USER_CONFIRMATION_REQUEST + 3,
        BTE_SSP_KEYPRESS_NOTIFICATION = BTE_SSP_USER_CONFIRMATION_REQUEST + 4,
        BTE_SSP_IO_CAPABILITY_REQUEST = BTE_SSP_USER_CONFIRMATION_REQUEST + 5,
        BTE_SSP_IO_CAPABILITY_RESPONSE = BTE_SSP_USER_CONFIRMATION_REQUEST + 6,
        BTE_SSP_REMOTE_OOB_DATA_REQUEST = BTE_SSP_USER_CONFIRMATION_REQUEST + 7,
        BTE_SSP_PIN_CODE_REQUEST = BTE_SSP_USER_CONFIRMATION_REQUEST + 8,
        BTE_SSP_IO_CAPABILITY_NOTIFICATION = BTE_SSP_USER_CONFIRMATION_REQUEST + 9,
        BTE_SSP_AUTHENTICATION_COMPLETED = BTE_SSP_USER_CONFIRMATION_REQUEST + 10,

        // General Service Runtime events
        BTE_SERVICE_CONNECTION_REQUEST = 900,
        BTE_SERVICE_DISCONNECTION_REQUEST = BTE_SERVICE_CONNECTION_REQUEST + 1,    //  only for stacks which don't have provision for incoming service connection indication
        BTE_SERVICE_CONNECTION_EVENT = BTE_SERVICE_CONNECTION_REQUEST + 2,
        BTE_SERVICE_DISCONNECTION_EVENT = BTE_SERVICE_CONNECTION_REQUEST + 3,
    }


    /// <summary>
    /// Values are one-byte codes listed from 0x00 to 0x2A, then the list jumps to 0x3A, so a code
    /// from 0x2B to 0x39 casts to an unnamed value of this enum.
    /// </summary>
    internal enum BluetoothErrorCodes
    {
        Success = 0x00,
        UnknownHCICommand = 0x01,
        NoConnection = 0x02,
        HardwareFailure = 0x03,
        PageTimeout = 0x04,
        AuthenticationFailure = 0x05,
        KeyMissing = 0x06,
        MemoryFull = 0x07,
        ConnectionTimeout = 0x08,
        MaxNumberOfConnections = 0x09,
        MaxNumberOfSCOConnectionsToADevice = 0x0A,
        ACLConnectionAlreadyExists = 0x0B,
        CommandDisallowed = 0x0C,
        HostRejectedDueToLimitedResources = 0x0D,
        HostRejectedDueToSecurityReasons = 0x0E,
        HostRejectedDueToRemoteDeviceOnlyPersonalDevice = 0x0F,
        HostTimeout = 0x10,
        UnsupportedFeatureOrParameterValue = 0x11,
        InvalidHCICommandParameters = 0x12,
        OtherEndTerminatedConnectionUserEndedConnection = 0x13,
        OtherEndTerminatedConnectionLowResources = 0x14,
        OtherEndTerminatedConnectionAboutToPowerOff = 0x15,
        ConnectionTerminatedByLocalHost = 0x16,
        RepeatedAttempts = 0x17,
        PairingNotAllowed = 0x18,
        UnknownLMPPDU = 0x19,
        UnsupportedRemoteFeature = 0x1A,
        SCOOffsetRejected = 0x1B,
        SCOIntervalRejected = 0x1C,
        SCOAirModeRejected = 0x1D,
        InvalidLMPParameters = 0x1E,
        UnspecifiedError = 0x1F,
        UnsupportedLMPParameterValue = 0x20,
        RoleChangeNotAllowed = 0x21,
        LMPResponseTimeout = 0x22,
        LMPErrorTransactionCollision0x23 = 0x23,
        LMPPDUNotAllowed = 0x24,
        EncryptionModeNotAcceptable = 0x25,
        UnitKeyUsed = 0x26,
        QoSNotSupported = 0x27,
        InstantPassed = 0x28,
        PairingWithUnitKeyNotSupported = 0x29,
        DifferentTransactionCollision = 0x2A,
        ControllerBusy = 0x3A,
        ConnectionIntervallUnacceptable = 0x3B,
        DirectedAdvertiserTimeout = 0x3C,
        ConnectionTerminatedDueToMicFailure = 0x3D,
        ConnectionFailedToBeEstablished = 0x3E,
    }

    /// <summary>
    /// Members after the first take consecutive implicit values, from 0 for unknown through 5 for
    /// error.
    /// </summary>
    internal enum BluetoothHardwareStatus
    {
        HCI_HARDWARE_UNKNOWN = 0,
        HCI_HARDWARE_NOT_PRESENT,
        HCI_HARDWARE_INITIALIZING,
        HCI_HARDWARE_RUNNING,
        HCI_HARDWARE_SHUTDOWN,
        HCI_HARDWARE_ERROR
    }

    /// <summary>
    /// Implicit values 0, 1 and 2, so power off is the default value of an unset field of this
    /// type.
    /// </summary>
    internal enum BTH_RADIO_MODE
    {
        BTH_POWER_OFF,
        BTH_CONNECTABLE,
        BTH_DISCOVERABLE
    }


    #region SSP - Related elements
    // SSP - related elements
    internal enum BTSSP_Keypress_Notification_Type
    {
        /// <summary>
        /// Started is 0 and the rest follow consecutively, ending with Completed at 4.
        /// </summary>
        BTSSP_Keypress_Notification_Started = 0x0,
        BTSSP_Keypress_Notification_Digit_Entered,
        BTSSP_Keypress_Notification_Digit_Erased,
        BTSSP_Keypress_Notification_Cleared,
        BTSSP_Keypress_Notification_Completed
    }
    
    /// <summary>
    /// None is 0, so a default value of this type means no bonding.
    /// </summary>
    internal enum BTSSPBondingType
    {
        BTSSPBonding_None = 0x0,
        BTSSPBonding_Dedicated,
        BTSSPBonding_General
    }

    internal enum BTSSPIOCapability
    {
        BTSSPIO_DisplayOnly = 0x0,
        BTSSPIO_DisplayYesNo,
        BTSSPIO_KeyboardOnly,
        BTSSPIO_NoIO,
        /// <summary>
        /// Unspecified sits at 0xff, apart from the four consecutive values 0 to 3 above it.
        /// </summary>
        BTSSPIO_Unspecified = 0xff
    }

    #endregion
}
