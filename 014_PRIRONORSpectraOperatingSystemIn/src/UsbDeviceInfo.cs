using System;
using System.Globalization;
using System.Text;
using PRIRONOR.Spectra.DdkWrapper;
using log4net;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// This class contains the well-known pieces of information about
    /// a given USB device. <para/>
    /// </summary>
    public class UsbDeviceInfo
    {
        #region Private Constants #######################################
        /// <summary>
        /// The number of times the native device info call is repeated
        /// after it failed.
        /// </summary>
        private const int MaximalTrialsOfDeviceInfoCalls = 10;
        #endregion Private Constants ####################################

        #region Private Fields ##########################################
        private readonly string _friendlyName;
        private readonly int _vendorId;
        private readonly int _productId;
        private readonly string _serialNumber;
        #endregion Private Fields #######################################

        #region Construction and destruction ############################
        /// <summary>
        /// Prevents a default instance of the UsbDeviceInfo class from being created.
        /// </summary>
        private UsbDeviceInfo()
        {

        }

        /// <summary>
        /// Initializes a new instance of the UsbDeviceInfo class.
        /// </summary>
        /// <param name="friendlyName">The friendly name of the device.</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        private UsbDeviceInfo(string friendlyName, int vendorId, int productId, string serialNumber)
        {
            _friendlyName = friendlyName;
            _vendorId = vendorId;
            _productId = productId;
            _serialNumber = serialNumber;
        }
        #endregion Construction and destruction #########################

        #region Public properties #######################################
        /// <summary>
        /// Gets FriendlyName, the device name the info was read for.
        /// </summary>
        public string FriendlyName { get { return _friendlyName; } }
        /// <summary>
        /// Gets VendorId.
        /// </summary>
        public int VendorId { get { return _vendorId; } }
        /// <summary>
        /// Gets ProductId.
        /// </summary>
        public int ProductId { get { return _productId; } }
        /// <summary>
        /// Gets SerialNumber.
        /// </summary>
        public string SerialNumber { get { return _serialNumber; } }
        #endregion Public properties ####################################

        #region Public methods ##########################################

        /// <summary>
        /// Reads the info.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>The device info or null if it could not be read.</returns>
        /// <exception cref="ArgumentNullException">the devicename is null</exception>
        public static UsbDeviceInfo ReadInfo(string deviceName)
        {
            return ReadInfo(deviceName, false);
        }

        /// <summary>
        /// Reads USB device info.
        /// </summary>
        /// <param name="deviceName">The device name prefix is "USB\\". </param>
        /// <param name="throwOnError">if set to true an exception will be thrown if the device info cannot be read otherwise null will be returned.</param>
        /// <returns>The device info.</returns>
        /// <exception cref="ArgumentNullException">the devicename is null</exception>
        public static UsbDeviceInfo ReadInfo(string deviceName, bool throwOnError)
        {
            if (deviceName == null)
            {
                throw new ArgumentNullException("deviceName");
            }

            StringBuilder serialNumber = new StringBuilder();
            // Reserves 256 characters so that the native call has a buffer to write the serial
            // number into.
            serialNumber.EnsureCapacity(256);

            int vid,pid;

            // size starts as the buffer capacity and is passed by ref, so the native call can
            // change it between retries.
            int size = serialNumber.Capacity;

            bool success = false;

            int count = 0;

            // Uses do-while so the call runs at least once; with count <= 10 the loop makes at
            // most 11 attempts, one first try plus ten retries.
            do
            {
                success = NativeMethods.OssUsbGetDeviceInfo(deviceName, out vid, out pid, serialNumber, ref size);
                count++;
	            // The values are logged even on a failed attempt, so vid, pid and the serial
	            // number may still hold whatever the native call left in them.
	            Logger.DebugFormat(CultureInfo.InvariantCulture,"Oss returned UsbDeviceInfo for device {0} with VID {1}, PID {2}, SN {3} counter {4}", deviceName, vid, pid, serialNumber, count);
            } while (!success && count <= MaximalTrialsOfDeviceInfoCalls);

            // If the last attempt failed, the caller gets either the Win32 error or null,
            // depending on throwOnError.
            if (!success)
            {
                if (throwOnError)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
                else
                {
                    return null;
                }
            }

            // The friendly name is just the deviceName that was passed in; it is not read from the
            // device.
            return new UsbDeviceInfo(deviceName, vid, pid, serialNumber.ToString());
        }

        #endregion Public methods #######################################

        #region Private Static Fields ###################################
        /// <summary>
        /// The logger is a static readonly field initialised with the type, so it is already set up
        /// before ReadInfo first runs.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UsbDeviceInfo));
        #endregion Private Static Fields ################################

    }
}
