namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IWeighingStatusStreamProxy : IProxy
    {

        void StartStream(byte updateRate);

        void StartStream(byte updateRate, Nullable<int> millisecondsTimeout);

        void StopStream();

        void StopStream(Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MovementResult : ushort
    {

        Canceled = 4,

        PositionedDueToOverload = 3,

        PositionedDueToBlocking = 2,

        Positioned = 1
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Status : ushort
    {

        InitializationError = 1,

        Ok = 0
    }
}
