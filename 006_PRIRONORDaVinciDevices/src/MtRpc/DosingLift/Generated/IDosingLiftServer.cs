namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    #region IDosingLiftServer

    /// <summary>
    /// Dosing Lift interface.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingLiftServer : PRIRONOR.Spectra.MtRpc.IServer
    {
        #region methods

        void GoToPosition(System.Single position);
        void GoToPositionWithReducedVelocity(System.Single position);
        System.Single GetCurrentPosition();
        System.Single GetMaximumPosition();
        void DetectVial();
        System.Single GetVialDetectedPosition();
        void Move(System.Single distance);
        void Cancel();
        PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.Status GetCurrentStatus();

        #endregion
    }

    #endregion
}
