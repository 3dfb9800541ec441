using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using PRIRONOR.Spectra.DdkWrapper;
using static PRIRONOR.Spectra.OperatingSystemInterface.NativeBluetoothTypes;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Binding to the device's Bluetooth stack (btdrt.dll): radio and pairing functions, the stack
    /// event notifications that drive the adapter's state, and the Bluetooth serial (COM) ports.
    /// </summary>
    internal sealed class BluetoothAdapterInternal : IDisposable
    {
        internal enum LogVerbosity
        {
            None = 0,
            Error = 1,
            Trace = 2
        }

        private const string StackLibrary = "btdrt.dll";

        private const string PairedDevicesKey = @"Software\Microsoft\Bluetooth\Device";

        /// <summary>BTE_CLASS_ flags: connections, pairing, device, stack, inquiry and SSP events.</summary>
        private const uint NotificationClasses = 0x01 | 0x02 | 0x04 | 0x08 | 0x20 | 0x40 | 0x80 | 0x100;

        private const int InquiryLap = 0x9E8B33;

        private static readonly Guid SerialPortService = new Guid("00001101-0000-1000-8000-00805F9B34FB");

        private readonly BluetoothAdapter _adapter;

        private readonly Dictionary<ulong, KeyValuePair<uint, IntPtr>> _comPorts = new Dictionary<ulong, KeyValuePair<uint, IntPtr>>();

        private IntPtr _queueHandle = IntPtr.Zero;

        private PointToPointMessageQueue _queue;

        private IntPtr _notificationHandle = IntPtr.Zero;

        private IntPtr _securityEvent = IntPtr.Zero;

        private Thread _eventThread;

        private volatile bool _stop;

        internal BluetoothAdapterInternal(BluetoothAdapter adapter)
        {
            _adapter = adapter;
        }

        internal static LogVerbosity Verbosity { get; set; }

        internal static bool CheckBluetoothAvailable()
        {
            return NativeMethods.LoadLibrary(StackLibrary) != 0;
        }

        internal static BluetoothReturnCode Combine(BluetoothReturnCode previous, BluetoothReturnCode current)
        {
            return previous != BluetoothReturnCode.NoError ? previous : current;
        }

        internal static BluetoothReturnCode GetHardwareStatus(out BluetoothHardwareStatus status)
        {
            int value;
            var result = ToReturnCode(BthGetHardwareStatus(out value));
            status = (BluetoothHardwareStatus)value;
            return result;
        }

        internal static BluetoothReturnCode GetRadioMode(out BTH_RADIO_MODE mode)
        {
            return ToReturnCode(BthGetMode(out mode));
        }

        internal static BluetoothReturnCode SetRadioMode(BTH_RADIO_MODE mode)
        {
            return ToReturnCode(BthSetMode(mode));
        }

        internal static BluetoothReturnCode GetLocalAddress(out ulong address)
        {
            return ToReturnCode(BthReadLocalAddr(out address));
        }

        internal static BluetoothReturnCode GetScanEnabledMask(out byte mask)
        {
            return ToReturnCode(BthReadScanEnableMask(out mask));
        }

        internal static BluetoothReturnCode SetScanEnabledMask(byte mask)
        {
            return ToReturnCode(BthWriteScanEnableMask(mask));
        }

        internal static BluetoothReturnCode GetLocalName(out string name)
        {
            var buffer = new StringBuilder(248);
            int length;
            var result = ToReturnCode(BthReadLocalName(buffer.Capacity, out length, buffer));
            name = result == BluetoothReturnCode.NoError ? buffer.ToString() : string.Empty;
            return result;
        }

        internal static BluetoothReturnCode SetLocalName(string name)
        {
            return ToReturnCode(BthWriteLocalName(name));
        }

        internal static BluetoothReturnCode ClearInquiryFilter()
        {
            return ToReturnCode(BthClearInquiryFilter());
        }

        internal static BluetoothReturnCode SetAuthenticationEnabled(bool enabled)
        {
            return ToReturnCode(BthWriteAuthenticationEnable((byte)(enabled ? 1 : 0)));
        }

        internal static BluetoothReturnCode InitSSP()
        {
            var configuration = new BTSSPConfigurationInfo { IOCapability = BTSSPIOCapability.BTSSPIO_KeyboardOnly, Flags = 0 };
            return ToReturnCode(BthSSPSetConfiguration(ref configuration));
        }

        internal static bool IsSPPSupported()
        {
            int supported;
            return BthSSPIsSupported(out supported) == 0 && supported != 0;
        }

        /// <summary>Runs an inquiry on a worker thread; results arrive as stack events.</summary>
        internal static BluetoothReturnCode StartInquiryAsync(int duration)
        {
            var thread = new Thread(() =>
            {
                uint count;
                var results = new BthInquiryResult[64];
                BthPerformInquiry(InquiryLap, (byte)duration, 0, (uint)results.Length, out count, results);
            }) { IsBackground = true, Name = "Bluetooth Inquiry" };
            thread.Start();
            return BluetoothReturnCode.NoError;
        }

        internal static BluetoothReturnCode CancelInquiry()
        {
            return ToReturnCode(BthCancelInquiry());
        }

        internal static BluetoothReturnCode RevokeLinkKey(BluetoothRemoteDevice device)
        {
            ulong address = device.Address;
            return ToReturnCode(BthRevokeLinkKey(ref address));
        }

        internal static BluetoothReturnCode RevokePIN(BluetoothRemoteDevice device)
        {
            ulong address = device.Address;
            return ToReturnCode(BthRevokePIN(ref address));
        }

        internal static BluetoothReturnCode PairRequestSimple(BluetoothRemoteDevice device, string pin)
        {
            ulong address = device.Address;
            var pinBytes = Encoding.ASCII.GetBytes(pin);
            return ToReturnCode(BthPairRequest(ref address, pinBytes.Length, pinBytes));
        }

        internal static BluetoothReturnCode PairRequestSSP(BluetoothRemoteDevice device)
        {
            ulong address = device.Address;
            return ToReturnCode(BthSSPPairRequest(ref address));
        }

        internal static BluetoothReturnCode SendPinCodeReplySSP(BluetoothRemoteDevice device, string pin)
        {
            ulong address = device.Address;
            var pinBytes = Encoding.ASCII.GetBytes(pin);
            return ToReturnCode(BthSSPPinCodeReply(ref address, pinBytes.Length, pinBytes));
        }

        /// <summary>Reads the paired devices the stack keeps in the registry, one key per address.</summary>
        internal static List<BluetoothRemoteDevice> GetPairedDeviceList(out BluetoothReturnCode error)
        {
            var devices = new List<BluetoothRemoteDevice>();
            error = BluetoothReturnCode.NoError;
            using (var key = Registry.LocalMachine.OpenSubKey(PairedDevicesKey))
            {
                if (key == null)
                {
                    return devices;
                }

                foreach (var name in key.GetSubKeyNames())
                {
                    ulong address;
                    if (!ulong.TryParse(name, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out address))
                    {
                        continue;
                    }

                    using (var deviceKey = key.OpenSubKey(name))
                    {
                        devices.Add(new BluetoothRemoteDevice(address, deviceKey == null ? string.Empty : deviceKey.GetValue("name", string.Empty) as string));
                    }
                }
            }

            return devices;
        }

        internal BluetoothReturnCode StartBluetoothNotifications()
        {
            _queueHandle = PointToPointMessageQueue.Create(0, BTEVENT.Size, true, PointToPointMessageQueue.Options.None);
            _queue = new PointToPointMessageQueue(_queueHandle);
            _notificationHandle = RequestBluetoothNotifications(NotificationClasses, _queueHandle);
            if (_notificationHandle == IntPtr.Zero)
            {
                return BluetoothReturnCode.NotAvailable;
            }

            _stop = false;
            _eventThread = new Thread(EventLoop) { IsBackground = true, Name = "Bluetooth Events" };
            _eventThread.Start();
            return BluetoothReturnCode.NoError;
        }

        internal BluetoothReturnCode StopBluetoothNotifications()
        {
            var result = BluetoothReturnCode.NoError;
            if (_notificationHandle != IntPtr.Zero)
            {
                result = StopBluetoothNotifications(_notificationHandle) ? BluetoothReturnCode.NoError : BluetoothReturnCode.StackError;
                _notificationHandle = IntPtr.Zero;
            }

            if (_eventThread != null)
            {
                _stop = true;
                _queue.AbortWait();
                _eventThread.Join(5000);
                _eventThread = null;
            }

            if (_queue != null)
            {
                _queue.Dispose();
                _queue = null;
                NativeMethods.CloseMsgQueue(_queueHandle);
                _queueHandle = IntPtr.Zero;
            }

            return result;
        }

        /// <summary>Lets the stack ask this process for PINs instead of showing its own dialog.</summary>
        internal BluetoothReturnCode RegisterSecurityUI()
        {
            _securityEvent = NativeMethods.CreateEvent(IntPtr.Zero, false, false, null);
            return ToReturnCode(BthSetSecurityUI(_securityEvent, 30000, 30000));
        }

        internal BluetoothReturnCode DeregisterSecurityUI()
        {
            var result = ToReturnCode(BthSetSecurityUI(IntPtr.Zero, 0, 0));
            if (_securityEvent != IntPtr.Zero)
            {
                NativeMethods.CloseHandle(_securityEvent);
                _securityEvent = IntPtr.Zero;
            }

            return result;
        }

        internal bool IsComPortInUse(uint port)
        {
            lock (_comPorts)
            {
                foreach (var entry in _comPorts.Values)
                {
                    if (entry.Key == port)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>Registers the serial port profile of the device as COM&lt;port&gt;:.</summary>
        internal BluetoothReturnCode RegisterBluetoothComPort(BluetoothRemoteDevice device, uint port)
        {
            var parameters = new PORTEMUPortParams
            {
                Address = device.Address,
                UuidService = SerialPortService,
                PortFlags = BluetoothRFComPortFlags.RemoteDcb | BluetoothRFComPortFlags.Authenticate
            };
            var handle = RegisterDevice("COM", (int)port, "btd.dll", ref parameters);
            if (handle == IntPtr.Zero)
            {
                return BluetoothReturnCode.StackError;
            }

            lock (_comPorts)
            {
                _comPorts[device.Address] = new KeyValuePair<uint, IntPtr>(port, handle);
            }

            _adapter.OnComPortConnected(device.Address, port);
            return BluetoothReturnCode.NoError;
        }

        internal uint GetBluetoothComPortNumber(BluetoothRemoteDevice device)
        {
            lock (_comPorts)
            {
                KeyValuePair<uint, IntPtr> entry;
                return _comPorts.TryGetValue(device.Address, out entry) ? entry.Key : 0;
            }
        }

        internal BluetoothReturnCode DeregisterBluetoothComPort(BluetoothRemoteDevice device)
        {
            KeyValuePair<uint, IntPtr> entry;
            lock (_comPorts)
            {
                if (!_comPorts.TryGetValue(device.Address, out entry))
                {
                    return BluetoothReturnCode.RemoteDeviceNotInUse;
                }

                _comPorts.Remove(device.Address);
            }

            var result = DeregisterDevice(entry.Value) ? BluetoothReturnCode.NoError : BluetoothReturnCode.StackError;
            _adapter.OnComPortDisconnected(device.Address, entry.Key);
            return result;
        }

        internal BluetoothReturnCode DeregisterAllBluetoothComPorts()
        {
            List<ulong> addresses;
            lock (_comPorts)
            {
                addresses = new List<ulong>(_comPorts.Keys);
            }

            var result = BluetoothReturnCode.NoError;
            foreach (var address in addresses)
            {
                result = Combine(result, DeregisterBluetoothComPort(new BluetoothRemoteDevice(address, string.Empty)));
            }

            return result;
        }

        public void Dispose()
        {
            StopBluetoothNotifications();
            DeregisterAllBluetoothComPorts();
        }

        private static BluetoothReturnCode ToReturnCode(int result)
        {
            if (result != 0 && Verbosity >= LogVerbosity.Error)
            {
                OssLogManager.WriteLog("BluetoothAdapterInternal: stack call failed with " + result);
            }

            return result == 0 ? BluetoothReturnCode.NoError : BluetoothReturnCode.StackError;
        }

        private void EventLoop()
        {
            var buffer = new byte[BTEVENT.Size];
            while (!_stop)
            {
                if (!_queue.Wait() || _stop)
                {
                    continue;
                }

                if (_queue.Read(buffer, buffer.Length) < BTEVENT.Size)
                {
                    continue;
                }

                var btEvent = new BTEVENT(buffer);
                Dispatch((BluetoothEvents)btEvent.EventId, btEvent.GetData());
            }
        }

        private void Dispatch(BluetoothEvents id, IBT_EVENT_BASE data)
        {
            if (Verbosity >= LogVerbosity.Trace)
            {
                OssLogManager.WriteLog("BluetoothAdapterInternal: event " + id + " " + data);
            }

            switch (id)
            {
                case BluetoothEvents.BTE_INQUIRY_STARTED:
                    _adapter.OnInquiryStarted();
                    break;
                case BluetoothEvents.BTE_INQUIRY_RESULT:
                    var result = (BT_INQUIRY_RESULT_EVENT)data;
                    _adapter.OnDeviceDiscovered(new BluetoothRemoteDevice(result.Address, result.Name));
                    break;
                case BluetoothEvents.BTE_INQUIRY_COMPLETE:
                    _adapter.OnInquiryCompleted();
                    break;
                case BluetoothEvents.BTE_INQUIRY_CANCEL:
                    _adapter.OnInquiryCancel();
                    break;
                case BluetoothEvents.BTE_SSP_PIN_CODE_REQUEST:
                    _adapter.OnPairingPinCodeRequest();
                    break;
                case BluetoothEvents.BTE_SSP_PAIRING_COMPLETE:
                    var pairing = (BT_SSP_PAIRING_COMPLETE_EVENT)data;
                    _adapter.OnPairingCompleted(pairing.Status == BluetoothErrorCodes.Success ? BluetoothReturnCode.NoError : BluetoothReturnCode.AuthenticationError);
                    break;
                case BluetoothEvents.BTE_CONNECTION_AUTH_FAILURE:
                    _adapter.OnPairingCompleted(BluetoothReturnCode.AuthenticationError);
                    break;
                case BluetoothEvents.BTE_STACK_UP:
                case BluetoothEvents.BTE_STACK_DOWN:
                case BluetoothEvents.BTE_LOCAL_NAME:
                case BluetoothEvents.BTE_SCAN_MODE:
                case BluetoothEvents.BTE_KEY_NOTIFY:
                case BluetoothEvents.BTE_KEY_REVOKED:
                    _adapter.OnAdapterStateChanged();
                    break;
            }
        }

        [DllImport(StackLibrary)]
        private static extern int BthGetHardwareStatus(out int status);

        [DllImport(StackLibrary)]
        private static extern int BthGetMode(out BTH_RADIO_MODE mode);

        [DllImport(StackLibrary)]
        private static extern int BthSetMode(BTH_RADIO_MODE mode);

        [DllImport(StackLibrary)]
        private static extern int BthReadLocalAddr(out ulong address);

        [DllImport(StackLibrary)]
        private static extern int BthReadScanEnableMask(out byte mask);

        [DllImport(StackLibrary)]
        private static extern int BthWriteScanEnableMask(byte mask);

        [DllImport(StackLibrary, CharSet = CharSet.Unicode)]
        private static extern int BthReadLocalName(int bufferSize, out int required, StringBuilder name);

        [DllImport(StackLibrary, CharSet = CharSet.Unicode)]
        private static extern int BthWriteLocalName(string name);

        [DllImport(StackLibrary)]
        private static extern int BthClearInquiryFilter();

        [DllImport(StackLibrary)]
        private static extern int BthWriteAuthenticationEnable(byte enable);

        [DllImport(StackLibrary)]
        private static extern int BthSSPSetConfiguration(ref BTSSPConfigurationInfo configuration);

        [DllImport(StackLibrary)]
        private static extern int BthSSPIsSupported(out int supported);

        [DllImport(StackLibrary)]
        private static extern int BthPerformInquiry(int lap, byte length, byte maxResponses, uint bufferSize, out uint count, [Out] BthInquiryResult[] results);

        [DllImport(StackLibrary)]
        private static extern int BthCancelInquiry();

        [DllImport(StackLibrary)]
        private static extern int BthRevokeLinkKey(ref ulong address);

        [DllImport(StackLibrary)]
        private static extern int BthRevokePIN(ref ulong address);

        [DllImport(StackLibrary)]
        private static extern int BthPairRequest(ref ulong address, int pinLength, byte[] pin);

        [DllImport(StackLibrary)]
        private static extern int BthSSPPairRequest(ref ulong address);

        [DllImport(StackLibrary)]
        private static extern int BthSSPPinCodeReply(ref ulong address, int pinLength, byte[] pin);

        [DllImport(StackLibrary)]
        private static extern int BthSetSecurityUI(IntPtr hEvent, int msTimeout, int msReplyTimeout);

        [DllImport(StackLibrary)]
        private static extern IntPtr RequestBluetoothNotifications(uint flags, IntPtr hMsgQ);

        [DllImport(StackLibrary)]
        private static extern bool StopBluetoothNotifications(IntPtr h);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr RegisterDevice(string prefix, int index, string lib, ref PORTEMUPortParams info);

        [DllImport("coredll.dll")]
        private static extern bool DeregisterDevice(IntPtr handle);
    }
}
