/*
 * A view with no behaviour of its own: it only binds the view model it receives as its data
 * context.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// The XamlControl Guid is unique among the keyboard views shown here.
    /// </summary>
    [XamlControl(Guid = "{6CA81DCE-B2DB-47EF-AC6D-BEFF638E34B9}")]
    public class KeyboardNumericIntegerView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // Any NotifyPropertyChangedBase, or null, is stored without checks and becomes the
            // source for every binding.
            this.DataContext = viewModel;
        }
    }
}
