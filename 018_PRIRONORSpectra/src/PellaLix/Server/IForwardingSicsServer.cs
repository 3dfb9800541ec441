using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.PellaLix.Core;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    /// <summary>
    /// Server handling SICS commands. Server can forward commands to another client (e.g. a controller), if not handled by the server itself.
    /// </summary>
    public interface IForwardingSicsServer : ISicsServer
    {
        /// <summary>
        /// Sets the port on which to forward commands that the server cannot handel itself.
        /// </summary>
        /// <value>The forwarding port.</value>
        ISicsPort ForwardingPort { set; get; }
        /// <summary>
        /// A null strategy means no command is forwarded in either direction.
        /// </summary>
        ICommandForwardingStrategy ForwardingStrategy { set; get; }
        /// <summary>
        /// Response interceptors act on traffic coming from the device to the client.
        /// </summary>
        void AddResponseCommandInterceptor(ICommandInterceptor responseCommandInterceptor);
        void RemoveResponseCommandInterceptor(ICommandInterceptor responseCommandInterceptor);
        /// <summary>
        /// Request interceptors act on traffic going from the client to the device.
        /// </summary>
        void AddRequestCommandInterceptor(ICommandInterceptor requestCommandInterceptor);
        void RemoveRequestCommandInterceptor(ICommandInterceptor requestCommandInterceptor);
    }
}
