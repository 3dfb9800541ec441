using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Represents a proxy on a back-end object instance.
    /// </summary>
    internal interface IBridgeProxy : IDisposable
    {
        /// <summary>
        /// Occurs when the proxy has been disposed.
        /// </summary>
        event EventHandler Disposed;

        /// <summary>
        /// Gets or sets the handle on the back-end instance.
        /// </summary>
        IBridgeHandle Handle { get; set; }

        /// <summary>
        /// Gets a value indicating whether the proxy has been disposed.
        /// </summary>
        bool IsDisposed { get; }
    }
}
