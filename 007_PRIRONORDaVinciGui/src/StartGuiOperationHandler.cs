/*
 * Delegates for starting a GUI operation, either synchronously returning a bool or asynchronously
 * through an OperationStartCallback.
 */
using PRIRONOR.DaVinci.BusinessLogic.OperationController;

namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Represents the different StartGuiOperationHandler
    /// </summary>
    public delegate bool StartGuiOperationHandler();

    public delegate void StartGuiOperationHandlerAsync(OperationStartCallback startGuiOperationCallback);
}
