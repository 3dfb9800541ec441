/*
 * Wraps a native key handle and destroys it on Dispose or finalization, unless ownership was
 * handed off through ReleaseHandle. ReleaseHandle replaces the handle with InvalidHandleValue.
 * Dispose(bool) skips both that value and IntPtr.Zero, and it zeroes the handle after destroying
 * it, so a key is destroyed at most once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    [SuppressMessage("Microsoft.Maintainability", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Unmanaged class and not disposable")]
    internal class CryptographyKey : IKey
    {
        internal CryptographyKey(IntPtr keyHandle)
        {
            Handle = keyHandle;
        }

        public IntPtr Handle { get; private set; }

        public void ReleaseHandle()
        {
            // Called once the native session owns the key, as AssignPublicKey does, so that later
            // disposal does not destroy it.
            Handle = SharedNativeMethods.InvalidHandleValue;
        }

        #region IDisposable Members
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Disposable is an unmanaged object")]
        ~CryptographyKey()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Handle != IntPtr.Zero && Handle != SharedNativeMethods.InvalidHandleValue)
            {
                SharedNativeMethods.OssCryptDestroyKey(Handle);

                Handle = IntPtr.Zero;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose(true) is called")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
