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
    ///     <see cref="TimePickerViewModel"/> is used for the standard time picker.
    /// </summary>
    public class TimePickerViewModel : TimePickerViewModelBase
    {
        /// <summary>
        /// One descriptor is shared by all instances of this type.
        /// </summary>
        private static readonly ITypeDescriptor<TimePickerViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TimePickerViewModel>();
        #region constructors
        /// <summary>
		///     <see cref="NavigatableViewModelWithView"/>
		/// </summary>
		/// <param name="context"><see cref="NavigatableViewModel"/></param>
		/// <param name="navigationRoot"><see cref="NavigatableViewModel"/></param>
		/// <param name="localizationManager">Used to fetch the currently active language</param>
        public TimePickerViewModel(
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
            // Entering the context shows the standard time view key, which is bound to either the
            // standard or small view depending on the view manager.
            this.ShowView(ViewKeys.TimePickerViewKey, navigationTicket);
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
            // Marks this model as the non-wizard time picker.
            get { return false; }
        }
    }
}
