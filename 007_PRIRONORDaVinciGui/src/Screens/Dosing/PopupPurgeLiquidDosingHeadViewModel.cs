/*
 * Drives a popup that purges a liquid dosing head. On entering its navigation context it first
 * validates the head data, then either warns and closes or shows the view. For a dispensing module
 * it next moves the lift to the purge position with vial detection; otherwise it goes straight to
 * the purge configuration. Callbacks from the lift and purge services are run through the GUI
 * worker's DoTask, where the boolean mode flags are set and the dependent busy and enabled flags
 * are recomputed. Closing cancels a running lift movement, then a running purge, and then leaves
 * the context. Editing the duration writes it to the system settings inside a lock transaction,
 * together with an audit trail entry.
 */
namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
  using System;
  using System.Collections.Generic;
  using log4net;
  using log4net.Core;
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Helpers;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
  using PRIRONOR.DaVinci.BusinessLogic.Settings;
  using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
  using PRIRONOR.DaVinci.Gui.Navigation;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.Input;
  using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
  using PRIRONOR.DaVinci.Gui.GuiServices;

  /// <summary>
  /// The scope key, Dialog or LabXDialog, selects both the view key that is shown and hidden and
  /// the purge service that is used.
  /// </summary>
  public class PopupPurgeLiquidDosingHeadViewModel : BaseNavigatableViewModel
  {
    /// <summary>
    /// Built once in the static constructor and passed to the base constructor, so every instance
    /// shares the same property mappings.
    /// </summary>
    static readonly ITypeDescriptor<PopupPurgeLiquidDosingHeadViewModel> TypeDescriptor;

    static readonly ILog Logger = LogManager.GetLogger(typeof(PopupPurgeLiquidDosingHeadViewModel));

    readonly IDosingLiftConfigurationService _dosingLiftConfigurationService;

    readonly IDosingModuleService _dosingModuleService;

    readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;

    readonly Spectra.BaseFramework.Threading.IWorker _guiWorker;

    /// <summary>
    /// The constructor-injected purge service, used in every scope except LabXDialog; see
    /// DosingHeadPurgeService.
    /// </summary>
    readonly IDosingHeadPurgeService _standaloneDosingHeadPurgeService;

    readonly ILocalization _localization;

    readonly IMessageBoxGuiService _messageBoxGuiService;

    readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;

    readonly IAuditTrailService _auditTrailService;

    /// <summary>
    /// Assigned only through SetDosingHeadPurgeService and read only when ScopeKey is LabXDialog.
    /// </summary>
    IDosingHeadPurgeService _labXDosingHeadPurgeService;

    string _statusBarText;

    bool _isMovementToDosingPositionRunning;

    bool _isPurgeConfigurationVisible;

    bool _isPurgeConfigurationEnabled;

    bool _isPurgeConfigurationAllowed;

    bool _isPurgeRunning;

    bool _isDeviceOperationInProgress;

    /// <summary>
    /// True from OnEnterContext until OnLeaveContext. Lift and purge callbacks that arrive after
    /// the popup has left check it and return without changing any state.
    /// </summary>
    bool _isWizardOpen;

    static PopupPurgeLiquidDosingHeadViewModel()
    {
      TypeDescriptor = GetTypeDescriptor<PopupPurgeLiquidDosingHeadViewModel>();
      TypeDescriptor.MapProperty("PurgeCommand", vm => vm.PurgeCommand);
      TypeDescriptor.MapProperty("ClosePopupCommand", vm => vm.ClosePopupCommand);
      TypeDescriptor.MapProperty("IsMovementToDosingPositionRunning", vm => vm.IsMovementToDosingPositionRunning);
      TypeDescriptor.MapProperty("IsPurgeConfigurationVisible", vm => vm.IsPurgeConfigurationVisible);
      TypeDescriptor.MapProperty("IsPurgeRunning", vm => vm.IsPurgeRunning);
      // PurgeDuration is the only mapped property with a setter, so writes from the view go
      // through its persisting setter.
      TypeDescriptor.MapProperty("PurgeDuration", vm => vm.PurgeDuration, (vm, value) => vm.PurgeDuration = value);
      TypeDescriptor.MapProperty("IsPurgeConfigurationAllowed", vm => vm.IsPurgeConfigurationAllowed);
    }

    public PopupPurgeLiquidDosingHeadViewModel(
      Spectra.GuiFramework.Navigation.IContext context, 
      Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot, 
      IDosingLiftConfigurationService dosingLiftConfigurationService, 
      IDosingModuleService dosingModuleService, 
      IDosingValidator dosingValidator, 
      IDosingProcessFailureVisualizer dosingProcessFailureVisualizer, 
      ILockTransactionScopeFactory lockTransactionScopeFactory, 
      IAuditTrailService auditTrailService,
      IDosingHeadPurgeService dosingHeadPurgeService,
      IMessageBoxGuiService messageBoxGuiService,
      ILocalization localization) : base(TypeDescriptor, context, navigationRoot)
    {
      _dosingLiftConfigurationService = ParameterHelper.ThrowIfNull(dosingLiftConfigurationService, "dosingLiftConfigurationService");
      _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
      _dosingProcessFailureVisualizer = ParameterHelper.ThrowIfNull(dosingProcessFailureVisualizer, "dosingProcessFailureVisualizer");
      // Unlike the other dependencies, the worker is resolved by the key "GuiWorker" from the
      // default service locator rather than injected.
      _guiWorker = ServiceLocator.Default.GetInstance<Spectra.BaseFramework.Threading.IWorker>("GuiWorker");
      _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
      _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
      _standaloneDosingHeadPurgeService = ParameterHelper.ThrowIfNull(dosingHeadPurgeService, "dosingHeadPurgeService");
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      _localization = ParameterHelper.ThrowIfNull(localization, "localization");

      PurgeCommand = new RelayCommand(HandlePurgeCommand);
      ClosePopupCommand = new RelayCommand(HandleClosePopupCommand);
      // The validator passes the raw text-box text to IDosingValidator.ValidatePurgeDuration and
      // hands the intermediate flag through to GuiValidationHelper.
      RegisterValidator("PurgeDurationTextBox", (text, intermediate) => GuiValidationHelper.Validate(() => dosingValidator.ValidatePurgeDuration(text), intermediate));
    }

    public ICommand PurgeCommand
    {
      get;
      private set;
    }

    public ICommand ClosePopupCommand
    {
      get;
      private set;
    }

    public Action CloseViewCallback
    {
      get;
      set;
    }

    /// <summary>
    /// Must be called before the context is entered when the popup runs in the LabXDialog scope,
    /// because the DosingHeadPurgeService getter then returns this stored value.
    /// </summary>
    public void SetDosingHeadPurgeService(IDosingHeadPurgeService labXDosingHeadPurgeService)
    {
      _labXDosingHeadPurgeService = labXDosingHeadPurgeService;
    }

    IDosingHeadPurgeService DosingHeadPurgeService
    {
      get
      {
        // Re-evaluated on every access, so the service choice follows the current ScopeKey rather
        // than being fixed at construction.
        if (ScopeKey == ScopeKeys.LabXDialog)
        {
          return _labXDosingHeadPurgeService;
        }

        return _standaloneDosingHeadPurgeService;
      }
    }

    public string StatusBarText
    {
      get
      {
        return _statusBarText;
      }
      set
      {
        // The equality check suppresses PropertyChanged when the same text is set twice, for
        // example when a status mode is re-entered.
        if (_statusBarText != value)
        {
          _statusBarText = value;
          OnPropertyChanged("StatusBarText");
        }
      }
    }

    public bool IsMovementToDosingPositionRunning
    {
      get
      {
        return _isMovementToDosingPositionRunning;
      }
      private set
      {
        if (_isMovementToDosingPositionRunning != value)
        {
          _isMovementToDosingPositionRunning = value;
          OnPropertyChanged("IsMovementToDosingPositionRunning");
          // This setter and the IsPurgeRunning setter both recompute the derived flags, so a
          // change to either running flag keeps the busy and configuration flags in step.
          UpdateDependentStates();
        }
      }
    }

    public bool IsPurgeConfigurationVisible
    {
      get
      {
        return _isPurgeConfigurationVisible;
      }
      private set
      {
        if (_isPurgeConfigurationVisible != value)
        {
          _isPurgeConfigurationVisible = value;
          OnPropertyChanged("IsPurgeConfigurationVisible");
        }
      }
    }

    public bool IsPurgeConfigurationEnabled
    {
      get
      {
        return _isPurgeConfigurationEnabled;
      }
      private set
      {
        if (_isPurgeConfigurationEnabled != value)
        {
          _isPurgeConfigurationEnabled = value;
          OnPropertyChanged("IsPurgeConfigurationEnabled");
        }
      }
    }

    public bool IsPurgeConfigurationAllowed
    {
      get
      {
        return _isPurgeConfigurationAllowed;
      }
      private set
      {
        if (_isPurgeConfigurationAllowed != value)
        {
          _isPurgeConfigurationAllowed = value;
          OnPropertyChanged("IsPurgeConfigurationAllowed");
        }
      }
    }

    public bool IsPurgeRunning
    {
      get
      {
        return _isPurgeRunning;
      }
      private set
      {
        if (_isPurgeRunning != value)
        {
          _isPurgeRunning = value;
          OnPropertyChanged("IsPurgeRunning");     
          UpdateDependentStates();
        }
      }
    }

    public string PurgeDuration
    {
      get
      {
        // Reads directly from the shared system settings, not from a backing field, so the
        // displayed value is whatever is currently stored.
        return NumberHelper.ToString(SystemSettings.ModulesDosing.PurgeDuration);
      }
      set
      {
        int? newPurgeDuration = NumberHelper.ParseInt(value);

        // Text that cannot be parsed, or that equals the stored value, is ignored. Example: with
        // 20 stored, "abc" does nothing, "20" does nothing, and "30" saves 30 and raises
        // PropertyChanged.
        if (newPurgeDuration.HasValue && SystemSettings.ModulesDosing.PurgeDuration != newPurgeDuration.Value)
        {
          ApplyPurgeDuration(newPurgeDuration.Value);
          OnPropertyChanged("PurgeDuration");
        }
      }
    }

    public bool IsDeviceOperationInProgress
    {
      get
      {
        return _isDeviceOperationInProgress;
      }
      private set
      {
        if (_isDeviceOperationInProgress != value)
        {
          _isDeviceOperationInProgress = value;
          OnPropertyChanged("IsDeviceOperationInProgress");
        }
      }
    }

    void UpdateDependentStates()
    {
      // Example: while a purge runs, IsDeviceOperationInProgress is true and configuration is
      // disabled even if the service allows it. Once both running flags are false, the enabled
      // flag simply mirrors IsConfigurationAllowed.
      IsDeviceOperationInProgress = IsMovementToDosingPositionRunning || IsPurgeRunning;
      IsPurgeConfigurationEnabled = !IsPurgeRunning && DosingHeadPurgeService.IsConfigurationAllowed;
      IsPurgeConfigurationAllowed = DosingHeadPurgeService.IsConfigurationAllowed;
    }

    public override void OnEnterContext(Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      // Set before validation starts, so the callbacks scheduled below treat the popup as open.
      _isWizardOpen = true;

      // Resets all three mode flags before any view is shown, so the popup starts outside both the
      // moving and the purging modes.
      Initialize();

      DosingHeadPurgeService.ValidateDosingHeadData(onDataValidated =>
        onDataValidated.HandleWithNotCompleted(
          completedResult =>
          {
            _guiWorker.DoTask(() =>
            {
              var validationResults = completedResult.Result;
              // Only these three capillary data errors stop the purge; any other entries in the
              // validation list are ignored here.
              bool hasInvalidData = validationResults.Contains(DosingWorkflowValidationError.InvalidCapillaryData)
                || validationResults.Contains(DosingWorkflowValidationError.InvalidCapillaryDataVersion)
                || validationResults.Contains(DosingWorkflowValidationError.CorruptCapillaryData);

              if (hasInvalidData)
              {
                ShowInvalidHeadDataWarningMessage(validationResults);
                HandleClosePopupCommand();
              }
              else
              {
                // A scope other than Dialog or LabXDialog shows no view but still goes on to the
                // movement or configuration step.
                if (ScopeKey == ScopeKeys.Dialog)
                {
                  ShowView(ViewKeys.PopupPurgeLiquidHead, navigationTicket);
                }
                else if (ScopeKey == ScopeKeys.LabXDialog)
                {
                  ShowView(ViewKeys.LabXPopupPurgeLiquidHead, navigationTicket);
                }

                // Only dispensing modules move the lift first. SetPurgeConfigurationMode is then
                // reached through OnVialDetectionMoveFinished instead of being called here
                // directly.
                if (_dosingModuleService.ModuleType == DosingModuleType.Dispensing)
                {
                  MoveToDosingPositionWithVialDetection();
                }
                else
                {
                  SetPurgeConfigurationMode();
                }
              }
            });
          },
          faultedResult =>
          {
            try
            {
              // Rethrowing inside try means only a SpectraException is caught and logged; any
              // other exception type leaves this callback before the close below is scheduled.
              faultedResult.RethrowException();
            }
            catch (SpectraException)
            {
              Logger.Warn("Purge OnVialDetectionMoveFinished", faultedResult.Exception);
            }

            // Reached once a SpectraException has been logged, so the popup that was never shown
            // closes and leaves its context.
            _guiWorker.DoTask(() =>
            {
              HandleClosePopupCommand();
            });
          }));
    }

    void Initialize()
    {
      // Each setter raises PropertyChanged only on a real change, so the explicit
      // UpdateDependentStates call below makes sure the derived flags are computed even when
      // nothing changed.
      IsMovementToDosingPositionRunning = false;
      IsPurgeConfigurationVisible = false;
      IsPurgeRunning = false;

      UpdateDependentStates();
    }

    public override void OnLeaveContext(Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      // Cleared before the view is hidden, so lift or purge callbacks still pending become no-ops.
      _isWizardOpen = false;

      if (ScopeKey == ScopeKeys.Dialog)
      {
        HideView(ViewKeys.PopupPurgeLiquidHead, navigationTicket);
      }
      else if (ScopeKey == ScopeKeys.LabXDialog)
      {
        HideView(ViewKeys.LabXPopupPurgeLiquidHead, navigationTicket);
      }
    }

    public override void OnCancelEdit()
    {
      base.OnCancelEdit();

      // Hides any validation message still showing for the duration text box when editing is
      // cancelled.
      GuiValidationHelper.HideValidationMessageIfShown();
    }

    void MoveToDosingPositionWithVialDetection()
    {
      SetMovingDosingHeadMode();
      var defaultsProvider = new DosingPositionConfigurationDefaultsProvider();
      // Every value comes from a fresh defaults provider, except the second argument, which is
      // passed as true.
      var dosingPositionConfiguration = new DosingPositionConfiguration(defaultsProvider, true, defaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled, defaultsProvider.DefaultIsSafePositionEnabled, defaultsProvider.DefaultDosingPosition, defaultsProvider.DefaultVialDetectPositionOffset);

      // Completion arrives asynchronously in OnVialDetectionMoveFinished;
      // IsMovementToDosingPositionRunning stays true until that handler switches to configuration
      // mode.
      _dosingLiftConfigurationService.GoToPurgePosition(dosingPositionConfiguration, OnVialDetectionMoveFinished);
    }

    void HandlePurgeCommand()
    {
      // The duration is read back through the getter, that is from the system settings, so it is
      // the last value the setter stored and not any unparsed text still in the box.
      int? newPurgeDuration = NumberHelper.ParseInt(PurgeDuration);

      // The mode is set before Purge is called, so IsPurgeRunning already disables configuration
      // and marks the device busy when the service starts.
      SetPurgeInProgressMode();
      DosingHeadPurgeService.Purge(newPurgeDuration.Value, OnPurgeFinished);
    }

    void HandleClosePopupCommand()
    {
      // Closing while the lift moves first requests a cancel and only continues the close from its
      // callback. Otherwise the close continues at once.
      if (IsMovementToDosingPositionRunning)
      {
        _dosingLiftConfigurationService.CancelMovement(asyncResult =>
          asyncResult
            .HandleWithNotCompleted(
              completedResult =>
              {
                OnCancelDosingLiftMovementFinished();
              },
              notCompletedResult =>
              {
                try
                {
                  notCompletedResult.RethrowException();
                }
                catch (SpectraException exception)
                {
                  // A failed cancel is logged as a warning and the close continues anyway, so the
                  // popup still leaves its context.
                  Logger.LogSpectraException(Level.Warn, "Exception occured while canceling lift movement for purge dosing head", exception);
                  OnCancelDosingLiftMovementFinished();
                }
              }));
      }
      else
      {
        OnCancelDosingLiftMovementFinished();
      }
    }

    void OnCancelDosingLiftMovementFinished()
    {
      // The purge is cancelled only while the flag is set. OnPurgeFinished clears it before
      // closing, so a finished purge is not cancelled again.
      if (IsPurgeRunning)
      {
        DosingHeadPurgeService.CancelPurge();
      }

      // Leaving the context triggers OnLeaveContext, which clears _isWizardOpen and hides the
      // view.
      LeaveNavigationContext();
      CloseViewCallback.InvokeIfNotNull();
    }

    void LeaveNavigationContext()
    {
      // NavigationRoot.LeaveContext is not called directly but handed to the base
      // DispatchEventHandling.
      DispatchEventHandling(() =>
      {
        NavigationRoot.LeaveContext(ScopeKey);
      });
    }

    void OnVialDetectionMoveFinished(AsyncResult<DosingLiftConfigurationResult> vialDetectResult)
    {
      vialDetectResult.Handle(
        completedResult =>
        {
          _guiWorker.DoTask(() =>
          {
            // A move that finishes after the popup has closed is dropped here, so no message or
            // mode change follows.
            if (!_isWizardOpen)
            {
              return;
            }

            // Unable to move to detection position or move above detection zone is forbidden
            if (vialDetectResult.Result == DosingLiftConfigurationResult.NoVialDetected)
            {
              _dosingProcessFailureVisualizer.ShowNoVialDetectedCriticalMessage(false, () => HandleClosePopupCommand());
            }
            else if (vialDetectResult.Result == DosingLiftConfigurationResult.DosingPositionNotReachable)
            {
              _dosingProcessFailureVisualizer.ShowPositionNotReachableCriticalMessage(() => HandleClosePopupCommand());
            }
            else if (vialDetectResult.Result == DosingLiftConfigurationResult.DosingLiftOverload)
            {
              _dosingProcessFailureVisualizer.ShowDosingLiftOverloadCriticalMessage(() => HandleClosePopupCommand());
            }
            else if (vialDetectResult.Result == DosingLiftConfigurationResult.DosingLiftBlocked)
            {
              _dosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(() => HandleClosePopupCommand());
            }

            // Configuration mode is entered after any of these messages as well; the close action
            // passed to each message then closes the popup when the user dismisses it.
            SetPurgeConfigurationMode();
          });
        },
        canceledResult =>
        {
          // Do nothing
        },
        faultedResult =>
        {
          try
          {
            // Handle unexpected error case
            faultedResult.RethrowException();
          }
          catch (SpectraException)
          {
            Logger.Warn("Purge OnVialDetectionMoveFinished", faultedResult.Exception);
          }
        });
    }

    void OnPurgeFinished(AsyncResult<PurgeProcessAbortReason?> asyncResult)
    {
      // The completed branch only shows an optional message; closing is done by the separate task
      // scheduled below.
      asyncResult.Handle(
        completedResult =>
        {
          _guiWorker.DoTask(() =>
          {
            // A null reason means the purge ended without an abort, and the close below still
            // follows.
            if (completedResult.Result == null)
            {
              // Completed normally
              return;
            }

            // Warning message, terminate the purge and popup if a problem occured (tag error)
            switch (completedResult.Result.Value)
            {
              case PurgeProcessAbortReason.RfidTagError:
                ShowRfidTagErrorWarningMessage();
                break;

              // A pump error is shown by the pump's own system message.
              case PurgeProcessAbortReason.PumpError:
              case PurgeProcessAbortReason.None:
                break;

              default:
                // An unknown abort reason throws inside the GUI worker task instead of being
                // silently ignored.
                throw new NotSupportedException(
                  "Value '{0}' of '{1}' is not known.".FormatInvariant(completedResult.Result, typeof(PurgeProcessAbortReason)));
            }
          });
        },
        canceledResult =>
        {
          // Do nothing
        },
        faultedResult =>
        {
          try
          {
            // Handle unexpected error case
            faultedResult.RethrowException();
          }
          catch (SpectraException)
          {
            Logger.Warn("Purge OnPurgeFinished", faultedResult.Exception);
          }
        });

      // Scheduled whether the result was completed, cancelled or faulted. It clears IsPurgeRunning
      // before closing, so HandleClosePopupCommand does not call CancelPurge.
      _guiWorker.DoTask(() =>
      {
        if (!_isWizardOpen)
        {
          return;
        }

        IsPurgeRunning = false;

        HandleClosePopupCommand();
      });
    }

    void ShowRfidTagErrorWarningMessage()
    {
      var title = _localization.Translate("{PopupPurgeNotPossibleTitle}");
      var firstLine = _localization.Translate("{PopupPurgeNotPossibleDueToRfidErrorContent1}");
      var secondLine = _localization.Translate("{PopupPurgeNotPossibleDueToRfidErrorContent2}");

      // Offers Close and ServiceRequest; choosing ServiceRequest opens a second box with the
      // service contact information, and Close does nothing further.
      _messageBoxGuiService.ShowSmallMessageBox(title,
        MessageBoxIcon.Warning,
        null,
        new Workaction[] { Workaction.Close, Workaction.ServiceRequest },
        new TextArea[] { new TextArea(new TextElement(firstLine)), new TextArea(new TextElement(secondLine)) },
        workaction =>
        {
          if (workaction == Workaction.ServiceRequest)
          {
            var serviceRequestContactInfoTitle = _localization.Translate("{ServiceRequestContactInfoTitle}");
            _messageBoxGuiService.ShowServiceRequestMessageBox(serviceRequestContactInfoTitle);
          }
        });
    }

    void ShowInvalidHeadDataWarningMessage(System.Collections.Generic.List<DosingWorkflowValidationError> validationErrors)
    {
      var title = _localization.Translate("{PopupPurgeNotPossibleTitle}");
      var content = _localization.Translate("{PopupPurgeNotPossibleDueToInvalidDosingHeadFormatContent}");

      // Each error present adds its own bullet line to the base text. Example: with
      // InvalidCapillaryData and CorruptCapillaryData, two "\n- " lines are appended in that
      // order.
      if (validationErrors.Contains(DosingWorkflowValidationError.InvalidCapillaryData))
      {
        content += "\n- " + _localization.Translate("{PopupPurgeNotPossibleDueToInvalidDosingHeadDataContent}");
      }

      if (validationErrors.Contains(DosingWorkflowValidationError.InvalidCapillaryDataVersion))
      {
        content += "\n- " + _localization.Translate("{PopupPurgeNotPossibleDueToIncompatibleDataVersionContent}");
      }

      if (validationErrors.Contains(DosingWorkflowValidationError.CorruptCapillaryData))
      {
        content += "\n- " + _localization.Translate("{PopupPurgeNotPossibleDueToCorruptDosingHeadDataContent}");
      }

      // Only a Close button is offered and its callback is empty; the caller closes the popup
      // right after showing this box.
      _messageBoxGuiService.ShowSmallMessageBox(
        title,
        MessageBoxIcon.Warning,
        null,
        new Workaction[] { Workaction.Close },
        new TextArea[] {new TextArea(new TextElement(content)), }, 
        workaction =>
      {
      });
    }

    void SetMovingDosingHeadMode()
    {
      IsMovementToDosingPositionRunning = true;
      // The status texts for this mode and the two below are translated through the static
      // LocalizationHelper, not through the injected _localization.
      StatusBarText = LocalizationHelper.Translate("{PurgeLiquidDosingMoveToDosingPositionPopupDescriptionMessage}");
    }

    void SetPurgeConfigurationMode()
    {
      IsMovementToDosingPositionRunning = false;
      IsPurgeConfigurationVisible = true;
      StatusBarText = LocalizationHelper.Translate("{PurgeLiquidDosingConfigurePurgePopupDescriptionMessage}");
    }

    void SetPurgeInProgressMode()
    {
      IsPurgeRunning = true;
      StatusBarText = LocalizationHelper.Translate("{PurgeLiquidDosingPurgeInProgressPopupDescriptionMessage}");
    }

    void SaveWithinTransaction(Action saveAction)
    {
      // Complete is reached only if saveAction returns without throwing, so a failing save leaves
      // the scope uncompleted when it is disposed.
      using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
      {
        saveAction.Invoke();

        transactionScope.Complete();
      }
    }

    void ApplyPurgeDuration(int newPurgeDuration)
    {
      SaveWithinTransaction(
        () =>
        {
          var auditTrailParameters = new List<AuditTrailParameter>();

          // The change is checked again inside the transaction, so the setting is written and
          // audited only if the stored value still differs. Example: 20 changed to 30 records the
          // old value 20 and the new value 30.
          if (SystemSettings.ModulesDosing.PurgeDuration != newPurgeDuration)
          {
            auditTrailParameters.Add(
              AuditTrailParameterHelper.GenerateAuditTrailParameter(
                  "PurgeDuration",
                  SystemSettings.ModulesDosing.PurgeDuration,
                  newPurgeDuration));

            SystemSettings.ModulesDosing.PurgeDuration = newPurgeDuration;
          }

          // An audit entry is written only when at least one parameter actually changed, so a save
          // with no change leaves no trail.
          if (auditTrailParameters.Count > 0)
          {
            var auditTrailEntry = new AuditTrailEntry(
              "{ModuleSettingsPumpDevicesSettingsChangedAuditTrailAction}",
              ActionType.Change,
              auditTrailParameters);

            _auditTrailService.AddEntry(auditTrailEntry);
          }
        });
    }
  }
}
