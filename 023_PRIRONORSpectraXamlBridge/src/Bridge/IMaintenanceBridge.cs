using System.Collections.Generic;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Defines the contract for a maintenance bridge implementation.
    /// </summary>
    /// <remarks>
    /// A maintenance bridge tracks instances acrosss the boundary. Diagnostic
    /// clients may query such objects to extract information about the view.
    /// </remarks>
    internal interface IMaintenanceBridge
    {
        /// <summary>
        /// Tracks the bridgeProxy.
        /// </summary>
        /// <param name="bridgeProxy">The bridge proxy.</param>
        void TrackObjectLifetime(IBridgeProxy bridgeProxy);

        /// <summary>
        /// Gets object infos.
        /// </summary>
        /// <returns>An enumeration of XamlBridgeObjectInfo objects.</returns>
        IEnumerable<XamlBridgeObjectInfo> QueryObjectInfos();

        /// <summary>
        /// Gets object info.
        /// </summary>
        /// <param name="value">The value for which to retrieve object information.</param>
        /// <returns>XamlBridgeObjectInfo containing requested information.</returns>
        XamlBridgeObjectInfo QueryObjectInfo(IBridgeProxy value);

        /// <summary>
        /// Sets the object guarded.
        /// </summary>
        /// <param name="bridgeProxy">The bridge proxy of the object to guard or unguard.</param>
        /// <param name="value">If set to <c>true</c> guarding is enabled, otherwise unguarded.</param>
        void SetObjectGuarded(IBridgeProxy bridgeProxy, bool value);
    }
}
