/*
 * Runs the adjustment history screen. On entering its context it fetches IAdjustmentService, loads
 * the adjustment records that match the current filter with the highest EntityId first into the
 * base history list, and shows the list view. Selecting an item pushes its AdjustmentData into the
 * shared AdjustmentDataViewModel and slides in the detail views, which HideDetail removes in
 * reverse order. Leaving the context hides the views and waits for the list view's hide event.
 * Resources are released only if the context has not been re-entered by then, which the volatile
 * _isInContext flag tracks.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A ViewModel for creating a list of <see cref="AdjustmentData"/> object to be previewed by the user. This view model 
    /// will also allow the user to open a detailed preview for each adjustment printed
    /// </summary>
    public class AdjustmentHistoryViewModel : HistoryViewModelBase<AdjustmentData>
    {
        /// <summary>
        /// Shared by all instances and filled by the static constructor before any instance is
        /// built.
        /// </summary>
        private static readonly ITypeDescriptor<AdjustmentHistoryViewModel> TypeDescriptor = GetTypeDescriptor<AdjustmentHistoryViewModel>();

        /// <summary>
        /// True between OnEnterContext and OnLeaveContext. It is volatile so OnViewNavigated reads
        /// the latest value when it decides whether to release resources.
        /// </summary>
        private volatile bool _isInContext;
        /// <summary>
        /// Assigned in OnEnterContext and cleared in OnReleaseResources, so LoadDataObjects and
        /// AvailableUserNames only work after the context has been entered.
        /// </summary>
        private IAdjustmentService _adjustmentService;
        private AdjustmentDataViewModel _adjustmentDataViewModel;

        /// <summary>
        /// Runs MapProperties on the shared descriptor, then registers the detail view model under
        /// the same name the setter raises in OnPropertyChanged, so bindings can find it.
        /// </summary>
        static AdjustmentHistoryViewModel()
        {
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("AdjustmentDataViewModel", vm => vm.AdjustmentDataViewModel);
        }

        public AdjustmentHistoryViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public AdjustmentDataViewModel AdjustmentDataViewModel
        {
            get
            {
                return _adjustmentDataViewModel;
            }

            private set
            {
                // Skips the notification when the same instance, or null over null, is assigned
                // again.
                if (_adjustmentDataViewModel == value)
                {
                    return;
                }

                _adjustmentDataViewModel = value;
                OnPropertyChanged("AdjustmentDataViewModel");
            }
        }

        protected override string ListViewTitlePrefix
        {
            get
            {
                // The braced key is passed to LocalizationHelper.Translate; the other title and
                // label properties below follow this pattern with their own keys.
                return LocalizationHelper.Translate("{AdjustmentHistoryListTitlePrefix}");
            }
        }

        protected override string ListViewTitleSuffixDateFilter
        {
            get
            {
                return LocalizationHelper.Translate("{AdjustmentHistoryListTitleSuffixDateFilter}");
            }
        }

        protected override string ListViewTitleSuffixUsersFilter
        {
            get
            {
                return LocalizationHelper.Translate("{AdjustmentHistoryListTitleSuffixUsersFilter}");
            }
        }

        protected override string DataFilterConfigurationTitle
        {
            get
            {
                return LocalizationHelper.Translate("{AdjustmentHistoryListDataFilterConfigurationTitle}");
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
                // Copies the service's history user IDs into a new list for the user filter.
                return _adjustmentService.HistoryUserIds.ToList();
            }
        }

        /// <inheritdoc/>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Set first so that a pending OnViewNavigated from an earlier leave sees the context
            // as active and skips the release.
            _isInContext = true;
            // The service and a fresh detail view model must exist before the list loads or an
            // item can be opened.
            _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            
            AdjustmentDataViewModel
                = new AdjustmentDataViewModel();

            // The filter is reset before loading because LoadDataObjects reads
            // DataFilterConfiguration.
            ResetDataFilterConfiguration();
            LoadDataObjects();
            ShowItems(0, false, false);
            UpdateListViewTitle();

            SelectedItem = null;
            ListBoxName = "AdjustmentHistoryListBox";

            // Hiding the detail first means re-entry starts on the bare list.
            HideView(ViewKeys.AdjustmentHistoryDetail);
            ShowView(ViewKeys.AdjustmentHistoryList, navigationTicket);
        }

        /// <inheritdoc/>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _isInContext = false;
            ListBoxName = null;

            // Defers the release until the list view has actually been hidden. The handler removes
            // itself when it runs.
            NavigationRoot.ViewNavigated += OnViewNavigated;

            HideDetail();

            HideView(ViewKeys.AdjustmentHistoryList, navigationTicket);

        }

        private void OnViewNavigated(object sender, NavigatedEventArgs e)
        {
            // Ignores every event except the hide of the history list view.
            if (e.ViewKey != ViewKeys.AdjustmentHistoryList || e.NavigationType != NavigationType.HideView)
            {
                return;
            }

            NavigationRoot.ViewNavigated -= OnViewNavigated;

            //We only dispose/release the resources in the event that we are out of the history context. If the this detail view is shown while we have
            //already re-entered the context we do not want to dispose any active resource.
            if (_isInContext)
            {
                return;
            }

            // Reached only after the hide has completed while the context is still left.
            ReleaseResources();
        }

        /// <inheritdoc/>
        protected override HistoryListItemViewModelBase<AdjustmentData> CreateButtonItemViewModel(HistoryListItemType buttonType, System.Action<HistoryListItemViewModelBase<AdjustmentData>> itemPressedCallback)
        {
            return new AdjustmentHistoryListItemViewModel(buttonType, itemPressedCallback);
        }

        /// <inheritdoc/>
        protected override HistoryListItemViewModelBase<AdjustmentData> CreateDataItemViewModel(AdjustmentData dataObject, System.Action<HistoryListItemViewModelBase<AdjustmentData>> itemPressedCallback)
        {
            return new AdjustmentHistoryListItemViewModel(dataObject, itemPressedCallback);
        }

        /// <inheritdoc/>
        protected override void Print()
        {
            // The print service is fetched now, but the report is built only when the job invokes
            // the callback, using the filter as it is at that moment.
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();

            ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(PrinterCategory.Receipt, () =>
            {
                return printService.PrintReport(new AdjustmentHistoryReport(new AdjustmentHistoryReportDataAdapter(DataFilterConfiguration)));
            });
        }

        /// <inheritdoc/>
        protected override void LoadDataObjects()
        {
            // Orders records by EntityId, highest first. For example, IDs 12, 40 and 7 are listed
            // as 40, 12, 7.
            LoadedDataObjects =
                _adjustmentService.FilterHistory(DataFilterConfiguration)
                    .OrderByDescending(entry => entry.EntityId)
                    .ToList();
        }

        /// <inheritdoc/>
        protected override void ShowDetail()
        {
            // SelectedItem must be non-null here. Its data is pushed before the views are shown so
            // they open already filled.
            AdjustmentDataViewModel.Update(SelectedItem.DataObject, false);

            ShowView(ViewKeys.AdjustmentHistoryDetail, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            ShowView(ViewKeys.AdjustmentHistoryAdjustmentData, new NavigationTicket());
        }

        protected override void HideDetail()
        {
            // Reverses the order of ShowDetail, removing the inner data view before sliding the
            // detail out.
            HideView(ViewKeys.AdjustmentHistoryAdjustmentData, new NavigationTicket());
            HideView(ViewKeys.AdjustmentHistoryDetail, new NavigationTicket("SlideOutRight", NavigationTriggerStrategy.Immediately));
        }

        /// <inheritdoc/>
        protected override void OnReleaseResources()
        {
            if (AdjustmentDataViewModel != null)
            {
                AdjustmentDataViewModel.Dispose();
                // Assigning null raises PropertyChanged, so bindings let go of the disposed
                // object.
                AdjustmentDataViewModel = null;
            }

            _adjustmentService = null;
        }
    }
}
