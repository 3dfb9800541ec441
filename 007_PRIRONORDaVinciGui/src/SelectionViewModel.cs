/*
 * Backs the plain list selection screen. DefineSelection wraps each SelectionItem in an item view
 * model, picks the initially selected one and sets the count flags the view binds to. The close
 * and select commands end the selection by leaving the navigation context and invoking the stored
 * callback with the items, the selected index and whether input was accepted. Item view models are
 * watched for IsSelected changes to track the current choice. Leaving the context releases the
 * items and the callback, so a selection must be defined again before each show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class SelectionViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Built once in the static constructor; it maps the bindable property names to getters for
        /// the base view model.
        /// </summary>
        private static readonly ITypeDescriptor<SelectionViewModel> TypeDescriptor;

        private bool _disposed;
        private ObservableCollection<SelectionItemViewModel> _itemViewModels = new ObservableCollection<SelectionItemViewModel>();
        /// <summary>
        /// The materialized list handed back unchanged in the result callback.
        /// </summary>
        private IEnumerable<SelectionItem> _items;
        private string _title;
        /// <summary>
        /// Null whenever no selection is defined; set by DefineSelection and cleared by
        /// ReleaseResources.
        /// </summary>
        private Action<IEnumerable<SelectionItem>, int, bool> _resultCallback;
        private bool _hasItems;
        private bool _isItemsCount1OrLess;
        private bool _isItemsCount2;
        private bool _isItemsCount3;
        private bool _isItemsCount4;
        private bool _isItemsCount4OrMore;
        private bool _isItemsCount5;
        private bool _isItemsCount6;
        private bool _isItemsCount7OrMore;
        /// <summary>
        /// True only after the user marks an item as selected following DefineSelection; the select
        /// command is ignored until then.
        /// </summary>
        private bool _selectionChanged;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SelectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SelectionViewModel>();
            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("ItemViewModels", vm => vm.ItemViewModels);
            TypeDescriptor.MapProperty("HasItems", vm => vm.HasItems);
            TypeDescriptor.MapProperty("IsItemsCount1OrLess", vm => vm.IsItemsCount1OrLess);
            TypeDescriptor.MapProperty("IsItemsCount2", vm => vm.IsItemsCount2);
            TypeDescriptor.MapProperty("IsItemsCount3", vm => vm.IsItemsCount3);
            TypeDescriptor.MapProperty("IsItemsCount4", vm => vm.IsItemsCount4);
            TypeDescriptor.MapProperty("IsItemsCount5", vm => vm.IsItemsCount5);
            TypeDescriptor.MapProperty("IsItemsCount6", vm => vm.IsItemsCount6);
            TypeDescriptor.MapProperty("IsItemsCount4OrMore", vm => vm.IsItemsCount4OrMore);
            TypeDescriptor.MapProperty("IsItemsCount7OrMore", vm => vm.IsItemsCount7OrMore);
            TypeDescriptor.MapProperty("CloseCommand", vm => vm.CloseCommand);
            TypeDescriptor.MapProperty("SelectCommand", vm => vm.SelectCommand);
        }

        public SelectionViewModel(IContext context, INavigationRoot navigationRoot) : base(TypeDescriptor, context, navigationRoot)
        {
            CloseCommand = new RelayCommand(HandleCloseCommand);
            SelectCommand = new RelayCommand(HandleSelectCommand);
        }

        /// <summary>
        /// Sets IsShown on entering the context, which blocks further DefineSelection calls until
        /// the context is left.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.ShowView(ViewKeys.Selection, new NavigationTicket());
            IsShown = true;
        }

        /// <summary>
        /// Leaving the context, including from Close, drops the item view models, the items and the
        /// callback.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
            IsShown = false;
        }

        public ICommand CloseCommand { get; private set; }

        public ICommand SelectCommand { get; private set; }

        public ObservableCollection<SelectionItemViewModel> ItemViewModels
        {
            get { return _itemViewModels; }
        }

        public SelectionItemViewModel SelectedItem { get; private set; }

        public string Title
        {
            get { return _title; }
            private set
            {
                if (_title == value) return;
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public bool IsShown { get; private set; }

        public bool HasItems
        {
            get { return _hasItems; }
            private set
            {
                if (_hasItems == value) return;
                _hasItems = value;
                OnPropertyChanged("HasItems");
            }
        }

        public bool IsItemsCount1OrLess
        {
            get { return _isItemsCount1OrLess; }
            private set
            {
                if (_isItemsCount1OrLess == value) return;
                _isItemsCount1OrLess = value;
                OnPropertyChanged("IsItemsCount1OrLess");
            }
        }

        public bool IsItemsCount2
        {
            get { return _isItemsCount2; }
            private set
            {
                if (_isItemsCount2 == value) return;
                _isItemsCount2 = value;
                OnPropertyChanged("IsItemsCount2");
            }
        }

        public bool IsItemsCount3
        {
            get { return _isItemsCount3; }
            private set
            {
                if (_isItemsCount3 == value) return;
                _isItemsCount3 = value;
                OnPropertyChanged("IsItemsCount3");
            }
        }

        public bool IsItemsCount4
        {
            get { return _isItemsCount4; }
            private set
            {
                if (_isItemsCount4 == value) return;
                _isItemsCount4 = value;
                OnPropertyChanged("IsItemsCount4");
            }
        }

        public bool IsItemsCount5
        {
            get { return _isItemsCount5; }
            private set
            {
                if (_isItemsCount5 == value) return;
                _isItemsCount5 = value;
                OnPropertyChanged("IsItemsCount5");
            }
        }

        public bool IsItemsCount6
        {
            get { return _isItemsCount6; }
            private set
            {
                if (_isItemsCount6 == value) return;
                _isItemsCount6 = value;
                OnPropertyChanged("IsItemsCount6");
            }
        }

        public bool IsItemsCount4OrMore
        {
            get { return _isItemsCount4OrMore; }
            private set
            {
                if (_isItemsCount4OrMore == value) return;
                _isItemsCount4OrMore = value;
                OnPropertyChanged("IsItemsCount4OrMore");
            }
        }

        public bool IsItemsCount7OrMore
        {
            get { return _isItemsCount7OrMore; }
            private set
            {
                if (_isItemsCount7OrMore == value) return;
                _isItemsCount7OrMore = value;
                OnPropertyChanged("IsItemsCount7OrMore");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public void DefineSelection(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, int, bool> resultCallback)
        {
            if (_disposed) throw new ObjectDisposedException(GetType().Name);
            if (IsShown)
            {
                throw new InvalidOperationException("Already showing a selection.");
            }

            Title = title;
            _resultCallback = resultCallback;
            UpdateItems(items.ToList());
            // Reset after UpdateItems so that pre-selected items do not count as a user change.
            _selectionChanged = false;
        }

        public void HideSelection()
        {
            // Close already calls LeaveContext. Once closed, the callback is released and there is
            // nothing left to close.
            if (_resultCallback != null)
            {
                Close(false);
            }
        }

        /// <summary>
        /// Flags for a count of 5: HasItems, IsItemsCount4OrMore and IsItemsCount5 are true and all
        /// others false. For 0 items, HasItems is false and IsItemsCount1OrLess is true.
        /// </summary>
        private void UpdateItems(ICollection<SelectionItem> items)
        {
            _items = items;
            foreach (var item in _items)
            {
                var itemViewModel = new SelectionItemViewModel(item);
                itemViewModel.PropertyChanged += ItemViewModelOnPropertyChanged;
                _itemViewModels.Add(itemViewModel);
            }
            // With several items marked, the first one in list order becomes SelectedItem.
            SelectedItem = _itemViewModels.FirstOrDefault(item => item.IsSelected);

            var count = _items.Count();
            HasItems = count > 0;
            IsItemsCount1OrLess = count <= 1;
            IsItemsCount2 = count == 2;
            IsItemsCount3 = count == 3;
            IsItemsCount4 = count == 4;
            IsItemsCount4OrMore = count >= 4;
            IsItemsCount5 = count == 5;
            IsItemsCount6 = count == 6;
            IsItemsCount7OrMore = count >= 7;
        }

        private void ItemViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var item = sender as SelectionItemViewModel;
            if (item == null)
            {
                return;
            }

            // Only a transition to selected counts; deselecting an item leaves SelectedItem and
            // the changed flag untouched.
            if (e.PropertyName == "IsSelected" && item.IsSelected)
            {
                SelectedItem = item;
                _selectionChanged = true;
            }
        }

        private void HandleCloseCommand()
        {
            Close(false);
        }

        /// <summary>
        /// Closes with accepted input only when the user changed the choice; otherwise the command
        /// has no effect.
        /// </summary>
        private void HandleSelectCommand()
        {
            if (_selectionChanged)
            {
                Close(true);
            }
        }

        private void Close(bool isInputAccepted)
        {
            // IsShown is cleared and the context is left before the callback runs, so the callback
            // may define a new selection.
            IsShown = false;
            // The callback, items and index are captured before LeaveContext because
            // ReleaseResources, run on leaving, nulls those fields and clears the item list that
            // IndexOf searches.
            var resultCallback = _resultCallback;
            var items = _items;
            var index = _itemViewModels.IndexOf(SelectedItem);
            // Touching the captured callback throws here, before the context is left, when no
            // callback is defined.
            resultCallback.GetType();
            LeaveContext();
            resultCallback(items, index, isInputAccepted);
        }

        private void ReleaseResources()
        {
            if (_itemViewModels != null)
            {
                foreach (var itemViewModel in _itemViewModels)
                {
                    itemViewModel.PropertyChanged -= ItemViewModelOnPropertyChanged;
                }
                // Runs both on leaving the context and on Dispose; the null check matters after
                // Dispose, which sets the collection to null.
                _itemViewModels.Clear(true);
            }
            _items = null;
            _resultCallback = null;
        }

        /// <summary>
        /// Guarded by _disposed so resources are released and the collection disposed once;
        /// afterwards DefineSelection throws ObjectDisposedException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
                if (_itemViewModels != null)
                {
                    _itemViewModels.Dispose();
                    _itemViewModels = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
