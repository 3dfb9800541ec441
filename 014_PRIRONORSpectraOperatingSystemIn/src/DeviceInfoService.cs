/*
 * Reads device identity from the native OS layer and exposes it as properties. Each version
 * property and the platform name are fetched on first read and kept in a field, so later reads
 * make no native call. A failed native call throws through ExceptionTranslator before the field is
 * set, which leaves it null and makes the next read try again. ProductId and HardwareId share one
 * native query and are read anew on every access, and DisplayId returns a fixed -1. The caches
 * have no locking, so two threads reading a property for the first time may both make the native
 * call.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Text;
    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>Provides device information.</summary>
    internal class DeviceInfoService : IDeviceInfoService
    {
        /// <summary>
        /// Each version field doubles as the "already read" flag: null means the native layer has
        /// not yet been asked.
        /// </summary>
        private Version _romVersion;
        private Version _osimageVersion;
        private Version _xldrVersion;
        private Version _ebootVersion;
        private Version _bspVersion;
        private Version _operatingSystemVersion;
        /// <summary>
        /// Null means not yet read; an empty name from the native layer is cached like any other
        /// value and not fetched again.
        /// </summary>
        private string _platformName;

        #region Constructors

        /// <summary>Initializes a new instance of the DeviceInfoService class.</summary>
        public DeviceInfoService()
        {
        }

        #endregion

        #region IDeviceInfoService Members

        /// <summary>Gets the version information (Major.Minor.Build.Revision) for the device ROM.</summary>
        public Version RomVersion
        {
            get
            {
                if (_romVersion == null)
                {
                    int major, minor, build, revision;
                    // The native call fills all four parts through out parameters; they are used
                    // only when it reports success.
                    bool success = NativeMethods.OssInfoGetRomVersion(out major, out minor, out build, out revision);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    // Version rejects negative parts with ArgumentOutOfRangeException, so a
                    // negative value from the native layer fails here and is not cached.
                    _romVersion = new Version(major, minor, build, revision);
                }

                return _romVersion;
            }
        }

        /// <summary>Gets the version information (Major.Minor.Build.Revision) for the operating system that is running.</summary>
        public Version OSImageVersion
        {
            get
            {
                if (_osimageVersion == null)
                {
                    int major, minor, build, revision;
                    // Same fetch-check-cache sequence as RomVersion, against the OS image query.
                    bool success = NativeMethods.OssInfoGetOSImageVersion(out major, out minor, out build, out revision);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    _osimageVersion = new Version(major, minor, build, revision);
                }

                return _osimageVersion;
            }
        }

        /// <summary>Gets the X-Loader (startup component) version information (Major.Minor.Build.Revision).</summary>
        public Version XldrVersion
        {
            get
            {
                if (_xldrVersion == null)
                {
                    int major, minor, build, revision;
                    // Same fetch-check-cache sequence, against the X-Loader query.
                    bool success = NativeMethods.OssInfoGetXldrVersion(out major, out minor, out build, out revision);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    _xldrVersion = new Version(major, minor, build, revision);
                }

                return _xldrVersion;
            }
        }

        /// <summary>Gets the EBoot (boot loader) version information (Major.Minor.Build.Revision).</summary>
        public Version EBootVersion
        {
            get
            {
                if (_ebootVersion == null)
                {
                    int major, minor, build, revision;
                    // Same fetch-check-cache sequence, against the EBoot query.
                    bool success = NativeMethods.OssInfoGetEBootVersion(out major, out minor, out build, out revision);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    _ebootVersion = new Version(major, minor, build, revision);
                }

                return _ebootVersion;
            }
        }

        /// <summary>Gets the BSP (Board Support Package) version information (Major.Minor.Build.Revision).</summary>
        public Version BoardSupportPackageVersion
        {
            get
            {
                if (_bspVersion == null)
                {
                    int major, minor, build, revision;
                    // Same fetch-check-cache sequence, against the board support package query.
                    bool success = NativeMethods.OssInfoGetBspVersion(out major, out minor, out build, out revision);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    _bspVersion = new Version(major, minor, build, revision);
                }

                return _bspVersion;
            }
        }

        /// <summary>Gets the operating system version information (Major.Minor.Build).</summary>
        public Version OperatingSystemVersion
        {
            get
            {
                if (_operatingSystemVersion == null)
                {
                    int major, minor, build;
                    // This query yields only three parts, unlike the other version properties.
                    bool success = NativeMethods.OssInfoGetOSVersion(out major, out minor, out build);
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                    // With the three-argument constructor the resulting Version has Revision -1,
                    // so comparisons with four-part versions need care.
                    _operatingSystemVersion = new Version(major, minor, build);
                }

                return _operatingSystemVersion;
            }
        }

        /// <summary>Gets the platform name.</summary>
        public string PlatformName
        {
            get
            {
                if (_platformName == null)
                {
                    // The name is fetched with a two-call pattern: the first call passes an empty
                    // buffer with size 0 to learn the needed length.
                    StringBuilder platformName = new StringBuilder();
                    int size = 0;
                    bool success = NativeMethods.OssInfoGetPlatformName(platformName, ref size);

                    // Only an insufficient-buffer failure leads to a retry; any other first-call
                    // failure falls through to the throw below.
                    if (!success && Marshal.GetLastWin32Error() == SharedNativeMethods.ErrorInsufficientBuffer)
                    {
                        // The native call has written the required length into size; for example a
                        // reported 32 grows the builder's capacity to at least 32 before the
                        // second call.
                        platformName.EnsureCapacity(size);
                        success = NativeMethods.OssInfoGetPlatformName(platformName, ref size);
                    }

                    // Covers both a non-buffer failure on the first call and any failure on the
                    // retry.
                    if (!success)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    _platformName = platformName.ToString();
                }

                return _platformName;
            }
        }

        /// <summary>Gets the device product ID.</summary>
        public int ProductId
        {
            get 
            {
                int unused;
                int productId;
                // One native query returns both product and hardware IDs; the hardware value is
                // discarded here, so reading ProductId and HardwareId costs two calls.
                bool success = NativeMethods.OssInfoGetHardwareInfo(out productId, out unused);
                if (!success)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }

                // Not cached, unlike the version properties, so each read reflects the native
                // layer's current answer.
                return productId;
            }
        }

        /// <summary>Gets the device hardware ID.</summary>
        public int HardwareId
        {
            get
            {
                int unused;
                int hardwareId;
                // Mirror of ProductId: the product value is discarded and the hardware value
                // returned.
                bool success = NativeMethods.OssInfoGetHardwareInfo(out unused, out hardwareId);
                if (!success)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }

                return hardwareId;
            }
        }

        /// <summary>Gets the display resolution and standard factory setting for canned display images.</summary>
        public int DisplayId
        {
            get 
            {
                // Currently this is not supported - use a dummy value (-1) 
                return -1;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Nothing native is held between calls and the cached values are managed objects, so there
        /// is nothing to release.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
        }

        #endregion
    }
}
