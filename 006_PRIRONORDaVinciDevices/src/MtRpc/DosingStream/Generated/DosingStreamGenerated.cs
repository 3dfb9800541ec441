namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated
{
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AlgorithmType : ushort
    {

        Liquid = 1,

        Powder = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingStreamCallbackProxy : IProxy
    {

        void OnDosingWeightUpdate(DosingWeightSample dosingWeightSample);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingStreamCallbackServer : IServer
    {

        void OnDosingWeightUpdate(DosingWeightSample dosingWeightSample);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingStreamProxy : IProxy
    {

        void StartStream(byte updateRate, AlgorithmType algoType);

        void StartStream(byte updateRate, AlgorithmType algoType, System.Nullable<int> millisecondsTimeout);

        void StopStream();

        void StopStream(System.Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingStreamServer : IServer
    {

        void StartStream(byte updateRate, AlgorithmType algoType);

        void StopStream();
    }
}
