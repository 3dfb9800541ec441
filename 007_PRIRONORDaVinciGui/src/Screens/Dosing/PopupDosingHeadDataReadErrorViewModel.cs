using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    /// <summary>
    /// Represents a popup view model for a dosing head data read error.
    /// </summary>
    public class PopupDosingHeadDataReadErrorViewModel : NavigatableViewModel
    {
        /// <summary>
        /// The type descriptor for the <see cref="PopupDosingHeadDataReadErrorViewModel"/>.
        /// </summary>
        private static readonly ITypeDescriptor<PopupDosingHeadDataReadErrorViewModel> TypeDescriptor =
            GetTypeDescriptor<PopupDosingHeadDataReadErrorViewModel>();

        /// <summary>
        /// Initializes static members of the <see cref="PopupDosingHeadDataReadErrorViewModel" /> class.
        /// </summary>
        static PopupDosingHeadDataReadErrorViewModel()
        {
            // Registers CancelCommand by name so the view can bind to it; the name string must
            // match the property, or the binding finds nothing.
            TypeDescriptor.MapProperty("CancelCommand", (PopupDosingHeadDataReadErrorViewModel vm) => vm.CancelCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupDosingHeadDataReadErrorViewModel" />
        /// class.
        /// </summary>
        /// <param name="context">The navigation context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public PopupDosingHeadDataReadErrorViewModel(IContext context, INavigationRoot navigationRoot)
                     : base(TypeDescriptor, context, navigationRoot)
        {
            // Created once per instance, so the property never changes after construction and the
            // view does not need a change notification for it.
            this.CancelCommand = new RelayCommand(this.HandleCancelCommand);
        }

        /// <summary>
        /// Gets the command to cancel the back action.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Is invoked by UserInterface <see cref="NavigationExtensions.EnterContext" />
        /// if entering this view model context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The view key must be the same one used in OnLeaveContext, so that the view shown
            // here is the one hidden on leave.
            this.ShowView(ViewKeys.PopupDosingHeadDataReadError, navigationTicket);
        }

        /// <summary>
        /// Is invoked by UserInterface <see cref="NavigationExtensions.LeaveContext" />
        /// if leaving this view model context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            this.HideView(ViewKeys.PopupDosingHeadDataReadError, navigationTicket);
        }

        /// <summary>
        /// Called when the cancel button has been pressed.
        /// </summary>
        private void HandleCancelCommand()
        {
            // Leaving the dialog scope closes this popup and returns to the previous screen, which
            // in turn triggers OnLeaveContext.
            this.NavigationRoot.LeaveContext(ScopeKeys.Dialog);
        }
    }
}
