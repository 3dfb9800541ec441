/*
 * View type with only an empty constructor, so everything it does is inherited from
 * NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class TaskParametersImportantDensityDeterminationConfirmationViewXpr : NavigatableView
    {
        public TaskParametersImportantDensityDeterminationConfirmationViewXpr()
        {
            // nothing to do
        }
    }
}
