namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;

    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>
    /// Service used to manage the operating system image.
    /// </summary>
    /// <remarks>
    /// This service wraps the OS Services (OSS) library provided by the OEM.
    /// </remarks>
    internal class OperatingSystemImageInstallerService : 
        IOperatingSystemImageInstallerService, IDisposable
    {
        /// <summary>
        /// A reference to the power control service.
        /// </summary>
        private readonly IPowerControlService _powerControlService;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingSystemImageInstallerService"/> class.
        /// </summary>
        /// <param name="powerControlService">The power control service.</param>
        /// <remarks>
        /// This constructor is only intended for use within this component (not by clients).
        /// </remarks>
        internal OperatingSystemImageInstallerService(IPowerControlService powerControlService)
        {
            // The parameterless constructor passes a power control service of its own.
            _powerControlService = powerControlService;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingSystemImageInstallerService"/> class.
        /// </summary>
        public OperatingSystemImageInstallerService()
            : this(new PowerControlService())
        {
        }

        /// <summary>
        /// Installs the operating system image.
        /// </summary>
        /// <param name="imagePath">The path to the OS image.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void InstallOperatingSystem(string imagePath)
        {
            // The existence check runs before the native call, so a missing file surfaces as
            // FileNotFoundException rather than as a translated Win32 error.
            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Operating System Image file '{0}' not found.", 
                        imagePath));
            }

            // A false result means the native layer failed; the cause is read from the last Win32
            // error, so no other native call may run between this call and the translation.
            bool result = NativeMethods.OssUpdateOperatingSystem(imagePath);

            if (!result)
            {
                // This turns the thread's last Win32 error code into a managed exception.
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Installs the boot loader image.
        /// </summary>
        /// <param name="imagePath">The path to the bootloader image.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void InstallBootLoader(string imagePath)
        {
            // Like the OS image, a missing bootloader file is rejected before anything is handed
            // to the native library.
            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Bootloader Image file '{0}' not found.", 
                        imagePath));
            }

            // The result must be checked right away so that the last Win32 error still belongs to
            // this call.
            bool result = NativeMethods.OssUpdateBootLoader(imagePath);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Reads the boot loader configuration.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        /// <param name="configFilePath">The path to the bootloader configuration image.</param>
        public void ReadBootLoaderConfiguration(string configFilePath)
        {
            // There is no existence check here, since this call reads the configuration out to the
            // given path and the file need not exist yet.
            bool result = NativeMethods.OssReadBootLoaderConfig(configFilePath);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Writes the boot loader configuration.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        /// <param name="configFilePath">The path to the bootloader configuration image.</param>
        public void WriteBootLoaderConfiguration(string configFilePath)
        {
            // Writing needs an existing source file, so a missing path is rejected before the
            // native call.
            if (!File.Exists(configFilePath))
            {
                throw new FileNotFoundException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Bootloader Configuration file '{0}' not found.", 
                        configFilePath));
            }

            bool result = NativeMethods.OssWriteBootLoaderConfig(configFilePath);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Installs the splash screen.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        /// <param name="imagePath">The path to the splash screen image.</param>
        public void InstallSplashScreen(string imagePath)
        {
            // The splash screen file must exist before the native update is attempted.
            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Splashscreen Bitmap file '{0}' not found.", 
                        imagePath));
            }

            bool result = NativeMethods.OssUpdateBootSplashScreen(imagePath);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Reboots the system.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void Reboot()
        {
            // A delay of 0 means the reboot is requested with no wait.
            this.Reboot(0);
        }

        /// <summary>
        /// Reboots the system.
        /// </summary>
        /// <param name="rebootDelay">The duration before rebooting, in milliseconds.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void Reboot(int rebootDelay)
        {
            // The reboot is delegated to the power control service instead of being made as a
            // native call here, so its failures come from that service.
            _powerControlService.Reboot(rebootDelay);
        }

        /// <summary>
        /// Factory resets the system.
        /// </summary>
        /// <param name="type">The factory reset strategy.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void FactoryReset(FactoryReset type)
        {
            // This overload forwards the enum as its integer value with no reboot delay.
            this.FactoryReset(type, 0);
        }

        /// <summary>
        /// Factory resets the system.
        /// </summary>
        /// <param name="type">The factory reset strategy.</param>
        /// <param name="rebootDelay">The duration before rebooting, in milliseconds.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void FactoryReset(FactoryReset type, int rebootDelay)
        {
            // The enum is cast to int because the native call takes the raw strategy code; the int
            // overloads pass that same code straight through.
            bool result = NativeMethods.OssControlFactoryReset((int)type, rebootDelay);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }
        
        /// <summary>
        /// Factory resets the system.
        /// </summary>
        /// <param name="type">The factory reset strategy.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void FactoryReset(int type)
        {
            // This overload takes a raw strategy code that is not checked against the FactoryReset
            // enum.
            this.FactoryReset(type, 0);
        }

        /// <summary>
        /// Factory resets the system.
        /// </summary>
        /// <param name="type">The factory reset strategy.</param>
        /// <param name="rebootDelay">The duration before rebooting, in milliseconds.</param>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void FactoryReset(int type, int rebootDelay)
        {
            // The value is passed to the native layer unchanged; the native result alone decides
            // whether it is accepted.
            bool result = NativeMethods.OssControlFactoryReset(type, rebootDelay);

            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            // no-op
        }
        #endregion
    }
}
