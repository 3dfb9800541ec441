namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    #region IDeviceLogCallbackServer

    /// <summary>
    /// Callback from device server to application.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogCallbackServer : PRIRONOR.Spectra.MtRpc.IServer
    {
        #region methods

        void OnDeviceLog(PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.DeviceLogInfo logInfo);

        #endregion
    }

    #endregion
}
