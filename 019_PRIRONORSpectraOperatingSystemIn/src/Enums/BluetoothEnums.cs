namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The result of a Bluetooth operation.
    /// </summary>
    public enum BluetoothReturnCode
    {
        NoError = 0,
        Success = NoError,
        NotAvailable,
        InvalidState,
        InvalidArgument,
        DeviceInUse,
        RemoteDeviceAlreadyPaired,
        RemoteDeviceNotPaired,
        RemoteDeviceInUse,
        RemoteDeviceNotInUse,
        ConnectionAlreadyOpen,
        AuthenticationError,
        StackError
    }

    /// <summary>
    /// The radio mode of the Bluetooth adapter; the values are those of BTH_RADIO_MODE.
    /// </summary>
    public enum BluetoothRadioMode
    {
        Off = 0,
        Connectable = 1,
        Discoverable = 2
    }

    /// <summary>
    /// The power mode of a Bluetooth link (HCI mode change event).
    /// </summary>
    public enum BluetoothPowerMode
    {
        Active = 0,
        Hold = 1,
        Sniff = 2,
        Park = 3
    }

    /// <summary>
    /// The type of a Bluetooth link key (HCI link key notification).
    /// </summary>
    public enum BluetoothLinkKeyType
    {
        Combination = 0,
        LocalUnit = 1,
        RemoteUnit = 2,
        DebugCombination = 3,
        UnauthenticatedCombination = 4,
        AuthenticatedCombination = 5,
        ChangedCombination = 6
    }

    /// <summary>
    /// The flags of a Bluetooth RFCOMM port (RFCOMM_PORT_FLAGS_ of bt_api.h).
    /// </summary>
    [Flags]
    public enum BluetoothRFComPortFlags
    {
        None = 0,
        RemoteDcb = 0x00000001,
        KeepDcd = 0x00000002,
        Authenticate = 0x00000004,
        Encrypt = 0x00000008
    }
}
