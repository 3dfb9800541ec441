namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    #region IDosingLiftProxy

    /// <summary>
    /// Dosing Lift interface.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingLiftProxy : PRIRONOR.Spectra.MtRpc.IProxy
    {
        #region methods

        void GoToPosition(System.Single position);
        void GoToPosition(System.Single position, System.Nullable<System.Int32> millisecondsTimeout);

        void GoToPositionWithReducedVelocity(System.Single position);
        void GoToPositionWithReducedVelocity(System.Single position, System.Nullable<System.Int32> millisecondsTimeout);

        System.Single GetCurrentPosition();
        System.Single GetCurrentPosition(System.Nullable<System.Int32> millisecondsTimeout);

        System.Single GetMaximumPosition();
        System.Single GetMaximumPosition(System.Nullable<System.Int32> millisecondsTimeout);

        void DetectVial();
        void DetectVial(System.Nullable<System.Int32> millisecondsTimeout);

        System.Single GetVialDetectedPosition();
        System.Single GetVialDetectedPosition(System.Nullable<System.Int32> millisecondsTimeout);

        void Move(System.Single distance);
        void Move(System.Single distance, System.Nullable<System.Int32> millisecondsTimeout);

        void Cancel();
        void Cancel(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.Status GetCurrentStatus();
        PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.Status GetCurrentStatus(System.Nullable<System.Int32> millisecondsTimeout);

        #endregion
    }

    #endregion
}
