namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// A cryptographic key held by the cryptography store.
    /// </summary>
    public interface IKey : IDisposable
    {
        IntPtr Handle { get; }
        void ReleaseHandle();
    }
}
