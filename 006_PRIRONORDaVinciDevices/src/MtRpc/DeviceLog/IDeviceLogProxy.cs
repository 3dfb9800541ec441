namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    #region IDeviceLogProxy

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogProxy : PRIRONOR.Spectra.MtRpc.IProxy
    {
        #region methods

        void SetLogLevel(PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel level);
        void SetLogLevel(PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel level, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel GetLogLevel();
        PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel GetLogLevel(System.Nullable<System.Int32> millisecondsTimeout);

        #endregion
    }

    #endregion
}
