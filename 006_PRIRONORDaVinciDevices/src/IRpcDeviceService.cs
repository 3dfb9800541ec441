/*
 * Defines the disposable lifecycle of an RPC device service: Start with a device lookup, then
 * Shutdown or Deactivate, with events when the status changes.
 */
using System;

namespace PRIRONOR.DaVinci.Devices
{
    public interface IRpcDeviceService : IDisposable
    {
        RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup);

        void Shutdown();

        void Deactivate();

        bool IsAvailable { get; }

        ServiceStatus ServiceStatus { get; }

        event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;
    }
}
