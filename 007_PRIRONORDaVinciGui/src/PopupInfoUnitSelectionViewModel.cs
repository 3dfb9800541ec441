using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupInfoUnitSelection view.
    /// </summary>
    public class PopupInfoUnitSelectionViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupInfoUnitSelectionViewModel> TypeDescriptor;

        static PopupInfoUnitSelectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupInfoUnitSelectionViewModel>();
        }

        public PopupInfoUnitSelectionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
