/*
 * Displays one statistics row in the task protocol, fed either by task statistics from an
 * ITaskStatisticsProvider or by one of two batch statistics sets from an IBatchStatisticsService,
 * depending on which constructor is used. Each constructor subscribes to its source's change event
 * and fills both text lines while holding the service lock. Later change events are passed to the
 * GUI worker if they arrive on another thread, and Line2Text is then recomputed under the same
 * lock. Line1Text shows a label or the batch name, and Line2Text shows an average with its unit,
 * an item count, or "---" when there is no data. ReleaseResources unsubscribes from the source and
 * drops its references.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    #region Using Directives

    #endregion

    public class TaskProtocolStatisticsEntryViewModel : TaskProtocolEntryViewModelBase
    {
        #region Fields
        #region Static
        /// <summary>
        /// Built once per type in the static constructor and shared by all instances.
        /// </summary>
        private static readonly ITypeDescriptor<TaskProtocolStatisticsEntryViewModel> TypeDescriptor;
        #endregion

        #region RO
        /// <summary>
        /// Assigned only by the batch constructor and left at its default for task statistics
        /// entries.
        /// </summary>
        private readonly BatchStatisticsIdentifier _batchStatisticsIdentifier;
        private readonly string _batchStatisticsName;
        private readonly bool _isCustomUnitShownAsDots;
        /// <summary>
        /// Assigned only by the task constructor; it chooses whether Line1Text and Line2Text show
        /// the average or the number of items used.
        /// </summary>
        private readonly TaskProtocolStatisticsEntryTaskStatisticDisplay _displaySetting;
        private readonly ILocalization _localization;
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Runs before any instance exists, so TypeDescriptor is mapped by the time either
        /// constructor passes it to the base.
        /// </summary>
        static TaskProtocolStatisticsEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskProtocolStatisticsEntryViewModel>();
            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Builds a task statistics entry. A null provider or localization is rejected through
        /// ParameterHelper.ThrowIfNull before the entry subscribes to any event.
        /// </summary>
        public TaskProtocolStatisticsEntryViewModel(ITaskStatisticsProvider taskStatisticsProvider, bool isCustomUnitShownAsDots, TaskProtocolStatisticsEntryTaskStatisticDisplay displaySetting, ILocalization localization)
            : base(TypeDescriptor)
        {
            _isCustomUnitShownAsDots = isCustomUnitShownAsDots;
            _displaySetting = displaySetting;
            _localization = ParameterHelper.ThrowIfNull(localization, nameof(localization));

            _taskStatisticsProvider = ParameterHelper.ThrowIfNull(taskStatisticsProvider, nameof(taskStatisticsProvider));
            _taskStatisticsProvider.TaskStatisticsHasChanged += OnTaskStatisticsProviderTaskStatisticsHasChanged;

            _entryKind = TaskProtocolEntryKind.TaskStatistics;

            // The first texts are computed while holding ServiceLock, the same lock the change
            // handler takes, so both reads of the statistics go through that lock.
            using (new LockScope(ServiceLock.Instance))
            {
                UpdateTaskStatisticsLine1Text();
                UpdateTaskStatisticsLine2Text();
            }
        }

        /// <summary>
        /// Builds a batch statistics entry. This constructor does not null-check its arguments, so
        /// a null service throws NullReferenceException at the subscription line.
        /// </summary>
        public TaskProtocolStatisticsEntryViewModel(IBatchStatisticsService batchStatisticsService, BatchStatisticsIdentifier batchStatisticsIdentifier, string batchStatisticsName, ILocalization localization)
            : base(TypeDescriptor)
        {
            _batchStatisticsIdentifier = batchStatisticsIdentifier;
            _batchStatisticsName = batchStatisticsName;
            _localization = localization;

            _batchStatisticsService = batchStatisticsService;
            _batchStatisticsService.CurrentBatchStatisticsHasChanged += OnBatchStatisticsServiceBatchStatisticsHasChanged;

            // Only Batch1 and Batch2 map to an entry kind. Any other identifier throws
            // InvalidOperationException, and by then the handler is already subscribed.
            switch (batchStatisticsIdentifier)
            {
                case BatchStatisticsIdentifier.Batch1:
                    _entryKind = TaskProtocolEntryKind.Batch1Statistics;
                    break;
                case BatchStatisticsIdentifier.Batch2:
                    _entryKind = TaskProtocolEntryKind.Batch2Statistics;
                    break;
                default:
                    throw new InvalidOperationException($"Entry kind is unknown for {nameof(BatchStatisticsIdentifier)}.{batchStatisticsIdentifier}.");
            }

            using (new LockScope(ServiceLock.Instance))
            {
                UpdateBatchStatisticsLine1Text();
                UpdateBatchStatisticsLine2Text();
            }
        }
        #endregion

        #region Properties

        #region Public

        public override TaskProtocolEntryKind EntryKind => _entryKind;

        public override string EntryType => TaskProtocolEntryType.Statistics.ToString();

        /// <summary>
        /// Decides which of the service's two current statistics sets
        /// GetFormattedBatchStatisticsLine2 reads.
        /// </summary>
        public bool UseFirstBatchStatistics => _batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1;
        /// <summary>
        /// True for task entries until ReleaseResources clears the provider, after which it reads
        /// false.
        /// </summary>
        public bool IsTaskStatistics => _taskStatisticsProvider != null;

        #endregion

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Picks a translation key by display setting. Any other setting returns early and leaves
        /// Line1Text unset.
        /// </summary>
        private void UpdateTaskStatisticsLine1Text()
        {
            switch (_displaySetting)
            {
                case TaskProtocolStatisticsEntryTaskStatisticDisplay.Average:
                    Line1Text = _localization.Translate("{TaskProtocolStatisticsLabel}");
                    break;

                case TaskProtocolStatisticsEntryTaskStatisticDisplay.UsedItems:
                    Line1Text = _localization.Translate("{TaskProtocolTaskStatisticsLabel}");
                    break;

                default:
                    return;
            }
        }

        private void UpdateTaskStatisticsLine2Text()
        {
            // The provider is null for batch entries and after ReleaseResources, so there is
            // nothing to show.
            if (_taskStatisticsProvider is null)
                return;

            Line2Text = GetFormattedTaskStatisticsLine2();
        }

        private void UpdateBatchStatisticsLine1Text()
        {
            Line1Text = _batchStatisticsName;
        }

        private void UpdateBatchStatisticsLine2Text()
        {
            if (_batchStatisticsService is null)
                return;

            Line2Text = GetFormattedBatchStatisticsLine2();
        }

        /// <summary>
        /// Starts from "---" and replaces it only when data exists. For example, with Average set,
        /// an average that prints as "12.5" and a unit string of "g" give "12.5 g". With UsedItems
        /// the count is formatted in the current UI culture. A null Average or any other setting
        /// keeps "---".
        /// </summary>
        private string GetFormattedTaskStatisticsLine2()
        {
            if (_taskStatisticsProvider.TaskStatistics is null)
                return "---";

            var line2 = "---";
            switch (_displaySetting)
            {
                case TaskProtocolStatisticsEntryTaskStatisticDisplay.Average:
                    if (_taskStatisticsProvider.TaskStatistics.Average != null)
                    {
                        var avg = _taskStatisticsProvider.TaskStatistics.Average.ToString();
                        line2 = StringHelper.Format("{0} {1}", avg, GetTaskStatisticUnit());
                    }
                    break;

                case TaskProtocolStatisticsEntryTaskStatisticDisplay.UsedItems:
                    line2 = _taskStatisticsProvider.TaskStatistics.NumberOfItemsUsedForStatistics.ToString(CultureInfo.CurrentUICulture);
                    break;
            }

            return line2;
        }

        private string GetFormattedBatchStatisticsLine2()
        {
            // Because && binds tighter than ||, this returns "---" only when the selected set is
            // null. For example, a Batch2 entry whose CurrentBatch2Statistics is null shows "---"
            // whatever Batch1 holds.
            if (_batchStatisticsService.CurrentBatch1Statistics is null && UseFirstBatchStatistics || _batchStatisticsService.CurrentBatch2Statistics is null && !UseFirstBatchStatistics)
                return "---";

            var batchStatisticsData = UseFirstBatchStatistics ? _batchStatisticsService.CurrentBatch1Statistics : _batchStatisticsService.CurrentBatch2Statistics;
            // Batch entries always show the item count, never an average.
            return batchStatisticsData.NumberOfItemsUsedForStatistics.ToString(CultureInfo.CurrentUICulture);
        }

        private void OnTaskStatisticsProviderTaskStatisticsHasChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            // If the call arrives off the GUI thread, the same handler is queued on the GUI
            // worker. There CheckAccess succeeds, the else branch runs, and the IsDisposed check
            // is repeated first.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnTaskStatisticsProviderTaskStatisticsHasChanged(sender, e));
            }
            else
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateTaskStatisticsLine2Text();
                }
            }
        }

        private void OnBatchStatisticsServiceBatchStatisticsHasChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnBatchStatisticsServiceBatchStatisticsHasChanged(sender, e));
            }
            else
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateBatchStatisticsLine2Text();
                }
            }
        }
        #endregion

        #region Protected
        /// <summary>
        /// Each source is null-checked because only one of them is set for a given instance.
        /// Clearing the worker is safe for queued handlers, because IsDisposed is already true when
        /// this runs and those handlers return before using the worker.
        /// </summary>
        protected override void ReleaseResources()
        {
            _guiWorker = null;
            if (_taskStatisticsProvider != null)
            {
                _taskStatisticsProvider.TaskStatisticsHasChanged -= OnTaskStatisticsProviderTaskStatisticsHasChanged;
                _taskStatisticsProvider = null;
            }
            if (_batchStatisticsService != null)
            {
                _batchStatisticsService.CurrentBatchStatisticsHasChanged -= OnBatchStatisticsServiceBatchStatisticsHasChanged;
                _batchStatisticsService = null;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Returns "..." for a custom unit when the entry was created with isCustomUnitShownAsDots.
        /// Otherwise it maps the unit, together with its custom definition, to display text through
        /// WeightUnitStringMapper.
        /// </summary>
        private string GetTaskStatisticUnit()
        {
            if (_isCustomUnitShownAsDots && _taskStatisticsProvider.TaskStatistics.Unit == WeightUnit.Custom)
            {
                return "...";
            }

            return WeightUnitStringMapper.GetStringValue(_taskStatisticsProvider.TaskStatistics.Unit, _taskStatisticsProvider.TaskStatistics.CustomUnitDefinition);
        }
        #endregion
        #endregion

        #region Fields
        #region Private
        /// <summary>
        /// Field initializers run before the constructor body, so each instance fetches the worker
        /// registered as "GuiWorker" before it subscribes to events.
        /// </summary>
        private IWorker _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
        private ITaskStatisticsProvider _taskStatisticsProvider;
        private IBatchStatisticsService _batchStatisticsService;
        /// <summary>
        /// Set in both constructors and never changed, so EntryKind is fixed for the life of the
        /// entry.
        /// </summary>
        private readonly TaskProtocolEntryKind _entryKind;
        #endregion
        #endregion
    }
}
