/*
 * Keeps the dialog scope in step with a dosing weighing-item workflow's dosing-head read result. A
 * Failed result opens the read-error popup, and a result that is no longer Failed closes that
 * popup if it is still active. State-change events are moved onto the GUI worker before navigation
 * is touched, and the check runs under the shared service lock. Disposing unsubscribes from the
 * workflow.
 */
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
  public class DosingWeighingItemWorkflowVisualizer : IDisposable
  {
    private readonly IWorker _guiWorker;
    private readonly INavigationRoot _navigationRoot;
    private readonly IDosingWeighingItemWorkflow _dosingWeighingItemWorkflow;

    private volatile bool _disposed;

    public DosingWeighingItemWorkflowVisualizer(IWorker guiWorker, INavigationRoot navigationRoot, IDosingWeighingItemWorkflow dosingWeighingItemWorkflow)
    {
      _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
      _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
      _dosingWeighingItemWorkflow = ParameterHelper.ThrowIfNull(dosingWeighingItemWorkflow, "dosingWeighingItemWorkflow");

      _dosingWeighingItemWorkflow.StateChanged += OnDosingWeighingItemWorkflowStateChanged;
    }

    private void OnDosingWeighingItemWorkflowStateChanged(object sender, EventArgs e)
    {
      // If the event arrives off the GUI worker's thread, the same handler is queued on the worker
      // with the original arguments and this call returns at once, so navigation only happens on
      // the worker.
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnDosingWeighingItemWorkflowStateChanged(sender, e));
        return;
      }

      using (new LockScope(ServiceLock.Instance))
      {
        // Checking the active dialog context stops repeated state changes from opening the popup
        // again while it is shown, and from leaving a dialog that is not the error popup.
        if ((_dosingWeighingItemWorkflow.ReadDosingHeadDataResult == ReadDosingHeadDataResult.Failed)
          && (_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog) != ContextKeys.PopupDosingHeadDataReadError))
        {
          _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupDosingHeadDataReadError);
        }
        else if ((_dosingWeighingItemWorkflow.ReadDosingHeadDataResult != ReadDosingHeadDataResult.Failed)
          && (_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog) == ContextKeys.PopupDosingHeadDataReadError))
        {
          _navigationRoot.LeaveContext(ScopeKeys.Dialog);
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        _disposed = true;
        _dosingWeighingItemWorkflow.StateChanged -= OnDosingWeighingItemWorkflowStateChanged;
      }
    }
  }
}
