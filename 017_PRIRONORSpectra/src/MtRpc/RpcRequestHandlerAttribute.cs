using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Names the worker thread on which the <see cref="AttributeBasedWorkerProvider"/> runs a
    /// server method; placed on the method or on its class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public sealed class RpcRequestHandlerAttribute : Attribute
    {
        public RpcRequestHandlerAttribute(string thread)
        {
            Thread = thread;
        }

        /// <summary>
        /// The name under which the worker is registered in the instance provider.
        /// </summary>
        public string Thread { get; private set; }
    }
}
