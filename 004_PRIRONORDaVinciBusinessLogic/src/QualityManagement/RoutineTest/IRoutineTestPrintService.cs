using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Used to access all methods needed by the UI from the routine testService/routine testFactory
    /// </summary>
    public interface IRoutineTestPrintService : IPrintService
    {
        /// <summary>Prints the routine test execution report.</summary>
        /// <param name="routineTest">The routine test to use.</param>
        /// <returns>The created printing job.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJob<IPrinter> PrintRoutineTestExecutionReport(BaseRoutineTest routineTest);
    }
}
