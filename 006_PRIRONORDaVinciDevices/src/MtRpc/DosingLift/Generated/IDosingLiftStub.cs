namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DosingLift service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingLiftStub : IStub<IDosingLiftServer> {
    }
}
