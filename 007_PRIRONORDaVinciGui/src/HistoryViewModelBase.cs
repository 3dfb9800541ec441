using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework.Tracing;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model implementation for history lists
    /// </summary>
    public abstract class HistoryViewModelBase<TDataObject> : NavigatableViewModel 
        where TDataObject: class
    {
        private volatile bool _disposed;

        private string _listViewTitle;
        private string _detailViewTitle;
        private int _startIndex;
        private string _listBoxName;
        private HistoryListItemViewModelBase<TDataObject> _selectedItem;
        private ObservableCollection<HistoryListItemViewModelBase<TDataObject>> _shownItems;
        
        private int _pageSize = 20;

        /// <summary>
        /// The title for the list view
        /// </summary>
        protected abstract string ListViewTitlePrefix { get; }

        /// <summary>
        /// The suffix for the list view title in case of a date filter with custom dates
        /// </summary>
        protected abstract string ListViewTitleSuffixDateFilter { get; }

        /// <summary>
        /// The suffix for the list view title in case of an user filter
        /// </summary>
        protected abstract string ListViewTitleSuffixUsersFilter { get; }

        /// <summary>
        /// The title for the data filter configuration form
        /// </summary>
        protected abstract string DataFilterConfigurationTitle { get; }

        /// <summary>
        /// The label for the user filter elements in the data filter configuration form
        /// </summary>
        protected abstract string DataFilterConfigurationLabel { get; }
        
        /// <summary>
        /// Gets the available users for data filter configuration
        /// </summary>
        protected abstract IList<string> AvailableUserNames { get; }
        
        /// <summary>
        /// Abstract method to create view model items for operational buttons like "Previous" and "Next"
        /// </summary>
        /// <param name="buttonType">Type of the button to create</param>
        /// <param name="itemPressedCallback">
        /// Callback to be invoked on button pressed. Callback must be passed as parameter to the model item view
        /// </param>
        /// <returns>The view model to represent the data object for the list view</returns>
        protected abstract HistoryListItemViewModelBase<TDataObject> CreateButtonItemViewModel(
            HistoryListItemType buttonType, Action<HistoryListItemViewModelBase<TDataObject>> itemPressedCallback);

        /// <summary>
        /// Abstract method to create view model items on data object items
        /// </summary>
        /// <param name="dataObject">The data object to be represented</param>
        /// <param name="itemPressedCallback">
        /// Callback to be invoked on item pressed,. Callback must be passed as parameter to the model item view
        /// </param>
        /// <returns>The view model to represent the data object for the list view</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected abstract HistoryListItemViewModelBase<TDataObject>
            CreateDataItemViewModel(TDataObject dataObject, Action<HistoryListItemViewModelBase<TDataObject>> itemPressedCallback);

        /// <summary>
        /// Abstract method to print the item data object collection
        /// </summary>
        protected abstract void Print();

        /// <summary>
        /// Abstract method to load all data objects.
        /// </summary>
        protected abstract void LoadDataObjects();

        /// <summary>
        /// Abstract method to show the detail view
        /// </summary>
        protected abstract void ShowDetail();

        /// <summary>
        /// Abstract method to hide the detail view
        /// </summary>
        protected abstract void HideDetail();
        
        /// <summary>
        /// Abstract method to release unmanaged resources
        /// </summary>
        protected abstract void OnReleaseResources();

        /// <summary>
        /// Static initializer for supporting the type descriptor pattern. Used by derived classes.
        /// </summary>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : HistoryViewModelBase<TDataObject>
        {
            typeDescriptor.MapProperty(nameof(ListViewTitle), vm => vm.ListViewTitle);
            typeDescriptor.MapProperty(nameof(DetailViewTitle), vm => vm.DetailViewTitle);
            typeDescriptor.MapProperty(nameof(ShownItems), vm => vm.ShownItems);
            typeDescriptor.MapProperty(nameof(SelectedItem), vm => vm.SelectedItem);
            typeDescriptor.MapProperty(nameof(ListBoxName), vm => vm.ListBoxName);

            typeDescriptor.MapProperty(nameof(BackCommand), vm => vm.BackCommand);
            typeDescriptor.MapProperty(nameof(ExitCommand), vm => vm.ExitCommand);
            typeDescriptor.MapProperty(nameof(FilterCommand), vm => vm.FilterCommand);
            typeDescriptor.MapProperty(nameof(PrintCommand), vm => vm.PrintCommand);
        }
        
        /// <summary>
        /// Standard constructor for supporting the type decriptor pattern. Used by derived classes.
        /// </summary>
        protected HistoryViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            BackCommand = new RelayCommand(HandleBackCommand);
            ExitCommand = new RelayCommand(HandleExitCommand);
            FilterCommand = new RelayCommand(HandleFilterCommand);
            PrintCommand = new RelayCommand(HandlePrintCommand);
        }
        #region Properties
        /// <summary>
        /// Gets the title of the list view. Property is dynamic, so PropertyChanged event is raised on changes.
        /// </summary>
        public string ListViewTitle
        {
            get { return _listViewTitle; }
            set
            {
                if (_listViewTitle == value) return;

                _listViewTitle = value;
                OnPropertyChanged(nameof(ListViewTitle));
            }
        }
        
        /// <summary>
        /// Gets the title of the detail view
        /// </summary>
        public string DetailViewTitle
        {
            get { return _detailViewTitle; }
            private set
            {
                if (_detailViewTitle == value) return;

                _detailViewTitle = value;
                OnPropertyChanged(nameof(DetailViewTitle));
            }
        }

        /// <summary>
        /// Gets the items for displaying in the list view
        /// </summary>
        public ObservableCollection<HistoryListItemViewModelBase<TDataObject>> ShownItems
        {
            get { return _shownItems; }
            private set
            {
                if (_shownItems == value) return;

                _shownItems = value;
                OnPropertyChanged(nameof(ShownItems));
            }
        }

        /// <summary>
        /// Gets the currently selected item
        /// </summary>
        public HistoryListItemViewModelBase<TDataObject> SelectedItem
        {
            get { return _selectedItem; }
            protected set
            {
                if (_selectedItem == value) return;

                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Gets the name for the list view for scroll controller operations.
        /// </summary>
        public string ListBoxName
        {
            get { return _listBoxName; }
            protected set
            {
                if (_listBoxName == value) return;

                _listBoxName = value;
                OnPropertyChanged(nameof(ListBoxName));
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Gets the back command
        /// </summary>
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// Gets the exit command
        /// </summary>
        public ICommand ExitCommand { get; private set; }

        /// <summary>
        /// Gets the filter command
        /// </summary>
        public ICommand FilterCommand { get; private set; }

        /// <summary>
        /// Gets the print command
        /// </summary>
        public ICommand PrintCommand { get; private set; }
        #endregion

        /// <summary>
        /// Gets the number of items to show on one page
        /// </summary>
        protected int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        /// <summary>
        /// Gets or sets the data filter configuration for filtering the data for the list view
        /// </summary>
        protected DataFilterConfiguration DataFilterConfiguration { get; set; }

        /// <summary>
        /// Gets the collection of loaded data objects
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        protected IList<TDataObject> LoadedDataObjects { get; set; }
        
        /// <summary>
        /// Protected method to support the "Reset" pattern for data filter configuration. Resets the configuration
        /// to the default start date which is one month ago.
        /// </summary>
        protected void ResetDataFilterConfiguration()
        {
            ResetDataFilterConfiguration(DateTime.Now.AddMonths(-1));
        }

        /// <summary>
        /// Protected method to support the "Reset" pattern for data filter configuration. Resets the configuration
        /// to the given start date.
        /// </summary>
        /// <param name="startDate">The start date of the date filter</param>
        protected void ResetDataFilterConfiguration(DateTime startDate)
        {
            // The end date is set one day ahead so records from the current day are still inside
            // the range; UpdateListViewTitle takes this day off again for display.
            DataFilterConfiguration = new DataFilterConfiguration();
            DataFilterConfiguration.DefineDateFilter(startDate, DateTime.Now.AddDays(1));

            // The default dates are taken from the configuration just built, which gives the
            // filter dialog a baseline it can reset to.
            DataFilterConfiguration.DefaultMaxDate = DataFilterConfiguration.MaxDate;
            DataFilterConfiguration.DefaultMinDate = DataFilterConfiguration.MinDate;
        }
        /// <summary>
        /// Show items at start index and scroll them into the view
        /// </summary>
        /// <param name="startIndex">the start index of the items to display in the list view. Range [0..(LoadedDataObjects.Count-1)]</param>
        /// <param name="scroll">True, if the list view is supposed to be scrolled</param>
        /// <param name="scrollToEnd">True, if the list view should be scrolled to the end of the new items shown</param>
        protected virtual void ShowItems(int startIndex, bool scroll, bool scrollToEnd)
        {
            ShowActuallyLoadedItems(startIndex, scroll, scrollToEnd);
        }

        /// <summary>
        /// Show actually loaded items at start index
        /// </summary>
        /// <param name="startIndex">
        /// the start index of the items to display in the list view. Range [0..(LoadedDataObjects.Count-1)]
        /// </param>
        /// <param name="scroll">True, if the list view is supposed to be scrolled</param>
        /// <param name="scrollToEnd">True, if the list view should be scrolled to the end of the new items shown</param>
        protected void ShowActuallyLoadedItems(int startIndex, bool scroll, bool scrollToEnd)
        {
            // Both paging checks read LoadedDataObjects, so it must be loaded (non-null) before
            // any call; startIndex is expected to be a multiple of PageSize so the previous/next
            // steps land on page boundaries.
            bool requirePreviousButton = IsPreviousButtonRequired(startIndex);
            bool requireNextButton = IsNextButtonRequired(startIndex);

            var itemsToShow = new ObservableCollection<HistoryListItemViewModelBase<TDataObject>>();
            if (requirePreviousButton)
            {
                // The previous button comes first and the next button last, so the data items sit
                // between them; the scroll position computed below relies on this order.
                itemsToShow.Add(CreateButtonItemViewModel(HistoryListItemType.PreviousButtonItem, OnItemSelected));
            }

            // Create valid items to be shown on the next page
            for (int i = 0; i < PageSize; i++)
            {
                int numberOfItemToShow = i + startIndex;
                // Indices past the end are skipped, so the last page may hold fewer than PageSize
                // data items, and an empty list yields no data items at all.
                if (numberOfItemToShow <= LoadedDataObjects.Count - 1)
                {
                    itemsToShow.Add(CreateDataItemViewModel(LoadedDataObjects[numberOfItemToShow], OnItemSelected));
                }
            }

            if (requireNextButton)
            {
                itemsToShow.Add(CreateButtonItemViewModel(HistoryListItemType.NextButtonItem, OnItemSelected));
            }

            // Release resources of previously shown items
            SelectedItem = null;
            ReleaseShownItems();

            // The start index is stored only here, and next/previous paging steps from this value,
            // so it must always match the page in ShownItems.
            _startIndex = startIndex;
            ShownItems = itemsToShow;

            if (scroll)
            {
                //Calculate how much scrolling is required. If the scrolling position is too large, the scroll 
                //controller will adjust it automatically.

                int scrollPosition = scrollToEnd ? ShownItems.Count - 1 : 0;
                // Scrolling is queued on the dispatcher so that it runs after the view has picked
                // up the new ShownItems; scrolling at once would act on the old list.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ScrollController.ScrollIntoView(ListBoxName, scrollPosition);
                }));
            }
        }

        /// <summary>
        /// Checks if the set of shown items requires a previous button by the defined paging pattern
        /// </summary>
        protected virtual bool IsPreviousButtonRequired(int startIndex)
        {
            // For example, with PageSize 20, start index 20 or more shows a previous button and
            // start index 0 never does.
            return startIndex >= PageSize;
        }
        
        /// <summary>
        /// Checks if the set of shown items requires a next button by the defined paging pattern
        /// </summary>
        protected virtual bool IsNextButtonRequired(int startIndex)
        {
            // For example, with 45 loaded objects and PageSize 20, start 0 and start 20 need a
            // next button, but start 40 (objects 40 to 44) does not.
            return LoadedDataObjects.Count > (startIndex + PageSize);
        }
        #region Private implementation
        private void OnItemSelected(HistoryListItemViewModelBase<TDataObject> selectedItem)
        {
            // Item types are compared as the enum names in text form, so ItemType must hold
            // exactly the ToString value of a HistoryListItemType member.
            if (selectedItem.ItemType == HistoryListItemType.DataItem.ToString())
            {
                SelectedItem = selectedItem;
                // The detail title is set before ShowDetail so the detail view opens with the
                // title of the chosen item.
                DetailViewTitle = ListViewTitlePrefix + " - " + SelectedItem.Title;

                ShowDetail();
            }
            else if (selectedItem.ItemType == HistoryListItemType.NextButtonItem.ToString())
            {
                // Next moves forward by one full page and scrolls to the top; previous moves back
                // by one page and scrolls to the end. Since the buttons only appear when
                // IsNextButtonRequired or IsPreviousButtonRequired holds, the new index stays in
                // range.
                ShowItems(_startIndex + PageSize, true, false);
            }
            else if (selectedItem.ItemType == HistoryListItemType.PreviousButtonItem.ToString())
            {
                ShowItems(_startIndex - PageSize, true, true);
            }
            else
            {
                // Any item type other than data, next or previous is treated as a programming
                // error, not ignored.
                throw new InvalidOperationException("Unknown item type: " + selectedItem.ItemType);
            }
        }

        private void HandleBackCommand()
        {
            HideDetail();
        }

        private void HandleExitCommand()
        {
            LeaveContext(new NavigationTicket("SlideOutLeft", NavigationTriggerStrategy.Auto));
        }

        private void HandleFilterCommand()
        {
            // The dialog gets the current configuration and calls OnFilterChanged when it closes;
            // the filter only takes effect after Apply.
            var provider = ServiceLocator.Default.GetInstance<IDataFilterConfigurationGuiService>();

            var title = DataFilterConfigurationTitle;
            var argument = new DataFilterConfigurationArgs(AvailableUserNames)
            {
                CurrentDataFilterConfiguration = DataFilterConfiguration,
                IdRangeLimit = IdRangeLimit,
                IdRangeDefault = IdRangeDefault,
                DateRangeFilterLabel = LocalizationHelper.Translate("{DataFilterConfigurationByDateRange}"),
                UserFilterLabel = DataFilterConfigurationLabel,
                IdRangeFilterLabel = LocalizationHelper.Translate("{DataFilterConfigurationByIdRange}"),
                IsDateRangeFilterEnabled = VisibleFilterTypes.Contains(DataFilterConfigurationType.DateFilter),
                IsUserNamesFilterEnabled = VisibleFilterTypes.Contains(DataFilterConfigurationType.UsersFilter),
                IsIdRangeFilterEnabled = VisibleFilterTypes.Contains(DataFilterConfigurationType.IdRangeFilter),
            };

            provider.Show(title, argument, OnFilterChanged);
        }

        private void HandlePrintCommand()
        {
            // Ask for confirmation when more than 20 history items shall be printed out
            int count = LoadedDataObjects.Count;
            // Only lists of more than 20 loaded records ask for confirmation. Print runs only on
            // Yes, inside the dialog callback, so No or closing the dialog prints nothing.
            if (count > 20)
            {
                this.ShowExtraSmallMessageBoxStandalone(
                    LocalizationHelper.Translate("{HistoryListPrintConfirmationMessageBoxTitle}"),
                    MessageBoxIcon.Information,
                    Workaction.Yes,
                    new List<Workaction> { Workaction.No },
                    LocalizationHelper.Translate("{HistoryListPrintConfirmationMessageBoxMessage}", count),
                    workaction => { if (workaction == Workaction.Yes) { Print(); } });
            }
            else
            {
                Print();
            }
        }

        /// <summary>
        /// Callback when data filter settings changed. Loads data objects first and then shows the 
        /// items.
        /// </summary>
        protected virtual void OnFilterChanged(Workaction workaction,
            DataFilterConfiguration dataFilterConfiguration)
        {
            // Any result other than Apply, such as cancel, leaves the previous filter and the
            // shown list as they were.
            if (workaction != Workaction.Apply)
            {
                return;
            }

            var busyService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            busyService.ShowDuringActionWithInitialDelay(() =>
            {
                // The order matters here: the new configuration must be set before loading,
                // loading must finish before paging starts at index 0, and the title is built from
                // the configuration that was just applied.
                DataFilterConfiguration = dataFilterConfiguration;
                LoadDataObjects();
                ShowItems(0, false, false);
                UpdateListViewTitle();
            });
        }
        /// <summary>
        /// Updates the list view title
        /// </summary>
        protected void UpdateListViewTitle()
        {
            var result = ListViewTitlePrefix;
            string suffix;

            // DataFilterConfiguration must not be null here, which means
            // ResetDataFilterConfiguration or a filter change must have run first.
            switch (DataFilterConfiguration.FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    var minDateStr = DataFilterConfiguration.MinDate.GetValueOrDefault().ToDateString();
                    // The stored max date is one day past the last day shown, so one day is taken
                    // off here; a filter ending at midnight after the min date therefore shows
                    // just the one date.
                    var maxDateStr = DataFilterConfiguration.MaxDate.GetValueOrDefault().AddDays(-1).ToDateString();
                    
                    // min date is absolutely necessary
                    suffix = ListViewTitleSuffixDateFilter + " " + minDateStr;

                    // append max date if different from min date
                    if (maxDateStr != minDateStr)
                    {
                        suffix += " - " + maxDateStr;
                    }
                    break;
                case DataFilterConfigurationType.UsersFilter:
                    suffix = ListViewTitleSuffixUsersFilter;
                    break;
                case DataFilterConfigurationType.IdRangeFilter:
                    // The ID range title uses the date filter suffix, followed by the from and to
                    // IDs.
                    suffix = ListViewTitleSuffixDateFilter + " " + 
                        StringHelper.Format("{0} - {1}", DataFilterConfiguration.FromId, DataFilterConfiguration.ToId);
                    break;
                default:
                    // A filter type with no title format defined fails loudly here rather than
                    // producing a partial title.
                    throw new InvalidOperationException("Data filter configuration in unexpected state");
            }

            ListViewTitle = result + " - " + suffix;
        }

        /// <summary>
        /// Releases unmanaged resources (if disposing is true) that were used by the object and, 
        /// optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to 
        /// release only unmanaged resources
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes sure resources are released only once, even if Dispose is called
            // again; base.Dispose still runs on every call.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the visible filters for this view. Default filter types are DataFilterConfigurationType.DateFilter
        /// and DataFilterConfigurationType.UsersFilter, all other filters are disabled.
        /// </summary>
        protected virtual ICollection<DataFilterConfigurationType> VisibleFilterTypes
        {
            // A new array is returned on each read, so a caller cannot change the defaults by
            // editing the returned collection.
            get { return new[] { DataFilterConfigurationType.DateFilter, DataFilterConfigurationType.UsersFilter }; }
        }

        /// <summary>
        /// Gets the ID range limit for the ID range filter. Default is [0. uint.MaxValue]
        /// </summary>
        protected virtual Range<uint> IdRangeLimit
        {
            get { return new Range<uint> {Minimum = UInt32.MinValue, Maximum = UInt32.MaxValue}; }
        }

        /// <summary>
        /// Gets the default ID range settings for the ID range filter. Initial settings are set to whole range
        /// [uint.MinValue..uint.MaxValue]
        /// </summary>
        protected virtual Range<uint> IdRangeDefault
        {
            get { return new Range<uint> { Minimum = UInt32.MinValue, Maximum = UInt32.MaxValue }; }
        }

        /// <summary>
        /// Releases resources. Called on destruction
        /// </summary>
        protected void ReleaseResources()
        {
            // Shown items are released before the loaded objects because they wrap those objects;
            // derived cleanup runs after both.
            ReleaseShownItems();
            ReleaseLoadedDataObjects();
            OnReleaseResources();

            DataFilterConfiguration = null;
        }

        private void ReleaseShownItems()
        {
            if (ShownItems != null)
            {
                // The shown items are cleared with true and the collection is then disposed and
                // set to null, so a second call does nothing.
                ShownItems.Clear(true);
                ShownItems.Dispose();
                ShownItems = null;
            }
        }

        private void ReleaseLoadedDataObjects()
        {
            if (LoadedDataObjects != null)
            {
                LoadedDataObjects.Clear();
                LoadedDataObjects = null;
            }
        }

        #endregion
    }
}
