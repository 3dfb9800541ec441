using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Common interface for late (asynchronous callback based) LabX handlers.
    /// </summary>
    /// <typeparam name="TInputData">Type of incoming data</typeparam>
    /// <typeparam name="TOutputData">Type of answer data</typeparam>
    public interface ILabXOperationProcessor<in TInputData, out TOutputData>
        where TInputData : class
        where TOutputData : class
    {
        /// <summary>
        /// Used to initialize/reset async request. Please do not modify data.
        /// </summary>
        /// <param name="data">Data specified in LabX method invocation</param>
        /// <param name="instanceProvider">Instance provider</param>
        void Initialize(TInputData data, IInstanceProvider instanceProvider);

        /// <summary>
        /// Starts execution.
        /// </summary>
        void Execute();

        /// <summary>
        /// Returns execution answer. Returned instance can be modified.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        TOutputData GetResult();
    }
}
