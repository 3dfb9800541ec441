using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// Keeps weak references to the proxies that got a native peer, so diagnostics can list them
    /// and ask the engine about their peers.
    /// </summary>
    internal class XRMaintenanceBridge : XRBridgeBase, IMaintenanceBridge
    {
        private readonly List<WeakReference> _trackedObjects = new List<WeakReference>();

        internal XRMaintenanceBridge(XRBridgeInitializer initializer)
            : base(initializer)
        {
        }

        public void TrackObjectLifetime(IBridgeProxy bridgeProxy)
        {
            lock (_trackedObjects)
            {
                _trackedObjects.RemoveAll(reference => !reference.IsAlive);
                _trackedObjects.Add(new WeakReference(bridgeProxy));
            }
        }

        public IEnumerable<XamlBridgeObjectInfo> QueryObjectInfos()
        {
            IBridgeProxy[] proxies;
            lock (_trackedObjects)
            {
                proxies = _trackedObjects.Select(reference => reference.Target as IBridgeProxy).Where(proxy => proxy != null).ToArray();
            }
            return proxies.Select(QueryObjectInfo).ToArray();
        }

        /// <summary>
        /// The engine describes a peer as three lines: type name, description, reference counted (1/0).
        /// </summary>
        public XamlBridgeObjectInfo QueryObjectInfo(IBridgeProxy value)
        {
            XRBridgeHandle handle = value.GetXRHandle(false);
            var info = new XamlBridgeObjectInfo
            {
                LocalPeer = new XamlBridgeObjectLocalPeerInfo
                {
                    ToStringValue = value.ToString(),
                    TypeObject = value.GetType(),
                    IsDisposed = value.IsDisposed,
                    IsConnectedToRemotePeer = handle != null,
                },
            };

            if (handle != null)
            {
                IntPtr status = IntPtr.Zero;
                try
                {
                    int result = NativeMethods.XamlBridgeQueryObjectInfo(handle.NativeHandle, ref status);
                    ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to query the object information.");
                    string[] lines = (Marshal.PtrToStringAnsi(status) ?? string.Empty).Split('\n');
                    info.RemotePeer = new XamlBridgeObjectRemotePeerInfo
                    {
                        TypeName = lines[0],
                        ToStringValue = lines.Length > 1 ? lines[1] : null,
                        IsRefCounted = lines.Length > 2 && lines[2] == "1",
                    };
                }
                finally
                {
                    if (status != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(status);
                    }
                }
            }

            return info;
        }

        public void SetObjectGuarded(IBridgeProxy bridgeProxy, bool value)
        {
            bridgeProxy.GetXRHandle(true).Guarded = value;
        }
    }
}
