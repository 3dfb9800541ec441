/*
 * Connects to a dosing stream device over RPC and relays its weight samples as .NET events.
 * OnStarting looks up the device by interface id and version. If it is found, it creates a proxy
 * for the device's node and a callback stub bound to this instance, and keeps both in thread-safe
 * references. StartStream and StopStream go through Execute to the stored proxy, which is only set
 * once OnStarting has succeeded. Weight samples coming back through the stub arrive in
 * OnDosingWeightUpdate and are raised as DosingWeightUpdated; shutdown releases both references.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.MtRpc;
  using PRIRONOR.DaVinci.Devices.MtRpc;
  using IDosingStream = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.IDosingStream;
  using AlgorithmType = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.AlgorithmType;

  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
  public class DosingStream : RpcDeviceServiceBase, IDosingStream, IDosingStreamCallbackServer
  {
    /// <summary>
    /// OnStarting passes these to LookupSingle, so they must match what the device advertises;
    /// DosingStreamProxyMock reports the same 95 and 0.
    /// </summary>
    private const short DosingStreamInterfaceId = 95;
    private const byte DosingStreamInterfaceVersion = 0;

    public event EventHandler<DosingWeightUpdateEventArgs> DosingWeightUpdated;

    /// <summary>
    /// OnStarting sets this and ReleaseResources clears it; Execute reads the proxy through this
    /// reference.
    /// </summary>
    private readonly ThreadSafeReference<IDosingStreamProxy> _proxy = new ThreadSafeReference<IDosingStreamProxy>();
    private readonly ThreadSafeReference<IDosingStreamCallbackStub> _callbackStub = new ThreadSafeReference<IDosingStreamCallbackStub>();

    private readonly ProxyFactory<IDosingStreamProxy> _dosingStreamProxyFactory;
    private readonly StubFactory<IDosingStreamCallbackServer, IDosingStreamCallbackStub> _dosingStreamCallbackStubFactory;
    private readonly IRpcDispatcher _dispatcher;

    public DosingStream(
      ProxyFactory<IDosingStreamProxy> proxyFactory,
      StubFactory<IDosingStreamCallbackServer, IDosingStreamCallbackStub> callbackStubFactory,
      IRpcDispatcher dispatcher)
    {
      _dosingStreamProxyFactory = proxyFactory.ThrowIfNull("proxyFactory");
      _dosingStreamCallbackStubFactory = callbackStubFactory.ThrowIfNull("callbackStubFactory");
      _dispatcher = dispatcher.ThrowIfNull("dispatcher");
    }

    #region IDosingStream members

    public void StartStream(byte updateRate, AlgorithmType algorithmType)
    {
      // The algorithm type is mapped inside the lambda, so an unsupported value throws
      // InvalidOperationException from within the Execute call.
      Execute(_proxy, proxy => proxy.StartStream(updateRate, ToProxyAlgorithmType(algorithmType)), "StartStream");
    }

    public void StopStream()
    {
      Execute(_proxy, proxy => proxy.StopStream(), "StopStream");
    }

    #endregion

    #region IDosingStreamCallbackServer members

    [RpcRequestHandler("BusinessWorker")]
    public void OnDosingWeightUpdate(DosingWeightSample dosingWeightSample)
    {
      // The delegate is copied first so an unsubscribe between the null check and the call cannot
      // cause a NullReferenceException.
      var handler = DosingWeightUpdated;
      if (handler != null)
      {
        // DosingValue comes from SpDosingWeight and GrossValue from NetValue.Value; the sample's
        // Stable flag is not passed on.
        handler(this, new DosingWeightUpdateEventArgs(dosingWeightSample.SpDosingWeight, dosingWeightSample.NetValue.Value));
      }
    }

    #endregion

    #region RpcDeviceServiceBase members

    protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
    {
      var device = rpcDeviceLookup.LookupSingle(DosingStreamInterfaceId, DosingStreamInterfaceVersion);
      // With no matching device, neither proxy nor stub is created, so both references stay empty.
      if (device == null)
      {
        return RpcDeviceServiceStartResult.Unavailable;
      }

      var proxy = _dosingStreamProxyFactory(device.NodeId, _dispatcher);
      _proxy.Set(proxy);

      // The stub is given this instance as its callback server, which is how incoming weight
      // updates reach OnDosingWeightUpdate.
      var callbackStub = _dosingStreamCallbackStubFactory(this, _dispatcher);
      _callbackStub.Set(callbackStub);

      return RpcDeviceServiceStartResult.Success;
    }

    protected override void OnShuttingDown()
    {
      // Shutdown reuses ReleaseResources so both the proxy and the stub reference are released.
      ReleaseResources();
    }

    protected override void ReleaseResources()
    {
      _proxy.Release();
      _callbackStub.Release();
    }

    #endregion

    /// <summary>
    /// Only Liquid and Powder map across; any other value, including an undefined integer cast to
    /// the enum, throws.
    /// </summary>
    private static Generated.AlgorithmType ToProxyAlgorithmType(AlgorithmType algorithmType)
    {
      switch (algorithmType)
      {
        case AlgorithmType.Liquid:
          return Generated.AlgorithmType.Liquid;
        case AlgorithmType.Powder:
          return Generated.AlgorithmType.Powder;
        default:
          throw new InvalidOperationException("Not supported algorithm type: " + algorithmType);
      }
    }
  }
}
