namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Task with results whose result processing can be extended.
    /// </summary>
    internal interface IInternalWeighingTaskWithResults : IWeighingTaskWithResults
    {  
        /// <summary>
        /// Can be overridden by sub classes to change default behavior of processing results
        /// </summary>
        ProcessResultCallback ExtensionToProcessResult { set; }
    }
}
