using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupIncompatibleDosingHeadNotification view: the
    /// popup of a dosing head that does not fit the dosing module (a module of another size, or a
    /// sample changer missing). It has no primary action.
    /// </summary>
    public class PopupIncompatibleDosingHeadNotificationViewModel : PopupNotificationViewModelBase
    {
        private static readonly ITypeDescriptor<PopupIncompatibleDosingHeadNotificationViewModel> TypeDescriptor;

        static PopupIncompatibleDosingHeadNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupIncompatibleDosingHeadNotificationViewModel>();
            MapProperties(TypeDescriptor);
        }

        public PopupIncompatibleDosingHeadNotificationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        protected override string ViewKey
        {
            get { return ViewKeys.PopupIncompatibleDosingHeadNotification; }
        }

        protected override void UpdateProperties()
        {
            var message = (IncompatibleDosingHeadSystemMessage)SystemMessage;
            Title = LocalizationHelper.Translate("{PopupIncompatibleDosingHeadNotificationTitle}");
            Description = message.Description;
            if (message.IsSampleChangerMissing)
            {
                DescriptionDetails = LocalizationHelper.Translate("{PopupIncompatibleDosingHeadNotificationDetailDescriptionSampleChanger}");
            }
            else if (message.IsModuleIncompatible)
            {
                DescriptionDetails = LocalizationHelper.Translate("{PopupIncompatibleDosingHeadNotificationDetailDescriptionPrefix}")
                    + LocalizationHelper.Translate("{PopupIncompatibleDosingHeadNotificationDetailDescriptionPostfix" + message.DosingModuleType + "}");
            }
            else
            {
                DescriptionDetails = null;
            }

            PrimaryActionLabel = string.Empty;
        }

        protected override void OnPrimaryAction()
        {
        }

        protected override void ReleaseResources()
        {
        }
    }
}
