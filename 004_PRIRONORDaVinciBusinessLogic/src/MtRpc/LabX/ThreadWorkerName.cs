namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Names of the worker threads under which the instance provider holds its <c>IWorker</c> instances; the LabX
    /// servers name them in <c>RpcRequestHandler</c> attributes and when they look a worker up.
    /// </summary>
    public static class ThreadWorkerName
    {
        /// <summary>
        /// The business logic worker.
        /// </summary>
        public const string Business = "BusinessWorker";

        /// <summary>
        /// The output worker (notifications to the clients).
        /// </summary>
        public const string Output = "OutputWorker";
    }
}
