namespace PRIRONOR.Spectra.DdkWrapper
{
    internal static partial class NativeConstants
    {
        /// <summary>
        /// Device power states D0 (full on) to D4 (off) of pm.h.
        /// </summary>
        public enum DevicePowerState
        {
            Unspecified = -1,
            D0 = 0,
            D1,
            D2,
            D3,
            D4
        }
    }
}
