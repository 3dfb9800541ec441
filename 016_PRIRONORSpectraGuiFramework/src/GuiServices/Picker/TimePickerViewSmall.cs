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
    ///     <see cref="TimePickerViewSmall"/> is the small-sized time picker.
    /// </summary>
    [XamlControl(Guid = "{10445641-C30D-4F4C-A3C4-813400F5FF21}")]
    public class TimePickerViewSmall : NavigatableView
	{
		#region IView
		/// <param name="viewModel"> See <see cref="IView.SetViewModel"/> </param>
		public override void SetViewModel(NotifyPropertyChangedBase viewModel)
		{
			// Binds the small time view to the same view model type as the standard view.
			this.DataContext = viewModel;
		}
		#endregion
	}
}
