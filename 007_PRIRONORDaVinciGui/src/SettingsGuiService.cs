using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ComponentModel;

using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Service for interactions with the user.
  /// </summary>
  public abstract class SettingsGuiService : ISettingsGuiService, INotifyPropertyChanged, IDisposable
  {
    private readonly IOperationControllerGuiService _operationController;
    private readonly ISyncWorker _guiWorker;
    private readonly IBusyIndicatorService _busyIndicatorService;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private GuiOperation _guiOperation;

    #region construction and destruction
    /// <summary>
    /// Initializes a new instance of the <see cref="SettingsGuiService" /> class.
    /// </summary>
    /// <param name="operationController">The operation controller.</param>
    /// <param name="guiWorker">The GUI worker.</param>
    /// <param name="busyIndicatorService">The busy indicator service.</param>
    /// <param name="messageBoxGuiService">The message box service.</param>
    protected SettingsGuiService(IOperationControllerGuiService operationController, ISyncWorker guiWorker, IBusyIndicatorService busyIndicatorService, IMessageBoxGuiService messageBoxGuiService)
    {
      _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
      _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
      _busyIndicatorService = ParameterHelper.ThrowIfNull(busyIndicatorService, "busyIndicatorService");
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");

      // The controller holds a reference to this service through the handler until Dispose removes
      // it.
      _operationController.RunningOperationsChanged += OperationControllerOnRunningOperationsChanged;
    }
    #endregion

    #region member vars and properties
    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Used to provide access to the current context.
    /// </summary>
    protected ISettingsContext CurrentContext { get; set; }

    /// <summary>
    /// Indicates if the settings dialog should be closed and still there has no changes.
    /// </summary>
    private bool HasNoChanges
    {
      // With no registered context there is nothing to lose, so closing needs no confirmation.
      get { return CurrentContext == null || CurrentContext.OnAskedHasChanges() == false; }
    }

    /// <summary>
    /// Indicates if the settings dialog is shown.
    /// </summary>
    /// <returns>True, if settings are shown. Otherwise false.</returns>
    public bool IsShown
    {
      get
      {
        CheckUiThread();

        // The operation is reused across openings and is never set back to null. Being non-null is
        // not enough, so the settings count as shown only while the controller still lists the
        // operation as running.
        bool result = _guiOperation != null && _operationController.CurrentOperations.Contains<IOperation>(_guiOperation);
        return result;
      }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Opens the settings on the main page.
    /// </summary>
    public virtual void RequestStartShowSettingsOperation()
    {
      CheckUiThread();

      // The operation is created on the first request only. Later requests start the same instance
      // again.
      if (_guiOperation == null)
      {
        _guiOperation = new GuiOperation(_guiWorker, CancelGuiOperationHandler)
                          {
                            StartHandler = OnOperationStart
                          };
      }

      // Start the operation that request the settings be shown
      _operationController.Start(_guiOperation, true, delegate(RequestState state)
        {
          // Wait is an intermediate state and produces no callback. The subclass is told once,
          // when the request is started or refused.
          if (state != RequestState.Wait)
            OperationStartCallback(state == RequestState.Start);
        });
    }

    /// <summary>
    /// Method raised to cancel the GUI operation.
    /// </summary>
    /// <param name="forceCancel">True, if the settings will closed in every case.</param>
    public void RequestCancelShowSettingsOperation(bool forceCancel)
    {
      CheckUiThread();

      // Precondition: the operation must have been created by RequestStartShowSettingsOperation
      // before it can be stopped here.
      if (HasNoChanges)
      {
        HideSettings();
        _guiOperation.Stop();
      }
      else if (forceCancel)
      {
        // Hide any message boxes, so we may show the discard message box again
        _messageBoxGuiService.HideAllMessageBoxes();
        DiscardChanges();
      }
      else
      {
        GlobalDialogs.AskDiscardChanges(delegate(Workaction workaction)
          {
            if (workaction == Workaction.DestructiveAccept)
              DiscardChanges();
          });
      }
    }

    /// <summary>
    /// Discards the changes and closes the settings.
    /// </summary>
    private void DiscardChanges()
    {
      // This is only reached when HasNoChanges is false, which means CurrentContext is not null.
      CurrentContext.OnDiscardChanges();
      HideSettings();
      _guiOperation.Stop();
    }

    /// <summary>
    /// Finishes the show settings operation after all mandatory actions are done.
    /// </summary>
    public void FinishShowSettingsOperation()
    {
      CheckUiThread();
      // Apply any changes made in the current settings context.
      if (CurrentContext != null)
      {
        // The settings are hidden and the operation stopped only after OnApplyChanges returns, all
        // inside the busy indicator.
        ApplyChanges(delegate
        {
          HideSettings();
          _guiOperation.Stop();
        });
      }
      else    // No settings to apply
      {
        HideSettings();
        _guiOperation.Stop();
      }
    }

    /// <summary>
    /// Registers the specified settings context.
    /// </summary>
    /// <param name="settingsContext">The settings context.</param>
    public void RegisterAsCurrent(ISettingsContext settingsContext)
    {
      CheckUiThread();

      CurrentContext = settingsContext;
    }

    /// <summary>
    /// Deregisters the specified settings context.
    /// </summary>
    /// <param name="settingsContext">The settings context.</param>
    public void DeregisterAsCurrent(ISettingsContext settingsContext)
    {
      CheckUiThread();

      // The context is cleared only if the same instance is the current one. A context that was
      // replaced by a newer registration cannot clear its successor.
      if (CurrentContext == settingsContext)
        CurrentContext = null;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Shows a message box if there are changed in the different setting pages.
    /// </summary>
    /// <param name="cancelGuiOperationCallback">The callback if the cancelation is done or not.</param>
    /// <param name="forceCancel">If true do not ask the user to discard the changed made.</param>
    private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
    {
      // The operation controller may call this from another thread, so the call is queued to the
      // UI thread and re-enters this method there. The caller's callback therefore always runs on
      // the UI thread and after this method has returned.
      if (!Application.Current.Dispatcher.CheckAccess())
        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
          {
            CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel);
          }));
      else
      {
        // With forceCancel set, pending changes are dropped without asking and without calling
        // OnDiscardChanges.
        if (forceCancel || HasNoChanges)
        {
          HideSettings();
          cancelGuiOperationCallback(true);
        }
        else
        {
          GlobalDialogs.AskApplyChanges(delegate(Workaction workaction)
            {
              // If the user chose Apply and validation fails, the cancel is refused. Nothing is
              // applied or hidden, and the settings stay open. CurrentContext is not null here,
              // because HasNoChanges was false.
              if (workaction == Workaction.Apply && !CurrentContext.OnValidityChecked())
                // Abort cancel, validation failed (error message shown by CurrentContext.OnValidityChecked())
                cancelGuiOperationCallback(false);
              else
                ApplyOrDiscardChanges(workaction, delegate
                  {
                    // Cancel in the apply dialog keeps the settings open. Apply and Discard both
                    // hide the settings and allow the cancel.
                    if (workaction == Workaction.Cancel)
                      // Abort Cancel
                      cancelGuiOperationCallback(false);
                    else
                    {
                      HideSettings();
                      cancelGuiOperationCallback(true);
                    }
                  });
            });
        }
      }
    }

    /// <summary>
    /// Discards or applies any changes done in GUI.
    /// </summary>
    /// <param name="workaction">The action to perform with the changes.</param>
    /// <param name="finishedCallback">The finished callback.</param>
    protected void ApplyOrDiscardChanges(Workaction workaction, Action finishedCallback)
    {
      // Apply applies the changes and Discard discards them. Any other action, such as Cancel,
      // leaves the context untouched and only runs the callback.
      if (workaction == Workaction.Apply)
        ApplyChanges(finishedCallback);
      else
      {
        if (workaction == Workaction.Discard)
          CurrentContext.OnDiscardChanges();

        finishedCallback();
      }
    }

    /// <summary>
    /// Applies the changes to the settings
    /// </summary>
    /// <param name="finishedCallback">The finished callback after all changes are applied to the settings.</param>
    private void ApplyChanges(Action finishedCallback)
    {
      _busyIndicatorService.ShowDuringAction(delegate
        {
          CurrentContext.OnApplyChanges();
          
          // The callback is optional, so null applies the changes without a follow-up step.
          if (finishedCallback != null)
            finishedCallback();
        });
    }

    /// <summary>
    /// Event gets fired when the list of running operations has been modified.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="eventArgs">The event arguments (empty).</param>
    private void OperationControllerOnRunningOperationsChanged(object sender, EventArgs eventArgs)
    {
      // Like the cancel handler, this re-enters itself on the UI thread, so PropertyChanged is
      // only raised on the UI thread.
      if (!Application.Current.Dispatcher.CheckAccess())
        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
          {
            OperationControllerOnRunningOperationsChanged(sender, eventArgs);
          }));
      else
      {
        // enforce a re-evaluation (deactivate/activate) of all settings related commands
        // to have the correct command state
        FirePropertyChanged(string.Empty);
      }
    }

    /// <summary>
    /// Fires the property changed.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    private void FirePropertyChanged(string propertyName)
    {
      // The handler is copied to a local first, so a handler removed after the null check cannot
      // cause a null call.
      var propertyChanged = PropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Checks if this method is executed on the UI thread.
    /// </summary>
    private static void CheckUiThread()
    {
      // Every public member calls this first, so using the service from a worker thread throws
      // instead of touching UI state.
      if (!Application.Current.Dispatcher.CheckAccess())
        throw new InvalidOperationException("SettingsGuiService must be used on UI thread.");
    }
    #endregion

    #region protected methods
    /// <summary>
    /// Executed when this gui operation gets started. This is the first method executed by this operation on its own worker thread.
    /// </summary>
    /// <returns>True, to process this operation. False, to cancel it.</returns>
    protected abstract bool OnOperationStart();

    /// <summary>
    /// Executed when this gui operation gets started and returns from the operation controller.
    /// </summary>
    /// <param name="started">True, if the operation got started without cancellation. Otherwise false.</param>
    protected abstract void OperationStartCallback(bool started);

    /// <summary>
    /// Hides the settings
    /// </summary>
    protected abstract void HideSettings();

    /// <summary>
    /// Fires the area selection changed event.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "The event is fired in a inheriting class and has different event arguments based on the class type.")]
    protected abstract void FireAreaSelectionChanged();
    #endregion

    #region Implementation of IDisposable

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        _operationController.RunningOperationsChanged -= OperationControllerOnRunningOperationsChanged;
      }
    }
    #endregion
  }
}
