/*
 * Drives the audit trail history screen on top of HistoryViewModelBase. On entering, it fetches
 * the audit trail service, resets the filter, loads entries with the highest EntityId first, shows
 * the first items and opens the list view. Showing the detail loads the selected row's parameters,
 * and hiding it releases them. On leaving, it hides the detail and the list and subscribes to
 * ViewNavigated. Resources are then released only once the list's hide has arrived, and only if
 * the screen has not been entered again; the _isInContext flag connects these paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class AuditTrailViewModel : HistoryViewModelBase<AuditTrailEntry>
    {
        // ReSharper disable once StaticFieldInGenericType
        private static readonly ITypeDescriptor<AuditTrailViewModel> TypeDescriptor;
        /// <summary>
        /// True between OnEnterContext and OnLeaveContext. OnViewNavigated reads it to keep
        /// resources when the screen was re-entered before the list's hide arrived.
        /// </summary>
        private volatile bool _isInContext;
        private AuditTrailListItemViewModel _selectedDataItem;
        /// <summary>
        /// Null before OnEnterContext and after OnReleaseResources; AvailableUserNames and
        /// LoadDataObjects need it to be set.
        /// </summary>
        private IAuditTrailService _auditTrailService;

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AuditTrailViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<AuditTrailViewModel>();
            MapProperties(TypeDescriptor);
        }

        public AuditTrailViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public AuditTrailListItemViewModel SelectedDataItem
        {
            get
            {
                return _selectedDataItem;
            }
            private set
            {
                if (_selectedDataItem == value)
                {
                    return;
                }

                _selectedDataItem = value;
                OnPropertyChanged("SelectedDataItem");
            }
        }
        
        protected override string ListViewTitlePrefix
        {
            get
            {
                return LocalizationHelper.Translate("{AuditTrailListTitlePrefix}");
            }
        }

        protected override string ListViewTitleSuffixDateFilter
        {
            get
            {
                return LocalizationHelper.Translate("{AuditTrailListTitleSuffixDateFilter}");
            }
        }

        protected override string ListViewTitleSuffixUsersFilter
        {
            get
            {
                return LocalizationHelper.Translate("{AuditTrailListTitleSuffixUsersFilter}");
            }
        }

        protected override string DataFilterConfigurationTitle
        {
            get { return LocalizationHelper.Translate("{AuditTrailListDataFilterConfigurationTitle}"); }
        }

        protected override string DataFilterConfigurationLabel
        {
            get { return LocalizationHelper.Translate("{DataFilterConfigurationByUserId}"); }
        }

        /// <summary>
        /// Copies the service's user ids into a new list for the user filter.
        /// </summary>
        protected override IList<string> AvailableUserNames
        {
            get
            {
                return _auditTrailService.UserIds.ToList();
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _isInContext = true;
            // Fetched again on every entry because OnReleaseResources sets it to null.
            _auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();

            // The filter is reset before loading, so the load below uses the reset filter.
            ResetDataFilterConfiguration();
            LoadDataObjects();

            // Start with the first entry on the list
            ShowItems(0, false, false);
            UpdateListViewTitle();
            SelectedItem = null;
            ListBoxName = "AuditTrailListBox"; // matches x:Name in corresponding xaml file

            // make sure that detail has been hidden before we show the list
            HideView(ViewKeys.AuditTrailDetail);
            ShowView(ViewKeys.AuditTrailList, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _isInContext = false;
            ListBoxName = null;

            // Releasing is deferred to the handler, which runs once the list view's hide arrives
            // instead of at this point.
            NavigationRoot.ViewNavigated += OnViewNavigated;
            HideDetail();
            HideView(ViewKeys.AuditTrailList, navigationTicket);
        }

        private void OnViewNavigated(object sender, NavigatedEventArgs e)
        {
            // Other views and other navigation types are ignored, and the handler stays subscribed
            // for them.
            if (e.ViewKey != ViewKeys.AuditTrailList || e.NavigationType != NavigationType.HideView)
            {
                return;
            }

            // Unsubscribes before the context check, so one leave leads to at most one release
            // attempt. If the screen has been entered again meanwhile, the resources stay because
            // the new visit is using them.
            NavigationRoot.ViewNavigated -= OnViewNavigated;
            if (_isInContext)
            {
                return;
            }

            ReleaseResources();
        }
        
        protected override HistoryListItemViewModelBase<AuditTrailEntry> CreateButtonItemViewModel(HistoryListItemType buttonType, Action<HistoryListItemViewModelBase<AuditTrailEntry>> itemPressedCallback)
        {
            return new AuditTrailListItemViewModel(buttonType, itemPressedCallback);
        }

        /// <summary>
        /// Rows for entries and button rows are both AuditTrailListItemViewModel, which the cast in
        /// ShowDetail relies on.
        /// </summary>
        protected override HistoryListItemViewModelBase<AuditTrailEntry> CreateDataItemViewModel(AuditTrailEntry dataObject, Action<HistoryListItemViewModelBase<AuditTrailEntry>> itemPressedCallback)
        {
            return new AuditTrailListItemViewModel(dataObject, itemPressedCallback);
        }

        protected override void Print()
        {
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();
            // The report adapter takes the current filter configuration, so the report covers what
            // the filter selects. The print call is handed to the print job GUI service as a
            // delegate instead of being run here.
            ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(PrinterCategory.Report, () => printService.PrintReport(new AuditTrailReport(new AuditTrailReportDataAdapter(DataFilterConfiguration))));
        }
        
        protected override void LoadDataObjects()
        {
            // Sorts by EntityId in descending order, so entries with ids 3, 7 and 5 load as 7, 5,
            // 3.
            LoadedDataObjects = _auditTrailService
                .FilterHistory(DataFilterConfiguration)
                .OrderByDescending(entry => entry.EntityId)
                .ToList();
        }
        
        protected override void ShowDetail()
        {
            // The cast matches the two factories above, which create only this row type. The row
            // needs an entry for LoadParameters to work.
            SelectedDataItem = (AuditTrailListItemViewModel)SelectedItem;
            SelectedDataItem.LoadParameters();

            ShowView(ViewKeys.AuditTrailDetail, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
        }

        protected override void HideDetail()
        {
            // Covers HideDetail being called from OnLeaveContext when no item has been shown in
            // detail yet.
            if (SelectedDataItem != null)
            {
                SelectedDataItem.ReleaseParameters();
            }

            HideView(ViewKeys.AuditTrailDetail, new NavigationTicket("SlideOutRight", NavigationTriggerStrategy.Immediately));
        }

        /// <summary>
        /// Drops the last shown row and the service; OnEnterContext fetches the service again.
        /// </summary>
        protected override void OnReleaseResources()
        {
            SelectedDataItem = null;
            _auditTrailService = null;
        }
    }
}
