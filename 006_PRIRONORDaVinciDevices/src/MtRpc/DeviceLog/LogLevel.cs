namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    #region LogLevel

    /// <summary>
    /// Device log info level
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LogLevel : System.UInt16
    {
        /// <summary>
        /// Switch log off.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Log only errors.
        /// </summary>
        Error = 1,

        /// <summary>
        /// Log warnings and errors.
        /// </summary>
        Warn = 2,

        /// <summary>
        /// Log information, warnings and errors.
        /// </summary>
        Info = 3,

        /// <summary>
        /// Log debug messages, information, warnings and errors.
        /// </summary>
        Debug = 4
    }

    #endregion
}
