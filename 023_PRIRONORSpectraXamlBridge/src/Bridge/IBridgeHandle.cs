using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Represents a handle on a back-end object instance.
    /// </summary>
    internal interface IBridgeHandle
    {
        /// <summary>
        /// Sets a value indicating whether the handle is guarded.
        /// </summary>
        bool Guarded { set; }

        /// <summary>
        /// Occurs when the handle has been released.
        /// </summary>
        event Action<IBridgeHandle> Released;

        /// <summary>
        /// Releases the handle.
        /// </summary>
        void Release();
    }
}
