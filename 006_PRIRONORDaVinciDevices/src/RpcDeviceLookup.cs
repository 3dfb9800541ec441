/*
 * Finds which RPC devices offer a given interface, optionally at an exact version. On the first
 * lookup it queries each device whose software status is UpToDate or Ignored for its interface
 * list and caches the results; later lookups only scan that cache. Devices whose query fails or
 * times out are logged and left out of every result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;

namespace PRIRONOR.DaVinci.Devices
{
    public class RpcDeviceLookup : IRpcDeviceLookup
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RpcDeviceLookup));
        private readonly IList<IRpcDevice> _rpcDevices;
        /// <summary>
        /// Filled by Initialize; a device absent here never matches any lookup.
        /// </summary>
        private readonly Dictionary<IRpcDevice, IList<RpcInterface>> _deviceToInterfacesMap = new Dictionary<IRpcDevice, IList<RpcInterface>>();
        private bool _initialized;

        public RpcDeviceLookup(IEnumerable<IRpcDevice> rpcDevices)
        {
            _rpcDevices = new List<IRpcDevice>(rpcDevices);
        }

        private void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            // Devices with any other software status are skipped and never appear in results.
            foreach (var device in _rpcDevices.Where(device => device.SoftwareStatus == SoftwareStatus.UpToDate || device.SoftwareStatus == SoftwareStatus.Ignored))
            {
                try
                {
                    _deviceToInterfacesMap.Add(device, device.QueryRpcInterfaces());
                }
                catch (SpectraOperationFailedException e)
                {
                    Logger.ErrorFormat("Querying rpc interfaces failed for {0} (node id={1}): {2}", device.DeviceType, device.NodeId, e.Message);
                }
                catch (SpectraTimeoutException e)
                {
                    Logger.ErrorFormat("Querying rpc interfaces timed out for {0} (node id={1}): {2}", device.DeviceType, device.NodeId, e.Message);
                }
            }

            // Set even when some queries failed, so failed devices are not queried again.
            _initialized = true;
        }

        /// <summary>
        /// Returns a new list, possibly empty, of every cached device that lists the id at any
        /// version; the order follows the dictionary's enumeration.
        /// </summary>
        public IList<IRpcDevice> Lookup(short interfaceId)
        {
            Initialize();

            var result = new List<IRpcDevice>();

            foreach (var kvp in _deviceToInterfacesMap)
            {
                var supportedInterfaces = kvp.Value;
                if (supportedInterfaces.Any(rpcInterface => rpcInterface.Id == interfaceId))
                {
                    result.Add(kvp.Key);
                }
            }

            return result;
        }

        public IList<IRpcDevice> Lookup(short interfaceId, byte interfaceVersion)
        {
            Initialize();

            var result = new List<IRpcDevice>();

            foreach (var kvp in _deviceToInterfacesMap)
            {
                var supportedInterfaces = kvp.Value;
                // Id and version must match on the same interface entry, so a device listing id 5
                // at version 1 and id 6 at version 2 does not match id 5 with version 2.
                if (supportedInterfaces.Any(rpcInterface => rpcInterface.Id == interfaceId && rpcInterface.Version == interfaceVersion))
                {
                    result.Add(kvp.Key);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null both when no device matches and when several do, for example two devices
        /// listing the same id; callers cannot tell these cases apart.
        /// </summary>
        public IRpcDevice LookupSingle(short interfaceId)
        {
            var result = Lookup(interfaceId);
            if (result.Count == 1)
            {
                return result[0];
            }

            return null;
        }

        public IRpcDevice LookupSingle(short interfaceId, byte interfaceVersion)
        {
            var result = Lookup(interfaceId, interfaceVersion);
            if (result.Count == 1)
            {
                return result[0];
            }

            return null;
        }
    }
}
