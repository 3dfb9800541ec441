/*
 * Drives the dosing lift to its home position from a popup and lets the user cancel the move.
 * Entering the context subscribes to navigation events and shows the Dialog or LabX variant of the
 * view. Once that view reports a non-leave navigation, the move command calls GoToHomePosition.
 * When the move finishes, the result goes to MoveDosingHeadToHomeCallback, and on the GUI worker
 * any warnings are shown, the running flag is cleared and the context is left. Closing the popup
 * requests cancellation and also leaves the context, showing a lift-not-working box if the cancel
 * fails.
 */
#region Using Directives

using System;

using log4net;
using log4net.Core;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

#endregion

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
  public class PopupMoveDosingHeadToHomeViewModel : BaseNavigatableViewModel
  {
    private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;

    #region Fields

    /// <summary>
    /// Shared by all instances; the static constructor registers on it the names and getters of the
    /// bindable members.
    /// </summary>
    private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PopupMoveDosingHeadToHomeViewModel> TypeDescriptor = GetTypeDescriptor<PopupMoveDosingHeadToHomeViewModel>();
    private static readonly ILog Logger = LogManager.GetLogger(typeof(PopupMoveDosingHeadToHomeViewModel));

    private readonly IDosingLiftConfigurationService _dosingLiftConfigurationService;
    private readonly IWorker _guiWorker;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ILocalization _localization;

    private string _statusBarText;
    private bool _isMovementToHomeRunning;
    private bool _isMovementToHomeCanceling;
    /// <summary>
    /// Id of the lift-not-working box currently shown, or Guid.Empty before the first one; it lets
    /// a new box replace the previous one.
    /// </summary>
    private Guid _dosingLiftNotWorkingMessageBoxId = Guid.Empty;

    #endregion Fields

    static PopupMoveDosingHeadToHomeViewModel()
    {
      TypeDescriptor.MapProperty<ICommand>("ClosePopupCommand", vm => vm.ClosePopupCommand);
      TypeDescriptor.MapProperty<ICommand>("MoveDosingHeadToHomeCommand", vm => vm.MoveDosingHeadToHomeCommand);
      TypeDescriptor.MapProperty<bool>("IsMovementToHomeRunning", vm => vm.IsMovementToHomeRunning);
    }

    public PopupMoveDosingHeadToHomeViewModel(IContext context, INavigationRoot navigationRoot, IDosingLiftConfigurationService dosingLiftConfigurationService, IDosingProcessFailureVisualizer dosingProcessFailureVisualizer, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
      : base(TypeDescriptor, context, navigationRoot)
    {
      _dosingLiftConfigurationService = dosingLiftConfigurationService.ThrowIfNull("dosingLiftConfigurationService");
      _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");
      // Taken from the service locator by the "GuiWorker" key; OnMoveFinished uses it to run the
      // final UI state changes and the leave.
      _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
      _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
      _localization = localization.ThrowIfNull("localization");
      ClosePopupCommand = new RelayCommand(HandleClosePopupCommand);
      MoveDosingHeadToHomeCommand = new RelayCommand(HandleMoveToHomePosition);
    }

    #region Properties

    public Action<GoToHomePositionResult> MoveDosingHeadToHomeCallback { get; set; }
    public Action CancelMoveDosingHeadToHomeCallback { get; set; }
    public ICommand MoveDosingHeadToHomeCommand { get; private set; }
    public ICommand ClosePopupCommand { get; private set; }

    public string StatusBarText
    {
      get { return _statusBarText; }
      set { SetPropertyValue(ref _statusBarText, value, "StatusBarText"); }
    }

    public bool IsMovementToHomeRunning
    {
      get { return _isMovementToHomeRunning; }
      set { SetPropertyValue(ref _isMovementToHomeRunning, value, "IsMovementToHomeRunning"); }
    }

    public bool IsMovementToHomeCanceling
    {
      get { return _isMovementToHomeCanceling; }
      set { SetPropertyValue(ref _isMovementToHomeCanceling, value, "IsMovementToHomeCanceling"); }
    }

    #endregion Properties

    #region BaseViewModel overridden functions

    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      // Removed again in NavigationRootOnViewNavigated when one of the two popup views leaves its
      // context.
      NavigationRoot.ViewNavigated += NavigationRootOnViewNavigated;

      StatusBarText = LocalizationHelper.Translate("{MoveDosingHeadToHomePopupDescriptionMessage}");
      // Clears the flag that HandleClosePopupCommand sets, so each entry starts in the
      // not-canceling state.
      IsMovementToHomeCanceling = false;

      // The scope picks one of two view keys; in any other scope no view is shown, but the
      // navigation handler stays subscribed.
      if (ScopeKey == ScopeKeys.Dialog)
      {
        ShowView(ViewKeys.PopupMoveDosingHeadToHome, navigationTicket);
      }
      else if (ScopeKey == ScopeKeys.LabXDialog)
      {
        ShowView(ViewKeys.LabXPopupMoveDosingHeadToHome, navigationTicket);
      }
    }

    private void NavigationRootOnViewNavigated(object sender, NavigatedEventArgs navigatedEventArgs)
    {
      // Events for any other view are ignored, so only this popup's own navigation starts or ends
      // the move.
      if (navigatedEventArgs.ViewKey != ViewKeys.PopupMoveDosingHeadToHome && navigatedEventArgs.ViewKey != ViewKeys.LabXPopupMoveDosingHeadToHome)
      {
        return;
      }

      if (navigatedEventArgs.NavigationType == NavigationType.LeaveContext)
      {
        NavigationRoot.ViewNavigated -= NavigationRootOnViewNavigated;
      }
      else
      {
        // Every non-leave navigation of the popup view starts a move, so the movement begins as
        // soon as the view is shown.
        MoveDosingHeadToHomeCommand.Execute(null);
      }
    }

    /// <summary>
    /// Called by the navigation framework when the view is closed.
    /// </summary>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      // Hides the same view key that OnEnterContext chose for this scope.
      if (ScopeKey == ScopeKeys.Dialog)
      {
        HideView(ViewKeys.PopupMoveDosingHeadToHome, navigationTicket);
      }
      else if (ScopeKey == ScopeKeys.LabXDialog)
      {
        HideView(ViewKeys.LabXPopupMoveDosingHeadToHome, navigationTicket);
      }
    }

    #endregion BaseViewModel overridden functions

    #region Private functions
    private void HandleClosePopupCommand()
    {
      StatusBarText = LocalizationHelper.Translate("{GlobalStatusBarMessageCanceling}");
      IsMovementToHomeCanceling = true;
      // A completed cancel leaves at once. A failed cancel rethrows its exception; a
      // SpectraException is logged and shown, and then the popup still leaves. Any other exception
      // type escapes the callback, so OnCanceled is not reached.
      _dosingLiftConfigurationService.CancelMovement(result => result.HandleWithNotCompleted(
        completedResult => OnCanceled(),
        notCompletedResult =>
        {
          try
          {
            notCompletedResult.RethrowException();
          }
          catch (SpectraException ex)
          {
            OnDosingLiftNotWorkingError(ex);
            OnCanceled();
          }
        }));
    }

    private void OnCanceled()
    {
      // The cancel callback is optional and is called before the context is left.
      CancelMoveDosingHeadToHomeCallback.InvokeIfNotNull();
      LeaveNavigationContext();
    }

    private void LeaveNavigationContext()
    {
      // Leaving goes through DispatchEventHandling instead of being called directly from the
      // service callback.
      DispatchEventHandling(() => NavigationRoot.LeaveContext(ScopeKey));
    }

    private void OnDosingLiftNotWorkingError(SpectraException exception)
    {
      Logger.LogSpectraException(Level.Warn, "Exception occured while canceling GoToHome movement of dosing lift", exception);
      // The message box is also shown through DispatchEventHandling.
      DispatchEventHandling(ShowDosingLiftNotWorkingMessage);
    }

    private void ShowDosingLiftNotWorkingMessage()
    {
      // The new box is shown before the old one is hidden, so a box stays visible the whole time;
      // repeated failures keep only the latest one open.
      var oldMessageBoxId = _dosingLiftNotWorkingMessageBoxId;
      var caption = _localization.Translate("{SystemMessageTitleDosingLiftNotWorking}");
      _dosingLiftNotWorkingMessageBoxId = _messageBoxGuiService.ShowSmallMessageBox(
          caption,
          MessageBoxIcon.Warning,
          null,
          new[] { Workaction.Close, Workaction.ServiceRequest },
          new TextArea[] { new TextArea(new TextElement(_localization.Translate("{SystemMessageDescriptionDosingLiftNotWorking}"))) },
          workaction =>
          {
            // Close needs no extra handling; ServiceRequest opens the service contact info box.
            if (workaction == Workaction.ServiceRequest)
            {
              var serviceRequestContactInfoTitle = _localization.Translate("{ServiceRequestContactInfoTitle}");
              _messageBoxGuiService.ShowServiceRequestMessageBox(serviceRequestContactInfoTitle, true);
            }
          });

      if (oldMessageBoxId != Guid.Empty)
      {
        _messageBoxGuiService.HideMessageBox(oldMessageBoxId);
      }
    }

    private void HandleMoveToHomePosition()
    {
      IsMovementToHomeRunning = true;
      _dosingLiftConfigurationService.GoToHomePosition(OnMoveFinished);
    }

    private void OnMoveFinished(AsyncResult<GoToHomePositionResult> moveResult)
    {
      // Only the completed path overwrites this. A canceled or failed move reports the enum's zero
      // value.
      GoToHomePositionResult actionResult = default(GoToHomePositionResult);
      moveResult.Handle(
        completedResult => actionResult = completedResult.Result,
        canceledResult => actionResult = default(GoToHomePositionResult),
        notCompletedResult =>
        {
          try
          {
            // A SpectraException is only logged here. Any other exception escapes, so neither the
            // callback nor the GUI task below runs.
            moveResult.RethrowException();
          }
          catch (SpectraException ex)
          {
            Logger.LogSpectraException(Level.Warn, "Exception occured while dosing lift is moving to home position", ex);
          }
        });
      // Runs on the thread that called OnMoveFinished, before the GUI task is queued.
      MoveDosingHeadToHomeCallback?.Invoke(actionResult);
      _guiWorker.DoTask(() =>
      {
        // Warnings are shown only in the Dialog scope; the LabX popup just resets its flag and
        // leaves.
        if (ScopeKey == ScopeKeys.Dialog)
        {
          HandleGoToHomePositionResult(actionResult);
        }
        IsMovementToHomeRunning = false;
        // Runs after the move ends, whether it succeeded, was canceled or failed, so the popup
        // always closes.
        LeaveContext();
      });
    }

    private void HandleGoToHomePositionResult(GoToHomePositionResult result)
    {
      switch (result)
      {
        // Both warning cases hand the message to the failure visualizer; Successful and Canceled
        // need nothing.
        case GoToHomePositionResult.DosingLiftBlocked:
          _dosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(null);
          break;
        case GoToHomePositionResult.HeadCouplingNotPossible:
          _dosingProcessFailureVisualizer.ShowHeadCouplingOperationWarningMessage();
          break;
        case GoToHomePositionResult.Successful:
        case GoToHomePositionResult.Canceled:
          break;
        default:
          // Any other value throws inside the GUI worker task, before IsMovementToHomeRunning is
          // reset.
          throw new ArgumentOutOfRangeException(nameof(result), "Unexpected " + result);
      }
    }
    #endregion Private functions
  }
}
