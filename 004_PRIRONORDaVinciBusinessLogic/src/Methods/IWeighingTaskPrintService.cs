using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides services for printing a weighing task.
  /// </summary>
  internal interface IWeighingTaskPrintService
  {
    /// <summary>
    /// Prints the report of a weighing task.
    /// </summary>
    /// <param name="task">Task to print.</param>
    /// <returns>Reference to the print job object.</returns>
    IPrintJob<IPrinter> PrintReport(IWeighingTask task);

    /// <summary>
    /// Prints <see cref="BatchStatistics"/> of the given <see cref="IWeighingTask"/>.
    /// </summary>
    /// <param name="batchStatisticsIdentifier">Statistics to print.</param>
    /// <param name="batchStatistics">The batch statistics.</param>
    /// <param name="task">Task to print.</param>
    /// <returns>Reference to the print job object.</returns>
    IPrintJob<IPrinter> PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier, BatchStatistics batchStatistics, IWeighingTask task);

    // Prints the label of a weighing task.
    // task: Task to print.
    // Returns: Reference to the print job object.
    IPrintJob<IPrinter> PrintLabel(IWeighingTask task);
  }
}
