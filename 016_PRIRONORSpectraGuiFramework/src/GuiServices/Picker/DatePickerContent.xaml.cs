using System;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Base class for DatePickerView and DatePickeWizardView. Encapsulates XAML compilation.
    /// </summary>
    [XamlControl(Guid = "{0A414AB8-CC69-4D3D-A957-1408770415BE}")]
    public class DatePickerContent : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the DatePickerContent class.
        /// </summary>
        public DatePickerContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DatePickerContent class.
        /// </summary>
        /// <param name="handle">The view's native handle.</param>
        public DatePickerContent(object handle)
            : base(handle)
        {
        }
    }
}
