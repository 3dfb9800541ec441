/*
 * Creates a stub for the given server, without a dispatcher.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.Spectra.MtRpc;

    public delegate TStub SimpleStubFactory<in TServer, out TStub>(
        TServer server)
        where TStub : IStub
        where TServer : IServer;
}
