using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge
{
    /// <summary>
    /// Provides helper methods for the interaction with the XAML Bridge.
    /// </summary>
    public static class XamlBridgeHelper
    {
        /// <summary>
        /// Queries the information about all objects maintained by the XAML Bridge.
        /// </summary>
        /// <returns>An enumerable type containing information about the XAML objects.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Infos")]
        public static IEnumerable<XamlBridgeObjectInfo> QueryObjectInfos()
        {
            // The information comes entirely from the maintenance bridge set up by
            // BridgeRoot.Initialize; calling this before initialization depends on BridgeRoot.
            return BridgeRoot.MaintenanceBridge.QueryObjectInfos();
        }

        /// <summary>
        /// Queries information about an object maintained by the XAML Bridge.
        /// </summary>
        /// <param name="value">The object to query.</param>
        /// <returns>Object-related information about the specified object.</returns>
        public static XamlBridgeObjectInfo QueryObjectInfo(object value)
        {
            // Null is rejected here with ArgumentNullException, before ToBridgeProxy would report
            // it as an ArgumentException.
            if(value == null)
            {
                 throw new ArgumentNullException("value");
            }
            return BridgeRoot.MaintenanceBridge.QueryObjectInfo(ToBridgeProxy(value));
        }

        /// <summary>
        /// Sets a value indicating whether the specified object is subject to additional maintenance and tracking.
        /// </summary>
        /// <param name="bridgeObject">A bridge object.</param>
        /// <param name="value">A value indicating whether the object should be tracked.</param>
        /// <remarks>
        /// <para>
        /// In .NET, it is not possible to know when an object gets destroyed due to garbage collection of unused
        /// objects. In COM, however, means exist for reference counting and deleting objects when their reference
        /// count is reduced to zero.
        /// </para>
        /// <para>
        /// If this behavior is expected or needed, the object can be marked for tracking using this method.
        /// In this case the object will be tracked by a timer, cancelling resource that have a reference count
        /// of zero (0).
        /// </para>
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        public static void SetObjectTracked(object bridgeObject, bool value)
        {
            // Checked here so a null argument gets ArgumentNullException rather than the "not a
            // proxy" ArgumentException.
            if(bridgeObject == null)
            {
                throw new ArgumentNullException("bridgeObject");
            }
            // Tracking maps to the native guarded state of the object's handle.
            BridgeRoot.MaintenanceBridge.SetObjectGuarded(ToBridgeProxy(bridgeObject), value);
        }

        /// <summary>
        /// Converts the object to bridge proxy.
        /// </summary>
        /// <param name="bridgeObject">The bridge object.</param>
        /// <returns>The bridge proxy contained in the object, if it is a bridge object.</returns>
        static IBridgeProxy ToBridgeProxy(object bridgeObject)
        {
            // Only objects that implement IBridgeProxy can be mapped to native objects; anything
            // else is rejected.
            IBridgeProxy proxy = bridgeObject as IBridgeProxy;
            if(proxy == null)
            {
                throw new ArgumentException("The specified objet is not a XamlBridge proxy and cannot be tracked by the XamlBridge.");
            }
            return proxy;
        }
    }

    /// <summary>
    /// Object used to keep information about specific objects created by the XAML Bridge.
    /// </summary>
    public class XamlBridgeObjectInfo
    {
        /// <summary>
        /// Gets information about the native peer object of native Windows Presentation
        /// Foundation object represented by this wrapper.
        /// </summary>
        public XamlBridgeObjectRemotePeerInfo RemotePeer
        {
            // Filled in by the bridge; callers only read it.
            get; internal set;
        }

        /// <summary>
        /// Gets information about the XAML Bridge wrapper object, representing a remote
        /// Windows Presentation Foundation object.
        /// </summary>
        public XamlBridgeObjectLocalPeerInfo LocalPeer
        {
            get; internal set;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The label uses the local peer's ToString value, then its type, then "unknown".
            // LocalPeer must be non-null, or this throws NullReferenceException.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "XamlBridgeObjectInfo: {0}, IsDisposed='{1}'", !string.IsNullOrEmpty(LocalPeer.ToStringValue) ? LocalPeer.ToStringValue : (LocalPeer.TypeObject != null ? LocalPeer.TypeObject.ToString() : "unknown"), LocalPeer.IsDisposed);
        }
    }

    /// <summary>
    /// Object used to keep information about specific objects created by the XAML Bridge.
    /// </summary>
    public class XamlBridgeObjectRemotePeerInfo
    {
        /// <summary>
        /// Gets the result of calling ToString on the remote peer.
        /// </summary>
        /// <value>The informational ToString value.</value>
        public string ToStringValue
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the name of the remote peer's type.
        /// </summary>
        /// <value>The name of the remote peer's type.</value>
        public string TypeName
        {
            get; internal set;
        }

        /// <summary>
        /// Gets a value indicating whether the underlying native Windows Presentation
        /// Foundation object is ref counted.
        /// </summary>
        /// <value>A value indicating whether the underlying native Windows Presentation Foundation object is ref counted.</value>
        public bool IsRefCounted
        {
            get; internal set;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Uses the invariant culture so the diagnostic text is the same on every locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "XamlBridgeObjectRemotePeerInfo: {0}, TypeName='{1}', IsRefCounted='{2}'", this.ToStringValue, this.TypeName, this.IsRefCounted);
        }
    }

    /// <summary>
    /// Object used to keep information about specific objects created by the XAML Bridge.
    /// </summary>
    public class XamlBridgeObjectLocalPeerInfo
    {
        /// <summary>
        /// Gets the result of calling ToString on the local peer.
        /// </summary>
        /// <value>The informational ToString value.</value>
        public string ToStringValue
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this peer is still connected to a remote peer.
        /// </summary>
        /// <value><c>true</c> if this peer is still connected to a remote peer; otherwise, <c>false</c>.</value>
        public bool IsConnectedToRemotePeer
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this peer is disposed.
        /// </summary>
        /// <value><c>true</c> if this peer is disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the local peer's type.
        /// </summary>
        /// <value>The local peer's type.</value>
        public Type TypeObject
        {
            get;
            internal set;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // A null TypeObject is printed as an empty value.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "XamlBridgeObjectLocalPeerInfo: {0}, TypeObject='{1}', IsDisposed='{2}', IsConnectedToRemotePeer='{3}'", this.ToStringValue, this.TypeObject != null ? this.TypeObject.FullName : null, this.IsDisposed, this.IsConnectedToRemotePeer);
        }
    }
}
