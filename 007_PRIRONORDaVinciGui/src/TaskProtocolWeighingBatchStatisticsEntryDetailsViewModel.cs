/*
 * Shows statistics for one of two batches in a weighing-task protocol entry and keeps them
 * current. UpdateEntryDetails records which batch to show, subscribes to the given statistics
 * service's change event and refreshes the statistics properties under the shared ServiceLock.
 * Change notifications are moved onto the GUI worker, then take the same lock and refresh again.
 * Disposal removes the event subscription.
 */
namespace PRIRONOR.DaVinci.Gui
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
  using PRIRONOR.DaVinci.Gui.GuiServices;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

  /// <summary>
  /// Provides the ViewModel for displaying weighing result entry details concerning statistics.
  /// </summary>
  public class TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel : TaskProtocolWeighingEntryDetailsViewModelBase
  {
    /// <summary>
    /// Passed to the base constructor and mapped once in the static constructor, so the property
    /// mapping exists before any instance is built.
    /// </summary>
    private static readonly ITypeDescriptor<TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel>
        TypeDescriptor = GetTypeDescriptor<TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel>();

    /// <summary>
    /// Set once by Dispose; the change handler checks it to ignore notifications that arrive after
    /// disposal.
    /// </summary>
    bool _disposed;

    private IBatchStatisticsService _statisticsService;
    private IBatchStatisticsConfigurationProvider _statisticsConfigurationProvider;

    /// <summary>
    /// True shows batch 1 statistics and configuration flags, false shows batch 2.
    /// </summary>
    private bool _useFirstBatch;

    static TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel()
    {
      MapProperties(TypeDescriptor);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel"/> class.
    /// </summary>
    public TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel(
      IWeighingTaskGuiService weighingTaskGuiService,
      ILocalization localization,
      IWorker guiWorker)
      : base(weighingTaskGuiService, localization, guiWorker, TypeDescriptor)
    {
    }

    /// <summary>
    /// Updates the entry details of this entry details view model.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    public void UpdateEntryDetails(
        IBatchStatisticsService batchStatisticsService,
        IBatchStatisticsConfigurationProvider statisticsConfigurationProvider,
        bool useFirstBatch,
        IWeighingTask weighingTask)
    {
      // The change handler takes the same lock, so a refresh cannot interleave with this
      // reassignment of service, provider and batch choice.
      using (new LockScope(ServiceLock.Instance))
      {
        _useFirstBatch = useFirstBatch;

        PrepareUpdateEntryDetails(weighingTask, false);

        // The service is swapped before the properties are read, so the refresh below and later
        // change events both use the new service.
        UpdateStastisticsService(batchStatisticsService);
        _statisticsConfigurationProvider = statisticsConfigurationProvider;
        BatchStatisticsConfiguration batchStatisticsConfiguration = statisticsConfigurationProvider.BatchStatisticsConfiguration;
        // Statistics count as available when the batch this entry shows is enabled.
        IsStatisticsAvailable = useFirstBatch
            ? batchStatisticsConfiguration.IsBatch1StatisticEnabled
            : batchStatisticsConfiguration.IsBatch2StatisticEnabled;
        UpdateStatisticsProperties();
      }
    }

    /// <summary>
    /// Passing the current instance again does nothing, which prevents a second subscription of the
    /// same handler; null only detaches from the old service.
    /// </summary>
    private void UpdateStastisticsService(IBatchStatisticsService batchStatisticsService)
    {
      if (_statisticsService == batchStatisticsService)
      {
        return;
      }

      if (_statisticsService != null)
      {
        _statisticsService.CurrentBatchStatisticsHasChanged -= OnBatchStatisticsChanged;
      }
      _statisticsService = batchStatisticsService;
      if (_statisticsService != null)
      {
        _statisticsService.CurrentBatchStatisticsHasChanged += OnBatchStatisticsChanged;
      }
    }

    private void OnBatchStatisticsChanged(object sender, EventArgs e)
    {
      if (_disposed)
      {
        return;
      }
      // Off the GUI thread, the handler queues itself on the GUI worker and returns; the rerun
      // repeats the disposal check there.
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() =>
        {
          OnBatchStatisticsChanged(sender, e);
          return;
        });
        return;
      }

      using (new LockScope(ServiceLock.Instance))
      {
        UpdateStatisticsProperties();
      }
    }

    /// <summary>
    ///  Updates the properties from the statistics of the selected batch.
    /// </summary>
    private void UpdateStatisticsProperties()
    {
      BatchStatistics batchStatistics = _useFirstBatch
          ? _statisticsService.CurrentBatch1Statistics
          : _statisticsService.CurrentBatch2Statistics;
      // The configuration is read from the provider on every refresh, so an event-driven update
      // uses the provider's current settings.
      UpdateStatisticsProperties(batchStatistics, _statisticsConfigurationProvider.BatchStatisticsConfiguration); 
    }

    protected override void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls release the subscription only once.
      if (disposing && !_disposed)
      {
        ReleaseResources();

        _disposed = true;
      }
      base.Dispose(disposing);
    }

    private void ReleaseResources()
    {
      // A null service unsubscribes the handler and clears the stored reference.
      UpdateStastisticsService(null);
    }
  }
}
