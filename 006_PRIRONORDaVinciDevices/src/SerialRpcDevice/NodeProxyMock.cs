using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice {
    /// <summary>
    /// Node proxy mock that answers without a connected node.
    /// </summary>
    public class NodeProxyMock : INodeProxy
    {

        #region IProxy Members

        /// <summary>
        /// Gets or sets the interface id.
        /// </summary>
        /// <value>The interface id.</value>
        public short InterfaceId
        {
            // A plain stored value; it has no effect on any reply of this mock.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the interface version.
        /// </summary>
        /// <value>The interface version.</value>
        public byte InterfaceVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the target node id.
        /// </summary>
        /// <value>The target node id.</value>
        public byte TargetNodeId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the interface entries. This is a a list of supported function ids by the target rpc interface.
        /// There should be a mapping in the constructed proxy class that maps the message types contained in this list to the corresponding proxy methods!
        /// For example, if the method OnCounterEvent exists in the ICounterEvent interface, there should be the mapping of the message type
        /// InterfaceMessages.CounterEvents.CounterEvent.CommandMessageType in this list to the method GeneratedProxy._proxyEventSourceOnCounterEvent.
        /// </summary>
        /// <value>The interface entries.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public IEnumerable<ushort> InterfaceEntries
        {
            // Null until assigned; GetInterfaceEntries then throws ArgumentNullException from
            // ToArray.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the response handler definitions.
        /// </summary>
        /// <value>The response handler definitions.</value>
        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get;
            set;
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public void Dispose()
        {
            // This class itself releases nothing; subclasses can override Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Gets the MTU.
        /// </summary>
        public ushort GetMtu(int? millisecondsTimeout)
        {
            // The timeout is ignored and the MTU is always reported as 0.
            return 0;
        }

        /// <summary>
        /// Gets the MTU.
        /// </summary>
        public ushort GetMtu()
        {
            // Unlike the other parameterless overloads, this one does not forward a null timeout;
            // callers must use GetMtu(int?).
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the interface entries.
        /// </summary>
        public ushort[] GetInterfaceEntries(int? millisecondsTimeout)
        {
            // Returns a new array on each call, so changes to it do not affect InterfaceEntries.
            return InterfaceEntries.ToArray();
        }

        /// <summary>
        /// Gets the interface entries.
        /// </summary>
        public ushort[] GetInterfaceEntries()
        {
            // A null timeout means no timeout is passed.
            return GetInterfaceEntries(null);
        }

        /// <summary>
        /// Gets the node information.
        /// </summary>
        public NodeInformation GetNodeInformation(int? millisecondsTimeout)
        {
            // Returns a new default instance on every call; nothing reflects a real node.
            return new NodeInformation();
        }

        /// <summary>
        /// Gets the node information.
        /// </summary>
        public NodeInformation GetNodeInformation()
        {
            return GetNodeInformation(null);
        }

        /// <summary>
        /// Restarts the specified milliseconds timeout.
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        public void Restart(int? millisecondsTimeout)
        {
        }

        /// <summary>
        /// Restarts this instance.
        /// </summary>
        public void Restart()
        {
        }

        /// <summary>
        /// Gets the echo string.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        public string GetEchoString(string inputString, int? millisecondsTimeout)
        {
            // Echoes the input unchanged; null in gives null out.
            return inputString;
        }

        /// <summary>
        /// Gets the echo string.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        public string GetEchoString(string inputString)
        {
            return GetEchoString(inputString, null);
        }
    }
}
