using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of printing.
    /// </summary>
    public interface IPrintJobGuiService : IDisposable
    {
        /// <summary>
        /// Prints a job created by the given factory on a printer of the given category
        /// </summary>
        /// <param name="category">The printer category</param>
        /// <param name="printJobFactory">Factory creating the print job</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Print(PrinterCategory category, Func<IPrintJob<IPrinter>> printJobFactory);

        /// <summary>
        /// Cancels the current print job
        /// </summary>
        void Cancel();
    }
}
