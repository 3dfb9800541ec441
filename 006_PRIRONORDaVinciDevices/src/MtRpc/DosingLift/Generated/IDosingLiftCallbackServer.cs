namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    #region IDosingLiftCallbackServer

    /// <summary>
    /// Callback from DosingLift device to application.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingLiftCallbackServer : PRIRONOR.Spectra.MtRpc.IServer
    {
        #region methods

        void OnMovementResult(PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.MovementResult movementResult);

        #endregion
    }

    #endregion
}
