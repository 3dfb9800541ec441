/*
 * Builds the MCP device on the RPC dispatcher of the serial RPC device registered as "DlcDevice",
 * wraps it in a registered McpDeviceService and registers this creator itself as a keyed
 * ICreatorAndActivator. The device is held in _mcpDevice, which Create sets and Activate,
 * Deactivate and Dispose use, so Create must run first. Activate starts the device with a lookup
 * over the devices reachable through that serial device.
 */
using System;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorRegistration(typeof(ICreatorAndActivator), Key = "McpDeviceCreator")]
  [CreatorDependency(typeof(ISerialRpcDevice))]
  [CreatorDependency(typeof(IDeviceFactory))]
  public class McpResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(McpResourceAccessCreatorAndActivator));

    /// <summary>
    /// Set by Create and cleared by Dispose, so it is null before Create and after Dispose.
    /// </summary>
    private IMcpDevice _mcpDevice;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="McpResourceAccessCreatorAndActivator"/> class.
    /// </summary>
    /// <param name="container">The <paramref name="container"/> is the dependency injection container.</param>
    public McpResourceAccessCreatorAndActivator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region ICreator implementation

    public void Create()
    {
      Log.Debug("Creating the MCP-device service and the MCP-device.");

      var serialRpcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
      var deviceFactory = _container.GetInstance<IDeviceFactory>();
      _mcpDevice = deviceFactory.CreateMcpDevice(serialRpcDevice.RpcDispatcher);

      _container.RegisterStaticInstance<IMcpDeviceService>(new McpDeviceService(_mcpDevice));

      // This key matches the CreatorRegistration key on the class and the UnregisterEntry key in
      // Dispose; all three have to change together.
      _container.RegisterStaticInstance((ICreatorAndActivator)this, "McpDeviceCreator");
    }

    #endregion

    #region IDisposable implementation


    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region ICreatorAndActivator implementation

    public void Activate(AsyncCallback callback)
    {
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      Log.Debug("Activating the MCP-device.");

      var serialRpcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
      // The lookup covers InternalDevices plus Device when Device is not null: two internal
      // devices and a non-null Device give three entries, while a null Device leaves only the two
      // internal ones.
      var allDevices = serialRpcDevice.Device != null ? serialRpcDevice.InternalDevices.Concat(new[] { serialRpcDevice.Device }) : serialRpcDevice.InternalDevices;

      var deviceLookup = new RpcDeviceLookup(allDevices);

      _mcpDevice.Start(deviceLookup);
    }

    public void Deactivate()
    {
      Log.Debug("Deactivating MCP-device");

      _mcpDevice.Deactivate();
    }

    #endregion

    #region Private methods

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing MCP-device");

        // Teardown reverses creation: the self-registration goes first, then the service is
        // unregistered and disposed, and last the device the service wraps is disposed and
        // cleared.
        _container.UnregisterEntry<ICreatorAndActivator>("McpDeviceCreator");

        IMcpDeviceService mcpDeviceService;
        if (_container.TryGetInstance(out mcpDeviceService))
        {
          _container.UnregisterEntries<IMcpDeviceService>();
          mcpDeviceService.Dispose();
        }

        _mcpDevice.Dispose();
        _mcpDevice = null;
      }
    }
    #endregion
  }
}
