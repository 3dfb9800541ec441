namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    #region IDosingLiftCallbackProxy

    /// <summary>
    /// Callback from DosingLift device to application.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingLiftCallbackProxy : PRIRONOR.Spectra.MtRpc.IProxy
    {
        #region methods

        void OnMovementResult(PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.MovementResult movementResult);

        #endregion
    }

    #endregion
}
