/*
 * Progress event arguments that also carry the name of the printer handling the job, raised while
 * a print job runs.
 */
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    public class PrintingProgressEventArgs : ProgressEventArgs
    {
        public PrintingProgressEventArgs(int totalSteps, int currentStep, string printerName) : base(totalSteps, currentStep)
        {
            PrinterName = printerName;
        }

        public string PrinterName { get; private set; }
    }
}
