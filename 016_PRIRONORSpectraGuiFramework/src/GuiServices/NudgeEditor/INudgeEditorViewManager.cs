/*
 * Declares registration of the editor with a navigation root and a frame, and exposes the editor's
 * view key and context key.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public interface INudgeEditorViewManager
    {
        void RegisterNavigation(INavigationRoot navigationRoot, string frameName);

        string NudgeEditorView { get; }

        string NudgeEditorContext { get; }
    }
}
