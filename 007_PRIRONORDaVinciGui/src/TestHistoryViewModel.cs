/*
 * Shows the history of routine test results as a filterable list with a detail pane. On entering,
 * it resolves its services, creates a fresh detail view model, resets the filter, loads the
 * matching records newest first, and shows the list. Selecting an item fills the detail view model
 * and slides the detail views in. Leaving hides the views and subscribes to navigation. When the
 * list view has actually finished hiding, resources are released, but only if the context was not
 * re-entered in the meantime. Every read from the routine test service and every report build
 * happens under the shared service lock.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Printing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Represents the test history view model.
    /// </summary>
    public class TestHistoryViewModel : HistoryViewModelBase<IRoutineTestData>
    {
        #region Fields

        private static readonly ITypeDescriptor<TestHistoryViewModel> TypeDescriptor;
        /// <summary>
        /// Set on enter and cleared on leave. It is read when the list view finishes hiding to
        /// decide whether releasing resources is still appropriate.
        /// </summary>
        private volatile bool _isInContext;
        private IRoutineTestService _routineTestService;
        private RoutineTestDataViewModel _routineTestDataViewModel;
        private IBusyIndicatorService _busyIndicatorService;

        #endregion

        #region Constructors and Destructors
        static TestHistoryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TestHistoryViewModel>();
            MapProperties(TypeDescriptor);

            // Maps the detail view model in addition to the base mappings so the view can bind to
            // it.
            TypeDescriptor.MapProperty("RoutineTestDataViewModel", vm => vm.RoutineTestDataViewModel);
        }

        public TestHistoryViewModel(IContext context, INavigationRoot navigationRoot)
                : base(TypeDescriptor, context, navigationRoot)
        {
        }

        #endregion

        #region Public Properties

        public RoutineTestDataViewModel RoutineTestDataViewModel
        {
            get { return _routineTestDataViewModel; }
            private set
            {
                // Assigning the same instance, including null over null, raises no change
                // notification.
                if (_routineTestDataViewModel == value)
                {
                    return;
                }

                _routineTestDataViewModel = value;
                OnPropertyChanged("RoutineTestDataViewModel");
            }
        }

        protected override string ListViewTitlePrefix
        {
            get
            {
                return LocalizationHelper.Translate("{TestHistoryListTitlePrefix}");
            }
        }

        protected override string ListViewTitleSuffixDateFilter
        {
            get
            {
                return LocalizationHelper.Translate("{TestHistoryListTitleSuffixDateFilter}");
            }
        }

        protected override string ListViewTitleSuffixUsersFilter
        {
            get
            {
                return LocalizationHelper.Translate("{TestHistoryListTitleSuffixUsersFilter}");
            }
        }

        protected override string DataFilterConfigurationTitle
        {
            get
            {
                return LocalizationHelper.Translate("{TestHistoryListDataFilterConfigurationTitle}");
            }
        }

        protected override string DataFilterConfigurationLabel
        {
            get
            {
                return LocalizationHelper.Translate("{DataFilterConfigurationByUserId}");
            }
        }

        protected override IList<string> AvailableUserNames
        {
            get
            {
                // The user ids for the user filter come from the history. They are materialised
                // with ToList inside the service lock, so the enumeration completes while the lock
                // is held.
                return ServiceLock.Instance.DoSafe(() => _routineTestService.HistoryUserIds.ToList());
            }
        }

        #endregion

        #region Methods

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _isInContext = true;
            // The services are resolved again on every entry because OnReleaseResources clears the
            // routine test service.
            _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            _routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();

            // The setter raises a change notification, so the bound detail view picks up the new
            // instance.
            RoutineTestDataViewModel = new RoutineTestDataViewModel();

            // Order matters here. The filter is reset before loading so the load uses the default
            // filter. Items are shown from index 0 once the list is loaded. The title is then
            // rebuilt for the reset filter, and the selection is cleared.
            ResetDataFilterConfiguration();
            LoadDataObjects();
            ShowItems(0, false, false);
            UpdateListViewTitle();
            SelectedItem = null;

            ListBoxName = "TestHistoryListBox";
            
            // Any detail pane left open from an earlier visit is hidden before the list is shown.
            HideView(ViewKeys.TestHistoryDetail);
            ShowView(ViewKeys.TestHistoryList, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _isInContext = false;
            ListBoxName = null;
            
            // Resources are not released here. The handler waits for the list view's hide
            // navigation to complete first.
            NavigationRoot.ViewNavigated += OnViewNavigated;

            HideDetail();
            HideView(ViewKeys.TestHistoryList, navigationTicket);
        }

        private void OnViewNavigated(object sender, NavigatedEventArgs e)
        {
            // Only the hide of the list view is of interest. Every other view key or navigation
            // type is ignored.
            if (e.ViewKey != ViewKeys.TestHistoryList || e.NavigationType != NavigationType.HideView)
            {
                return;
            }

            // The handler unsubscribes before checking the flag, so it runs at most once per
            // subscription. If the user has already re-entered, the resources stay in use.
            NavigationRoot.ViewNavigated -= OnViewNavigated;
            if (_isInContext)
            {
                return;
            }

            // view is hidden, user didn't leave this view and enter it again -> release the resources.
            ReleaseResources();
        }

        protected override HistoryListItemViewModelBase<IRoutineTestData> CreateButtonItemViewModel(HistoryListItemType buttonType, System.Action<HistoryListItemViewModelBase<IRoutineTestData>> itemPressedCallback)
        {
            return new TestHistoryListItemViewModel(buttonType, itemPressedCallback);
        }

        protected override HistoryListItemViewModelBase<IRoutineTestData> CreateDataItemViewModel(IRoutineTestData dataObject, System.Action<HistoryListItemViewModelBase<IRoutineTestData>> itemPressedCallback)
        {
            return new TestHistoryListItemViewModel(dataObject, itemPressedCallback);
        }

        protected override void Print()
        {
            // The print service is resolved here, outside the print callback. Inside the callback,
            // the report is built under the lock from the current filter, and printing itself runs
            // after the lock is released.
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();
            ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(
                PrinterCategory.Print, () =>
                {
                    RoutineTestResultHistoryReportDataAdapter reportDataAdapter;
                    IReport printData;
                    using (new LockScope(ServiceLock.Instance))
                    {
                        reportDataAdapter = new RoutineTestResultHistoryReportDataAdapter(DataFilterConfiguration);

                        printData = new RoutineTestResultHistoryReport(reportDataAdapter);
                    }

                    return printService.PrintReport(printData);
                });
        }

        protected override void LoadDataObjects()
        {
            IList<IRoutineTestData> loadedDataObjects;
            IEnumerable<IRoutineTestData> resultsData;
            using (new LockScope(ServiceLock.Instance))
            {
                resultsData = _routineTestService.FilterHistory(DataFilterConfiguration);
                // Sorted by EntityId descending, so ids 3, 7, 5 load as 7, 5, 3. ToList forces the
                // query to run while the lock is held.
                loadedDataObjects = resultsData.OrderByDescending(entry => entry.EntityId).ToList();
            }

            LoadedDataObjects = loadedDataObjects;
        }

        protected override void ShowDetail()
        {
            // This expects a selected item. The detail view model is updated with the selected
            // record before the detail views are shown, all while the busy indicator runs.
            _busyIndicatorService.ShowDuringActionWithInitialDelay(() =>
                    {
                        RoutineTestDataViewModel.Update(SelectedItem.DataObject, false);
                        // The detail container slides in first, then the routine test data view is
                        // shown inside it.
                        ShowView(
                                ViewKeys.TestHistoryDetail, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Sequential));
                        ShowView(ViewKeys.TestHistoryRoutineTestData, new NavigationTicket());
                    });
        }

        protected override void HideDetail()
        {
            // Hides in the reverse order of ShowDetail: the inner data view first, then the
            // container slides out.
            HideView(ViewKeys.TestHistoryRoutineTestData, new NavigationTicket());
            HideView(
                    ViewKeys.TestHistoryDetail, new NavigationTicket("SlideOutRight", NavigationTriggerStrategy.Sequential));
        }

        protected override void OnReleaseResources()
        {
            // After disposal the property is set to null, which notifies the bound view. A later
            // entry creates a new instance.
            if (RoutineTestDataViewModel != null)
            {
                RoutineTestDataViewModel.Dispose();
                RoutineTestDataViewModel = null;
            }

            // The service is cleared here and resolved again in OnEnterContext.
            _routineTestService = null;
        }

        #endregion
    }
}
