namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.Printing;

    /// <summary>
    /// Provides functionality for executing long running print jobs which configure the printer dynamically.
    /// </summary>
    public interface IPrintJobWithProgressFeedback
    {
        /// <summary>
        /// Setups the print job.
        /// </summary>
        /// <param name="printJobFactory">
        /// The print job to be executed.
        /// </param>
        /// <param name="validPrinterCategories">The categories are the functions a printer can fulfill.
        /// If an empty array is specified, any category printer can execute the print job.
        /// The parameter is used to check, if the users configuration allows to execute the desired print job.</param>
        /// <returns>The print job itself for call chaining.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJobWithProgressFeedback Setup(Func<IPrintJob<IPrinter>> printJobFactory, params PrinterCategory[] validPrinterCategories);

        /// <summary>
        /// Sets the progress configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>The print job itself for call chaining.</returns>
        IPrintJobWithProgressFeedback SetProgressConfiguration(ProgressConfiguration config);

        /// <summary>
        /// Processes the print job.
        /// </summary>
        /// <param name="category">The category of the printer that should execute the print job.</param>
        /// <param name="progressCallback">called when the progress state is changed</param>
        /// <param name="completionCallback">called when a result is available</param>
        void Process(PrinterCategory category, EventHandler<ProgressEventArgs> progressCallback, OutputResultCallback completionCallback);

        /// <summary>
        /// Cancels the print job.
        /// </summary>
        void Cancel();
    }
}
