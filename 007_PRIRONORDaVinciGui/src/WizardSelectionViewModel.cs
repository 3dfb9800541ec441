using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Provides properties and navigation commands for the wizard selection screen.
    /// </summary>
    public class WizardSelectionViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Width of selection options when used in the wizard controls
        /// </summary>
        private const int SelectionOptionWidth = 631;

        /// <summary>
        /// Width of additional buttons that can be selected by the user
        /// </summary>
        private const int AdditionalButtonWidth = 22;

        private static readonly ITypeDescriptor<WizardSelectionViewModel> TypeDescriptor;

        private readonly ICalculateMaxTextWidthGuiService _calculateMaxTextWidthGuiService;

        private bool _disposed;
        private Action<IEnumerable<SelectionItem>, bool> _collectionResultCallback;
        private List<SelectionItem> _items;
        private Action<IEnumerable<SelectionItem>> _collectionUpdateCallback;
        private int _columns;
        private Action<int, bool> _indexResultCallback;
        private Action<int> _indexUpdateCallback;

        private ObservableCollection<GridSelectorItemViewModel> _itemViewModels = new ObservableCollection<GridSelectorItemViewModel>();
        private int _selectedIndex = -1;

        /// <summary>
        /// Initializes static members of the WizardSelectionViewModel type.
        /// </summary>
        static WizardSelectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<WizardSelectionViewModel>();

            TypeDescriptor.MapProperty("ConfirmCommand", model => model.ConfirmCommand);

            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
        }

        /// <summary>
        /// Initializes a new instance of the WizardSelectionViewModel class.
        /// </summary>
        /// <param name="context">SubFlow context.</param>
        /// <param name="navigationRoot">Navigation root.</param>
        public WizardSelectionViewModel(IContext context, INavigationRoot navigationRoot, ICalculateMaxTextWidthGuiService calculateMaxTextWidthGuiService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            this.ConfirmCommand = new RelayCommand(this.HandleConfirmCommand);
            this.CancelCommand = new RelayCommand(this.HandleCancelCommand);
            _calculateMaxTextWidthGuiService = calculateMaxTextWidthGuiService.ThrowIfNull("calculateMaxTextWidthGuiService");
        }

        /// <summary>
        /// Gets a value indicating whether the view is shown.
        /// </summary>
        public bool IsShown { get; private set; }

        /// <summary>
        /// Gets the title for this instance.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets or sets number of columns for the selection.
        /// </summary>
        public int Columns
        {
            get
            {
                return _columns;
            }

            set
            {
                if (_columns != value)
                {
                    _columns = value;
                    this.OnPropertyChanged("Columns");
                }
            }
        }

        /// <summary>
        /// Gets the item view models collection.
        /// </summary>
        public IEnumerable<GridSelectorItemViewModel> ItemViewModels
        {
            get { return _itemViewModels; }
        }

        /// <summary>
        /// Gets or sets the selected option.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;

                    this.OnPropertyChanged("SelectedIndex");

                    // Keeps the items' IsSelected flags in step with the index; -1 clears every
                    // flag.
                    if (_items != null)
                    {
                        for (var i = 0; i < _items.Count; ++i)
                        {
                            _items[i].IsSelected = (i == _selectedIndex);
                        }
                    }

                    // notify caller if necessary
                    if (_collectionUpdateCallback != null)
                    {
                        _collectionUpdateCallback(new List<SelectionItem>(_items));
                    }
                    else if (_indexUpdateCallback != null)
                    {
                        _indexUpdateCallback(this.SelectedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the confirm command.
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>True</b> to release both managed and unmanaged resources;
        /// <b>False</b> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Guarded so a second Dispose does not touch the released collection; Update throws
            // once _disposed is set.
            if (disposing && !_disposed)
            {
                this.ReleaseResources();

                if (_itemViewModels != null)
                {
                    _itemViewModels.Dispose();
                    _itemViewModels = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the wizard selection.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            this.ShowView(ViewKeys.WizardSelection, new NavigationTicket());
            this.IsShown = true;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Callbacks and items are released before resetting the index, so the reset to -1
            // reports nothing to the caller and touches none of its items.
            this.ReleaseResources();

            this.SelectedIndex = -1;
            this.IsShown = false;
        }

        public void HideSelection(bool acceptSelection)
        {
            // The caller is notified before the context is left, because OnLeaveContext clears the
            // callbacks and nothing would be reported afterwards.
            this.IsShown = false;

            this.NotifyCaller(acceptSelection);
            this.LeaveContext();
        }

        /// <summary>
        /// Updates the list selection.
        /// </summary>
        /// <param name="title">Title of the page.</param>
        /// <param name="items">List of selection items.</param>
        /// <param name="resultCallback">Callback to returns result to the caller.</param>
        /// <param name="updateCallback">Callback to indicate updates to the caller while the selection is shown.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public void Update(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, bool> resultCallback, Action<IEnumerable<SelectionItem>> updateCallback)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            // Only one callback style is active at a time; the index callbacks are dropped so
            // NotifyCaller and the setter cannot report in both forms.
            _indexResultCallback = null;
            _indexUpdateCallback = null;

            _collectionResultCallback = resultCallback;
            _collectionUpdateCallback = updateCallback;

            this.InternalUpdate(title, items);
        }

        /// <summary>
        /// Updates the list selection.
        /// </summary>
        /// <param name="title">Title of the page.</param>
        /// <param name="items">List of selection items.</param>
        /// <param name="resultCallback">Callback to returns result to the caller.</param>
        /// <param name="updateCallback">Callback to indicate updates to the caller while the selection is shown.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public void Update(string title, IEnumerable<SelectionItem> items, Action<int, bool> resultCallback, Action<int> updateCallback)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            // The collection callbacks are dropped; otherwise they would take precedence over the
            // index callbacks set below.
            _collectionResultCallback = null;
            _collectionUpdateCallback = null;

            _indexResultCallback = resultCallback;
            _indexUpdateCallback = updateCallback;

            this.InternalUpdate(title, items);
        }

        private void InternalUpdate(string title, IEnumerable<SelectionItem> items)
        {
            // The items are enumerated several times here, so the sequence must yield the same
            // items in the same order on each pass.
            _items = new List<SelectionItem>(items);

            int selectedIndex = -1;

            var counter = 0;
            // The first selected item wins; any later IsSelected flags are overwritten once
            // SelectedIndex is applied.
            foreach (var item in items)
            {
                if (item.IsSelected)
                {
                    selectedIndex = counter;
                    break;
                }

                ++counter;
            }

            // The same labels the grid shows, translated only where the item asks for it, so the
            // width is measured on the text actually displayed.
            string[] itemsStrings = items.Select(item => item.DoLocalize ? LocalizationHelper.Translate(item.Label): item.Label).ToArray();
            // call column calc
            this.Columns = this.CalculateColumnsPerPage(itemsStrings);

            _itemViewModels.Clear(true);

            foreach (var item in items)
            {
                object itemContent = item.DoLocalize ? LocalizationHelper.Translate(item.Label) : item.Label;

                // On this terminal type the grid cell gets a view model of the item instead of the
                // translated text.
                if (TypeDataSettings.IsXsrTerminal)
                {
                    itemContent = new SelectionItemViewModel(item);
                }

                _itemViewModels.Add(new GridSelectorItemViewModel
                {
                    IsEnabled = true,
                    ItemContent = itemContent,
                });
            }

            this.Title = title;

            // Applied last, so an update callback sees the new items, title and columns. If the
            // index equals the current one, the setter does nothing: no IsSelected flags are
            // rewritten and no callback fires.
            this.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Confirm and cancel only report to the caller; leaving the screen is left to
        /// HideSelection.
        /// </summary>
        private void HandleConfirmCommand()
        {
            this.NotifyCaller(true);
        }

        private void HandleCancelCommand()
        {
            this.NotifyCaller(false);
        }

        private void NotifyCaller(bool acceptSelection)
        {
            // acceptSelection is false for a cancellation; the collection copy and the index are
            // sent either way.
            if (_collectionResultCallback != null)
            {
                _collectionResultCallback(new List<SelectionItem>(_items), acceptSelection);
            }
            else if (_indexResultCallback != null)
            {
                _indexResultCallback(this.SelectedIndex, acceptSelection);
            }
        }

        private int CalculateColumnsPerPage(string[] items)
        {
            // Three options per column, rounded up: 7 items give 3 columns, 6 give 2, and an empty
            // list gives 0, which the first width check then returns unchanged.
            var columns = items.Length / 3;
            if (items.Length % 3 > 0)
            {
                ++columns;
            }

            // Check the length of each list item especially for hebrew (and thai) because of signs
            var maxItemWidth = _calculateMaxTextWidthGuiService.CalculateMaxTextWidth(items) + AdditionalButtonWidth;

            // Check if the columns fit into the selection width, or a single item is wider than the max selection width
            if (columns * maxItemWidth < SelectionOptionWidth)
            {
                return columns;
            }
            else if (maxItemWidth > SelectionOptionWidth)
            {
                return 1;
            }
            else
            {
                int columnsPerPage = SelectionOptionWidth / maxItemWidth;

                return columnsPerPage;
            }
        }

        private void ReleaseResources()
        {
            _collectionResultCallback = null;
            _collectionUpdateCallback = null;
            _indexResultCallback = null;
            _indexUpdateCallback = null;

            if (_itemViewModels != null)
            {
                // The item view models are cleared here and before each rebuild in
                // InternalUpdate.
                _itemViewModels.Clear(true);
            }

            _items = null;
        }
    }
}
