using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.OperationController
{
    /// <summary>
    /// Shorthands for <see cref="IOperationControllerGuiService"/>.
    /// </summary>
    public static class OperationControllerGuiServiceExtensions
    {
        /// <summary>
        /// Cancels the running operations without forcing; <paramref name="action"/> runs when
        /// the cancel is done.
        /// </summary>
        public static void Cancel(this IOperationControllerGuiService operationControllerGuiService, Action action)
        {
            operationControllerGuiService.Cancel(action, false);
        }
    }
}
