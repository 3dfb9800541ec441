using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <remarks>
    ///     <see cref="IView"/>
    ///     <see cref="NavigatableView"/>
    /// </remarks>
    /// <summary>
    ///     <see cref="TimePickerWizardView"/> is the standard-sized time picker for the wizard.
    /// </summary>
    [XamlControl(Guid = "{6D422192-EAA0-423A-B20B-F6B9EC659EBD}")]
	public class TimePickerWizardView : NavigatableView
	{
		#region IView
		/// <param name="viewModel"> See <see cref="IView.SetViewModel"/> </param>
		public override void SetViewModel(NotifyPropertyChangedBase viewModel)
		{
			// Binds the wizard time view to its view model.
			this.DataContext = viewModel;
		}
		#endregion
	}
}
