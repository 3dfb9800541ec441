using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupSystemMessagesSummary view.
    /// </summary>
    public class PopupSystemMessagesSummaryViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupSystemMessagesSummaryViewModel> TypeDescriptor;

        static PopupSystemMessagesSummaryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupSystemMessagesSummaryViewModel>();
        }

        public PopupSystemMessagesSummaryViewModel(IContext context, INavigationRoot navigationRoot)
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
