/*
 * Shows a dialog where the user chooses between exporting and importing the configuration, and
 * reports the choice through a callback. Entering the context captures the dispatcher, and leaving
 * it clears the dispatcher and the callback. `ShowMessageBox` resets the choice to export, sets
 * whether import is disabled, and then needs an active context and the UI thread. Every command
 * passes its workaction and the current `IsExportSelected` to the stored callback and then leaves
 * the context.
 */
using System;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Gui.Navigation;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceConfigurationImportExportViewModel : NavigatableViewModel, IBalanceConfigurationImportExportViewModel
    {
        #region Constructors and Destructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static BalanceConfigurationImportExportViewModel()
        {
            // The descriptor is built once for the type; the two flags are mapped two-way so the
            // view can write the radio choice and the import-disabled state.
            TypeDescriptor = GetTypeDescriptor<BalanceConfigurationImportExportViewModel>();

            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);

            TypeDescriptor.MapProperty("IsExportSelected", vm => vm.IsExportSelected, (vm, value) => vm.IsExportSelected = value);
            TypeDescriptor.MapProperty("IsImportDisabled", vm => vm.IsImportDisabled, (vm, value) => vm.IsImportDisabled = value);
        }

        public BalanceConfigurationImportExportViewModel(IContext context,
                                                  INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each command only reports its workaction through `HandleCommand`; without a stored
            // callback, pressing a button does nothing.
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Next));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        #endregion

        #region Overridden Methods
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (_dispatcher == null)
            {
                // `ShowMessageBox` requires this dispatcher, so the context must be entered before
                // the dialog can be shown.
                _dispatcher = Application.Current.Dispatcher;
            }
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Clearing the callback means commands fired after leaving have no effect.
            ReleaseResources();
        }
        #endregion

        #region Public Interface

        public void ShowMessageBox(Action<Workaction, bool> hideCallback,
                                   bool isImportDisabled)
        {
            // Export is the default choice each time the dialog is shown. These assignments happen
            // before the checks, so they take effect even when a check below throws.
            IsExportSelected = true;
            IsImportDisabled = isImportDisabled;

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            _hideCallback = hideCallback;

            ShowView(ViewKeys.BalanceConfigurationImportExport, new NavigationTicket());
        }

        public void HideMessageBox()
        {
            // A null dispatcher means the context is not active or was released, so hiding does
            // nothing.
            if (_dispatcher == null)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            HideView(ViewKeys.BalanceConfigurationImportExport);
            LeaveContext();
        }

       
        #endregion
      
        #region Fields

        private static readonly ITypeDescriptor<BalanceConfigurationImportExportViewModel> TypeDescriptor;

        private bool _isExportSelected;
        private bool _isImportDisabled;

        private bool _disposed;

        private Dispatcher _dispatcher;
        private Action<Workaction, bool> _hideCallback;
        #endregion

        #region Private Interface
        /// <summary>
        /// Unlike the export dialog, every workaction, Back included, leaves the context after
        /// reporting, so the callback fires at most once per showing.
        /// </summary>
        private void HandleCommand(Workaction workaction)
        {
            if (_hideCallback == null)
            {
                return;
            }

            _hideCallback(workaction, IsExportSelected);
            LeaveContext();
        }

        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;
        }
        #endregion
        #region DisposableBase Members

        protected override void Dispose(bool disposing)
        {
            // The `_disposed` guard releases resources at most once; the base `Dispose` runs on
            // every call.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }

            base.Dispose(disposing);
        }

        #endregion
        #region Properties

        public ICommand BackCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Setting the same value raises no change notification.
        /// </summary>
        public bool IsExportSelected
        {
            get { return _isExportSelected; }
            set
            {
                if (_isExportSelected == value) return;

                _isExportSelected = value;
                OnPropertyChanged("IsExportSelected");
            }
        }

        public bool IsImportDisabled
        {
            get { return _isImportDisabled; }
            set
            {
                if (_isImportDisabled == value) return;

                _isImportDisabled = value;
                OnPropertyChanged("IsImportDisabled");
            }
        }
        #endregion
    }
}
