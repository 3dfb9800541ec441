namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>Provides crypto functinality.</summary>
    internal class CryptographyService : ICryptographyService
    {
        private readonly bool _isAvailable;

        /// <summary>
        /// Presence of the status export in Oss.dll is taken as the sign that the crypto functions
        /// are available.
        /// </summary>
        private static bool CheckCryptographyAvailable()
        {
            IntPtr ossLibrary = SharedNativeMethods.LoadLibrary("Oss.dll");

            // If the library cannot be loaded, the check returns false and every later crypto call
            // falls back to its unavailable result.
            if (ossLibrary.ToInt64() == 0L)
            {
                return false;
            }

            IntPtr procAddress =
                SharedNativeMethods.GetProcAddress(ossLibrary, "OssCryptAnalyzeSecurityStatus");

            // The library is released at once; only the export's address is needed, and that is
            // compared but never called.
            SharedNativeMethods.FreeLibrary(ossLibrary);

            return procAddress.ToInt64() != 0L;
        }

        #region Constructors

        /// <summary>Initializes a new instance of the CryptographyService class.</summary>
        public CryptographyService()
        {
            // Availability is checked once per instance and never refreshed.
            _isAvailable = CheckCryptographyAvailable();
        }

        #endregion

        #region ICryptographyService Members

        /// <summary>Opens a cryptography session.</summary>
        /// <param name="storeType">Specifies which key store type to open.</param>
        /// <value>
        /// Returns an instance to a cryptography session that is used to perform cryptographic transactions.
        /// If the operating system crytographic functionality is not available, the method returns null.
        /// </value>
        public ICryptographySession OpenSession(CryptoStoreType storeType)
        {
            // The store type is checked before availability, so a wrong type throws even where
            // crypto is unavailable.
            CheckForPermittedStoreTypes(storeType);

            if (!_isAvailable)
            {
                return null;
            }

            IntPtr sessionHandle = SharedNativeMethods.OssCryptOpenSession();

            // A session handle equal to InvalidHandleValue counts as failure and gives null, as
            // when crypto is unavailable.
            if (sessionHandle.Equals(SharedNativeMethods.InvalidHandleValue))
            {
                return null;
            }

            // The session takes the handle; this service does not release it.
            return new CryptographySession(sessionHandle);
        }        
        /// <summary>Performs an analysis to determine if the trusted cryptography stores are available.</summary>        
        /// <param name="storeType">The cryptography store type on which to perform the security analysis.</param>        
        /// <returns>Crypto sessions status.</returns>                
        public SecurityStatus AnalyzeSecurityStatus(CryptoStoreType storeType)
        {
            CheckForPermittedStoreTypes(storeType);

            if (!_isAvailable)
            {
                return SecurityStatus.NotAvailable;
            }

            int status;
            bool success = SharedNativeMethods.OssCryptAnalyzeSecurityStatus(out status);

            // A failed native call is reported as Corrupt rather than thrown.
            if (!success)
            {
                return SecurityStatus.Corrupt;
            }

            switch (status)
            {                
                case 0:
                    return SecurityStatus.Disabled;
                case 1:
                    return SecurityStatus.Enabled;
                case 2:
                    return SecurityStatus.Corrupt;
                // Any status other than 0, 1 or 2 is treated as Corrupt.
                default:
                    return SecurityStatus.Corrupt;
            }
         }

        /// <summary>Verifies a key container (.spk) file.</summary>
        /// <param name="keyFilePath">The absolute directory name and file name that specify a key container file to verify.</param>
        /// <param name="expectedKeyType">The expected key type (V1) of the key container file.</param>
        /// <returns>Returns true if the key container file could be verified; otherwise, false.</returns>        
        public bool VerifyKeyContainer(string keyFilePath, KeyType expectedKeyType)
        {            
            // Unlike the other methods, this one does not check the store type.
            if (!_isAvailable)
            {
                return false;
            }

            int status;
            // Any key type other than the two listed keeps zero, the same code as RsaPublicV1.
            int keyTypeValue = 0;

            switch (expectedKeyType)
            {
                case KeyType.RsaPublicV1:
                    {
                        keyTypeValue = 0;
                        break;
                    }
                case KeyType.RsaPrivateV1:
                    {
                        keyTypeValue = 1;
                        break;
                    }
            }

            bool success = SharedNativeMethods.OssCryptVerifyKeyContainer(keyFilePath, keyTypeValue, out status);

            if (!success)
            {
                return false;
            }

            // Only a native status of zero counts as a verified container.
            return status == 0 ? true : false;
        }       
        #endregion

        #region IDisposable Members

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
        }

        #endregion

        #region Private Members

        /// <summary>Checks if the requested store type is permitted on this platform and throws an exception if not.</summary>
        /// <param name="storeType">The store type to check.</param>
        private static void CheckForPermittedStoreTypes(CryptoStoreType storeType)
        {
            // DeviceUpdate is the only store type allowed; any other type throws
            // InvalidOperationException.
            if (storeType != CryptoStoreType.DeviceUpdate)
            {
                throw new InvalidOperationException("In WEC7 projects the CryptoStoreType must be DeviceUpdate.");
            }
        }

        #endregion
    }
}
