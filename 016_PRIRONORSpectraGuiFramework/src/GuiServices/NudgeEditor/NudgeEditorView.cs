/*
 * Declares the nudge editor view, which adds nothing to NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public class NudgeEditorView : NavigatableView
    {
        public NudgeEditorView()
        {
        }
    }
}
