/*
 * Lists alibi-memory records in a paged history view, filtered by date or by ID range, and lets
 * the user print them, export them to CSV on a USB disk or network share, view memory status, set
 * the retention period, or delete every record. Entering the context resolves the services, resets
 * the filter to today and loads. Loading starts a query, then fetches one batch of records
 * asynchronously into a list that this class owns and that the base class pages through. The
 * callback is marshalled onto the UI dispatcher. Export runs on a worker thread and writes a
 * companion text file describing the filter. Leaving the context defers resource release until the
 * list view has actually been hidden.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Communication.CsvExport;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class AlibiMemoryHistoryViewModel : HistoryViewModelBase<AlibiRecord>
    {
        #region private constants

        /// <summary>
        /// Folder name placed under "SAMPLE INSTRUMENTS" in the export directory, so a USB root
        /// "E:\" yields "E:\SAMPLE INSTRUMENTS\Alibi".
        /// </summary>
        private const string AlibiSubdirectory = "Alibi";
        /// <summary>
        /// Lower bound reported by IdRangeLimit; record IDs below 1 are not offered in the ID range
        /// filter.
        /// </summary>
        private const uint MinIdRange = 1;

        /// <summary>
        /// Maximum number of records this view supports for loading at once.
        /// </summary>
        private const int LoadedAlibiRecordsExceededLimit = 200;

        #endregion

        #region private fields

        /// <summary>
        /// Shared by all instances; the static constructor registers the bindable properties on it
        /// once.
        /// </summary>
        private static readonly ITypeDescriptor<AlibiMemoryHistoryViewModel> TypeDescriptor = GetTypeDescriptor<AlibiMemoryHistoryViewModel>();
        /// <summary>
        /// Detail data shown for the selected record; created anew in OnEnterContext and disposed
        /// and nulled in OnReleaseResources.
        /// </summary>
        private AlibiMemoryDataViewModel _alibiMemoryDataViewModel;
        /// <summary>
        /// This and the two service fields below are resolved in OnEnterContext, not in the
        /// constructor, so they are null until the context has been entered.
        /// </summary>
        private IAlibiMemoryService _alibiMemory;
        private ICsvExporter<AlibiRecord> _alibiExporter;
        /// <summary>
        /// Single list instance owned here, also handed to the base class as LoadedDataObjects. It
        /// is cleared and refilled on every fetch and cleared on leave. Print and export read it
        /// directly, so both reflect exactly the last fetched batch.
        /// </summary>
        private readonly List<AlibiRecord> _loadedAlibiRecords;
        /// <summary>
        /// Handle of the busy popup shown during export; it is nulled when the user cancels, so
        /// EndAlibiMemoryExport hides the popup only if it is still tracked.
        /// </summary>
        private Guid? _exportSavingProgressPopup;
        private IFileGuiService _fileGuiService;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Kept open for the whole duration of a network-share export and disposed in
        /// CloseExportConnection; it stays null for USB exports.
        /// </summary>
        private NetworkConnection _exportConnection;

        #endregion

        #region constructors

        static AlibiMemoryHistoryViewModel()
        {
            // Base-class property mappings are registered first; the two commands specific to this
            // view are added on top of them.
            MapProperties(TypeDescriptor);

            TypeDescriptor.MapProperty<ICommand>("MoreActionsCommand", vm => vm.MoreActionsCommand);
            TypeDescriptor.MapProperty<ICommand>("ExportCommand", vm => vm.ExportCommand);
        }

        public AlibiMemoryHistoryViewModel(IContext context, INavigationRoot navigationRoot, IFileSystem fileSystem) : base(TypeDescriptor, context, navigationRoot)
        {
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");

            MoreActionsCommand = new RelayCommand(HandleMoreActionsCommand);
            ExportCommand = new RelayCommand(HandleExportCommand);

            // Capacity matches the fetch limit, so a full batch of 200 records fits without the
            // list growing.
            _loadedAlibiRecords = new List<AlibiRecord>(LoadedAlibiRecordsExceededLimit);
        }

        #endregion

        #region public properties

        public AlibiMemoryDataViewModel AlibiMemoryDataViewModel
        {
            get { return _alibiMemoryDataViewModel; }
            private set
            {
                // The reference check suppresses PropertyChanged when the same instance is
                // assigned again, including null over null during release.
                if (ReferenceEquals(_alibiMemoryDataViewModel, value))
                {
                    return;
                }
                _alibiMemoryDataViewModel = value;
                OnPropertyChanged("AlibiMemoryDataViewModel");
            }
        }

        public ICommand MoreActionsCommand { get; private set; }

        public ICommand ExportCommand { get; private set; }

        #endregion

        #region public methods

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // A fresh instance is needed on each entry because OnReleaseResources disposes and
            // nulls the previous one.
            AlibiMemoryDataViewModel = new AlibiMemoryDataViewModel();

            _alibiMemory = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();
            _alibiExporter = ServiceLocator.Default.GetInstance<ICsvExporter<AlibiRecord>>();
            _fileGuiService = ServiceLocator.Default.GetInstance<IFileGuiService>();

            // The base class pages over this same list instance, so records added by
            // FetchAlibiRecords become visible to it without reassignment.
            LoadedDataObjects = _loadedAlibiRecords;
            // The filter must be set before loading, because StartAlibiMemoryQuery reads
            // DataFilterConfiguration to choose between the date query and the ID query.
            ResetDataFilterConfiguration(DateTime.Today);
            LoadAndShowDatabaseObjects();
            UpdateListViewTitle();
            SelectedItem = null;
            ListBoxName = "AlibiMemoryHistoryListBox";

            ShowView(ViewKeys.AlibiMemoryHistoryList, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ListBoxName = null;
            // Dropping the records here means an export or print started after leaving would see
            // an empty list.
            _loadedAlibiRecords.Clear();

            // we must wait, until we are no longer needed
            NavigationRoot.ViewNavigated += OnViewNavigated;

            // The handler is subscribed before HideView so that the hide notification for the list
            // view cannot be missed; OnViewNavigated then releases resources.
            HideView(ViewKeys.AlibiMemoryHistoryList, navigationTicket);
        }

        #endregion

        #region protected members

        protected override string ListViewTitlePrefix
        {
            get { return LocalizationHelper.Translate("{AlibiMemoryHistoryListTitlePrefix}"); }
        }

        protected override string ListViewTitleSuffixDateFilter
        {
            get { return LocalizationHelper.Translate("{AlibiMemoryHistoryListTitleSuffixDateFilter}"); }
        }

        protected override string ListViewTitleSuffixUsersFilter
        {
            get { return LocalizationHelper.Translate("{AlibiMemoryHistoryListTitleSuffixUsersFilter}"); }
        }

        protected override string DataFilterConfigurationTitle
        {
            get { return LocalizationHelper.Translate("{AlibiMemoryHistoryListDataFilterConfigurationTitle}"); }
        }

        protected override string DataFilterConfigurationLabel
        {
            get { return LocalizationHelper.Translate("{DataFilterConfigurationByUserId}"); }
        }

        protected override IList<string> AvailableUserNames
        {
            // No user names are offered, since the user filter is not among VisibleFilterTypes.
            get { return new List<string>(); }
        }

        protected override HistoryListItemViewModelBase<AlibiRecord> CreateButtonItemViewModel(HistoryListItemType buttonType, Action<HistoryListItemViewModelBase<AlibiRecord>> itemPressedCallback)
        {
            // Button items such as paging buttons get the page size and the callback, but no
            // record.
            return new AlibiMemoryHistoryListItemViewModel(PageSize, buttonType, itemPressedCallback);
        }

        // Is called in BusyIndicatorService, so that LocalizationHelper works correctly
        protected override HistoryListItemViewModelBase<AlibiRecord> CreateDataItemViewModel(AlibiRecord dataObject, Action<HistoryListItemViewModelBase<AlibiRecord>> itemPressedCallback)
        {
            // A record whose checksum fails becomes an InvalidDataItem with no pressed callback,
            // so it is listed but cannot be opened in the detail view.
            if (!dataObject.ChecksumOk)
            {
                return new AlibiMemoryHistoryListItemViewModel(PageSize, HistoryListItemType.InvalidDataItem, null);
            }
            return new AlibiMemoryHistoryListItemViewModel(PageSize, dataObject, itemPressedCallback);
        }

        protected override void Print()
        {
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();

            var printJobGuiService = ServiceLocator.Default.GetInstance<IPrintJobGuiService>();
            // The report is built inside the lambda, so it uses the filter and loaded records as
            // they are when the print job runs; it is sent to the Draft printer category.
            printJobGuiService.Print(PrinterCategory.Draft, () => printService.PrintReport(
                new AlibiMemoryHistoryReport(
                    new AlibiMemoryHistoryReportDataAdapter(DataFilterConfiguration, _loadedAlibiRecords))));
        }

        protected override void LoadDataObjects()
        {
            LoadAndShowDatabaseObjects();
        }

        protected override void ShowItems(int startIndex, bool scroll, bool scrollToEnd)
        {
            // The item view models are created while the busy indicator is shown, which is where
            // CreateDataItemViewModel expects to be called.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(() => ShowActuallyLoadedItems(startIndex, scroll, scrollToEnd));
        }

        protected override void OnFilterChanged(Workaction workaction, DataFilterConfiguration dataFilterConfiguration)
        {
            // Only Apply changes anything; any other work action leaves both the filter and the
            // loaded list untouched.
            if (!ReferenceEquals(workaction, Workaction.Apply))
            {
                return;
            }

            DataFilterConfiguration = dataFilterConfiguration;
            LoadDataObjects();

            // The title is refreshed after the reload because its suffix depends on the newly
            // applied filter.
            UpdateListViewTitle();
        }

        protected override bool IsNextButtonRequired(int startIndex)
        {
            // The Next button is needed when the index just past the current page still exists.
            // With 10 records and PageSize 4: start 0 gives 4 <= 9, true; start 4 gives 8 <= 9,
            // true; start 6 gives 10 <= 9, false.
            int loadedItemsLastPageStartIndex = LoadedDataObjects.Count - 1;
            int actualLoadedItemsLastPageStartIndex = startIndex + PageSize;

            return actualLoadedItemsLastPageStartIndex <= loadedItemsLastPageStartIndex;
        }

        #endregion

        #region protected overrides

        protected override ICollection<DataFilterConfigurationType> VisibleFilterTypes
        {
            // Only the date and ID range filters are offered, which is why the default branches in
            // GetFromRange and GetToRange are reached only for other filter types.
            get { return new[] { DataFilterConfigurationType.DateFilter, DataFilterConfigurationType.IdRangeFilter }; }
        }

        /// <summary> Id range limitation is ranged between 1 and max record id. </summary>
        protected override Range<uint> IdRangeLimit
        {
            // When the memory reports no maximum record ID, the upper bound falls back to
            // uint.MaxValue.
            get { return new Range<uint> { Minimum = MinIdRange, Maximum = _alibiMemory.MaxRecordId ?? uint.MaxValue }; }
        }

        protected override void ShowDetail()
        {
            // Requires a non-null SelectedItem carrying a record; invalid checksum items have no
            // callback and so never reach this point.
            AlibiMemoryDataViewModel.Update(SelectedItem.DataObject);
            ShowView(ViewKeys.AlibiMemoryHistoryDetail, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            // The detail frame slides in first and the data view is shown inside it; HideDetail
            // removes them in the reverse order.
            ShowView(ViewKeys.AlibiMemoryHistoryAlibiMemoryData, new NavigationTicket());
        }

        protected override void HideDetail()
        {
            HideView(ViewKeys.AlibiMemoryHistoryAlibiMemoryData, new NavigationTicket());
            HideView(ViewKeys.AlibiMemoryHistoryDetail, new NavigationTicket("SlideOutRight", NavigationTriggerStrategy.Immediately));
        }

        protected override void OnReleaseResources()
        {
            // Nulling after Dispose makes a second release a no-op rather than a double dispose.
            if (AlibiMemoryDataViewModel != null)
            {
                AlibiMemoryDataViewModel.Dispose();
                AlibiMemoryDataViewModel = null;
            }
        }

        #endregion

        #region private methods

        private void OnViewNavigated(object sender, NavigatedEventArgs e)
        {
            // Every other navigation is ignored, so the handler stays subscribed until the list
            // view's own hide has completed.
            if (e.ViewKey != ViewKeys.AlibiMemoryHistoryList || e.NavigationType != NavigationType.HideView)
            {
                return;
            }
            NavigationRoot.ViewNavigated -= OnViewNavigated;

            // Release happens only once the hide animation is done, so the view does not lose its
            // data while still visible.
            ReleaseResources();
        }

        /// <summary> (Re-)Fetches the data from the database and updates the data list UI element. </summary>
        private void LoadAndShowDatabaseObjects()
        {
            // When the query cannot be started, a failure popup has already been shown and nothing
            // is fetched; the previously loaded records stay in the list.
            if (!StartAlibiMemoryQuery())
            {
                return;
            }

            FetchAlibiRecords();
        }

        private void FetchAlibiRecords()
        {
            // The indicator shown here is hidden in the finally block of the dispatched callback.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
            // Cleared before the fetch, so a failed fetch leaves the list empty rather than
            // holding stale records.
            _loadedAlibiRecords.Clear();

            // Asks for at most 200 records; the callback may arrive on a non-UI thread.
            _alibiMemory.FetchNextAlibiRecords(LoadedAlibiRecordsExceededLimit, (AlibiMemoryOperationResult operationResult, AlibiRecordsResult recordsResult) =>
            {
                // The query is ended as soon as the callback arrives, on success and on failure
                // alike, before any UI work is done.
                _alibiMemory.EndQuery();

                // List and popup updates must run on the UI thread, so the rest of the work is
                // posted to the dispatcher.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (operationResult != AlibiMemoryOperationResult.Success)
                        {
                            ShowAlibiFailurePopup(LocalizationHelper.Translate("{PopupAlibiHistoryFailedTitle}"), operationResult);
                            return;
                        }
                        _loadedAlibiRecords.AddRange(recordsResult.AlibiRecords);

                        // More records exist than the limit allows; only the first batch is kept,
                        // and the user is told that the limit was reached.
                        if (recordsResult.HasFurtherRecords)
                        {
                            ShowInformationPopup("{AlibiMemoryHistoryLimitReachedTitle}", "{AlibiMemoryHistoryLimitReachedText}");
                        }
                    }
                    finally
                    {
                        // Running in finally means the list is redrawn from index 0 and the busy
                        // indicator is hidden even after a failure or an exception; on failure the
                        // redrawn list is empty.
                        ShowActuallyLoadedItems(0, false, false);

                        ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                    }
                }));
            });
        }

        private static void ShowAlibiFailurePopup(string title, AlibiMemoryOperationResult operationResult)
        {
            string text;
            // Only GeneralError and OperationRefused map to a message. Any other value, including
            // Success, throws InvalidOperationException, so callers invoke this only on failure.
            switch (operationResult)
            {
                case AlibiMemoryOperationResult.GeneralError:
                    text = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiFailed}");
                    break;
                case AlibiMemoryOperationResult.OperationRefused:
                    text = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiOperationRefused}");
                    break;
                default:
                    throw new InvalidOperationException("Unknown operation result: " + operationResult);
            }

            // The popup offers only Close and has no result callback.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                title,
                MessageBoxIcon.Critical,
                null,
                new List<Workaction>
                {
                    Workaction.Close
                },
                text,
                null);
        }

        private static void ShowInformationPopup(string title, string messageText)
        {
            // Title and text arrive as resource keys and are translated here; the callback is
            // empty because Close needs no handling.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(
                LocalizationHelper.Translate(title),
                MessageBoxIcon.Information,
                null,
                new[] { Workaction.Close },
                new[]
                {
                    new TextArea(new TextElement(LocalizationHelper.Translate(messageText), 1, TextStyle.Emphasize))
                },
                workaction =>
                {
                });
        }

        private bool StartAlibiMemoryQuery()
        {
            AlibiMemoryOperationResult result;
            if (DataFilterConfiguration.FilterType == DataFilterConfigurationType.IdRangeFilter)
            {
                // Missing ID bounds become 0 before being passed to the ID range query.
                var fromId = DataFilterConfiguration.FromId ?? 0;
                var toId = DataFilterConfiguration.ToId ?? 0;

                result = _alibiMemory.StartQueryByIdRange(fromId, toId);
            }
            else
            {
                // With no dates set, the range runs from today to tomorrow, which after the
                // one-day subtraction below becomes a query for today only.
                var from = DataFilterConfiguration.MinDate ?? DateTime.Today;
                var to = DataFilterConfiguration.MaxDate ?? DateTime.Today.AddDays(1);

                // we work with inclusive timestamps, so we subtract one day
                result = _alibiMemory.StartQueryByDateRange(from, to.AddDays(-1));
            }

            // The failure popup is shown here, so LoadAndShowDatabaseObjects only has to stop.
            if (result != AlibiMemoryOperationResult.Success)
            {
                ShowAlibiFailurePopup(LocalizationHelper.Translate("{PopupAlibiHistoryFailedTitle}"), result);
            }
            return result == AlibiMemoryOperationResult.Success;
        }

        #region Alibi actions

        private void HandleMoreActionsCommand()
        {
            // Deleting all records is offered only while the application's operation state is
            // Idle.
            bool isIdle = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.Idle;
            List<Workaction> workactions = new List<Workaction>();
            // These Workaction instances are created on every call, and the callback identifies
            // the chosen one by reference against these same locals.
            Workaction alibiMemoryExport = new Workaction("{AlibiMemoryHistoryListWorkActionExport}", "save_contentbtn_re");
            Workaction alibiMemoryStatus = new Workaction("{PopupTaskMoreActionsShowAlibiMemoryStatus}", "memory_status_contentbtn_re");
            Workaction alibiRetentionPeriod = new Workaction("{PopupTaskMoreActionsAlibiMemoryRetentionPeriod}", "settings_general_contentbtn_re");
            Workaction alibiDelete = new Workaction("{PopupTaskMoreActionsDeleteAllAlibiMemoryRecords}", "delete_contentbtn_re");
            workactions.Add(alibiMemoryExport);
            workactions.Add(alibiMemoryStatus);
            workactions.Add(alibiRetentionPeriod);
            if (isIdle)
            {
                workactions.Add(alibiDelete);
            }

            Action<Workaction> callback = (workaction =>
            {
                if (ReferenceEquals(workaction, alibiMemoryExport))
                {
                    // Export from this menu follows the same path as ExportCommand.
                    HandleExportCommand();
                }
                else if (ReferenceEquals(workaction, alibiMemoryStatus))
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupAlibiMemoryInfo);
                }
                else if (ReferenceEquals(workaction, alibiRetentionPeriod))
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupAlibiMemoryRetentionPeriod);
                }
                else if (ReferenceEquals(workaction, alibiDelete))
                {
                    // Deletion needs a second confirmation; the popup offers DestructiveAccept and
                    // Cancel.
                    ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(
                        LocalizationHelper.Translate("{PopupAlibiMemoryDeleteRecordsTitle}"),
                        MessageBoxIcon.Critical,
                        Workaction.DestructiveAccept,
                        new[] { Workaction.Cancel },
                        new List<TextArea>
                        {
                            new TextArea(new TextElement(LocalizationHelper.Translate("{PopupAlibiMemoryDeleteQuestion}"), 1, TextStyle.Normal)),
                            new TextArea(new TextElement(LocalizationHelper.Translate("{PopupAlibiMemoryDeleteHint}"), 1, TextStyle.Destructive)),
                        },
                        wa =>
                        {
                            // Only DestructiveAccept deletes; Cancel or closing the popup does
                            // nothing.
                            if (ReferenceEquals(wa, Workaction.DestructiveAccept))
                            {
                                // The returned handle is passed on so that ClearCallback hides
                                // exactly this indicator.
                                var clearIndicator = ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
                                // The result callback may arrive on a worker thread; ClearCallback
                                // handles the switch to the UI thread.
                                _alibiMemory.DeleteAllAlibiRecords((AlibiMemoryOperationResult result) =>
                                {
                                    ClearCallback(result, clearIndicator);
                                });
                            }
                        });
                }

            });

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowMoreWorkactionMessageBox(workactions, callback);
        }
        private void ClearCallback(AlibiMemoryOperationResult operationResult, Guid clearIndicator)
        {
            // Called off the UI thread, it posts itself to the dispatcher with the same arguments
            // and returns, so the body below always runs on the UI thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    ClearCallback(operationResult, clearIndicator);
                }));
                return;
            }

            if (operationResult == AlibiMemoryOperationResult.Success)
            {
                // After a successful delete, the list is reloaded with the current filter, which
                // shows an empty list or the failure popup.
                LoadAndShowDatabaseObjects();
            }
            else
            {
                ShowAlibiFailurePopup(LocalizationHelper.Translate("{PopupAlibiMemoryDeleteFailedTitle}"), operationResult);
            }
            // Hidden on both outcomes; the reload above shows and hides its own indicator
            // separately.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide(clearIndicator);
        }
#endregion

        #region Alibi export

        private void HandleExportCommand()
        {
            // The chosen service type is delivered to HandleFileServiceOptionCallback.
            _fileGuiService.ShowFileServiceOptionSelection(LocalizationHelper.Translate("{PopupExportAlibiMemoryTitle}"), "save_titlebar_re", HandleFileServiceOptionCallback, false, true, false);
        }

        private void HandleFileServiceOptionCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            // The stored credential for the selected service type is loaded and passed to the
            // three-argument overload.
            NetworkCredential credential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleFileServiceOptionCallback(workaction, selectedFileServiceType, credential);
        }

        private void HandleFileServiceOptionCallback(Workaction workaction, FileServiceType selectedFileServiceType, NetworkCredential credential)
        {
            // Only Next continues; any other work action abandons the export.
            if (!ReferenceEquals(workaction, Workaction.Next))
            {
                return;
            }

            // USB goes through disk search, and the network share goes through an access test that
            // receives both callbacks; any other service type does nothing.
            switch (selectedFileServiceType)
            {
                case FileServiceType.UsbDevice:
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{PopupExportAlibiMemoryTitle}"), "save_titlebar_re", HandleUsbExportCallback, 1048576UL, false, true);
                    break;
                case FileServiceType.MeConnect:
                    // The export path is the share name, or the share combined with
                    // FileServerExportPath when one is configured.
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{PopupExportAlibiMemoryTitle}"), "save_titlebar_popup_re", HandleUsbExportCallback, HandleFileServiceOptionCallback, SystemSettings.Communication.GetNetShareName, String.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath), credential, ConnectionUse.Export, false, false);
                    break;
            }
        }
        private void HandleUsbExportCallback(Workaction workaction, string directory)
        {
            // The USB path uses an empty credential and the UsbDevice type, so no network
            // connection is opened.
            HandleUsbExportCallback(workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        private void HandleUsbExportCallback(Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Only Accept from the disk or share selection starts the export.
            if (!ReferenceEquals(workaction, Workaction.Accept))
            {
                return;
            }

            if (fileServiceType == FileServiceType.MeConnect)
            {
                // For the network share the connection is held open until the export has ended
                // and is closed in EndAlibiMemoryExport.
                CloseExportConnection();
                _exportConnection = new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential);
                ExecuteExport(directory);
            }
            else
            {
                ExecuteExport(directory);
            }
        }

        private void ExecuteExport(string directory)
        {
            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            string alibiExportCreationPath = Path.Combine(directory, Path.Combine("SAMPLE INSTRUMENTS", AlibiSubdirectory));
            // BeginExport returns the file name, which is used in the messages and to derive the
            // companion .txt file name.
            var exportFileName = _alibiExporter.BeginExport(alibiExportCreationPath);

            // The popup's Cancel handler runs on OutputWorker; it clears the tracked handle so
            // EndAlibiMemoryExport will not try to hide it, and then ends the export.
            _exportSavingProgressPopup = messageBoxGuiService.ShowBusyIndicatorMessageBox(LocalizationHelper.Translate("{PopupExportAlibiMemoryTitle}"),
                                                                            "save_titlebar_popup_re",
                                                                            null,
                                                                            Workaction.Cancel,
                                                                            new TextArea[]
                                                                            {
                                                                                new TextArea(new TextElement(LocalizationHelper.Translate("{FileServiceSavingMessage}",
                                                                                                                                            exportFileName,
                                                                                                                                            alibiExportCreationPath),
                                                                                                                                            1,
                                                                                                                                            TextStyle.Emphasize))
                                                                            },
                                                                            workAction => ServiceLocator.Default.GetInstance<IWorker>("OutputWorker").DoTask(() =>
                                                                            {
                                                                                _exportSavingProgressPopup = null;
                                                                                _alibiExporter.EndExport();
                                                                            }));

            // The CSV is written on the OutputWorker thread, and the result reaches
            // EndAlibiMemoryExport, which moves to the UI thread.
            ServiceLocator.Default.GetInstance<IWorker>("OutputWorker").DoTask(() =>
            {
                ExportLoadedAlibiRecords(result =>
                {
                    EndAlibiMemoryExport(result, exportFileName, alibiExportCreationPath);
                });
            });
        }

        private void ExportLoadedAlibiRecords(Action<OutputResult> callback)
        {
            // Exports exactly the records currently loaded, which is at most one fetch batch and
            // never more than the list shows.
            _alibiExporter.ExportDataToFile(_loadedAlibiRecords, outputResult =>
            {
                callback(outputResult);
            });
        }

        private void EndAlibiMemoryExport(OutputResult result, string exportFileName, string alibiExportCreationPath)
        {
            // Same dispatcher re-entry as ClearCallback: off the UI thread it re-posts itself and
            // returns.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    EndAlibiMemoryExport(result, exportFileName, alibiExportCreationPath);
                }));
                return;
            }

            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            if (_exportSavingProgressPopup != null)
            {
                messageBoxGuiService.HideMessageBox(_exportSavingProgressPopup.Value);
            }

            if (result == OutputResult.Completed)
            {
                // The filter description is written next to the CSV only after a completed export.
                var filterSettingsFileName = CreateFilterSettingsFileName(alibiExportCreationPath, exportFileName);
                PersistFilterSettingsToFile(filterSettingsFileName);

                messageBoxGuiService.ShowLargeIconMessageBox(LocalizationHelper.Translate("{PopupExportAlibiMemoryTitle}"),
                                                                "save_titlebar_popup_re",
                                                                "message_confirm_large_contentpanel_re",
                                                                null,
                                                                Workaction.Close,
                                                                new TextArea[]
                                                                {
                                                                    new TextArea(new TextElement(LocalizationHelper.Translate("{FileServiceSavedMessage}",
                                                                                                                                exportFileName,
                                                                                                                                alibiExportCreationPath),
                                                                                                                                1,
                                                                                                                                TextStyle.Emphasize))
                                                                },
                                                                null);
            }
            else
            {
                // Every result other than Completed, including a cancelled export, shows the
                // failure popup.
                messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{ExportAlibiFileFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ExportAlibiFileFailedPopupMessage}"),
                    null);
            }
            // The share connection is closed after either outcome; for USB exports the field is
            // null and this does nothing.
            CloseExportConnection();
        }

        private void CloseExportConnection()
        {
            if (_exportConnection != null)
            {
                _exportConnection.Dispose();
                _exportConnection = null;
            }
        }

        private static string CreateFilterSettingsFileName(string path, string exportFileName)
        {
            // Swaps the extension, so path "X" with "alibi.csv" becomes "X\alibi.txt".
            return Path.Combine(path, exportFileName).Replace(".csv", ".txt");
        }

        private void PersistFilterSettingsToFile(string filterSettingsFileName)
        {
            // Writes through the injected file system and overwrites any existing file of the same
            // name.
            using (StreamWriter filterSettingsWriter = _fileSystem.File.CreateText(filterSettingsFileName))
            {
                // Produces one invariant-culture line such as "IdRangeFilter: 5 - 20"; the " - "
                // separator comes from GetToRange, so a missing upper bound leaves just
                // "IdRangeFilter: 5".
                var filterSettingsContent = String.Format(CultureInfo.InvariantCulture, "{0}: {1}{2}", GetFilterType(), GetFromRange(), GetToRange());
                filterSettingsWriter.WriteLine(filterSettingsContent);
            }
        }

        private string GetFilterType()
        {
            return DataFilterConfiguration.FilterType.ToString();
        }

        private string GetFromRange()
        {
            switch (DataFilterConfiguration.FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    return DataFilterConfiguration.MinDate == null ? String.Empty : GetDateTimeString(DataFilterConfiguration.MinDate.Value, true);
                case DataFilterConfigurationType.IdRangeFilter:
                    return DataFilterConfiguration.FromId == null ? String.Empty : DataFilterConfiguration.FromId.Value.ToString(CultureInfo.InvariantCulture);
                default:
                    // The default branch covers filter types other than date and ID range and
                    // lists the user names separated by commas.
                    return String.Join(",", DataFilterConfiguration.UserNames.ToArray());
            }
        }

        private string GetToRange()
        {
            switch (DataFilterConfiguration.FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    // MaxDate is exclusive, so one second is subtracted to print the last included
                    // moment; a MaxDate at midnight prints as 23:59:59 of the previous day.
                    return DataFilterConfiguration.MaxDate == null ? String.Empty : " - " + GetDateTimeString(DataFilterConfiguration.MaxDate.Value.Subtract(TimeSpan.FromSeconds(1)), true);
                case DataFilterConfigurationType.IdRangeFilter:
                    return DataFilterConfiguration.ToId == null ? String.Empty : " - " + DataFilterConfiguration.ToId.Value.ToString(CultureInfo.InvariantCulture);
                default:
                    return String.Empty;
            }
        }

        private static string GetDateTimeString(DateTime dateTime, bool includeSeconds)
        {
            // Date and time are rendered by separate extension methods and joined with a single
            // space.
            return dateTime.ToDateString() + " " + dateTime.ToTimeString(includeSeconds);
        }
        #endregion

        #endregion
    }
}
