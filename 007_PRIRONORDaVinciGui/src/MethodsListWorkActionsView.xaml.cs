/*
 * View type with only an empty constructor; its behavior comes from NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Silences the CA1702 compound-word casing rule for WorkActions in the class name.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "WorkActions")]
    public class MethodsListWorkActionsView : NavigatableView
    {
        public MethodsListWorkActionsView()
        {
            // nothing to do
        }
    }
}
