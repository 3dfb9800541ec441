using System.Reflection;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a class that can supply workers for rpc requests
    /// </summary>
    public interface IRpcWorkerProvider
    {
        /// <summary>
        /// Get the worker for the given target method
        /// </summary>
        /// <param name="targetMethod"></param>
        /// <returns></returns>
        IWorker GetWorker(MethodInfo targetMethod);
    }
}
