using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// System message that signals a shock blocked the balance and manual reset is necessary.
    /// </summary>
    public class BalanceBlockSystemMessage : SystemMessage
    {
        /// <summary>
        /// A blocked balance is reported as an error but never interrupts work.
        /// </summary>
        public BalanceBlockSystemMessage()
        {
            Severity = SystemMessageSeverity.Error;
        }

        /// <inheritdoc/>
        public override bool IsInterruptive
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override string Description
        {
            get
            {
                return LocalizationHelper.Translate("{BalanceBlockSystemMessageDescription}");
            }
        }
    }
}
