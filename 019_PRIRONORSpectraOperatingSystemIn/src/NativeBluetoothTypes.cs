/*
 * Holds managed copies of native Bluetooth stack records and parses raw event bytes into them.
 * BTEVENT takes a 72-byte record (event id, reserved word, 64 payload bytes), and GetData casts
 * the id to BluetoothEvents and picks a struct that reads the payload at fixed offsets with
 * BitConverter, which uses the machine's byte order. Every event struct implements IBT_EVENT_BASE
 * so callers can log any event through ToString; ids with no parser yield an empty event. The
 * StructLayout types keep their declared field order for marshalling.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal static class NativeBluetoothTypes
    {
        /// <summary>
        /// Reads an 8-byte block: a 32-bit flag at offset 0 and a 32-bit bonding type at offset 4,
        /// so data needs at least 8 bytes. Marshal.SizeOf of this type sizes the block copied by
        /// the SSP capability events, and a bool field marshals as a 4-byte BOOL by default.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BTSSPAuthRequirement
        {
            public bool MITMProtectionRequired;
            public BTSSPBondingType BondingType;

            public BTSSPAuthRequirement(byte[] data)
            {
                // Any nonzero 32-bit value, not only 1, counts as true.
                this.MITMProtectionRequired = (BitConverter.ToUInt32(data, 0) == 0 ? false : true);
                this.BondingType = (BTSSPBondingType)BitConverter.ToUInt32(data, 4);
            }
        }

        /// <summary>
        /// Sequential layout keeps the capability first and the flags second when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BTSSPConfigurationInfo
        {
            public BTSSPIOCapability IOCapability;
            public uint Flags;
        }

        /// <summary>
        /// Raw event record from the stack: id at bytes 0–3, reserved at 4–7, payload at 8–71. The
        /// constructor needs at least Size bytes, or Array.Copy throws.
        /// </summary>
        internal struct BTEVENT
        {
            /// <summary>
            /// 4 + 4 + 64 = 72 bytes; a const may use EventDataSize even though it is declared
            /// below.
            /// </summary>
            public const int Size = sizeof(uint) + sizeof(uint) + EventDataSize;
            public const int EventDataSize = 64;

            public uint EventId;
            public uint Reserved;

            public byte[] EventData;

            public BTEVENT(byte[] data)
            {
                this.EventId = BitConverter.ToUInt32(data, 0);
                this.Reserved = BitConverter.ToUInt32(data, 4);
                // Copies the payload into a fresh array, so later changes to the caller's buffer
                // do not reach this event.
                this.EventData = new byte[EventDataSize];
                Array.Copy(data, 8, this.EventData, 0, EventDataSize);
            }

            /// <summary>
            /// Picks a parser by event id. Some ids share a layout and one parser, and every struct
            /// reads from offset 0 of the 64-byte payload. Request ids, status-only ids and unknown
            /// ids all give BT_EVENT_EMPTY, so callers never get null and no unknown id throws
            /// here.
            /// </summary>
            [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Simple mapping of constants, method is readable")]
            public IBT_EVENT_BASE GetData()
            {
                BluetoothEvents Event = (BluetoothEvents)this.EventId;
                switch (Event)
                {
                    // A failed authenticated connection has the same layout as a successful
                    // connection, so both use the connect parser.
                    case BluetoothEvents.BTE_CONNECTION:
                    case BluetoothEvents.BTE_CONNECTION_AUTH_FAILURE:
                        return new BT_CONNECT_EVENT(this.EventData);

                    case BluetoothEvents.BTE_DISCONNECTION:
                        return new BT_DISCONNECT_EVENT(this.EventData);

                    case BluetoothEvents.BTE_ROLE_SWITCH:
                        return new BT_ROLE_SWITCH_EVENT(this.EventData);

                    case BluetoothEvents.BTE_MODE_CHANGE:
                        return new BT_MODE_CHANGE_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSR_EVENT:
                        return new BT_SSR_EVENT(this.EventData);

                    case BluetoothEvents.BTE_KEY_NOTIFY:
                    case BluetoothEvents.BTE_KEY_REVOKED:
                        return new BT_LINK_KEY_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SCAN_MODE:
                        return new BT_SCAN_MODE_EVENT(this.EventData);

                    // Requests and completed events for service connect and disconnect share the
                    // address plus UUID layout.
                    case BluetoothEvents.BTE_SERVICE_CONNECTION_REQUEST:
                    case BluetoothEvents.BTE_SERVICE_DISCONNECTION_REQUEST:
                    case BluetoothEvents.BTE_SERVICE_CONNECTION_EVENT:
                    case BluetoothEvents.BTE_SERVICE_DISCONNECTION_EVENT:
                        return new BT_SERVICE_REQUEST(this.EventData);

                    case BluetoothEvents.BTE_INQUIRY_RESULT:
                        return new BT_INQUIRY_RESULT_EVENT(this.EventData);

                    // These SSP requests are returned as empty events; their payload is not parsed
                    // here.
                    case BluetoothEvents.BTE_SSP_USER_PASSKEY_REQUEST:
                    case BluetoothEvents.BTE_SSP_IO_CAPABILITY_REQUEST:
                    case BluetoothEvents.BTE_SSP_REMOTE_OOB_DATA_REQUEST:
                    case BluetoothEvents.BTE_SSP_PIN_CODE_REQUEST:
                        return new BT_EVENT_EMPTY();

                    case BluetoothEvents.BTE_SSP_PAIRING_COMPLETE:
                        return new BT_SSP_PAIRING_COMPLETE_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_USER_CONFIRMATION_REQUEST:
                        return new BT_SSP_USER_CONFIRMATION_REQUEST_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_USER_PASSKEY_NOTIFICATION:
                        return new BT_SSP_USER_PASSKEY_NOTIFICATION_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_KEYPRESS_NOTIFICATION:
                        return new BT_SSP_KEYPRESS_NOTIFICATION_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_IO_CAPABILITY_RESPONSE:
                        return new BT_SSP_IO_CAPABILITY_RESPONSE_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_IO_CAPABILITY_NOTIFICATION:
                        return new BT_SSP_IO_CAPABILITY_NOTIFICATION_EVENT(this.EventData);

                    case BluetoothEvents.BTE_SSP_AUTHENTICATION_COMPLETED:
                        return new BT_SSP_AUTHENTICATION_COMPLETED_EVENT(this.EventData);

                    case BluetoothEvents.BTE_LOCAL_NAME:
                    case BluetoothEvents.BTE_COD:
                    case BluetoothEvents.BTE_STACK_UP:
                    case BluetoothEvents.BTE_STACK_DOWN:
                    case BluetoothEvents.BTE_WINSOCK_UP:
                    case BluetoothEvents.BTE_INQUIRY_COMPLETE:
                    case BluetoothEvents.BTE_INQUIRY_CANCEL:
                    case BluetoothEvents.BTE_INQUIRY_STARTED:
                    case BluetoothEvents.BTE_PAGE_TIMEOUT:
                    case BluetoothEvents.BTE_AVDTP_STATE:
                        return new BT_EVENT_EMPTY();

                    // Any id not listed, including values outside the enum, ends here rather than
                    // throwing.
                    default:
                        return new BT_EVENT_EMPTY();
                }
            }
        }

        /// <summary>
        /// The common return type of GetData; ToString is redeclared so every event gives log text
        /// through the interface.
        /// </summary>
        internal interface IBT_EVENT_BASE
        {
            string ToString();
        }

        /// <summary>
        /// Placeholder for events with nothing parsed; its text is the empty string.
        /// </summary>
        internal struct BT_EVENT_EMPTY : IBT_EVENT_BASE
        {
            public override string ToString()
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Layout: size at 0, class of device at 4, address at 8, RSSI at 16, three name flags at
        /// 17–19, name from 20.
        /// </summary>
        internal struct BT_INQUIRY_RESULT_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public uint ClassOfDevice;
            public ulong Address;
            public byte Rssi;
            public byte NamePresent;
            public byte NameShort;
            public byte NameTruncated;
            
            public String Name;

            public BT_INQUIRY_RESULT_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ClassOfDevice = BitConverter.ToUInt32(data, 4);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.Rssi = data[16];
                this.NamePresent = data[17];
                this.NameShort = data[18];
                this.NameTruncated = data[19];

                if (this.NamePresent != 0)
                {
                    // Reads 42 bytes of UTF-16, which is 21 characters in payload bytes 20–61,
                    // inside the 64-byte payload. Trim then strips NUL padding from both ends.
                    this.Name = Encoding.Unicode.GetString(data, 20, 42);
                    this.Name = this.Name.Trim(new char[] { '\0' });
                }
                else
                {
                    // Name is empty rather than null when no name is reported; ToString shows
                    // "---" in that case.
                    this.Name = string.Empty;
                }
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} Class {2} RSSI {3} Name {4}",
                    this.Size,
                    this.Address,
                    this.ClassOfDevice,
                    this.Rssi,
                    this.NamePresent > 0 ? this.Name : "---");
            }
        }

        /// <summary>
        /// The 16-bit handle sits at offset 4 and the address at 8, so bytes 6–7 are skipped; link
        /// type and encryption are single bytes at 16 and 17.
        /// </summary>
        internal struct BT_CONNECT_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public UInt16 ConnectionHandle;
            public ulong Address;
            public byte LinkType;
            public byte EncryptionMode;

            public BT_CONNECT_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ConnectionHandle = BitConverter.ToUInt16(data, 4);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.LinkType = data[16];
                this.EncryptionMode = data[17];
            }

            public override string ToString()
            {
                // A link type of 0 prints SCO and any other value ACL; an encryption byte of 0
                // prints Off and any other value On.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} LinkType {2} Encription {3} Handle {4}",
                    this.Size,
                    this.Address,
                    this.LinkType == 0 ? "SCO" : "ACL",
                    this.EncryptionMode == 0 ? "Off" : "On",
                    this.ConnectionHandle);
            }
        }

        /// <summary>
        /// The reason is the single byte at offset 6, cast to BluetoothErrorCodes; a value with no
        /// enum name prints as its number.
        /// </summary>
        internal struct BT_DISCONNECT_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public UInt16 ConnectionHandle;
            public BluetoothErrorCodes Reason;

            public BT_DISCONNECT_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ConnectionHandle = BitConverter.ToUInt16(data, 4);
                this.Reason = (BluetoothErrorCodes)data[6];
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Reason {1} Handle {2}",
                    this.Size,
                    this.Reason,
                    this.ConnectionHandle);
            }
        }

        /// <summary>
        /// Bytes 4–7 are not read; the 32-bit role at 16 prints Master for 0 and Slave for any
        /// other value.
        /// </summary>
        internal struct BT_ROLE_SWITCH_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint Role;
            public BT_ROLE_SWITCH_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.Role = BitConverter.ToUInt32(data, 16);
            }

            public override string ToString()
            {
                return string.Format((CultureInfo.InvariantCulture),
                    "Size {0} Address 0x{1:X} Role {2}",
                    this.Size,
                    this.Address,
                    this.Role == 0 ? "Master" : "Slave");
            }
        }

        /// <summary>
        /// Mode is the byte at 16, byte 17 is skipped, and the 16-bit interval is at 18.
        /// </summary>
        internal struct BT_MODE_CHANGE_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public UInt16 ConnectionHandle;
            public ulong Address;
            public BluetoothPowerMode Mode;
            public UInt16 Interval;

            public BT_MODE_CHANGE_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ConnectionHandle = BitConverter.ToUInt16(data, 4);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.Mode = (BluetoothPowerMode)data[16];
                this.Interval = BitConverter.ToUInt16(data, 18);
            }

            public override string ToString()
            {
                // The raw interval is multiplied by 0.625 for the msec figure, so a raw 800 prints
                // as 500.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} Mode {2} Intervall {3} msec Handle {4}",
                    this.Size,
                    this.Address,
                    this.Mode,
                    this.Interval * 0.625,
                    this.ConnectionHandle);
            }
        }

        /// <summary>
        /// After the handle and address, five 16-bit values fill bytes 16–25 in order: status, the
        /// two maximum latencies and the two minimum timeouts.
        /// </summary>
        internal struct BT_SSR_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public UInt16 ConnectionHandle;
            public ulong Address;
            public UInt16 Status;
            public UInt16 MaximumTransmitLatency;
            public UInt16 MaximumReceiveLatency;
            public UInt16 MinimumRemoteTimeout;
            public UInt16 MinimumLocalTimeout;

            public BT_SSR_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ConnectionHandle = BitConverter.ToUInt16(data, 4);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.Status = BitConverter.ToUInt16(data, 16);
                this.MaximumTransmitLatency = BitConverter.ToUInt16(data, 18);
                this.MaximumReceiveLatency = BitConverter.ToUInt16(data, 20);
                this.MinimumRemoteTimeout = BitConverter.ToUInt16(data, 22);
                this.MinimumLocalTimeout = BitConverter.ToUInt16(data, 24);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} Status {2} MaximumTransmitLatency {3} MaximumReceiveLatency {4} MinimumRemoteTimeout {5} MinimumLocalTimeout {6} Handle {7}",
                    this.Size,
                    this.Address,
                    this.Status,
                    this.MaximumTransmitLatency,
                    this.MaximumReceiveLatency,
                    this.MinimumRemoteTimeout,
                    this.MinimumLocalTimeout,
                    this.ConnectionHandle);
            }
        }

        /// <summary>
        /// The 16 key bytes are at 16–31, bytes 32–35 are not read, and the key type is the byte at
        /// 36.
        /// </summary>
        internal struct BT_LINK_KEY_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;

            public string LinkKey;
            public BluetoothLinkKeyType KeyType;

            public BT_LINK_KEY_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);

                byte[] buffer = new byte[16];
                Array.Copy(data, 16, buffer, 0, 16);

                // Hex text of the link key; ToString leaves it out of log text.
                this.LinkKey = BitConverter.ToString(buffer);
                // BitConverter.ToString gives upper-case hex pairs joined by hyphens, 47
                // characters for 16 bytes.
                this.KeyType = (BluetoothLinkKeyType)data[36];
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} KeyType {2}",
                    this.Size,
                    this.Address,
                    this.KeyType);
            }
        }

        /// <summary>
        /// The UUID is the 16 bytes at offset 16. Guid(byte[]) reads the first 4, 2 and 2 bytes as
        /// little-endian numbers, so its text form depends on that byte order.
        /// </summary>
        internal struct BT_SERVICE_REQUEST : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;

            public Guid ServiceUUID;

            public BT_SERVICE_REQUEST(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);

                byte[] buffer = new byte[16];
                Array.Copy(data, 16, buffer, 0, 16);

                this.ServiceUUID = new Guid(buffer);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} UUID {2}",
                    this.Size,
                    this.Address,
                    this.ServiceUUID);
            }
        }

        /// <summary>
        /// The scan mode is one byte at offset 4, printed in hex.
        /// </summary>
        internal struct BT_SCAN_MODE_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public byte ScanMode;

            public BT_SCAN_MODE_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.ScanMode = data[4];
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Mode 0x{1:X}",
                    this.Size,
                    this.ScanMode);
            }
        }

        /// <summary>
        /// The code is at 16 and the result at 20. A result of 0 prints OK; any other value prints
        /// its BluetoothErrorCodes name, or the number if the enum has no such name.
        /// </summary>
        internal struct BT_SSP_AUTHENTICATION_COMPLETED_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public uint Result;

            public BT_SSP_AUTHENTICATION_COMPLETED_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.Result = BitConverter.ToUInt32(data, 20);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} Result {3}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.Result == 0 ? "OK" : ((BluetoothErrorCodes)this.Result).ToString());
            }
        }

        /// <summary>
        /// Parsed by hand at fixed offsets: capability at 20, OOB flag as a 32-bit value at 24, and
        /// the auth requirement block from 28. The same fields and offsets are used by the response
        /// event below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BT_SSP_IO_CAPABILITY_NOTIFICATION_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public BTSSPIOCapability IOCapability;
            public bool OOBDataPresent;
            public BTSSPAuthRequirement AuthRequirement;

            public BT_SSP_IO_CAPABILITY_NOTIFICATION_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.IOCapability = (BTSSPIOCapability)BitConverter.ToUInt32(data, 20);
                this.OOBDataPresent = (BitConverter.ToUInt32(data, 24) == 0 ? false : true);
                // Marshal.SizeOf gives the marshalled size, counting the bool as 4 bytes; with a
                // 4-byte bonding type that is 8, so bytes 28–35 are copied. The block needs at
                // least 8 bytes for the BTSSPAuthRequirement constructor.
                int size = Marshal.SizeOf(typeof(BTSSPAuthRequirement));
                byte[] buffer = new byte[size];
                Array.Copy(data, 28, buffer, 0, size);
                this.AuthRequirement = new BTSSPAuthRequirement(buffer);
            }

            public override string ToString()
            {
                // BTSSPAuthRequirement has no ToString override, so {5} prints the struct's type
                // name, not its fields.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} IOCapability {3} OOBDataPresent {4} AuthRequirement {5}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.IOCapability,
                    this.OOBDataPresent,
                    this.AuthRequirement);
            }
        }

        /// <summary>
        /// The same layout and parsing as the notification event; only the type differs, chosen by
        /// event id in GetData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BT_SSP_IO_CAPABILITY_RESPONSE_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public BTSSPIOCapability IOCapability;
            public bool OOBDataPresent;
            public BTSSPAuthRequirement AuthRequirement;

            public BT_SSP_IO_CAPABILITY_RESPONSE_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.IOCapability = (BTSSPIOCapability)BitConverter.ToUInt32(data, 20);
                this.OOBDataPresent = (BitConverter.ToUInt32(data, 24) == 0 ? false : true);
                int size = Marshal.SizeOf(typeof(BTSSPAuthRequirement));
                byte[] buffer = new byte[size];
                Array.Copy(data, 28, buffer, 0, size);
                this.AuthRequirement = new BTSSPAuthRequirement(buffer);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} IOCapability {3} OOBDataPresent {4} AuthRequirement {5}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.IOCapability,
                    this.OOBDataPresent,
                    this.AuthRequirement);
            }
        }

        /// <summary>
        /// The keypress type is a 32-bit value at offset 20, cast to its enum.
        /// </summary>
        internal struct BT_SSP_KEYPRESS_NOTIFICATION_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public BTSSP_Keypress_Notification_Type Type;

            public BT_SSP_KEYPRESS_NOTIFICATION_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.Type = (BTSSP_Keypress_Notification_Type)BitConverter.ToUInt32(data, 20);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} Type {3}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.Type);
            }
        }

        /// <summary>
        /// Unlike the authentication-completed event, the status here is a single byte at offset
        /// 20, cast to BluetoothErrorCodes.
        /// </summary>
        internal struct BT_SSP_PAIRING_COMPLETE_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public BluetoothErrorCodes Status;

            public BT_SSP_PAIRING_COMPLETE_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.Status = (BluetoothErrorCodes)data[20];
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} Status {3}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.Status);
            }
        }

        /// <summary>
        /// The numeric value is a 32-bit value at offset 20 and prints in decimal.
        /// </summary>
        internal struct BT_SSP_USER_CONFIRMATION_REQUEST_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public uint NumericValue;

            public BT_SSP_USER_CONFIRMATION_REQUEST_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.NumericValue = BitConverter.ToUInt32(data, 20);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} NumericValue {3}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.NumericValue);
            }
        }

        /// <summary>
        /// The passkey is a 32-bit value at offset 20 and is included in the ToString text.
        /// </summary>
        internal struct BT_SSP_USER_PASSKEY_NOTIFICATION_EVENT : IBT_EVENT_BASE
        {
            public uint Size;
            public ulong Address;
            public uint BTECode;
            public uint Passkey;

            public BT_SSP_USER_PASSKEY_NOTIFICATION_EVENT(byte[] data)
            {
                this.Size = BitConverter.ToUInt32(data, 0);
                this.Address = BitConverter.ToUInt64(data, 8);
                this.BTECode = BitConverter.ToUInt32(data, 16);
                this.Passkey = BitConverter.ToUInt32(data, 20);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Size {0} Address 0x{1:X} BTECode {2} Passkey {3}",
                    this.Size,
                    this.Address,
                    this.BTECode,
                    this.Passkey);
            }
        }

        /// <summary>
        /// Sequential layout with default packing puts Channel at 0, Local at 4 and Address at 8,
        /// then the four quota and MTU ints and the Guid; reordering or adding fields changes the
        /// layout seen by native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct PORTEMUPortParams
        {
            public int Channel;
            public int Local;
            public ulong Address;
            public int Mtu;
            public int Minmtu;
            public int Maxmtu;
            public int Sendquota;
            public int Recvquota;
            public Guid UuidService;
            public BluetoothRFComPortFlags PortFlags;
        }

        /// <summary>
        /// Explicit offsets fix the native layout: address at 0, class at 8, clock offset at 12,
        /// and the three page-scan bytes at 14, 15 and 16.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct BthInquiryResult
        {
            [FieldOffset(0)]
            public ulong Address;
            [FieldOffset(8)]
            public uint ClassOfDevice;
            [FieldOffset(12)]
            public ushort ClockOffset;
            [FieldOffset(14)]
            public byte PageScanMode;
            [FieldOffset(15)]
            public byte PageScanPeriodMode;
            [FieldOffset(16)]
            public byte PageScanRepetitionMode;
        }
    }
}
