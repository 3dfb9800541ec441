using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides services for printing an weighing item.
  /// </summary>
  internal interface IWeighingItemPrintService
  {
    /// <summary>
    /// Prints the label of an weighing item.
    /// </summary>
    /// <param name="item">Item to print.</param>
    /// <returns>Reference to the print job object.</returns>
    IPrintJob<IPrinter> PrintLabel(IWeighingItem item);
  }
}
