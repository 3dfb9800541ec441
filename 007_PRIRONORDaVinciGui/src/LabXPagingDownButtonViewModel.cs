using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This is the ViewModel for a Paging Down button or toolbar.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Paging Down button view models are not expected to be disposed.")]
    public class LabXPagingDownButtonViewModel : LabXButtonBaseViewModel
    {
        /// <summary>
        /// No property mappings are registered here, so this button exposes only what the base
        /// constructor maps for this type descriptor. The descriptor is static and shared by every
        /// instance of this class.
        /// </summary>
        private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<LabXPagingDownButtonViewModel>
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXPagingDownButtonViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXPagingDownButtonViewModel"/> class.
        /// </summary>
        /// <param name="index">The index assigned to the button.</param>
        /// <param name="buttonGroup">The button group to which this button is assigned, i.e. a toolbar.</param>
        public LabXPagingDownButtonViewModel(int index, ButtonGroup buttonGroup)
            : base(TypeDescriptor, index, buttonGroup)
        {
        }
    }
}
