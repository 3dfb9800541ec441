using System;
using System.Runtime.InteropServices;
using System.Text;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.Spectra.DdkWrapper
{
    /// <summary>
    /// Platform invokes into the terminal's operating system (coredll.dll) and the OEM's OS
    /// services library (Oss.dll) that the operating system interface uses.
    /// </summary>
    internal static class NativeMethods
    {
        private const string CoreDll = "coredll.dll";

        private const string OssDll = "Oss.dll";

        // Kernel objects: events, waits, message queues, files and devices

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ResetEvent(IntPtr hEvent);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int WaitForMultipleObjects(int nCount, IntPtr[] lpHandles, bool fWaitAll, uint dwMilliseconds);

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateMsgQueue(string lpszName, MSGQUEUEOPTIONS lpOptions);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ReadMsgQueue(IntPtr hMsgQ, byte[] lpBuffer, int cbBufferSize, out int lpNumberOfBytesRead, int dwTimeout, out int pdwFlags);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool WriteMsgQueue(IntPtr hMsgQ, byte[] lpBuffer, int cbDataSize, int dwTimeout, int dwFlags);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool CloseMsgQueue(IntPtr hMsgQ);

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFile(string lpFileName, NativeEnums.FileAccess dwDesiredAccess, NativeEnums.ShareMode dwShareMode, IntPtr lpSecurityAttributes, NativeEnums.CreateDisposition dwCreationDisposition, NativeEnums.FlagsAndAttribute dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, byte[] lpInBuffer, int nInBufferSize, byte[] lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, [In, Out] NDISUIO_QUERY_OID lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, NDISUIO_REQUEST_NOTIFICATION lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int LoadLibrary(string lpLibFileName);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int RegFlushKey(IntPtr hKey);

        // Power management

        [DllImport(CoreDll, SetLastError = true)]
        public static extern IntPtr RequestPowerNotifications(IntPtr hMsgQ, int flags);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int StopPowerNotifications(IntPtr hNotif);

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SetSystemPowerState(string psState, int stateFlags, int options);

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SetDevicePower(string pvDevice, int deviceFlags, NativeConstants.DevicePowerState deviceState);

        // Time

        [DllImport(CoreDll, SetLastError = true)]
        public static extern void GetLocalTime(byte[] lpSystemTime);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool SetLocalTime(byte[] lpSystemTime);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern void GetSystemTime(byte[] lpSystemTime);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool SetSystemTime(byte[] lpSystemTime);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern uint GetTimeZoneInformationId();

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool SetTimeZoneInformationById(uint id);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern uint GetTimeZoneList(byte[] lpTimeZoneList, uint count);

        // Audio and network

        [DllImport(CoreDll, SetLastError = true)]
        public static extern MMRESULT WaveOutGetVolume(IntPtr hwo, out uint pdwVolume);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern MMRESULT WaveOutSetVolume(IntPtr hwo, uint dwVolume);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int NotifyAddrChange(ref IntPtr handle, IntPtr overlapped);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern int sethostname(byte[] pName, int cName);

        // Shell splash screen

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ShellShowSplashScreen();

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ShellHideSplashScreen();

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ShellIsSplashScreenVisible();

        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool ShellWriteSplashScreenText(int locationId, string text, bool bold);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ShellClearSplashScreen();

        // OS services: status light

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightInfo(out bool brightnessSupported, out bool colorsSupported, out int min, out int max);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightBrightnessGet(out int brightness);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightBrightnessSet(int brightness);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightColorGet(out int red, out int green, out int blue);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightColorSet(int red, int green, int blue);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightConfigGet(out int timeout, out int resolution);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssStatusLightConfigSet(int timeout, int resolution);

        // OS services: backlight

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightInfo(out bool enableSupported, out bool adjustmentSupported, out int min, out int max);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightEnabled(out bool enabled);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightEnable();

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightDisable();

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightBrightnessGet(out int brightness);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightBrightnessSet(int brightness);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightBrightnessTarget(out int target);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightConfigGet(out int speed, out int resolution);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssBacklightConfigSet(int speed, int resolution);

        // OS services: GPIO

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssGpioInfo(int id, out int type, StringBuilder vendor, ref int vendorSize, StringBuilder board, ref int boardSize);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioGet(int id, out int value);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioSet(int id, int value);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioGetTarget(int id, out int target);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioPwmInfo(int id, out int min, out int max);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioPwmConfigGet(int id, out int speed, out int resolution);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioPwmConfigSet(int id, int speed, int resolution);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioResetConfigGet(int id, out int resetTime);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioResetConfigSet(int id, int resetTime);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioGetInputMask(int id, out int mask);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioSetInputMask(int id, int mask);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioReset(int id);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioToOutput(int id);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioToInput(int id);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioWaitInputEvent(int id, out int inputEvent);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioWaitInputEventEx(int id, int timeout, out int inputEvent);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssGpioSetPullMode(int id, int mode);

        // OS services: device information

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetRomVersion(out int major, out int minor, out int build, out int revision);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetOSImageVersion(out int major, out int minor, out int build, out int revision);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetXldrVersion(out int major, out int minor, out int build, out int revision);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetEBootVersion(out int major, out int minor, out int build, out int revision);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetBspVersion(out int major, out int minor, out int build, out int revision);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetOSVersion(out int major, out int minor, out int build);

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssInfoGetPlatformName(StringBuilder platformName, ref int size);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssInfoGetHardwareInfo(out int productId, out int hardwareId);

        // OS services: images, power and control

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssUpdateOperatingSystem(string imagePath);

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssUpdateBootLoader(string imagePath);

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssReadBootLoaderConfig(string configFilePath);

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssWriteBootLoaderConfig(string configFilePath);

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssUpdateBootSplashScreen(string imagePath);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssControlReboot(int rebootDelay);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssControlFactoryReset(int type, int rebootDelay);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssPowerAudioEnabled(out bool enabled);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssPowerAudioEnable();

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssPowerAudioDisable();

        // OS services: USB

        [DllImport(OssDll, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssUsbGetDeviceInfo(string deviceName, out int vendorId, out int productId, StringBuilder serialNumber, ref int size);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssUsbFnKeyboardIsConnected(ref bool connected);

        [DllImport(OssDll, SetLastError = true)]
        public static extern bool OssUsbFnWriteString(byte[] data, int size);
    }
}
