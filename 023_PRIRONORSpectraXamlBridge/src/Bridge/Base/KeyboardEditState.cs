namespace PRIRONOR.Spectra.XamlBridge.Bridge.Base
{
    /// <summary>
    /// Editing state of the text box the keyboard writes to; passed as an int to the native engine.
    /// </summary>
    public enum KeyboardEditState
    {
        Inactive = 0,
        Active = 1,
        Canceled = 2
    }
}
