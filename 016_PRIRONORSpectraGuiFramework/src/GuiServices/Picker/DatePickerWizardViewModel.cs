using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Includes OK and Cancel buttons.
    /// </summary>
    public class DatePickerWizardViewModel : DatePickerViewModelBase
    {
        private static readonly ITypeDescriptor<DatePickerWizardViewModel> TypeDescriptor = GetTypeDescriptor<DatePickerWizardViewModel>();

        /// <summary>
        /// Initializes a new instance of the DatePickerWizardViewModel class.
        /// </summary>
        /// <param name="localizationManager">Provides the ability to localize strings.</param>
        /// <param name="context">The current navigation context.</param>
        /// <param name="navigationRoot">The current navigation root.</param>
        public DatePickerWizardViewModel(Navigation.IContext context, Navigation.INavigationRoot navigationRoot, ILocalizationManager localizationManager)
            : base(TypeDescriptor, context, navigationRoot, localizationManager)
        {
        }

        /// <inheritdoc cref="Navigation.NavigatableViewModel" />
        public override void OnEnterContext(Navigation.NavigationTicket navigationTicket)
        {
            // This is a separate view key from the small picker, so the wizard layout with OK and
            // Cancel is shown.
            ShowView(ViewKeys.DatePickerWizardViewKey, navigationTicket);
        }

        /// <inheritdoc cref="Navigation.NavigatableViewModel" />
        public override void OnLeaveContext(Navigation.NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Determines if it is a "wizard date picker" or a small date picker.
        /// </summary>
        public override bool IsWizardDatePicker
        {
            get
            {
                // The value is true because this variant confirms or cancels through
                // ConfirmCommand and CancelCommand.
                return true;
            }
        }
    }
}
