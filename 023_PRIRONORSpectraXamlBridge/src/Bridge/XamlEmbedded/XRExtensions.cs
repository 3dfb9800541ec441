/*
 * Gets the XRBridgeHandle behind a bridge proxy, rejecting a handle of any other type with
 * ArgumentException.
 */
using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    static class XRExtensions
    {
        internal static XRBridgeHandle GetXRHandle(this IBridgeProxy proxy, bool throwIfNull)
        {
            if(proxy != null && proxy.Handle != null)
            {
                var result = proxy.Handle as XRBridgeHandle;
                if(result == null)
                {
                    throw new ArgumentException("The specified proxy has not been created using the XAML Bridge.");
                }
                return result;
            }

            // Reached for a null proxy or one without a handle: throwIfNull chooses between
            // throwing, with a disposal message when the proxy reports IsDisposed, and returning
            // null.
            if(throwIfNull)
            {
                if(proxy != null && proxy.IsDisposed)
                {
                    throw new InvalidOperationException("The proxy has already been disposed.");
                }
                throw new InvalidOperationException("The specified proxy has not been registered.");
            }

            return null;
        }
    }
}
