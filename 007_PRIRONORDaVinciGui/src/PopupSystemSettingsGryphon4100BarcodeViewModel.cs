/*
 * Backs a barcode settings popup reached through navigation: entering the context shows the
 * popup's view with the incoming navigation ticket, and the cancel command is the way out, leaving
 * the context again. Leaving needs no cleanup because nothing is acquired on entry. The command is
 * exposed to bindings through the type descriptor filled in by the static constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class PopupSystemSettingsGryphon4100BarcodeViewModel : PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupSystemSettingsGryphon4100BarcodeViewModel> TypeDescriptor = GetTypeDescriptor<PopupSystemSettingsGryphon4100BarcodeViewModel>();
        
        /// <summary>
        /// Runs once per type, before any instance exists, so the binding name "CancelCommand"
        /// resolves to the property for every instance.
        /// </summary>
        static PopupSystemSettingsGryphon4100BarcodeViewModel()
        {
            TypeDescriptor.MapProperty(
                "CancelCommand",
                model => model.CancelCommand);
        }

        public PopupSystemSettingsGryphon4100BarcodeViewModel(
            PRIRONOR.Spectra.GuiFramework.Navigation.IContext context,
            PRIRONOR.Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot)
                : base(TypeDescriptor, context, navigationRoot)
        {
            this.CancelCommand = new RelayCommand(this.HandleCancelCommand);
        }

        public override void OnEnterContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            // The view key ties this context to its popup view and passes the ticket on to the
            // framework.
            this.ShowView(ViewKeys.PopupSystemSettingsGryphon4100Barcode, navigationTicket);
        }

        public override void OnLeaveContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
        }

        public ICommand CancelCommand { get; private set; }

        private void HandleCancelCommand()
        {
            // Cancel only leaves the context; nothing is saved or rolled back here.
            this.LeaveContext();
        }
    }
}
