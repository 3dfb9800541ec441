using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Output the stored data of a weighing item or weighing task.
  internal interface IWeighingDataOutput
  {
    // Provides an event raised to forward progress changes of lengthy processes.
    event EventHandler<ProgressEventArgs> OutputProgressChanged;

    // Start output jobs that are activated for output of weighing item.
    // weighingMethod: the weighing method.
    // weighingResultItem: result item from an weighing task.
    // completionCallback: Gets called, when the automatic output completed.
    void ExecuteAutomaticItemLabelOutput(IWeighingMethod weighingMethod, IWeighingResultItem weighingResultItem, Action completionCallback);

    // Start automatic task output.
    // weighingMethod: The weighing method the task is based on.
    // weighingTask: The weighing task.
    // completionCallback: Gets called, when the automatic output completed.
    void ExecuteAutomaticTaskCompletionOutput(IWeighingMethod weighingMethod, IWeighingTask weighingTask, Action completionCallback);

    // Prints the weighing task.
    // weighingMethod: The weighing method the task is based on.
    // weighingTask: The weighing task.
    // callback: Defines a method that the output result is called with.
    void PrintTaskLabel(IWeighingMethod weighingMethod, IWeighingTask weighingTask, OutputResultCallback outputResultCallback);

    // Prints a protocol of the weighing task.
    // weighingTask: The Weighing task.
    // callback: Defines a method that the output result is called with.
    void PrintProtocol(IWeighingTask weighingTask, OutputResultCallback outputResultCallback);

    // Prints the statistics of the task's batch.
    // batchStatisticsIdentifier: The batch statistics identifier.
    // batchStatistics: The batch statistics.
    // weighingTask: The task the batch belongs to.
    // outputResultCallback: Defines a method that the output result is called with.
    void PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier, BatchStatistics batchStatistics, IWeighingTask weighingTask, OutputResultCallback outputResultCallback);

    // Cancels all output operations, if a printjob is running.
    void CancelPrintOutput();

    // Cut the label on supported device.
    // completionCallback: Defines the method that gets called if the job has been completed.
    void CutLabel(Action completionCallback);
  }
}
