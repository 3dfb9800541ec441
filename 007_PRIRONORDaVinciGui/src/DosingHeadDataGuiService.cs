/*
 * Drives manual printing of dosing head labels and reports from the UI, shows their progress
 * through ExportAndPrintDialogs, and shows a critical message box when dosing head initialization
 * fails. Each public print overload wraps a print-service call in a factory. The private
 * PrintLabel or PrintReport checks the UI thread, claims the single progress slot under
 * _progressLock, and hands the factory to ProcessPrintJob. ProcessPrintJob builds a feedback print
 * job and routes its progress to OnOutputProgressChanged; its completion callback releases the
 * slot again. Only one print can own the progress dialog at a time, and CancelPrintOutput cancels
 * the most recently created job.
 */
namespace PRIRONOR.DaVinci.Gui
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Threading;
  using log4net;
  using PRIRONOR.DaVinci.Base.Helpers;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.Base.Progress;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Application;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
  using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
  using PRIRONOR.DaVinci.BusinessLogic.Printing;
  using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
  using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.Printing;

  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class DosingHeadDataGuiService : IDosingHeadDataGuiService, IDisposable, IExportAndPrintDialogsInfo<DosingProgressContext>
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingHeadDataGuiService));
    private readonly AutoResetEvent _errorWaitHandle = new AutoResetEvent(false);
    private readonly IDosingHeadDataPrintService _dosingHeadDataPrintService;
    private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
    private readonly ILocalization _localization;
    /// <summary>
    /// Guards _isOutputProgressProcessingEnabled and _progressContext, which are touched from the
    /// UI thread, the business worker and print-job callbacks.
    /// </summary>
    private readonly object _progressLock = new object();
    /// <summary>
    /// Guards _printJob between ProcessPrintJob, which replaces it, and CancelPrintOutput, which
    /// reads it.
    /// </summary>
    private readonly object _accessLock = new object();
    private bool _disposed;
    private readonly IWorker _guiWorker;
    private readonly IWorker _blockableBusinessWorker;
    /// <summary>
    /// Guid.Empty means no initialization-failure box is currently tracked.
    /// </summary>
    private Guid _dosingHeadInitializationMessageBoxGuid = Guid.Empty;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ExportAndPrintDialogs<DosingProgressContext> _exportAndPrintDialogs;
    /// <summary>
    /// True while one print output owns the progress dialog; a second print request is ignored
    /// until it is cleared.
    /// </summary>
    private bool _isOutputProgressProcessingEnabled;
    private DosingProgressContext _progressContext;
    /// <summary>
    /// Last job created by ProcessPrintJob; it is not cleared when the job completes.
    /// </summary>
    private IPrintJobWithProgressFeedback _printJob;
    private IDaVinciApplication _application;

    public DosingHeadDataGuiService(IDosingHeadConfigurationService dosingHeadConfigurationService, IDosingHeadDataPrintService dosingHeadDataPrintService, ILocalization localization, IWorker guiWorker, IWorker businessWorker, IMessageBoxGuiService messageBoxGuiService, IDaVinciApplication application)
    {
      this._dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
      this._dosingHeadDataPrintService = dosingHeadDataPrintService;
      this._localization = localization.ThrowIfNull("localization");
      this._guiWorker = guiWorker.ThrowIfNull("guiWorker");
      this._blockableBusinessWorker = businessWorker.ThrowIfNull("businessWorker");
      this._messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
      this._application = application.ThrowIfNull("application");
      // The dialogs receive this instance as their IExportAndPrintDialogsInfo, so they call back
      // into GetProgressTitle, GetProgressIcon and the other info members.
      this._exportAndPrintDialogs = new ExportAndPrintDialogs<DosingProgressContext>(this);

      // Removed again in ReleaseResources so that no state change reaches a disposed instance.
      this._dosingHeadConfigurationService.DosingHeadInitializationStateChanged += this.OnDosingHeadInitializationStateChanged;
    }

    private void OnDosingHeadInitializationStateChanged(object sender, DosingHeadInitializationStateChangedEventArgs dosingHeadInitializationStateChangedEventArgs)
    {
      // The event may arrive on any thread; the handler re-queues itself on the GUI worker and
      // returns, so the message box code runs only on the UI thread.
      if (!this._guiWorker.CheckAccess())
      {
        this._guiWorker.DoTask(() => this.OnDosingHeadInitializationStateChanged(sender, dosingHeadInitializationStateChangedEventArgs));

        return;
      }

      switch (dosingHeadInitializationStateChangedEventArgs.DosingHeadInitializationState)
      {
        case DosingHeadInitializationState.Failed:
          // Closing first keeps at most one tracked box: a repeated Failed replaces the box rather
          // than stacking a second one.
          this.CloseDosingHeadInitializationMessageBox();

          // While the application is still in the Initial operation state, no box is shown and the
          // guid stays Empty.
          if (this._application.OperationState != OperationState.Initial)
          {
            // The close callback is empty, so the stored guid is reset only by
            // CloseDosingHeadInitializationMessageBox on the next Failed or Ok.
            this._dosingHeadInitializationMessageBoxGuid = this._messageBoxGuiService.ShowSmallMessageBox(this._localization.Translate("{DosingHeadDataInitializationFailedTitle}"), "message_critical_titlebar_re", null, Workaction.Close, new List<TextArea>{new TextArea(new TextElement(this._localization.Translate("{DosingHeadDataInitializationFailedMessage}"), 1, TextStyle.Normal))}, workaction => { }); 
          }

          break;
        case DosingHeadInitializationState.Ok:
          this.CloseDosingHeadInitializationMessageBox();

          break;
      }
    }

    private void CloseDosingHeadInitializationMessageBox()
    {
      // Resetting the guid after hiding makes repeated calls no-ops.
      if (this._dosingHeadInitializationMessageBoxGuid != Guid.Empty)
      {
        this._messageBoxGuiService.HideMessageBox(this._dosingHeadInitializationMessageBoxGuid);
        this._dosingHeadInitializationMessageBoxGuid = Guid.Empty;
      }
    }

    /// <summary>
    /// Throws if a context is already active. Callers test the flag under the same lock first, and
    /// Monitor locks are reentrant, so calling this from inside their lock block is fine.
    /// </summary>
    private void EnableOutputProgressProcessing(DosingProgressContext progressContext)
    {
      lock (this._progressLock)
      {
        if (this._isOutputProgressProcessingEnabled)
        {
          throw new InvalidOperationException("Progress processing is already enabled");
        }

        Logger.DebugFormat("EnableOutputProgressProcessing - progressContext: {0}", progressContext);
        this._isOutputProgressProcessingEnabled = true;
        this._progressContext = progressContext;
      }
    }

    /// <summary>
    /// Leaves _progressContext as it is, but later progress is dropped by the flag check. This can
    /// run on the business worker or in a print-job callback, not only on the UI thread.
    /// </summary>
    private void DisableOutputProgressProcessing()
    {
      lock (this._progressLock)
      {
        Logger.DebugFormat("DisableOutputProgressProcessing - _progressContext: {0}", this._progressContext);
        this._isOutputProgressProcessingEnabled = false;
        this._exportAndPrintDialogs.HideProgress();
      }
    }

    public void PrintReport(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData)
    {
      this.PrintReport(() => this._dosingHeadDataPrintService.PrintReport(powderDosingHeadSubstanceData, dosingHeadProductionData));
    }

    public void PrintReport(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData)
    {
      this.PrintReport(() => this._dosingHeadDataPrintService.PrintReport(liquidDosingHeadSubstanceData, dosingHeadProductionData));
    }

    public void PrintLabel(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData)
    {
      this.PrintLabel(() => this._dosingHeadDataPrintService.PrintLabel(powderDosingHeadSubstanceData, dosingHeadProductionData));
    }

    public void PrintLabel(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData)
    {
      this.PrintLabel(() => this._dosingHeadDataPrintService.PrintLabel(liquidDosingHeadSubstanceData, dosingHeadProductionData));
    }

    /// <summary>
    /// A label needs a configured template, so the label configuration is checked before any print
    /// job is created.
    /// </summary>
    private void PrintLabel(Func<PRIRONOR.Spectra.Printing.IPrintJob<IPrinter>> printJobFactory)
    {
      this.CheckUiThread();

      lock (this._progressLock)
      {
        // A request made while another print is in progress returns without any feedback.
        if (this._isOutputProgressProcessingEnabled)
        {
          return;
        }

        this.EnableOutputProgressProcessing(DosingProgressContext.PrintLabelManually);
      }

      // Any exception after the slot was claimed releases it before rethrowing; otherwise every
      // later print would be silently ignored.
      try
      {
      // The service-wide lock is held while the configuration is read and the job is started.
      using (new LockScope(ServiceLock.Instance))
      {
        ILabelConfiguration<DosingHeadLabelFieldId> labelConfiguration = this._dosingHeadConfigurationService.ReadHeadPrintLabelConfiguration();
        // A missing configuration or template id is reported as a finished print with the result
        // NoDosingHeadLabelPrinterTemplateConfigured. The progress update, the result and the
        // release are queued together on the business worker so the dialogs see them in that
        // order.
        if (labelConfiguration == null || !labelConfiguration.TemplateId.HasValue)
        {
          this._blockableBusinessWorker.DoTask(() =>
          {
            this.OnOutputProgressChanged(new PrintingProgressEventArgs(1, 0, string.Empty));
            this.OnOutputProgressChanged(new OutputResultProgressEventArgs(1, 0, OutputResult.NoDosingHeadLabelPrinterTemplateConfigured));
            this.DisableOutputProgressProcessing();
          });

          return;
        }

        this.ProcessPrintJob(PrinterCategory.Label, printJobFactory, new ProgressConfiguration(1, 0, false), result => this.DisableOutputProgressProcessing(), PrinterCategory.Label);
      }
      }
      catch
      {
        this.DisableOutputProgressProcessing();
        throw;
      }
    }

    /// <summary>
    /// Works like PrintLabel but uses the Puc category and performs no configuration check.
    /// </summary>
    private void PrintReport(Func<PRIRONOR.Spectra.Printing.IPrintJob<IPrinter>> printJobFactory)
    {
      this.CheckUiThread();

      lock (this._progressLock)
      {
        if (this._isOutputProgressProcessingEnabled)
        {
          return;
        }

        this.EnableOutputProgressProcessing(DosingProgressContext.PrintProtocolManually);
      }

      using (new LockScope(ServiceLock.Instance))
      {
        this.ProcessPrintJob(PrinterCategory.Puc, printJobFactory, new ProgressConfiguration(1, 0, false), result => this.DisableOutputProgressProcessing(), PrinterCategory.Puc);
      }
    }

    /// <summary>
    /// Callers pass the same category both as the processing category and as the only valid printer
    /// category.
    /// </summary>
    private void ProcessPrintJob(PrinterCategory category, Func<PRIRONOR.Spectra.Printing.IPrintJob<IPrinter>> printJobFactory, ProgressConfiguration config, OutputResultCallback completionCallback, params PrinterCategory[] validPrinterCategories)
    {
      IPrintJobWithProgressFeedback printJob;
      lock (this._accessLock)
      {
        // A new job replaces _printJob on every call. The local copy lets Process run outside
        // _accessLock, so CancelPrintOutput is not blocked while the job is being processed.
        this._printJob = this._dosingHeadDataPrintService.CreatePrintJobWithProgressFeedback().Setup(printJobFactory, validPrinterCategories).SetProgressConfiguration(config);
        printJob = this._printJob;
      }

      // Progress events are forwarded to OnOutputProgressChanged, and completionCallback receives
      // the output result at the end.
      printJob.Process(category, (sender, args) => this.OnOutputProgressChanged(args), completionCallback);
    }

    private void CheckUiThread()
    {
      if (!this._guiWorker.CheckAccess())
      {
        throw new InvalidOperationException("DosingHeadDataGuiService must be used on UI thread.");
      }
    }

    /// <summary>
    /// Drops progress after disposal or when no output is enabled. The context is read under the
    /// lock, but the dialogs are called outside it.
    /// </summary>
    private void OnOutputProgressChanged(ProgressEventArgs args)
    {
      if (this._disposed)
      {
        return;
      }

      DosingProgressContext state;
      lock (this._progressLock)
      {
        if (!this._isOutputProgressProcessingEnabled)
        {
          return;
        }

        state = this._progressContext;
      }

      this._exportAndPrintDialogs.OutputProgressChanged(state, args, false);
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId="_errorWaitHandle")]
    protected virtual void Dispose(bool disposing)
    {
      // Idempotent: resources are released only once, and only on the disposing path.
      if (disposing && !this._disposed)
      {
        this.ReleaseResources();
        this._disposed = true;
      }
    }

    private void ReleaseResources()
    {
      this._dosingHeadConfigurationService.DosingHeadInitializationStateChanged -= this.OnDosingHeadInitializationStateChanged;
      this._exportAndPrintDialogs.Dispose();
      // _errorWaitHandle is released here through DisposeHelper rather than disposed directly.
      DisposeHelper.Dispose(this._errorWaitHandle);
    }

    /// <summary>
    /// Every context shares the same text prefix.
    /// </summary>
    public string GetTextPrefix(DosingProgressContext state)
    {
      return "PrintDosingHeadData";
    }

    public ulong RequiredDiskSpace
    {
      get { return 0; }
    }

    /// <summary>
    /// Handles only the two contexts that this class ever enables; any other value throws.
    /// </summary>
    public string GetProgressTitle(DosingProgressContext state)
    {
      switch (state)
      {
        case DosingProgressContext.PrintLabelManually:
          return this._localization.Translate("{PrintDosingHeadDataLabel}");
        case DosingProgressContext.PrintProtocolManually:
          return this._localization.Translate("{PrintDosingHeadDataProtocol}");
        default:
          throw new InvalidOperationException("Unexpected/unknown dosing progress context: " + state);
      }
    }

    /// <summary>
    /// Icon resource names follow the same two-context mapping as GetProgressTitle.
    /// </summary>
    public string GetProgressIcon(DosingProgressContext state)
    {
      switch (state)
      {
        case DosingProgressContext.PrintLabelManually:
          return "label_titlebar_re";
        case DosingProgressContext.PrintProtocolManually:
          return "protocol_titlebar_re";
        default:
          throw new InvalidOperationException("Unexpected/unknown dosing progress context: " + state);
      }
    }

    /// <summary>
    /// Cancel is offered in every context; the actual cancelling is done by CancelPrintOutput.
    /// </summary>
    public bool GetCancelAllowed(DosingProgressContext state)
    {
      return true;
    }

    public void CancelPrintOutput()
    {
      // Reads _printJob under the same lock ProcessPrintJob uses to replace it, so cancel always
      // targets a fully assigned job, namely the most recently created one.
      lock (this._accessLock)
      {
        if (this._printJob != null)
        {
          this._printJob.Cancel();
        }
      }
    }
  }
}
