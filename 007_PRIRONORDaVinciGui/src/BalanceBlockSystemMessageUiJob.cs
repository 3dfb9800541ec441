using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Job for the balance block message. It has no conditions beyond the base rules.
    /// </summary>
    public class BalanceBlockSystemMessageUiJob : SystemMessageUiJob
    {
        public BalanceBlockSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
        }
    }
}
