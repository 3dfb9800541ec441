using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Tracing;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <remarks>
    ///     <see cref="NavigatableViewModel"/>
    /// </remarks>
    /// <summary>
    ///     <see cref="TimePickerWizardViewModel"/> is used for the standard sized time picker for the wizard.
    /// </summary>
    public class TimePickerWizardViewModel : TimePickerViewModelBase
    {
        private static readonly ITypeDescriptor<TimePickerWizardViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TimePickerWizardViewModel>();

        #region constructors
        /// <summary>
		///     <see cref="NavigatableViewModelWithView"/>
		/// </summary>
		/// <param name="context"><see cref="NavigatableViewModel"/></param>
		/// <param name="navigationRoot"><see cref="NavigatableViewModel"/></param>
		/// <param name="localizationManager">Used to fetch the currently active language</param>
        public TimePickerWizardViewModel(
            IContext context,
            INavigationRoot navigationRoot,
			ILocalizationManager localizationManager)
            : base(TypeDescriptor, context, navigationRoot, localizationManager)
        {
        }
        #endregion

        #region IContext
        /// <summary>
        ///     <see cref="IContext.OnEnterContext"/>
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Entering the context shows the wizard time view.
            this.ShowView(ViewKeys.TimePickerWizardViewKey, navigationTicket);
        }

        /// <summary>
        ///     <see cref="IContext.OnLeaveContext"/>
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
        #endregion

        /// <summary>
        /// <see cref="TimePickerViewModel.IsWizardTimePicker"/>
        /// </summary>
        public override bool IsWizardTimePicker 
        {
            // Marks this model as the wizard time picker.
            get { return true; }
        }
    }
}
