/*
 * Wraps FTDI D2XX native calls behind IFtdiDriverExtension. Open obtains a device handle with
 * FT_OpenEx, and the other calls pass that handle to FT_SetBitMode, FT_GetBitMode, FT_GetStatus
 * and FT_SetEventNotification. Close and disposal release it with FT_Close. Each native FT_STATUS
 * result is logged at debug level and mapped to FtdiDriverStatus through ConvertStatus. Open must
 * succeed first, because until then the stored handle is IntPtr.Zero.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Defines the <see cref="FtdiDriverAdapter" />
    /// </summary>
    internal class FtdiDriverAdapter : IFtdiDriverExtension
    {
        /// <summary>
        /// Defines the Logger
        /// </summary>
        private static readonly log4net.ILog Logger = LogManager.GetLogger(typeof(FtdiDriverAdapter));

        /// <summary>
        /// Defines the _deviceEventHandle
        /// </summary>
        private IntPtr _deviceEventHandle = IntPtr.Zero;

        /// <summary>
        /// Defines the _disposed
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Defines the _deviceIdentifier
        /// </summary>
        private string _deviceIdentifier;

        /// <summary>
        /// The SetEventNotification
        /// </summary>
        /// <param name="mask">The mask<see cref="uint"/></param>
        /// <param name="waitHandle">The waitHandle<see cref="IntPtr"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus SetEventNotification(uint mask, IntPtr waitHandle)
        {
            // Passes the event mask and the Win32 wait handle to the driver, which then signals
            // that handle on the selected events; a thread blocked in WaitForMultipleObjects can
            // wake on device activity this way.
            FT_STATUS ftStatus = FtdiNativeMethods.FT_SetEventNotification(this._deviceEventHandle, mask, waitHandle);
            Logger.DebugFormat(
                "FT_SetEventNotification for device with identifier {0} returned with status {1}",
                this._deviceIdentifier,
                ftStatus);

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The GetStatus
        /// </summary>
        /// <param name="eventDWord">The eventDWord<see cref="uint"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus GetStatus(out uint eventDWord)
        {
            uint rxByteCount = 0;
            uint txByteCount = 0;
            uint eventStatus = 0;

            // The receive and transmit byte counts are filled in but discarded; only the event
            // status is handed back to the caller.
            var ftStatus = FtdiNativeMethods.FT_GetStatus(
                this._deviceEventHandle,
                ref rxByteCount,
                ref txByteCount,
                ref eventStatus);

            if (ftStatus == FT_STATUS.FT_OK)
            {
                eventDWord = eventStatus;
                Logger.DebugFormat(
                    "FT_GetStatus for device with identifier {0} successfully read the device status {1}",
                    this._deviceIdentifier,
                    eventStatus);
            }
            else
            {
                // On failure the out value is 0, so the caller gets no stale event word and must
                // check the returned status.
                eventDWord = 0;
                Logger.DebugFormat(
                    "FT_GetStatus for device with identifier {0} returned with status {1}",
                    this._deviceIdentifier,
                    ftStatus);
            }

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The SetValue
        /// </summary>
        /// <param name="data">The data<see cref="byte"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus SetValue(byte data)
        {
            // The mode argument is fixed at 0x20, so every write uses the same bit mode, and the
            // data byte alone carries the new pin state.
            FT_STATUS ftStatus = FtdiNativeMethods.FT_SetBitMode(this._deviceEventHandle, data, 0x20);

            Logger.DebugFormat(
                "FT_SetBitMode for device with identifier {0} returned with status {1} => value set {2}",
                this._deviceIdentifier,
                ftStatus,
                data);

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The GetValue
        /// </summary>
        /// <param name="data">The data<see cref="byte"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus GetValue(out byte data)
        {
            byte bitMode = 0;

            // Reads the current pin byte. On success it is logged both as decimal and as binary,
            // so 5 appears as "5 - 101".
            FT_STATUS ftStatus = FtdiNativeMethods.FT_GetBitMode(this._deviceEventHandle, ref bitMode);

            if (ftStatus == FT_STATUS.FT_OK)
            {
                data = bitMode;

                Logger.DebugFormat(
                    "FT_GetBitMode for device with identifier {0} successfully read the device bits {1} - {2}",
                    this._deviceIdentifier,
                    bitMode.ToString(CultureInfo.InvariantCulture),
                    Convert.ToString(bitMode, 2));
            }
            else
            {
                // 0 on failure, so callers must rely on the returned status rather than on the
                // byte.
                data = 0;

                Logger.DebugFormat(
                    "FT_GetBitMode for device with identifier {0} returned with status {1}",
                    this._deviceIdentifier,
                    ftStatus);
            }

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The Open
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus Open(string deviceIdentifier)
        {
            // A null, empty or whitespace identifier throws before any native call is made.
            ParameterHelper.ThrowIfNullOrWhiteSpace(deviceIdentifier, "deviceIdentifier");
            IntPtr ftHandle = IntPtr.Zero;
            // The identifier is passed as ASCII bytes together with a fixed open flag of 1u.
            FT_STATUS ftStatus = FtdiNativeMethods.FT_OpenEx(
                            Encoding.ASCII.GetBytes(deviceIdentifier),
                            1u,
                            out ftHandle);

            // The handle and identifier are stored only on success. After a failed open, the log
            // below shows the previous identifier, which is null on a new adapter.
            if (ftStatus == FT_STATUS.FT_OK)
            {
                this._deviceIdentifier = deviceIdentifier;
                this._deviceEventHandle = ftHandle;
            }

            Logger.DebugFormat(
                "FT_OpenEx for device with identifier {0} returned with status {1}",
                this._deviceIdentifier,
                ftStatus);

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The Close
        /// </summary>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        public FtdiDriverStatus Close()
        {
            FT_STATUS ftStatus = FtdiNativeMethods.FT_Close(this._deviceEventHandle);

            // The handle is cleared only when FT_Close succeeds. After a failure it stays set, so
            // a later Dispose calls Close again.
            if (ftStatus == FT_STATUS.FT_OK)
            {
                this._deviceEventHandle = IntPtr.Zero;
            }

            Logger.DebugFormat(
               "FT_Close for device with identifier {0} returned with status {1}",
               this._deviceIdentifier,
               ftStatus);

            return ConvertStatus(ftStatus);
        }

        /// <summary>
        /// The ConvertStatus
        /// </summary>
        /// <param name="ftdiStatus">The ftdiStatus<see cref="FT_STATUS"/></param>
        /// <returns>The <see cref="FtdiDriverStatus"/></returns>
        private static FtdiDriverStatus ConvertStatus(FT_STATUS ftdiStatus)
        {
            var status = ftdiStatus;

            // Listed codes map one to one. Any value not listed also becomes OTHER_ERROR, the same
            // as FT_OTHER_ERROR itself.
            switch (status)
            {
                case FT_STATUS.FT_DEVICE_NOT_FOUND:
                    return FtdiDriverStatus.DEVICE_NOT_FOUND;
                case FT_STATUS.FT_DEVICE_NOT_OPENED:
                    return FtdiDriverStatus.DEVICE_NOT_OPENED;
                case FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_ERASE:
                    return FtdiDriverStatus.DEVICE_NOT_OPENED_FOR_ERASE;
                case FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_WRITE:
                    return FtdiDriverStatus.DEVICE_NOT_OPENED_FOR_WRITE;
                case FT_STATUS.FT_EEPROM_ERASE_FAILED:
                    return FtdiDriverStatus.EEPROM_ERASE_FAILED;
                case FT_STATUS.FT_EEPROM_NOT_PRESENT:
                    return FtdiDriverStatus.EEPROM_NOT_PRESENT;
                case FT_STATUS.FT_EEPROM_NOT_PROGRAMMED:
                    return FtdiDriverStatus.EEPROM_NOT_PROGRAMMED;
                case FT_STATUS.FT_EEPROM_READ_FAILED:
                    return FtdiDriverStatus.EEPROM_READ_FAILED;
                case FT_STATUS.FT_EEPROM_WRITE_FAILED:
                    return FtdiDriverStatus.EEPROM_WRITE_FAILED;
                case FT_STATUS.FT_FAILED_TO_WRITE_DEVICE:
                    return FtdiDriverStatus.FAILED_TO_WRITE_DEVICE;
                case FT_STATUS.FT_INSUFFICIENT_RESOURCES:
                    return FtdiDriverStatus.INSUFFICIENT_RESOURCES;
                case FT_STATUS.FT_INVALID_ARGS:
                    return FtdiDriverStatus.INVALID_ARGS;
                case FT_STATUS.FT_INVALID_BAUD_RATE:
                    return FtdiDriverStatus.INVALID_BAUD_RATE;
                case FT_STATUS.FT_INVALID_HANDLE:
                    return FtdiDriverStatus.INVALID_HANDLE;
                case FT_STATUS.FT_INVALID_PARAMETER:
                    return FtdiDriverStatus.INVALID_PARAMETER;
                case FT_STATUS.FT_IO_ERROR:
                    return FtdiDriverStatus.IO_ERROR;
                case FT_STATUS.FT_OK:
                    return FtdiDriverStatus.OK;
                case FT_STATUS.FT_OTHER_ERROR:
                    return FtdiDriverStatus.OTHER_ERROR;
                default:
                    return FtdiDriverStatus.OTHER_ERROR;
            }
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/></param>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }
            // Runs for both Dispose and the finalizer, because the native handle belongs to this
            // object even when disposing is false. The handle is zeroed whatever Close returned,
            // so no second close follows.
            if (this._deviceEventHandle != IntPtr.Zero)
            {
                this.Close();
                this._deviceEventHandle = IntPtr.Zero;
            }

            // Marks the adapter disposed, so a later Dispose or the finalizer returns at once.
            this._disposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="FtdiDriverAdapter"/> class.
        /// </summary>
        ~FtdiDriverAdapter()
        {
            this.Dispose(false);
        }
    }
}
