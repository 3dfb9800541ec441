using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Used to access all methods needed by the UI from the AdjustmenService/AdjustmentFactory
    /// </summary>
    public interface IAdjustmentPrintService : IPrintService
    {
        /// <summary>Prints the adjustment execution report.</summary>
        /// <param name="adjustment">The adjustment to use.</param>
        /// <returns>The created printing job.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJob<IPrinter> PrintAdjustmentExecutionReport(BaseAdjustment adjustment);
    }
}
