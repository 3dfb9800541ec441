/*
 * Declares a service that shows a titled editor over a sequence of INumber values, optionally with
 * an opaque user parameter, plus a cursor-wrapping switch.
 */
using System.Collections.Generic;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public interface INudgeEditorService
    {
        bool AllowCursorWrapping { get; set; }

        void ShowNudgeEditor(string title, IEnumerable<INumber> numbers);

        void ShowNudgeEditor(string title, IEnumerable<INumber> numbers, object userParameter);
    }
}
