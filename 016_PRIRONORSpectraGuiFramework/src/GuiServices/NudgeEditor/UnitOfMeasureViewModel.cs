using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Class for implementing unit of measure elements.
    /// </summary>
    /// <remarks>
    /// It's not meant to be clickable in the GUI.
    /// </remarks>
    public class UnitOfMeasureViewModel : NumberElementViewModel
    {
        private static readonly ITypeDescriptor<UnitOfMeasureViewModel> TypeDescriptor = GetTypeDescriptor<UnitOfMeasureViewModel>();
        private readonly IQuickEditNumberViewModel _number;

        /// <summary>
        /// Initializes a new instance of the UnitOfMeasureViewModel class.
        /// </summary>
        public UnitOfMeasureViewModel(IQuickEditNumberViewModel number)
            : this(TypeDescriptor, number)
        {
        }

        /// <summary>
        /// Initializes a new instance of the UnitOfMeasureViewModel class which inherits from NumberElementViewModel.
        /// </summary>
        public UnitOfMeasureViewModel(ITypeDescriptor typeDescriptor, IQuickEditNumberViewModel number)
            : base(typeDescriptor)
        {
            // The unit text is read on each access rather than stored, so it always follows the
            // current Number.
            _number = number;
        }

        /// <summary>
        /// Gets the UnitOfMeasure string representation.
        /// </summary>
        public string UnitOfMeasureString
        {
            // This returns the raw UnitOfMeasure. The element is only created when that string is
            // non-empty.
            get { return _number.Number.UnitOfMeasure; }
        }
    }
}
