/*
 * Disposable visualizer that shows a list of dosing workflow validation errors, given start and
 * end callbacks.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public interface IDosingValidationErrorVisualizer : IDisposable {
        void ShowValidationErrors(IList<DosingWorkflowValidationError> validationErrors, Action startCallback, Action endCallback);
    }
}
