namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    #region IDeviceLogServer

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogServer : PRIRONOR.Spectra.MtRpc.IServer
    {
        #region methods

        void SetLogLevel(PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel level);
        PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel GetLogLevel(PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header);

        #endregion
    }

    #endregion
}
