namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    #region IDeviceLogCallbackProxy

    /// <summary>
    /// Callback from device server to application.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogCallbackProxy : PRIRONOR.Spectra.MtRpc.IProxy
    {
        #region methods

        void OnDeviceLog(PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.DeviceLogInfo logInfo);

        #endregion
    }

    #endregion
}
