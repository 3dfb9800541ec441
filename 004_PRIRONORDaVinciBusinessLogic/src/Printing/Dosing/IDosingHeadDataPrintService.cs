namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.Spectra.Printing;

    /// <summary>
    ///   Defines service for printing dosing head data instead of RFID tag.
    /// </summary>
    public interface IDosingHeadDataPrintService
    {
        #region Public Methods and Operators

        /// <summary>
        /// Prints the given powder dosing head substance and dosing head production data if a report printer is available.
        /// </summary>
        /// <param name="powderDosingHeadSubstanceData">
        /// The powder dosing head substance data.
        /// </param>
        /// <param name="dosingHeadProductionData">
        /// The dosing head production data.
        /// </param>
        /// <returns>
        /// The <see cref="IPrintJob"/>.
        /// </returns>
        IPrintJob<IPrinter> PrintReport(
            PowderDosingHeadSubstanceData powderDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary>
        /// Prints the given liquid dosing head substance and dosing head production data if a report printer is available.
        /// </summary>
        /// <param name="liquidDosingHeadSubstanceData">
        /// The liquid dosing head substance data.
        /// </param>
        /// <param name="dosingHeadProductionData">
        /// The dosing head production data.
        /// </param>
        /// <returns>
        /// The <see cref="IPrintJob"/>.
        /// </returns>
        IPrintJob<IPrinter> PrintReport(
            LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary>
        /// Prints a label containing the powder dosing head substance and dosing head production data if a label printer is available.
        /// </summary>
        /// <param name="powderDosingHeadSubstanceData">
        /// The powder dosing head substance data.
        /// </param>
        /// <param name="dosingHeadProductionData">
        /// The dosing head production data.
        /// </param>
        /// <returns>
        /// The <see cref="IPrintJob"/>.
        /// </returns>
        IPrintJob<IPrinter> PrintLabel(
            PowderDosingHeadSubstanceData powderDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData);

        /// <summary>
        /// Prints a label containing the liquid dosing head substance and dosing head production data if a label printer is available.
        /// </summary>
        /// <param name="liquidDosingHeadSubstanceData">
        /// The liquid dosing head substance data.
        /// </param>
        /// <param name="dosingHeadProductionData">
        /// The dosing head production data.
        /// </param>
        /// <returns>
        /// The <see cref="IPrintJob"/>.
        /// </returns>
        IPrintJob<IPrinter> PrintLabel(
            LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary>
        /// Creates a feature rich print job, providing UI for user and callbacks for programmers for all state changes e.g. progress state update.
        /// </summary>
        /// <returns>a <see cref="IPrintJobWithProgressFeedback"/> in setup mode</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IPrintJobWithProgressFeedback CreatePrintJobWithProgressFeedback();

        #endregion
    }
}
