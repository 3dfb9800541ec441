/*
 * Shows the service history list for a navigation context, with a date filter and a technician
 * filter. Entering the context looks up the history service, resets the filter to start one year
 * back, loads the filtered entries newest first, shows the first items and the view. Leaving the
 * context clears the in-context flag, subscribes to view navigation and hides the view. When that
 * hide completes and the context has not been entered again, resources are released. The item
 * factory methods wrap entries or button types in ServiceHistoryListItemViewModel rows, and Print
 * sends a report built from the current filter to the print spooler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Service;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for the ServiceHistoryView.
    /// </summary>
    public class ServiceHistoryViewModel : HistoryViewModelBase<ServiceHistoryEntry>
    {
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<ServiceHistoryViewModel> TypeDescriptor;

        /// <summary>
        /// OnViewNavigated reads this after a leave; if a new enter has set it to true before the
        /// hide event arrives, resources are kept. Being volatile, each read sees the latest write
        /// from any thread.
        /// </summary>
        private volatile bool _isInContext;
        /// <summary>
        /// Set on entering and cleared on resource release; AvailableUserNames and LoadDataObjects
        /// dereference it, so they need it set.
        /// </summary>
        private IServiceHistoryService _serviceHistoryService;
        private IList<string> _availableUserNames;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ServiceHistoryViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<ServiceHistoryViewModel>();

            MapProperties(TypeDescriptor);
        }

        public ServiceHistoryViewModel([NotNull]PRIRONOR.Spectra.GuiFramework.Navigation.IContext context, [NotNull] INavigationRoot navigationRoot)
            : base(TypeDescriptor, context,
                    navigationRoot)
        {
        }

        protected override string ListViewTitlePrefix
        {
            get { return LocalizationHelper.Translate("{ServiceHistoryListTitlePrefix}"); }
        }

        protected override string ListViewTitleSuffixDateFilter
        {
            get
            {
                return LocalizationHelper.Translate("{ServiceHistoryListTitleSuffixDateFilter}");
            }
        }

        protected override string ListViewTitleSuffixUsersFilter
        {
            get
            {
                return LocalizationHelper.Translate("{TestHistoryListTitleSuffixTechnicianFilter}");
            }
        }

        protected override string DataFilterConfigurationTitle
        {
            get { return LocalizationHelper.Translate("{ServiceHistoryListDataFilterConfigurationTitle}"); }
        }

        protected override string DataFilterConfigurationLabel
        {
            get { return LocalizationHelper.Translate("{DataFilterConfigurationByTechnician}"); }
        }

        /// <summary>
        /// Builds a new list from the service's technician names on each read, so callers can
        /// change the result without touching the service.
        /// </summary>
        protected override IList<string> AvailableUserNames
        {
            get
            {
                return _serviceHistoryService.HistoryServiceTechnicianNames.ToList();
            }
        }

        public override void OnEnterContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            _isInContext = true;
            // The service must be fetched before LoadDataObjects below, which queries it.
            _serviceHistoryService = ServiceLocator.Default.GetInstance<IServiceHistoryService>();

            if (_availableUserNames == null)
            {
                _availableUserNames = new List<string>();
            }
            _availableUserNames.Clear();

            // The filter is reset before loading, so the first query uses the one-year default
            // rather than a filter left from an earlier visit.
            ResetDataFilterConfiguration(DateTime.Now.AddYears(-1));

            LoadDataObjects();
            ShowItems(0, false, false);
            UpdateListViewTitle();

            SelectedItem = null;

            ListBoxName = "ServiceHistoryListBox";
            ShowView(ViewKeys.ServiceHistoryList, navigationTicket);
        }

        public override void OnLeaveContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            _isInContext = false;
            ListBoxName = null;
            // Release is deferred until the view's hide has finished; the handler removes this
            // subscription itself.
            NavigationRoot.ViewNavigated += OnViewNavigated;
            HideView(ViewKeys.ServiceHistoryList, navigationTicket);
        }

        private void OnViewNavigated(object sender, PRIRONOR.Spectra.GuiFramework.Navigation.NavigatedEventArgs e)
        {
            // Other views and other navigation types are ignored, and the handler stays subscribed
            // until the matching hide arrives.
            if (e.ViewKey != ViewKeys.ServiceHistoryList || e.NavigationType != PRIRONOR.Spectra.GuiFramework.Navigation.NavigationType.HideView)
            {
                return;
            }

            // The handler unsubscribes before the context check, so one subscription leads to at
            // most one release attempt.
            NavigationRoot.ViewNavigated -= OnViewNavigated;

            if (_isInContext)
            {
                return;
            }

            ReleaseResources();
        }

        protected override HistoryListItemViewModelBase<ServiceHistoryEntry> CreateButtonItemViewModel(HistoryListItemType buttonType, System.Action<HistoryListItemViewModelBase<ServiceHistoryEntry>> itemPressedCallback)
        {
            return new ServiceHistoryListItemViewModel(buttonType, itemPressedCallback);
        }

        protected override HistoryListItemViewModelBase<ServiceHistoryEntry> CreateDataItemViewModel(ServiceHistoryEntry dataObject, System.Action<HistoryListItemViewModelBase<ServiceHistoryEntry>> itemPressedCallback)
        {
            return new ServiceHistoryListItemViewModel(dataObject, itemPressedCallback);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Print()
        {
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();
            var printSpooler = ServiceLocator.Default.GetInstance<IPrintJobGuiService>();
            // The lambda delays building the report until the spooler runs it.
            // DataFilterConfiguration is read at that moment, not when Print is called.
            printSpooler.Print(PrinterCategory.Report,
                () => printService.PrintReport(new ServiceHistoryReport(new ServiceHistoryReportDataAdapter(DataFilterConfiguration))));
        }

        protected override void LoadDataObjects()
        {
            // Sorts by last service date, newest first, then by EntityId descending. For example,
            // two entries on the same date with EntityIds 3 and 7 list 7 first. Entries without a
            // date sort after all dated ones, because null compares lowest.
            LoadedDataObjects = _serviceHistoryService.FilterHistory(DataFilterConfiguration).OrderByDescending(entry => entry.LastServiceDate).ThenByDescending(entry => entry.EntityId).ToList();
        }

        /// <summary>
        /// Left empty, so showing or hiding a detail does nothing for service history.
        /// </summary>
        protected override void ShowDetail()
        {            
        }

        protected override void HideDetail()
        {            
        }

        protected override void OnReleaseResources()
        {
            // After this, AvailableUserNames and LoadDataObjects cannot work until OnEnterContext
            // fetches the service again.
            _serviceHistoryService = null;
        }
    }
}
