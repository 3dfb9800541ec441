/*
 * Callback signature for XamlBridgeRegisterViewCallbacks: element handle, event name, three
 * arguments.
 */
using System;
using PRIRONOR.Spectra.XamlBridge.Bridge.Base;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    internal delegate int ViewEventDelegate (IntPtr element, String eventName, XRValue eventArg1, XRValue eventArg2, XRValue eventArg3);

}
