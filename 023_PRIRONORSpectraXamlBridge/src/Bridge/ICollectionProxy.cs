using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// An ICollectionProxy represent a handle on one or more back-end collection instance.
    /// </summary>
    internal interface ICollectionProxy : IBridgeProxy, IDisposable
    {
        /// <summary>
        /// Tells which element kind the back-end collection holds.
        /// </summary>
        CollectionType CollectionType { get; }
    }
}
