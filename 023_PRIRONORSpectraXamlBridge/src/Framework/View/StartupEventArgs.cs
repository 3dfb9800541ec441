using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Provides data for the startup event.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
    }
}
