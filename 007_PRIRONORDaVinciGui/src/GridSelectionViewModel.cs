namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// GridSelection view model
    /// </summary>
    [DebuggerDisplay("IsShown: {IsShown}, Title: {Title}, SelectedItem: {SelectedItem}")]
    public class GridSelectionViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Type descriptor for the <see cref="GridSelectionViewModel"/>
        /// </summary>
        private static readonly ITypeDescriptor<GridSelectionViewModel> TypeDescriptor = GetTypeDescriptor<GridSelectionViewModel>();

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// _selectedItem is sometimes written directly, bypassing the setter, so that no selection
        /// is reported while the dialog is being set up.
        /// </summary>
        private string _selectedItem;
        private string _title;
        private Action<string, bool> _resultCallback;

        /// <summary>
        /// Initializes the <see cref="GridSelectionViewModel"/> class.
        /// </summary>
        static GridSelectionViewModel()
        {
            // Only these four members are exposed through the type descriptor. SelectedItem is the
            // only one with a setter, because the view writes the operator's pick back through it.
            TypeDescriptor.MapProperty<string>("Title", vm => vm.Title);
            TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailableItems", vm => vm.AvailableItems);
            TypeDescriptor.MapProperty<string>("SelectedItem", vm => vm.SelectedItem, (vm, s) => vm.SelectedItem = s);
            TypeDescriptor.MapProperty<ICommand>("CancelCommand", vm => vm.CancelCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridSelectionViewModel"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <exception cref="System.ArgumentNullException">navigationRoot</exception>
        public GridSelectionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The items collection is created once and refilled on each ShowSelection. It is
            // emptied again whenever the context is left.
            this.CancelCommand = new RelayCommand(this.HandleCancelCommand);
            this.AvailableItems = new ObservableCollection<GridSelectorItemViewModel>();
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is shown.
        /// </summary>
        /// <value>
        /// A value indicating whether this instance is shown.
        /// </value>
        public bool IsShown { get; private set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public string SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // Setting the same value again returns early, so picking the already selected
                // entry does not report a result.
                if (_selectedItem == value)
                {
                    return;
                }

                _selectedItem = value;
                // Accept runs after the value is stored and announced, so the callback receives
                // the new selection.
                OnPropertyChanged("SelectedItem");

                // if we perform a navigation to another view *within* the setter 
                // WPF will not call the getter (and thus will not update the selection in the view)
                // therefore the navigation must be called *after* the setter (the setter is called by the view, to update the property valcue)
                Accept();
            }
        }

        /// <summary>
        /// Gets the available items.
        /// </summary>
        /// <value>
        /// The available items.
        /// </value>
        public ObservableCollection<GridSelectorItemViewModel> AvailableItems { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Handles the cancel command.
        /// </summary>
        private void HandleCancelCommand()
        {
            // Cancelling reports a null item with false, which the caller can tell apart from an
            // accepted pick (true).
            _resultCallback(null, false);
            this.LeaveContext();
        }

        /// <summary>
        /// Shows the selection.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="current">The current selection.</param>
        /// <param name="items">The items.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <exception cref="System.ArgumentNullException">title</exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="ObjectDisposedException"></exception>
        public void ShowSelection(string title, string current, IEnumerable<string> items, Action<string, bool> resultCallback)
        {
            // Checks come before any change to the items, so a rejected call leaves the dialog
            // state untouched.
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (this.IsShown)
            {
                throw new InvalidOperationException("Already showing a selection.");
            }

            // Items are appended to the collection as given. Duplicates are kept, and every entry
            // starts out enabled.
            foreach (var item in items)
            {
                AvailableItems.Add(new GridSelectorItemViewModel { IsEnabled = true, ItemContent = item });
            }

            // Matches by Equals on the item content. If nothing matches, for example when current
            // is null, the previous _selectedItem is kept. It is normally null here, because
            // leaving the context clears it.
            GridSelectorItemViewModel selectedItem = AvailableItems.FirstOrDefault(item => item.ItemContent.Equals(current));
            if (selectedItem != null)
            {
                // Writes the backing field so the setter's Accept does not fire and close the
                // dialog immediately.
                _selectedItem = selectedItem.ItemContent as string;
            }

            Title = title;
            _resultCallback = resultCallback;

            // Raised by hand because the backing field was set directly, so the view still picks
            // up the preselection.
            OnPropertyChanged("SelectedItem");

            // now initiate showing the contents in the view
            ShowView(ViewKeys.GridSelection, new NavigationTicket());

            // Set only after ShowView returns, so if showing throws, the instance is not marked as
            // shown.
            IsShown = true;
        }

        /// <summary>
        /// Hides the selection.
        /// </summary>
        public void HideSelection()
        {
            IsShown = false;
            this.LeaveContext();
        }

        /// <summary>
        /// Called when [enter context].
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Re-entering the context shows the same view again with the ticket passed in.
            ShowView(ViewKeys.GridSelection, navigationTicket);
        }

        /// <summary>
        /// Called when [leave context].
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Every way out of the context (accept, cancel, hide) clears the items and selection
            // and resets IsShown.
            ReleaseResources();
            IsShown = false;
        }

        /// <summary>
        /// Reports the selected item and leaves the context.
        /// </summary>
        private void Accept()
        {
            // The callback runs before leaving the context, while SelectedItem still holds the
            // pick; ReleaseResources clears it afterwards.
            _resultCallback(SelectedItem, true);
            this.LeaveContext();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose a no-op. Resources are released before the
            // collection is disposed and dropped.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                AvailableItems.Dispose();
                AvailableItems = null;

                _disposed = true;
            }

            // Dispose base type
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Clears the items and the selection and notifies the view, so the next ShowSelection
            // starts from an empty list.
            AvailableItems.Clear(true);
            _selectedItem = null;
            OnPropertyChanged("SelectedItem");
        }
    }
}
