/*
 * Provides the common shell for peripheral wizard view models: a derived class supplies handlers
 * for the Cancel, Back, Next and Confirm workactions, and the constructor wraps each one in a
 * RelayCommand for the view to bind to. Derived classes call MapProperties with their own type
 * descriptor so that these commands and the enabled and visible flags are exposed to bindings.
 * Leaving the navigation context calls ReleaseResources, and so does the first disposal, so
 * implementations can see that call more than once.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using System;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class PeripheralWizardViewModelBase : NavigatableViewModel
    {
        private bool _isCancelWorkactionEnabled = true;

        private bool _isNextWorkactionEnabled = true;

        /// <summary>
        /// Guards Dispose so that the disposal branch runs only once per instance.
        /// </summary>
        private volatile bool _disposed;

        public abstract bool IsBackWorkactionVisible { get; protected set; }

        public abstract bool IsConfirmWorkactionVisible { get; }

        protected abstract void HandleCancelCommand();

        protected abstract void HandleBackCommand();

        protected abstract void HandleNextCommand();

        protected abstract void HandleConfirmCommand();

        protected abstract void ReleaseResources();

        protected PeripheralWizardViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            // The method groups bind to the derived overrides through virtual dispatch. They are
            // only invoked when a command executes, so they run after the derived constructor has
            // finished.
            CancelCommand = new RelayCommand(HandleCancelCommand);
            BackCommand = new RelayCommand(HandleBackCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Runs every time the wizard is left, not only on disposal, so a wizard that is re-entered
        /// must be able to rebuild what ReleaseResources freed.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }

        public RelayCommand CancelCommand { get; private set; }

        public RelayCommand BackCommand { get; private set; }

        public RelayCommand NextCommand { get; private set; }

        public RelayCommand ConfirmCommand { get; private set; }

        public bool IsCancelWorkactionEnabled
        {
            get
            {
                return _isCancelWorkactionEnabled;
            }

            // Raises a change notification only when the value really changes, so setting the same
            // value repeatedly leaves bound views untouched.
            protected set
            {
                if (_isCancelWorkactionEnabled != value)
                {
                    _isCancelWorkactionEnabled = value;
                    OnPropertyChanged("IsCancelWorkactionEnabled");
                }
            }
        }

        public bool IsNextWorkactionEnabled
        {
            get
            {
                return _isNextWorkactionEnabled;
            }

            protected set
            {
                if (_isNextWorkactionEnabled != value)
                {
                    _isNextWorkactionEnabled = value;
                    OnPropertyChanged("IsNextWorkactionEnabled");
                }
            }
        }

        /// <summary>
        /// The generic constraint lets each derived wizard register the base members on its own
        /// typed descriptor, usually from a static constructor, without repeating the eight
        /// mappings.
        /// </summary>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : PeripheralWizardViewModelBase
        {
            typeDescriptor.MapProperty("CancelCommand", (TViewModel vm) => vm.CancelCommand);
            typeDescriptor.MapProperty("BackCommand", (TViewModel vm) => vm.BackCommand);
            typeDescriptor.MapProperty("NextCommand", (TViewModel vm) => vm.NextCommand);
            typeDescriptor.MapProperty("ConfirmCommand", (TViewModel vm) => vm.ConfirmCommand);

            typeDescriptor.MapProperty("IsCancelWorkactionEnabled", (TViewModel vm) => vm.IsCancelWorkactionEnabled);
            typeDescriptor.MapProperty("IsNextWorkactionEnabled", (TViewModel vm) => vm.IsNextWorkactionEnabled);
            typeDescriptor.MapProperty("IsBackWorkactionVisible", (TViewModel vm) => vm.IsBackWorkactionVisible);
            typeDescriptor.MapProperty("IsConfirmWorkactionVisible", (TViewModel vm) => vm.IsConfirmWorkactionVisible);
        }

        /// <summary>
        /// Shows a standalone warning box with the translated title and message, passing Yes and an
        /// array holding No as the workactions. The chosen workaction is handed to the callback,
        /// which decides whether to cancel.
        /// </summary>
        protected void ShowWizardCancellationConfirmationMessage(Action<Workaction> callback)
        {
            this.ShowExtraSmallMessageBoxStandalone(
                LocalizationHelper.Translate("{PeripheralWizardCancelConfirmationMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                Workaction.Yes,
                new[] { Workaction.No },
                LocalizationHelper.Translate("{PeripheralWizardCancelConfirmationMessageBoxMessage}"),
                callback
            );
        }

        protected override void Dispose(bool disposing)
        {
            // Release happens only for managed disposal and only the first time. The base class is
            // still called on every path.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
