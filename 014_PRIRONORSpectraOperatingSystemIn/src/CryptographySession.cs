/*
 * Wraps a native cryptography session handle and passes it through SharedNativeMethods for key
 * generation, import, export, signing and verification. Keys are returned as CryptographyKey
 * objects that own their handles. The exception is a key given to AssignPublicKey, whose handle
 * passes to the session on success. Disposal closes the session and zeroes the handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    [SuppressMessage("Microsoft.Maintainability", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Unmanaged class and not disposable")]
    internal class CryptographySession : ICryptographySession
    {
        private IntPtr _sessionHandle;

        public CryptographySession(IntPtr sessionHandle)
        {
            _sessionHandle = sessionHandle;
        }

        public bool AssignDefaultPublicKey()
        {
            return SharedNativeMethods.OssCryptAssignDefaultPublicKey(_sessionHandle);
        }

        public bool AssignPublicKey(IKey key)
        {
            // After a successful assignment the key's handle is released, so disposing the key
            // later does not destroy a key the session now uses; on failure the caller keeps
            // ownership.
            var cryptKey = (CryptographyKey)key;

            if (key == null || !SharedNativeMethods.OssCryptAssignPublicKey(_sessionHandle, cryptKey.Handle))
            {
                return false;
            }

            cryptKey.ReleaseHandle();

            return true;
        }

        public IKeyPair CreateKeyPair()
        {
            IntPtr privateKeyHandle;
            IntPtr publicKeyHandle;

            if (SharedNativeMethods.OssCryptGenerateKeyPair(_sessionHandle, out privateKeyHandle, out publicKeyHandle))
            {
                // If the call succeeds but either handle is invalid, the valid one is destroyed
                // and null is returned, so no single key is left behind.
                if (privateKeyHandle == SharedNativeMethods.InvalidHandleValue || publicKeyHandle == SharedNativeMethods.InvalidHandleValue)
                {
                    if (privateKeyHandle != SharedNativeMethods.InvalidHandleValue)
                    {
                        SharedNativeMethods.OssCryptDestroyKey(privateKeyHandle);
                    }

                    if (publicKeyHandle != SharedNativeMethods.InvalidHandleValue)
                    {
                        SharedNativeMethods.OssCryptDestroyKey(publicKeyHandle);
                    }

                    return null;
                }

                var privateKey = new CryptographyKey(privateKeyHandle);
                var publicKey = new CryptographyKey(publicKeyHandle);
                return new CryptographyKeyPair(privateKey, publicKey);
            }

            return null;
        }

        public IKey ImportKey(string path)
        {
            var keyHandle = SharedNativeMethods.OssCryptImportKey(_sessionHandle, path);

            // InvalidHandleValue maps to null; any other handle becomes a key that the caller must
            // dispose.
            return keyHandle.Equals(SharedNativeMethods.InvalidHandleValue) ? null : new CryptographyKey(keyHandle);
        }

        public bool ExportKey(IKey key, string path)
        {
            if (key == null)
            {
                return false;
            }

            // Export uses only the key handle, not the session.
            return SharedNativeMethods.OssCryptExportKey(((CryptographyKey)key).Handle, path);
        }

        public bool WriteSignature(IKey key, string dataFilePath, string signatureFilePath)
        {
            var cryptKey = key as CryptographyKey;

            if (cryptKey == null)
            {
                return false;
            }

            return SharedNativeMethods.OssCryptWriteSignature(_sessionHandle, cryptKey.Handle, dataFilePath, signatureFilePath);
        }

        public VerifySignatureResult VerifySignature(string filePath)
        {
            int result;
            
            // A failed call is reported as FailedMissing, the same as result 2 or any unknown
            // code; only 0 gives Success and 1 gives FailedInvalid.
            if (!SharedNativeMethods.OssCryptVerifySignature(_sessionHandle, filePath, out result))
            {
                return VerifySignatureResult.FailedMissing;
            }

            switch (result)
            {
                case 0:
                    return VerifySignatureResult.Success;
                case 1:
                    return VerifySignatureResult.FailedInvalid;
                case 2:
                    return VerifySignatureResult.FailedMissing;
                default:
                    return VerifySignatureResult.FailedMissing;
            }
        }

        #region IDisposable Members
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose of unmanaged resources")]
        ~CryptographySession()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose of unmanaged resources")]
        protected virtual void Dispose(bool disposing)
        {
           // Runs from both Dispose and the finalizer; the handle is set to IntPtr.Zero after
           // closing.
           SharedNativeMethods.OssCryptCloseSession(_sessionHandle);
           _sessionHandle = IntPtr.Zero;
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose of unmanaged resources")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
