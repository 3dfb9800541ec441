namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.Printing;

    /// <summary>
    ///   Defines how to handle printing requests and to interact with the printer.
    /// </summary>
    public interface IPrintService
    {
        #region Public Methods and Operators

        /// <summary>
        ///   Prints the given report if a report printer is available.
        /// </summary>
        /// <param name="report">
        ///   The report to print. The report must not be null.
        /// </param>
        /// <exception cref="System.NotSupportedException">
        ///   Thrown if no printer supports printing the given report. Use <see cref="M:PRIRONOR.DaVinci.BusinessLogic.Printing.IPrintService.IsPrinterConfiguredAndAttached(PRIRONOR.DaVinci.Database.PrinterCategory)"/> for validation.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJob<IPrinter> PrintReport(IReportPart report);

        /// <summary>
        ///   Prints the given label if a label printer is available.
        /// </summary>
        /// <typeparam name="TLabelFieldId"> A enum containing the possible text-/barcode fields <see cref="LabelFieldId"/></typeparam>
        /// <param name="baseLabel"> The label to print. The label must exist.</param>
        /// <param name="copies"> The number of copies to print.</param>
        /// <param name="cut"> If true, the label will be cutted after printing if a cutter is connected. If false, no cutting will happen.</param>
        /// <exception cref="System.NotSupportedException">
        ///   Thrown if no printer supports printing the given report. Use <see cref="M:PRIRONOR.DaVinci.BusinessLogic.Printing.IPrintService.IsPrinterConfiguredAndAttached(PRIRONOR.DaVinci.Database.PrinterCategory)"/> for validation.
        /// </exception>
        IPrintJob<IPrinter> PrintLabel<TLabelFieldId>(BaseLabel<TLabelFieldId> baseLabel, int copies, bool cut)
            where TLabelFieldId : struct, IConvertible;

        /// <summary>
        /// Execute a cut command to the label printer.
        /// </summary>
        /// <returns> To get a IPrintJob, the label print was manipulated. That means at the end of the label "LABEL CUT" is written.</returns>
        IPrintJob<IPrinter> CutLabel();

        /// <summary>
        /// Checks if the annotated printer supports cutting labels.
        /// </summary>
        bool IsCutLabelSupported { get; }

        /// <summary>
        ///  Prints bar- or qr-coded text
        /// </summary>
        /// <param name="category">the printer type to print to</param>
        /// <param name="text">The text to be printed bar- or qr-coded</param>
        /// <returns>The printing job</returns>
        IPrintJob<IPrinter> PrintText(PrinterCategory category, string text);

        /// <summary>
        ///   Cancels the current report printing in progress.
        /// </summary>
        void CancelPrintReport();

        /// <summary>
        ///   Returns true, if a printer is configured for the <see cref="PrinterCategory" />.
        /// </summary>
        /// <param name="printerCategory">The type of printer.</param>
        /// <returns>True, if a printer is configured for the <see cref="PrinterCategory" />; otherwise false.</returns>
        bool IsPrinterConfigured(PrinterCategory printerCategory);

        /// <summary>
        ///   Returns true, if the desired printer is configured and is attached to the system. Otherwise returns false.
        /// </summary>
        /// <param name="printerCategory">The type of printer.</param>
        /// <returns>
        ///   True, if the desired printer is configured and is attached to the system; otherwise false.
        /// </returns>
        bool IsPrinterConfiguredAndAttached(PrinterCategory printerCategory);

        /// <summary>
        /// Creates a feature rich print job, providing UI for user and callbacks for programmers for all state changes e.g. progress state update.
        /// </summary>
        /// <returns>a <see cref="IPrintJobWithProgressFeedback"/> in setup mode</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJobWithProgressFeedback CreatePrintJobWithProgressFeedback();

        #endregion
    }
}
