namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    internal static partial class NativeMethods
    {
        /// <summary>
        /// Result codes the view bridge compares native results with.
        /// </summary>
        internal enum HResult
        {
            ERROR_SUCCESS = 0
        }
    }

    /// <summary>
    /// Result codes the initializer compares native results with.
    /// </summary>
    internal enum NativeHResult
    {
        S_OK = NativeMethods.S_OK
    }
}
