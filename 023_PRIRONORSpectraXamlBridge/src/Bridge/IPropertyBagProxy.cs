namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// A proxy on the back-end instance of a property bag (a view model).
    /// </summary>
    internal interface IPropertyBagProxy : IBridgeProxy
    {
    }
}
