/*
 * View type whose only member is an empty constructor, acting as NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Suppresses the CA1702 naming rule for the WorkActions compound in the name.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "WorkActions")]
    public class TasksListWorkActionsView : NavigatableView
    {
        public TasksListWorkActionsView()
        {
            // nothing to do
        }
    }
}
