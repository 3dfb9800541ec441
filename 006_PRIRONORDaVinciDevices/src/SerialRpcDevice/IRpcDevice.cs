using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice {
    /// <summary>
    /// One node on a serial RPC link, addressed by NodeId.
    /// </summary>
    public interface IRpcDevice {
        DeviceType DeviceType { get; }
        DeviceSoftwareInfo DeviceSoftwareInfo { get; }
        NodeInformation NodeInformation { get; }
        SoftwareStatus SoftwareStatus { get; }

        /// <summary>
        /// Gets the unique node identifier of the device.
        /// </summary>
        /// <value>This value is unique on its <see cref="ISerialRpcDevice.SicsPort"/>.</value>
        byte NodeId { get; }

        void Restart();

        /// <summary>
        /// Lists the RPC interfaces this node reports.
        /// </summary>
        IList<RpcInterface> QueryRpcInterfaces();
    }
}
