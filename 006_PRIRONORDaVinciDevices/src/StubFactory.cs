/*
 * Creates a stub for a server bound to a dispatcher; it is contravariant in the server type and
 * covariant in the stub type.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.Spectra.MtRpc;

    public delegate TStub StubFactory<in TServer, out TStub>(
        TServer server,
        IRpcDispatcher dispatcher)
        where TStub : IStub
        where TServer : IServer;
}
