/*
 * Runs a navigable picker that lists the tolerance profiles from the service, optionally led by a
 * 'none' entry, and reports the choice through a callback. ShowSelection builds and subscribes one
 * item view-model per entry, refreshes all bindings, navigates to the selection view and marks
 * itself shown. Item IsSelected notifications update the pending choice and a changed flag. The
 * select command closes as accepted only after such a change, and the close command closes as
 * rejected. Both invoke the callback, then leave the context, whose handler detaches and disposes
 * the items so the next showing rebuilds them.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Represents the view-model for the tolerance profile selection List.
    /// </summary>
    public class ToleranceProfileSelectionViewModel : NavigatableViewModel
    {
        #region Constants

        private static readonly ITypeDescriptor<ToleranceProfileSelectionViewModel> TypeDescriptor;

        #endregion




        #region Members

        private bool _disposed;
        private bool _isShown;
        private ObservableCollection<ToleranceProfileSelectionItemViewModel> _itemViewModels;
        /// <summary>
        /// Set on each ShowSelection call. It receives the final profile and whether the input was
        /// accepted.
        /// </summary>
        private Action<IToleranceProfile, bool> _resultCallback;
        /// <summary>
        /// Pending choice. It starts as the profile passed to ShowSelection (null meaning none) and
        /// follows item selections.
        /// </summary>
        private IToleranceProfile _selectedItem;
        /// <summary>
        /// Becomes true once an item reports IsSelected as true after showing, and it gates the
        /// select command.
        /// </summary>
        private bool _selectionChanged;

        #endregion




        #region Initialization

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Nothing to do here, sorry")]
        static ToleranceProfileSelectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ToleranceProfileSelectionViewModel>();

            TypeDescriptor.MapProperty("ItemViewModels",
                                       vm => vm.ItemViewModels);

            // The count flags are read-only and derived from the collection, so only the
            // all-properties notification in ShowSelection refreshes them.
            TypeDescriptor.MapProperty("IsItemsCount1OrLess",
                                       vm => vm.IsItemsCount1OrLess);

            TypeDescriptor.MapProperty("IsItemsCount2",
                                       vm => vm.IsItemsCount2);

            TypeDescriptor.MapProperty("IsItemsCount3",
                                       vm => vm.IsItemsCount3);

            TypeDescriptor.MapProperty("IsItemsCount4",
                                       vm => vm.IsItemsCount4);

            TypeDescriptor.MapProperty("IsItemsCount5",
                                       vm => vm.IsItemsCount5);

            TypeDescriptor.MapProperty("IsItemsCount6",
                                       vm => vm.IsItemsCount6);

            TypeDescriptor.MapProperty("IsItemsCount4OrMore",
                                       vm => vm.IsItemsCount4OrMore);

            TypeDescriptor.MapProperty("IsItemsCount7OrMore",
                                       vm => vm.IsItemsCount7OrMore);

            TypeDescriptor.MapProperty("CloseCommand",
                                       vm => vm.CloseCommand);

            TypeDescriptor.MapProperty("SelectCommand",
                                       vm => vm.SelectCommand);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ToleranceProfileSelectionViewModel"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public ToleranceProfileSelectionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            this.CloseCommand = new RelayCommand(this.HandleCloseCommand);
            this.SelectCommand = new RelayCommand(this.HandleSelectCommand);
        }

        #endregion




        #region Navigation

        /// <summary>
        /// Is called when the context has been entered.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // ReleaseResources nulls the collection when the context is left, so it is recreated
            // when the context is entered again.
            if (this._itemViewModels == null)
            {
                this._itemViewModels = new ObservableCollection<ToleranceProfileSelectionItemViewModel>();
            }
        }

        /// <summary>
        /// Is called when the context is being left.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Releasing here detaches and disposes every item, so each showing starts from an
            // empty list.
            this.ReleaseResources();
            this.IsShown = false;
        }

        #endregion




        #region Properties

        public ObservableCollection<ToleranceProfileSelectionItemViewModel> ItemViewModels
        {
            get { return this._itemViewModels; }
        }

        public bool IsShown
        {
            get
            {
                return this._isShown;
            }
            private set
            {
                if (this._isShown == value)
                {
                    return;
                }

                this._isShown = value;
                this.OnPropertyChanged("IsShown");
            }
        }

        /// <summary>
        /// Count flags let the view pick a layout. With 5 items, IsItemsCount5 and
        /// IsItemsCount4OrMore are true and the rest false; with 0 or 1 item, only
        /// IsItemsCount1OrLess is true.
        /// </summary>
        public bool IsItemsCount1OrLess
        {
            get { return this.ItemViewModels.Count <= 1; }
        }

        public bool IsItemsCount2
        {
            get { return this.ItemViewModels.Count == 2; }
        }

        public bool IsItemsCount3
        {
            get { return this.ItemViewModels.Count == 3; }
        }

        public bool IsItemsCount4
        {
            get { return this.ItemViewModels.Count == 4; }
        }

        public bool IsItemsCount5
        {
            get { return this.ItemViewModels.Count == 5; }
        }

        public bool IsItemsCount6
        {
            get { return this.ItemViewModels.Count == 6; }
        }

        public bool IsItemsCount4OrMore
        {
            get { return this.ItemViewModels.Count >= 4; }
        }

        public bool IsItemsCount7OrMore
        {
            get { return this.ItemViewModels.Count >= 7; }
        }

        public ICommand CloseCommand { get; private set; }

        public ICommand SelectCommand { get; private set; }

        #endregion




        #region Showing and hiding

        public void ShowSelection(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback)
        {
            this.ShowSelection(selectedItem, false, resultCallback);
        }

        public void ShowSelectionWithNone(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback)
        {
            this.ShowSelection(selectedItem, true, resultCallback);
        }

        private void ShowSelection(IToleranceProfile selectedItem, bool showNone, Action<IToleranceProfile, bool> resultCallback)
        {
            // Precondition: the view-model is not disposed and is not already showing a selection.
            if (this._disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            if (this.IsShown)
            {
                throw new InvalidOperationException("Already showing a selection.");
            }

            this._resultCallback = resultCallback;
            // Reset on every call so that a change from an earlier showing cannot enable the
            // select command.
            this._selectionChanged = false;
            this._selectedItem = selectedItem;

            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();

            // The GUI worker is resolved by the key GuiWorker and passed to every item for its
            // indicator.
            var guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            // Ordering by !IsDefault puts default profiles first, because false sorts before true;
            // ties are ordered by translated name. Example: non-default B and A plus default C
            // give C, A, B.
            var toleranceProfiles = toleranceProfileService
                .ToleranceProfiles
                .OrderBy(tp => !tp.IsDefault)
                .ThenBy(tp => LocalizationHelper.Translate(tp.Name));

            // The collection can be null here if the context was left earlier, since
            // ReleaseResources nulls it.
            if (this._itemViewModels == null)
            {
                this._itemViewModels = new ObservableCollection<ToleranceProfileSelectionItemViewModel>();
            }

            if (showNone)
            {
                // The none item is added first and is selected when no profile was passed in.
                // IsSelected is set in the initializer before the handler is attached, so this
                // initial selection does not set _selectionChanged.
                var itemViewModelNone = new ToleranceProfileSelectionItemViewModel(null, guiWorker, true, false)
                {
                    IsSelected = selectedItem == null
                };
                itemViewModelNone.PropertyChanged += this.OnItemViewModelPropertyChanged;

                this._itemViewModels.Add(itemViewModelNone);
            }
            
            foreach (var toleranceProfile in toleranceProfiles)
            {
                // Selection compares by reference, since == on an interface type is reference
                // equality.
                var itemViewModel = new ToleranceProfileSelectionItemViewModel(toleranceProfile, guiWorker, true, false)
                {
                    IsSelected = toleranceProfile == selectedItem
                };
                itemViewModel.PropertyChanged += this.OnItemViewModelPropertyChanged;

                this._itemViewModels.Add(itemViewModel);
            }

            // A null property name signals that all properties changed, which refreshes the
            // collection binding and every count flag.
            this.OnPropertyChanged(null);
            this.ShowView(ViewKeys.ToleranceProfileSelection, new NavigationTicket());
            // IsShown is set only after the view has been shown.
            this.IsShown = true;
        }

        /// <summary>
        /// Hides without invoking the callback; leaving the context still releases the items.
        /// </summary>
        public void HideSelection()
        {
            this.IsShown = false;
            this.LeaveContext();
        }

        void OnItemViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var itemViewModel = sender as ToleranceProfileSelectionItemViewModel;
            if (itemViewModel == null)
            {
                return;
            }

            // Notifications with IsSelected false are ignored, so deselecting an item never clears
            // the pending choice. Choosing the none item stores a null ToleranceProfile.
            if ((e.PropertyName == "IsSelected") &&
                itemViewModel.IsSelected)
            {
                this._selectedItem = itemViewModel.ToleranceProfile;
                this._selectionChanged = true;
            }
        }

        #endregion




        #region Command handling

        void HandleCloseCommand()
        {
            // Rejects the input, but the callback still receives the pending choice, which may
            // differ from the initial one.
            this.Close(false);
        }

        void HandleSelectCommand()
        {
            // Without a change since showing, the command does nothing and the view stays open.
            if (this._selectionChanged)
            {
                this.Close(true);
            }
        }

        void Close(bool isInputAccepted)
        {
            // IsShown is cleared before the callback runs, and the context is left only after the
            // callback returns, which triggers OnLeaveContext to release the items.
            this.IsShown = false;
            this._resultCallback(this._selectedItem, isInputAccepted);
            this.LeaveContext();
        }

        #endregion




        #region Disposing

        protected override void Dispose(bool disposing)
        {
            // Runs the release once on managed disposal; after that, ShowSelection throws
            // ObjectDisposedException.
            if (disposing && !this._disposed)
            {
                this.ReleaseResources();
                this._disposed = true;
            }

            // Call base
            base.Dispose(disposing);
        }

        void ReleaseResources()
        {
            if (this._itemViewModels != null)
            {
                foreach (var itemViewModel in this._itemViewModels)
                {
                    // Handlers are detached before the items are cleared, so no further IsSelected
                    // notifications reach this object.
                    itemViewModel.PropertyChanged -= this.OnItemViewModelPropertyChanged;
                }

                this._itemViewModels.Clear(true);
                this._itemViewModels.Dispose();
                // Nulling the collection lets OnEnterContext and ShowSelection create a fresh one.
                this._itemViewModels = null;
            }
        }

        #endregion
    }
}
