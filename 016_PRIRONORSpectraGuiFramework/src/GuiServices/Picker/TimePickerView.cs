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
    ///     <see cref="TimePickerView"/> is the standard time picker.
    /// </summary>
    [XamlControl(Guid = "{55FC8502-95B6-46e6-AD1D-63B351E06949}")]
    public class TimePickerView : NavigatableView
	{
		/// <param name="viewModel"> See <see cref="IView.SetViewModel"/> </param>
		public override void SetViewModel(NotifyPropertyChangedBase viewModel)
		{
			// The view model becomes the binding source; the view holds no logic.
			this.DataContext = viewModel;
		}
	}
}
