/*
 * Picks the worker that should run an RPC handler method. GetWorker reads the thread name from a
 * RpcRequestHandlerAttribute on the method, or from one on its declaring type when the method has
 * none. It then asks the instance provider for the IWorker registered under that name. The static
 * Default instance resolves workers against IocContainer.Default.
 */
using System;
using System.Reflection;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.MtRpc {
    public class AttributeBasedWorkerProvider : IRpcWorkerProvider {
        private readonly IInstanceProvider _instanceProvider;

        internal static readonly IRpcWorkerProvider Default = new AttributeBasedWorkerProvider(IocContainer.Default);

        public AttributeBasedWorkerProvider(IInstanceProvider instanceProvider) {
            _instanceProvider = instanceProvider;
        }

        public IWorker GetWorker(MethodInfo targetMethod) {
            return _instanceProvider.GetInstance<IWorker>(GetThreadName(targetMethod));
        }

        protected static string GetThreadName(MemberInfo targetMethodInfo) {
            //Read RpcRequestHandler attributes from methodinfo & typeinfo:
            object[] attributes = targetMethodInfo.GetCustomAttributes(typeof(RpcRequestHandlerAttribute), true);
            if (attributes.Length == 0) {
                attributes = targetMethodInfo.DeclaringType.GetCustomAttributes(typeof(RpcRequestHandlerAttribute), true);
            }

            // Inherited attributes count as well, so a method or type carrying two of them fails
            // here, as does a method where neither it nor its type declares one.
            if (attributes.Length != 1) {
                throw new ArgumentException("Request handler must declare exactly one RpcRequestHandlerAttribute: " + targetMethodInfo.Name);
            }

            RpcRequestHandlerAttribute handlerAttribute = (RpcRequestHandlerAttribute)attributes[0];
            return handlerAttribute.Thread;
        }
    }
}
