using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    /// Device with simple status for SR devices. Device version checks are done by Dispatcher.
    /// </summary>
    internal sealed class Device : IRpcDevice
    {
        /// <summary>
        /// Guards _nodeProxy so Restart and QueryRpcInterfaces never run against a proxy that
        /// Dispose is releasing or has already cleared.
        /// </summary>
        private readonly object _lock = new object();
        private INodeProxy _nodeProxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nodeProxy">The node proxy.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="deviceSoftwareInfo">The device software info.</param>
        /// <param name="softwareStatus">The software status.</param>
        /// <param name="nodeInformation">The node information.</param>
        public Device(byte nodeId, INodeProxy nodeProxy, DeviceType deviceType, DeviceSoftwareInfo deviceSoftwareInfo, SoftwareStatus softwareStatus, NodeInformation nodeInformation)
        {
            DeviceType = deviceType;
            DeviceSoftwareInfo = deviceSoftwareInfo;
            _nodeProxy = nodeProxy;
            NodeId = nodeId;
            SoftwareStatus = softwareStatus;
            NodeInformation = nodeInformation;
        }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>The device type.</value>
        public DeviceType DeviceType { get; private set; }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        /// <value>The software info.</value>
        public DeviceSoftwareInfo DeviceSoftwareInfo { get; private set; }

        /// <summary>
        /// Gets the last known software status of the device.
        /// This software status can either be queried from the device or can be set and
        /// it does not have to reflect the current state on the device!
        /// </summary>
        /// <value>The software status.</value>
        public SoftwareStatus SoftwareStatus { get; private set; }

        /// <summary>
        /// Gets the node information of the device.
        /// </summary>
        /// <value>The node information.</value>
        public NodeInformation NodeInformation { get; private set; }

        /// <summary>
        /// Gets the node id of the device.
        /// </summary>
        /// <value>The node Id.</value>
        public byte NodeId { get; private set; }

        /// <summary>
        /// Restarts the device.
        /// </summary>
        public void Restart()
        {
            // Node, MSAI and DLCs have the same restart method
            lock (_lock)
            {
                // After Dispose the proxy is null, so calls fail with
                // SpectraOperationFailedException instead of a NullReferenceException.
                if (_nodeProxy == null)
                {
                    throw new SpectraOperationFailedException();
                }
                // The restart runs under the lock with a 5000 ms timeout, so a concurrent Dispose
                // waits until it returns or times out.
                _nodeProxy.Restart(5000);
            }
        }

        /// <summary>
        /// Queries the rpc interfaces.
        /// </summary>
        /// <returns>All RPC interfaces of the device.</returns>
        public IList<RpcInterface> QueryRpcInterfaces()
        {
            ushort[] values;
            lock (_lock)
            {
                if (_nodeProxy == null)
                {
                    throw new SpectraOperationFailedException();
                }
                // Only the proxy call is under the lock; the entries are decoded afterwards from
                // the local array.
                values = _nodeProxy.GetInterfaceEntries(1000);
            }

            var interfaces = new List<RpcInterface>(values.Length);
            foreach (var value in values)
            {
                // Each 16-bit entry holds the interface id in the upper 12 bits and the version in
                // the lower 4. For example, 0x0123 gives id 0x012 = 18 and version 3. The id is at
                // most 4095 and the version at most 15, so the checked casts cannot overflow.
                interfaces.Add(new RpcInterface(checked((short)((value & 0xFFF0) >> 4)), checked((byte)(value & 0x000F))));
            }
            return interfaces;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed cleanup happens here; nothing is done when disposing is false.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            lock (_lock)
            {
                if (_nodeProxy != null)
                {
                    var disposable = _nodeProxy as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    else
                    {
                        // This throw skips the clearing below, so the field keeps its reference.
                        throw new NotImplementedException("The INodeProxy implementation should derive from ProxyBase!");
                    }
                }
                // Once this is null, later Restart and QueryRpcInterfaces calls throw, and a
                // repeated Dispose does nothing.
                _nodeProxy = null;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The doubled braces print literal braces around the software info, e.g.
            // "DeviceSoftwareInfo: {...}".
            return string.Format(CultureInfo.InvariantCulture, "Type: {0}, DeviceSoftwareInfo: {{{1}}}, SoftwareStatus: {2}", DeviceType, DeviceSoftwareInfo, SoftwareStatus);
        }
    }
}
