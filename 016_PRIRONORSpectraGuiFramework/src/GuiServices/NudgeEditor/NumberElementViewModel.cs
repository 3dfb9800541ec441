using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Base class for the view models displaying an element of a number.
    /// </summary>
    public abstract class NumberElementViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumberElementViewModel"/> class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        protected NumberElementViewModel(ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
        }
    }
}
