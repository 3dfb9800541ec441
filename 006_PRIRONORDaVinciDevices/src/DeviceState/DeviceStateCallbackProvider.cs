/*
 * Receives device-state RPC callbacks, checks that the sending node was registered, and
 * republishes each one as a DeviceStateMessage with a readable device name through
 * DeviceStateMessageOccurred. Activate records a node id with its device type and builds the RPC
 * stub on the first registration. Deactivate removes the node and releases the stub once the map
 * is empty. A later Activate builds a new stub. The node map, the stub and the disposed flag are
 * read and changed only under _lock. The callback handler holds the lock just for its lookup, so
 * subscribers run outside it.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    public class DeviceStateCallbackProvider : IDeviceStateCallbackProvider, IDeviceStateCallbackServer
    {
        #region - Member fields -

        private readonly StubFactory<IDeviceStateCallbackServer, IDeviceStateCallbackStub> _stubFactory;
        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly object _lock = new object();
        /// <summary>
        /// Node id to device type, filled by Activate; OnDeviceStateChange throws for any id not
        /// found here.
        /// </summary>
        private readonly Dictionary<byte, DeviceType> _sourceNodes = new Dictionary<byte, DeviceType>();
        /// <summary>
        /// Built by the first Activate with this instance as server, and disposed and reset to null
        /// when the last node is deactivated or on Dispose.
        /// </summary>
        private IDeviceStateCallbackStub _stub;
        private bool _disposed;

        #endregion


        #region - Construction and destruction -

        public DeviceStateCallbackProvider(
            StubFactory<IDeviceStateCallbackServer, IDeviceStateCallbackStub> stubFactory,
            IRpcDispatcher rpcDispatcher)
        {
            _stubFactory = ParameterHelper.ThrowIfNull(stubFactory, "stubFactory");
            _rpcDispatcher = ParameterHelper.ThrowIfNull(rpcDispatcher, "rpcDispatcher");
        }

        #endregion


        #region - Public methods -

        public event EventHandler<DeviceStateMessageEventArgs> DeviceStateMessageOccurred;

        #endregion


        #region - Rpc methods -

        [RpcRequestHandler("BusinessWorker")]
        public void OnDeviceStateChange(IRpcRequestHeader header, DeviceStateMsg deviceState)
        {
            DeviceType deviceType;
            lock(_lock)
            {
                if(!_sourceNodes.TryGetValue(header.SourceNodeId, out deviceType))
                {
                    throw new InvalidOperationException("Unexpected DeviceStateMsg with SourceNodeId: {0}".FormatInvariant(header.SourceNodeId));
                }
            }
            string deviceTypeName = GetDeviceTypeName(deviceType);
            if(deviceTypeName == null)
            {
                throw new InvalidOperationException(("The deviceType {0} is not supported.").FormatInvariant(deviceType));
            }
            var message = new DeviceStateMessage(
                deviceState.Level,
                deviceTypeName,
                deviceState.Source,
                deviceState.Event,
                deviceState.Description);
            var eventArgs = new DeviceStateMessageEventArgs(header.SourceNodeId, deviceState.MsgId, message);
            DeviceStateMessageOccurred.Raise(this, eventArgs);

        }

        /// <summary>
        /// Returns a fixed display name per device type and null for any type not listed, which the
        /// handler treats as unsupported. Some types share a name: PreciousDlc and ModulusDlc both
        /// give "PCB main".
        /// </summary>
        private static string GetDeviceTypeName(DeviceType deviceType)
        {
            switch(deviceType)
            {
                case DeviceType.MagnusDlc:
                    return "PCB digital";

                case DeviceType.MagnusCellConnector:
                    return "PCB load cell";

                case DeviceType.MagnusWeighingDisplay:
                    return "Weight display";

                case DeviceType.PreciousDlc:
                case DeviceType.ModulusDlc:
                    return "PCB main";

                case DeviceType.PreciousInclinometer:
                    return "PCB interface";

                case DeviceType.ModulusCalDoorInclino:
                    return "PCB cal drive";

                case DeviceType.ModulusDosingLift:
                    return "Dosing lift";

                case DeviceType.ModulusFlapDrive:
                    return "Drive trap door";

                case DeviceType.ModulusPowderDosing:
                case DeviceType.ModulusLiquidDosing:
                    return "Dosing module";

                case DeviceType.ModulusTopDoor:
                    return "Drive top door";

                case DeviceType.ModulusInnerDoor:
                    return "Drive inner DS";

                case DeviceType.ModulusPeltier:
                    return "Cooling unit";

                case DeviceType.ModulusMcp:
                    return "MCP";

                case DeviceType.ModulusRfidSmartSample:
                    return "SmartScan";

                case DeviceType.ModulusSampleChanger:
                    return "Sample changer";

                case DeviceType.Pump:
                    return "Pump";

                default:
                    return null;
            }
        }

        #endregion


        #region - IDeviceStateCallbackProvider Members -

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate id, so a node must be deactivated
        /// before it is activated again. Activating nodes 3 and then 5 creates one stub, for node
        /// 3, and node 5 reuses it.
        /// </summary>
        public void Activate(byte sourceNodeId, DeviceType deviceType)
        {
            lock(_lock)
            {
                if(_disposed)
                {
                    throw new ObjectDisposedException("DeviceStateCallbackProvider");
                }
                _sourceNodes.Add(sourceNodeId, deviceType);
                if(_stub == null)
                {
                    _stub = _stubFactory(this, _rpcDispatcher);
                }
            }
        }

        /// <summary>
        /// Removing an unknown id is ignored, but the empty-map check still runs. With nodes 3 and
        /// 5 active, deactivating 3 keeps the stub and deactivating 5 disposes it.
        /// </summary>
        public void Deactivate(byte sourceNodeId)
        {
            lock(_lock)
            {
                if(_disposed)
                {
                    throw new ObjectDisposedException("DeviceStateCallbackProvider");
                }
                _sourceNodes.Remove(sourceNodeId);
                if(_sourceNodes.Count == 0)
                {
                    ReleaseResources();
                }
            }
        }

        #endregion

        #region - IDisposable -

        /// <summary>
        /// Callers already hold _lock. The stub is disposed only if it implements IDisposable, and
        /// the field is cleared in either case.
        /// </summary>
        private void ReleaseResources()
        {
            var disposable = _stub as IDisposable;
            if(disposable != null)
            {
                disposable.Dispose();
            }
            _stub = null;
        }

        /// <summary>
        /// Only the first Dispose(true) releases the stub. The node map is left as it is, and
        /// afterwards Activate and Deactivate throw ObjectDisposedException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock(_lock)
            {
                if(disposing && !_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
