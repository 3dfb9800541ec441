/*
 * Declares P/Invoke entry points into the FTDI D2XX driver library, each returning FT_STATUS
 * marshaled as a 4-byte unsigned value. The handle that FT_OpenEx returns is the first argument of
 * every other call here.
 */
using System;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    /// <summary>
    /// Native imports of the FTDI D2XX driver.
    /// </summary>
    internal class FtdiNativeMethods
    {
        /// <summary>
        /// The device string is passed as a raw byte array, so the caller picks its encoding and
        /// any terminating zero.
        /// </summary>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_OpenEx(byte[] devstring, uint ftFlags, out IntPtr ftHandle);

        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_Close(IntPtr ftHandle);

        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_SetBitMode(IntPtr ftHandle, byte ucMask, byte ucMode);

        /// <summary>
        /// The driver writes the result byte back through the ref parameter.
        /// </summary>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_GetBitMode(IntPtr ftHandle, ref byte ucMode);

        /// <summary>
        /// waitHandle is a native event handle that the driver signals when an event selected by
        /// mask occurs.
        /// </summary>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_SetEventNotification(IntPtr ftHandle, UInt32 mask, IntPtr waitHandle);

        /// <summary>
        /// The driver fills in all three counters through the ref parameters.
        /// </summary>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern FT_STATUS FT_GetStatus(IntPtr ftHandle, ref UInt32 rxBytes, ref UInt32 txBytes, ref UInt32 eventDWord);
    }
}
