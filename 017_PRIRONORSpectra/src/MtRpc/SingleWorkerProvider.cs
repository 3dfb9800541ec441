/*
 * Returns the same worker, given at construction, for every target method, so all RPC calls it
 * serves share that one worker.
 */
namespace PRIRONOR.Spectra.MtRpc
{
    using System.Reflection;
    using BaseFramework.Threading;

    public class SingleWorkerProvider : IRpcWorkerProvider
    {
        private readonly IWorker _worker;

        public SingleWorkerProvider(IWorker worker)
        {
            _worker = worker;
        }

        public IWorker GetWorker(MethodInfo targetMethod)
        {
            return _worker;
        }
    }
}
