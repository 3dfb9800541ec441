namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Indicates that a host environment is up and running and is fully initialized.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="StartupEventArgs"/> instance containing the event data.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "By Design; reqtured for desktop compatibility.")]
    public delegate void StartupEventHandler (object sender, StartupEventArgs e);
}
