/*
 * Prints a report through a renderer in one of two modes, chosen by which constructor is used.
 * With no worker, the report is fully rendered first and then printed as one text. With a worker,
 * rendering runs as a worker task while the printer reads the renderer's line stream as lines
 * arrive. In both modes DoRendering closes that stream when rendering ends, so the line consumer
 * knows when to stop.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine 
{
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Printing;
    
    public class ReportPrinter
    {
        private readonly IWorker _rendererWorker;

        public IPrinter Printer { get; private set; }

        public IReportRenderer Renderer { get; private set; }

        private bool DoRenderAllThenPrint
        {
            get { return _rendererWorker == null; }
        }
        
        public ReportPrinter(IPrinter printer, IReportRenderer renderer)
        {
            Printer = printer;
            Renderer = renderer;

            ParameterHelper.ThrowIfNull(Printer, "Printer");
            ParameterHelper.ThrowIfNull(Renderer, "Renderer");
        }

        public ReportPrinter(IPrinter printer, IReportRenderer renderer, IWorker rendererWorker)
            : this(printer, renderer)
        {
            _rendererWorker = rendererWorker;
            
            ParameterHelper.ThrowIfNull(_rendererWorker, "worker");
        }

        public IPrintJob<IPrinter> PrintReport(IReportPart report)
        {
            if (DoRenderAllThenPrint)
            {
                DoRendering(report);
                return Printer.PrintText(Renderer.Report);
            }

            // start rendering, pick up lines before rendering is done
            _rendererWorker.DoTask(() => DoRendering(report));
            // PrintTextLines gets the stream itself rather than a finished text, so it has to read
            // lines while the worker is still adding them.
            return Printer.PrintTextLines(Renderer.Lines);
        }        

        /// <summary>
        /// Cancel a conpcurrent printing if rendered text is continually printed.
        /// </summary>
        public void CancelPrintReport()
        {
            Renderer.CancelRendering();
        }

        /// <summary>
        /// Render the report and close the line stream.
        /// </summary>
        /// <param name="report">Report part to be rendered.</param>
        private void DoRendering(IReportPart report)
        {
            try
            {
                report.AcceptRenderer(Renderer);
            }
            finally
            {
                // Because this runs in finally, the stream is closed even if rendering throws, so
                // a reader of Lines is not left waiting for more lines.
                Renderer.Lines.CompleteAdding();
            }
        }
    }
}
