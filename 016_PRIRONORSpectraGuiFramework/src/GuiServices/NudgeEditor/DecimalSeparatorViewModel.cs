using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// A view model for displaying the decimal separator of a number.
    /// </summary>
    public class DecimalSeparatorViewModel : NumberElementViewModel
    {
        /// <summary>
        /// The type descriptor initializer.
        /// </summary>
        private static readonly ITypeDescriptor<DecimalSeparatorViewModel> TypeDescriptor = GetTypeDescriptor<DecimalSeparatorViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalSeparatorViewModel"/> class.
        /// </summary>
        public DecimalSeparatorViewModel()
            : this(TypeDescriptor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalSeparatorViewModel"/> class.
        /// </summary>
        public DecimalSeparatorViewModel(ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
        }

        /// <summary>
        /// Gets a string containing the decimal separator.
        /// </summary>
        /// <value>A string containing the decimal separator.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string DecimalSeparatorString
        {
            // Read on every access from the current culture, so a culture change shows up the next
            // time the binding refreshes, for example "," in German and "." in English.
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }
    }
}
