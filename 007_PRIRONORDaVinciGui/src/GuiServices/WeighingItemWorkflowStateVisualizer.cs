/*
 * Base class that turns a weighing-item workflow's state into GUI feedback: a message box and a
 * status bar entry, plus guidance values that subclasses supply through abstract and virtual
 * properties. On every workflow state change it re-reads those properties on the GUI worker and
 * shows, replaces or hides the box and the bar. It then raises RefreshRequired for listeners.
 * Boxes and bars are tracked by the Guid the services return, and a replacement is shown before
 * the old one is hidden. Disposing unsubscribes from the workflow and hides the current status
 * bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
  public abstract class WeighingItemWorkflowStateVisualizer : IWeighingItemWorkflowStateVisualizer, IDisposable
  {
    private readonly IWeighingItemWorkflow _weighingItemWorkflow;

    /// <summary>
    /// Id of the last message box shown, passed to HideMessageBox when the definition becomes null
    /// or when a newer box replaces it.
    /// </summary>
    private Guid _messageBoxId;
    private Guid _statusBarId;
    /// <summary>
    /// Last mode and message pushed to the status bar; UpdateStatusBar compares against them so an
    /// unchanged state does not show a new bar.
    /// </summary>
    private StatusBarMode _currentStatusBarMode;
    private string _currentStatusBarMessage;

    protected WeighingItemWorkflowStateVisualizer(IWeighingItemWorkflow weighingItemWorkflow, IWorker guiWorker, IStatusBarService statusBarService, IMessageBoxGuiService messageBoxGuiService)
    {
      _weighingItemWorkflow = ParameterHelper.ThrowIfNull(weighingItemWorkflow, "weighingItemWorkflow");
      GuiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
      StatusBarService = ParameterHelper.ThrowIfNull(statusBarService, "statusBarService");
      MessageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");

      _weighingItemWorkflow.StateChanged += OnWeighingItemWorkflowStateChanged;
    }

    public abstract string GuidanceImagePath { get; }

    public abstract string GuidanceInstruction { get; }

    public abstract string GuidanceInstructionComment { get; }

    public abstract StatusBarMode StatusBarMode { get; }

    public abstract string StatusBarMessage { get; }

    public abstract void ValidationFailed(object validationErrors, Action startCallback, Action endCallback);

    protected IWorker GuiWorker { get; private set; }

    protected IStatusBarService StatusBarService { get; private set; }

    protected IMessageBoxGuiService MessageBoxGuiService { get; private set; }

    private void OnWeighingItemWorkflowStateChanged(object sender, EventArgs e)
    {
      // Events that are still in flight after Dispose are ignored here.
      if (Disposed)
      {
        return;
      }

      // UpdateProperties may only queue itself on the GUI worker, so RefreshRequired can be raised
      // before the message box and status bar have actually been updated.
      UpdateProperties();

      FireRefreshRequired();
    }

    protected void UpdateProperties()
    {
      // Off the GUI thread, the update is queued on the worker and re-run there, where CheckAccess
      // passes.
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(UpdateProperties);
        return;
      }

      UpdateMessageBox();

      UpdateStatusBar();
    }

    private void UpdateMessageBox()
    {
      // There is no comparison with the box already shown: every non-null definition goes through
      // ShowMessageBox and replaces the current box.
      MessageBoxDefinition messageBoxDefinition = MessageBoxDefinition;
      if (messageBoxDefinition == null)
      {
        MessageBoxGuiService.HideMessageBox(_messageBoxId);
      }
      else
      {
        ShowMessageBox(messageBoxDefinition);
      }
    }

    private void UpdateStatusBar()
    {
      StatusBarMode newStatusBarMode = StatusBarMode;
      string newStatusBarMessage = StatusBarMessage;
      string newButtonText = StatusBarButtonText;
      Action newButtonCallback = StatusBarButtonCallback;
      // Only mode and message are compared. For example, if the mode and the message "A" stay the
      // same and only the button text changes, the method returns and the old bar with the old
      // button stays up.
      if ((newStatusBarMode == _currentStatusBarMode) && (newStatusBarMessage == _currentStatusBarMessage))
      {
        return;
      }
      _currentStatusBarMode = newStatusBarMode;
      _currentStatusBarMessage = newStatusBarMessage;
      // The stored mode and message are already updated, so the next empty state with the same
      // mode is skipped rather than hiding again.
      if (string.IsNullOrEmpty(newStatusBarMessage))
      {
        HideStatusBar();
      }
      else
      {
        ShowStatusBar(newStatusBarMode, newStatusBarMessage, newButtonText, newButtonCallback);
      }
    }

    private void ShowMessageBox(MessageBoxDefinition messageBoxDefinition)
    {
      // Messagebox handling requires several steps because we don't want the popup to blink.
      // Therefore every further state change instead of hiding and then showing a popup,
      // first shows the new popup and afterwards hides the old popup.
      Guid oldBoxId = _messageBoxId;
      _messageBoxId = MessageBoxGuiService.ShowSmallMessageBox(messageBoxDefinition.Title, messageBoxDefinition.Icon, messageBoxDefinition.PrimaryWorkaction, messageBoxDefinition.SecondaryWorkactions, messageBoxDefinition.TextAreas, messageBoxDefinition.ResultCallback);
      MessageBoxGuiService.HideMessageBox(oldBoxId);
    }

    private void ShowStatusBar(StatusBarMode statusBarMode, string statusBarMessage, string buttonText, Action onButtonPressCallback)
    {
      // Statusbar handling requires several steps because we don't want the statusbar to blink.
      // Therefore every further state change instead of hiding and then showing a bar,
      // first shows the new bar and afterwards hides the old bar.
      Guid oldId = _statusBarId;
      // Without button text the plain ShowProgress overload is used; with text, the overload that
      // also takes the button label and its callback is used.
      if (string.IsNullOrEmpty(buttonText))
      {
        _statusBarId = StatusBarService.ShowProgress(statusBarMode, statusBarMessage);
      }
      else
      {
        _statusBarId = StatusBarService.ShowProgress(statusBarMode, true, statusBarMessage, buttonText, onButtonPressCallback);
      }
      StatusBarService.Hide(oldId);
    }

    private void HideStatusBar()
    {
      StatusBarService.Hide(_statusBarId);
    }

    public event EventHandler RefreshRequired;

    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    protected void FireRefreshRequired()
    {
      // Copying the delegate to a local keeps a handler removed between the null check and the
      // call from causing a NullReferenceException.
      var handler = RefreshRequired;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Defaults for subclasses that override nothing: no error state, no parameter confirmation and
    /// no antistatic actions, empty guidance title and text, and no status bar button.
    /// </summary>
    public virtual bool IsErrorState
    {
      get { return false; }
    }

    public virtual bool ShowParametersForConfirmation
    {
      get { return false; }
    }

    public virtual bool ShowAntistaticActionsIfConfigured
    {
      get { return false; }
    }

    public virtual string GuidanceImageTitle
    {
      get { return string.Empty; }
    }

    public virtual string GuidanceImageText
    {
      get { return string.Empty; }
    }

    public virtual string StatusBarButtonText
    {
      get { return null; }
    }

    public virtual Action StatusBarButtonCallback
    {
      get { return null; }
    }

    /// <summary>
    /// A null definition makes UpdateMessageBox hide the box, so the base class alone never shows
    /// one.
    /// </summary>
    public virtual MessageBoxDefinition MessageBoxDefinition
    {
      get { return null; }
    }

    public virtual MessageBoxDefinition CancelConfirmationMessageBoxDefinition
    {
      get { return null; }
    }

    public virtual string StateText
    {
      get { return string.Empty; }
    }

    public void ConfirmCancelWorkflow(Action<Workaction> confirmationCallback)
    {
      // When a subclass supplies a cancel confirmation, the caller's callback is set as its result
      // callback, which changes the returned definition object, and the box replaces any current
      // box. Otherwise the callback runs at once with DestructiveYes, as if the user had
      // confirmed.
      MessageBoxDefinition cancelConfirmationMessageBoxDefinition = CancelConfirmationMessageBoxDefinition;
      if (cancelConfirmationMessageBoxDefinition != null)
      {
        cancelConfirmationMessageBoxDefinition.ResultCallback = confirmationCallback;
        ShowMessageBox(cancelConfirmationMessageBoxDefinition);
      }
      else
      {
        confirmationCallback.Invoke(Workaction.DestructiveYes);
      }
    }

    protected static string BuildIllustrationPath(string imageName)
    {
      // For example, "Foo" gives "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/Foo.png".
      return string.Format(CultureInfo.InvariantCulture, "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/{0}.png", imageName);
    }

    protected static MessageBoxDefinition CreateMessageBoxDefinition(string title, MessageBoxIcon icon, IEnumerable<TextArea> textAreas, IList<Workaction> secondaryWorkactions, Action<Workaction> specificResultCallback, IWeighingItemWorkflow weighingItemWorkflow)
    {
      // A null or empty title yields no definition, which UpdateMessageBox treats as a request to
      // hide the box.
      if (string.IsNullOrEmpty(title))
      {
        return null;
      }
      // Retry is the primary action only when the workflow reports that a retry is possible;
      // otherwise there is no primary action.
      Workaction workaction = weighingItemWorkflow.IsRetryPossible ? Workaction.Retry : null;
      // Cancel is inserted at the front of the caller's list, so the list passed in must be
      // writable and is changed in place; passing the same list twice gives two Cancel entries.
      secondaryWorkactions.Insert(0, Workaction.Cancel);
      Action<Workaction> handleResult = HandleRequestedWorkaction(specificResultCallback, weighingItemWorkflow);
      MessageBoxDefinition messageBoxDefinition = new MessageBoxDefinition(title, icon, textAreas, workaction, secondaryWorkactions, handleResult);
      return messageBoxDefinition;
    }

    private static Action<Workaction> HandleRequestedWorkaction(Action<Workaction> handleSpecificWorkaction, IWeighingItemWorkflow weighingItemWorkflow)
    {
      // The returned closure forwards Retry and Cancel to the workflow while holding the shared
      // service lock, so those calls are serialized with other code that takes the same lock.
      return answer =>
      {
        if (answer == Workaction.Retry)
        {
          using (new LockScope(ServiceLock.Instance))
          {
            weighingItemWorkflow.RetryAsync();
          }
        }
        // Retry and Cancel skip the specific callback. Every other answer is passed on to it.
        else if (answer == Workaction.Cancel)
        {
          using (new LockScope(ServiceLock.Instance))
          {
            weighingItemWorkflow.CancelAsync();
          }
        }
        else
        {
          handleSpecificWorkaction.Invoke(answer);
        }
      };
    }

    protected bool Disposed { get; set; }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Setting the flag first makes repeated Dispose calls do nothing, and makes state-change
      // events that arrive during teardown return early.
      if (disposing && !Disposed)
      {
        Disposed = true;

        ReleaseResources();

        HideStatusBar();
      }
    }

    /// <summary>
    /// Overrides add their own cleanup. An override that skips the base call stays subscribed to
    /// StateChanged, though the Disposed check still ignores those events.
    /// </summary>
    protected virtual void ReleaseResources()
    {
      _weighingItemWorkflow.StateChanged -= OnWeighingItemWorkflowStateChanged;
    }
  }
}
