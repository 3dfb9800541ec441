using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Date picker without Accept/Cancel buttons.
    /// </summary>
    public class DatePickerViewModel : DatePickerViewModelBase
    {
        private static readonly ITypeDescriptor<DatePickerViewModel> TypeDescriptor = GetTypeDescriptor<DatePickerViewModel>();

        /// <summary>
        /// Initializes a new instance of the DatePickerViewModel class.
        /// </summary>
        /// <param name="context">The current navigation context.</param>
        /// <param name="navigationRoot">The current navigation root.</param>
        /// <param name="localizationManager">Provides the ability to localize strings.</param>
        public DatePickerViewModel(Navigation.IContext context, Navigation.INavigationRoot navigationRoot, ILocalizationManager localizationManager)
            : base(TypeDescriptor, context, navigationRoot, localizationManager)
        {
        }

        /// <inheritdoc cref="Navigation.NavigatableViewModel" />
        public override void OnEnterContext(Navigation.NavigationTicket navigationTicket)
        {
            // This replaces the base behaviour and does not raise MonthName, unlike the base
            // OnEnterContext.
            ShowView(ViewKeys.DatePickerViewKey, navigationTicket);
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
                // The value is false because this picker has no Accept or Cancel buttons; it
                // reports changes through the immediate callback instead.
                return false;
            }
        }
    }
}
