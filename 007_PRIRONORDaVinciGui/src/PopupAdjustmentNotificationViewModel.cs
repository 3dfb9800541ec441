/*
 * Shows a popup for one adjustment system message and turns its type into a title, icon,
 * description, values and a set of visible actions. The base class calls UpdateProperties, which
 * requires the SystemMessage to be an AdjustmentSystemMessage, stores it and subscribes to its
 * changes; each change recomputes the texts and action flags on the dispatcher thread. While the
 * popup is in context, any property change of the adjustment service closes it, and clock changes
 * refresh the elapsed due time. The primary action starts an adjustment, the postpone command asks
 * the launcher to postpone, and the block command asks for confirmation before marking the balance
 * as blocked manually.
 */
namespace PRIRONOR.DaVinci.Gui
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;

  using log4net;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.BusinessLogic.Application;
  using PRIRONOR.DaVinci.BusinessLogic.Helpers;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
  using PRIRONOR.DaVinci.BusinessLogic.Settings;
  using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
  using PRIRONOR.DaVinci.BusinessLogic.Time;
  using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
  using PRIRONOR.DaVinci.BusinessLogic.Utilities;
  using PRIRONOR.DaVinci.BusinessLogic.Weighing;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices;
  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.DaVinci.Gui.Navigation;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.GuiFramework.Navigation;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.Input;
  using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;

  public class PopupAdjustmentNotificationViewModel : PopupNotificationViewModelBase
  {
    #region Static Fields

    /// <summary>
    /// Shared by all instances; the static constructor registers the bindable property names on it
    /// before any instance is built.
    /// </summary>
    private static readonly ITypeDescriptor<PopupAdjustmentNotificationViewModel> TypeDescriptor =
      GetTypeDescriptor<PopupAdjustmentNotificationViewModel>();

    /// <summary>
    /// Custom workaction for the block confirmation box; BlockBalanceMessageBoxResultCallback
    /// compares the returned workaction against this same static instance to recognise the block
    /// choice.
    /// </summary>
    private static readonly Workaction BlockBalanceWorkaction = new Workaction(
      "{BlockBalanceMessageBoxWorkActionBlockBalance}", true, "block_workaction_re", "block_workaction_prim_re");

    private static readonly ILog Log = LogManager.GetLogger(typeof(PopupAdjustmentNotificationViewModel));

    /// <summary>
    /// Registers the bound properties once per type. The setters below raise the same string names,
    /// so renaming a property means changing its name here as well.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static PopupAdjustmentNotificationViewModel()
    {
      MapProperties(TypeDescriptor);
      TypeDescriptor.MapProperty(
        "LastExecution", model => model.LastExecution);

      TypeDescriptor.MapProperty(
        "HasOneStandardWorkaction",
        model => model.HasOneStandardWorkaction);
      TypeDescriptor.MapProperty(
        "ShowBackAction",
        model => model.ShowBackAction);

      TypeDescriptor.MapProperty(
        "ShowBlockAction",
        model => model.ShowBlockAction);

      TypeDescriptor.MapProperty(
        "ShowPostponementAction",
        model => model.ShowPostponementAction);

      TypeDescriptor.MapProperty(
        "PostponeAdjustmentCommand", model => model.PostponeAdjustmentCommand);
      TypeDescriptor.MapProperty(
        "BlockCommand", model => model.BlockCommand);
    }

    #endregion

    #region Fields

    /// <summary>
    /// Only inserted into the text returned by AutomaticExecutionTime; nothing in this class runs a
    /// timer with it.
    /// </summary>
    private const int AutomaticExcutionTime = 1;
    /// <summary>
    /// Only fills the due-message description texts; HandlePostponeAdjustmentCommand calls
    /// PostponeAdjustment without passing this value.
    /// </summary>
    private const int PostponementInMinutes = 60;

    /// <summary>
    /// Written only through the AdjustmentSystemMessage property, so the PropertyChanged
    /// subscription always follows the stored instance.
    /// </summary>
    private AdjustmentSystemMessage _adjustmentSystemMessage;
    private bool _hasOneStandardWorkaction;
    private bool _showBackAction;
    private bool _showBlockAction;
    private bool _showPostponementAction;
    /// <summary>
    /// The three services are resolved once in the constructor and kept for the instance's
    /// lifetime.
    /// </summary>
    private readonly IDaVinciApplication _daVinciApplication;
    private readonly IAdjustmentService _adjustmentService;
    private readonly IAdjustmentMonitor _adjustmentMonitor;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates both commands and resolves the services from the service locator; no message is
    /// known yet, so all message-dependent values wait for UpdateProperties.
    /// </summary>
    public PopupAdjustmentNotificationViewModel(IContext context, INavigationRoot navigationRoot)
      : base(TypeDescriptor, context, navigationRoot)
    {
      PostponeAdjustmentCommand = new RelayCommand(HandlePostponeAdjustmentCommand);
      BlockCommand = new RelayCommand(HandleBlockCommand);
      _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
      _adjustmentMonitor = ServiceLocator.Default.GetInstance<IAdjustmentMonitor>();


      _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
    }

    #endregion

    #region Public Properties

    public ICommand PostponeAdjustmentCommand { get; private set; }
    public ICommand BlockCommand { get; private set; }

    [SuppressMessage(
      "Microsoft.Performance",
      "CA1822:MarkMembersAsStatic",
      Justification = "Bound properties cannot be static.")]
    public string AutomaticExecutionTime
    {
      get
      {
        // The constant is passed as a format argument to the translated text.
        return LocalizationHelper.Translate("{PopupAdjustmentNotificationAutomaticExecutionValue}", AutomaticExcutionTime);
      }
    }

    public string TriggerValue
    {
      get
      {
        // Temperature and time triggers get formatted values; any other trigger shows its
        // translated enum name. The field is read directly, so a message must already be set by
        // UpdateProperties.
        switch (_adjustmentSystemMessage.Trigger)
        {
          case AdjustmentTrigger.Temperature:
            return TemperatureChangeValue;
          case AdjustmentTrigger.Time:
            return DueTimeValue;
          default:
            return ValueTranslator.Translate(_adjustmentSystemMessage.Trigger);
        }
      }
    }

    public string DueTimeValue
    {
      get
      {
        // Uses the monitor's current due time, so the text changes when the monitor's due time
        // changes; OnEnterContext raises this name to refresh it.
        return LocalizationHelper.Translate(
          "{PopupAdjustmentNotificationTimeTriggerValue}", _adjustmentMonitor.DueTime.ToTimeString());
      }
    }

    public bool IsDueMessage
    {
      get
      {
        return AdjustmentSystemMessage.MessageType == AdjustmentSystemMessageType.Due;
      }
    }

    public bool IsAdjustmentExecuting
    {
      get
      {
        return _adjustmentService.IsExecuting;
      }
    }

    /// <summary>
    /// Only the as-found and as-left failures count as test results; due, tolerance and general
    /// failures do not.
    /// </summary>
    public bool IsTestResultMessage
    {
      get
      {
        return AdjustmentSystemMessage.MessageType == AdjustmentSystemMessageType.AsFoundFailure
               || AdjustmentSystemMessage.MessageType == AdjustmentSystemMessageType.AsLeftFailure;
      }
    }

    public string DueSince
    {
      get
      {
        // Whole minutes since the due time, truncated by the int cast: due at 10:00 and now
        // 11:30:40 gives 90.67 minutes, shown as 90.
        return LocalizationHelper.Translate(
          "{PopupAdjustmentNotificationDueTimeValue}", (int)(DateTime.Now - _adjustmentMonitor.DueTime).TotalMinutes);
      }
    }

    public string LimitLabel
    {
      get
      {
        // Only test failures get a limit label. An unlisted message type throws, so a new enum
        // value must be added to this switch.
        switch (AdjustmentSystemMessage.MessageType)
        {
          case AdjustmentSystemMessageType.AsFoundFailure:
          case AdjustmentSystemMessageType.AsLeftFailure:
            return LocalizationHelper.Translate("{GlobalAdjustmentErrorLimit}");
          case AdjustmentSystemMessageType.Due:
          case AdjustmentSystemMessageType.GeneralFailure:
          case AdjustmentSystemMessageType.SystemTolerance:
            return string.Empty;
          default:
            throw new InvalidOperationException("Unknown message type " + AdjustmentSystemMessage.MessageType);
        }
      }
    }

    public string LimitValue
    {
      get
      {
        switch (AdjustmentSystemMessage.MessageType)
        {
          case AdjustmentSystemMessageType.Due:
            return string.Empty;

          case AdjustmentSystemMessageType.AsFoundFailure:
          case AdjustmentSystemMessageType.AsLeftFailure:
            // Reads only the newest internal adjustment, passed or failed; a count of 1 means at
            // most one record.
            var data = _adjustmentService.FilterNewestByOutcomeAndType(
              new[] { AdjustmentOutcome.Passed, AdjustmentOutcome.Failed },
              new[] { AdjustmentType.Internal },
              1);
            // When no record is found, a warning is logged and the not-available text is shown
            // instead of failing the binding.
            if (data.Any())
            {
              var adjustment = data.First();
              // The precision comes from the adjusted value of the same record; the checked cast
              // throws OverflowException if it lies outside 0 to 255.
              return WeightHelper.GetFormattedWeight(adjustment.ErrorToleranceValue, checked((byte)BaseAdjustment.GetAdjustmentCorrectionPrecision(adjustment.AdjustedValue))) + " %";
            }

            Log.Warn("LimitValue: AdjustmentData not available.");
            return LocalizationHelper.Translate("{GlobalValueNotAvailable}");
          case AdjustmentSystemMessageType.GeneralFailure:
          case AdjustmentSystemMessageType.SystemTolerance:
            return LocalizationHelper.Translate("{GlobalValueNotAvailable}");
          default:
            throw new InvalidOperationException("Unknown message type " + AdjustmentSystemMessage.MessageType);
        }
      }
    }

    public string DeviationValue
    {
      get
      {
        // Unlike LimitValue, unlisted message types do not throw here; they leave the switch and
        // get the not-available text.
        switch (AdjustmentSystemMessage.MessageType)
        {
          case AdjustmentSystemMessageType.AsFoundFailure:
            var afData = _adjustmentMonitor.LatestNotCanceledResultData;
            // A missing as-found deviation breaks out of the switch and also ends with the
            // not-available text; the as-left case below works the same way.
            if (afData.AsFoundDeviation != null)
            {
              return GetDeviationValueText(afData, afData.AsFoundDeviation.Value);
            }
            break;
          case AdjustmentSystemMessageType.AsLeftFailure:
            var alData = _adjustmentMonitor.LatestNotCanceledResultData;
            if (alData.AsLeftDeviation != null)
            {
              return GetDeviationValueText(alData, alData.AsLeftDeviation.Value);
            }
            break;
        }
        return LocalizationHelper.Translate("{GlobalValueNotAvailable}");
      }
    }

    /// <summary>
    /// Shared by both deviation cases so they format with the precision taken from the result's
    /// adjusted value, followed by a percent sign.
    /// </summary>
    private static string GetDeviationValueText(AdjustmentData resultData, decimal deviationValue)
    {
      return WeightHelper.GetFormattedWeight(deviationValue, checked((byte)BaseAdjustment.GetAdjustmentCorrectionPrecision(resultData.AdjustedValue))) + " %";
    }

    [SuppressMessage(
      "Microsoft.Performance",
      "CA1822:MarkMembersAsStatic",
      Justification = "Bound properties cannot be static.")]
    public string DisabledPrimaryWorkactionIcon
    {
      get
      {
        // A due message offers a start action and every other type a retry, matching the two
        // labels chosen in UpdateActionsVisibility; the two icon properties below follow the same
        // rule.
        return IsDueMessage ?
          PathProvider.GetIconPath("start_workaction_prim_di") :
          PathProvider.GetIconPath("retry_workaction_prim_di");
      }
    }

    [SuppressMessage(
      "Microsoft.Performance",
      "CA1822:MarkMembersAsStatic",
      Justification = "Bound properties cannot be static.")]
    public string PressedPrimaryWorkactionIcon
    {
      get
      {
        return IsDueMessage ?
          PathProvider.GetIconPath("start_workaction_prim_pr") :
          PathProvider.GetIconPath("retry_workaction_prim_pr");
      }
    }

    [SuppressMessage(
      "Microsoft.Performance",
      "CA1822:MarkMembersAsStatic",
      Justification = "Bound properties cannot be static.")]
    public string RegularPrimaryWorkactionIcon
    {
      get
      {
        return IsDueMessage ?
          PathProvider.GetIconPath("start_workaction_prim_re") :
          PathProvider.GetIconPath("retry_workaction_prim_re");
      }
    }

    [SuppressMessage(
      "Microsoft.Performance",
      "CA1822:MarkMembersAsStatic",
      Justification = "Bound properties cannot be static.")]
    public string TemperatureChangeValue
    {
      get
      { 
        // The loadcell settings are resolved on each read, so the current temperature trigger
        // deviation is shown.
        return LocalizationHelper.Translate(
          "{PopupAdjustmentNotificationTemperatureTriggerValue}", ServiceLocator.Default.GetInstance<ILoadcellSettings>().FactTemperatureTriggerDeviation);
      }
    }

    public string LastExecution
    {
      get
      {
        // With no successful execution recorded, the not-available text is shown instead of a
        // date.
        return _adjustmentService.AdjustmentConfiguration.LastExecutedSuccessfully == null ?
          LocalizationHelper.Translate("{GlobalValueNotAvailable}") :
          _adjustmentService.AdjustmentConfiguration.LastExecutedSuccessfully.Value.ToDateTimeString();
      }
    }

    public bool IsTimeTrigger
    {
      get
      {
        return _adjustmentSystemMessage.Trigger == AdjustmentTrigger.Time;
      }
    }

    public bool IsTemperatureTrigger
    {
      get
      {
        return _adjustmentSystemMessage.Trigger == AdjustmentTrigger.Temperature;
      }
    }

    public bool HasOneStandardWorkaction
    {
      get
      {
        return _hasOneStandardWorkaction;
      }

      private set
      {
        // Like the three flags below, the change event is raised only when the value actually
        // changes, so repeated updates with the same result cause no rebinding.
        if (_hasOneStandardWorkaction == value)
        {
          return;
        }

        _hasOneStandardWorkaction = value;
        OnPropertyChanged("HasOneStandardWorkaction");
      }
    }

    public bool ShowBackAction
    {
      get
      {
        return _showBackAction;
      }

      private set
      {
        if (_showBackAction == value)
        {
          return;
        }

        _showBackAction = value;
        OnPropertyChanged("ShowBackAction");
      }
    }

    public bool ShowBlockAction
    {
      get
      {
        return _showBlockAction;
      }

      private set
      {
        if (_showBlockAction == value)
        {
          return;
        }

        _showBlockAction = value;
        OnPropertyChanged("ShowBlockAction");
      }
    }

    public bool ShowPostponementAction
    {
      get
      {
        return _showPostponementAction;
      }

      private set
      {
        if (_showPostponementAction == value)
        {
          return;
        }

        _showPostponementAction = value;
        OnPropertyChanged("ShowPostponementAction");
      }
    }
    #endregion

    /// <summary>
    /// The subscriptions added here are removed in OnLeaveContext, so the handlers only run while
    /// the popup is in context. The two notifications refresh texts that depend on the clock and on
    /// the monitor rather than on fields of this class.
    /// </summary>
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      base.OnEnterContext(navigationTicket);
      _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
      OnPropertyChanged("DueTimeValue");
      OnPropertyChanged("DueSince");
      ServiceLocator.Default.GetInstance<IDateTimeService>().TimeChanged += OnDateTimeServiceTimeChanged;
    }

    /// <summary>
    /// Must remove exactly the handlers added in OnEnterContext, each on the same service it was
    /// added to.
    /// </summary>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      base.OnLeaveContext(navigationTicket);
      _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
      ServiceLocator.Default.GetInstance<IDateTimeService>().TimeChanged -= OnDateTimeServiceTimeChanged;
    }
    /// <summary>
    /// Any property change of the adjustment service, whatever its name, closes the popup. A call
    /// from another thread is posted to the dispatcher, where the method re-enters itself and
    /// CheckAccess is true.
    /// </summary>
    private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (Dispatcher.CheckAccess())
      {
        ClosePopup();
        return;
      }

      Dispatcher.BeginInvoke(() => OnAdjustmentServicePropertyChanged(sender, e));
    }

    protected override string ViewKey
    {
      get
      {
        return ViewKeys.PopupAdjustmentNotification;
      }
    }

    /// <summary>
    /// Throws if the base class holds any other message type; storing the message also subscribes
    /// to its changes before the properties are derived.
    /// </summary>
    protected override void UpdateProperties()
    {
      var adjustmentSystemMassage = SystemMessage as AdjustmentSystemMessage;
      if (adjustmentSystemMassage == null)
      {
        throw new InvalidOperationException("SystemMessage in not of type AdjustmentSystemMessage");
      }

      AdjustmentSystemMessage = adjustmentSystemMassage;
      UpdateAdjustmentSystemMessageProperties();
    }

    /// <summary>
    /// Returns early when no message is stored, for example after ReleaseResources has cleared it.
    /// </summary>
    private void UpdateAdjustmentSystemMessageProperties()
    {
      if (AdjustmentSystemMessage == null)
      {
        return;
      }

      // An unlisted type leaves title, icon and description unchanged here;
      // UpdateActionsVisibility then throws for it.
      switch (AdjustmentSystemMessage.MessageType)
      {
        case AdjustmentSystemMessageType.Due:
          TitleIcon = PathProvider.GetIconPath("system_warning_re_wa");
          Title = LocalizationHelper.Translate("{PopupAdjustmentNotificationDueTitel}");
          // The postponement condition is evaluated here directly, because
          // UpdateActionsVisibility updates ShowPostponementAction only after this switch.
          Description = IsAdjustmentStartAllowed && !_adjustmentMonitor.IsPostponed ?
            LocalizationHelper.Translate("{PopupAdjustmentNotificationMessage}", PostponementInMinutes) :
            LocalizationHelper.Translate("{PopupAdjustmentNotificationPostponedMessage}", PostponementInMinutes);
          break;
        case AdjustmentSystemMessageType.SystemTolerance:
          TitleIcon = PathProvider.GetIconPath("system_critical_re_no");
          Title = LocalizationHelper.Translate("{PopupAdjustmentNotificationLimitViolationTitel}");
          Description = LocalizationHelper.Translate("{PopupAdjustmentSystemLimitsNotificationMessage}");
          break;
        case AdjustmentSystemMessageType.AsFoundFailure:
          TitleIcon = PathProvider.GetIconPath("system_critical_re_no");
          Title = LocalizationHelper.Translate("{PopupAdjustmentNotificationFailedTestTitel}");
          Description = LocalizationHelper.Translate("{PopupAdjustmentAsFoundFailedNotificationMessage}");
          break;
        case AdjustmentSystemMessageType.AsLeftFailure:
          TitleIcon = PathProvider.GetIconPath("system_critical_re_no");
          Title = LocalizationHelper.Translate("{PopupAdjustmentNotificationFailedTestTitel}");
          Description = LocalizationHelper.Translate("{PopupAdjustmentAsLeftFailedNotificationMessage}");
          break;
        case AdjustmentSystemMessageType.GeneralFailure:
          TitleIcon = PathProvider.GetIconPath("system_critical_re_no");
          Title = LocalizationHelper.Translate("{PopupAdjustmentNotificationGeneralFailureTitel}");
          Description = LocalizationHelper.Translate("{PopupAdjustmentNotificationGeneralFailureMessage}");
          break;
      }

      UpdateActionsVisibility();
    }

    /// <summary>
    /// Without user management, every session counts as logged in; with it, a GUI user must be set.
    /// </summary>
    private bool IsLoggedIn
    {
      get
      {
        return !SystemSettings.Security.UserManagementEnabled || _daVinciApplication.GuiUser != null;
      }
    }

    /// <summary>
    /// True only when a user counts as logged in, the configured type may be started and no
    /// adjustment is running; both the due description and the postponement flag depend on it.
    /// </summary>
    private bool IsAdjustmentStartAllowed
    {
      get
      {
        var adjustmentType = _adjustmentService.AdjustmentConfiguration.AdjustmentType;
        // Internal adjustments need no permission; external adjustments need the
        // ExecuteManualAdjustment permission. Any other adjustment type is never allowed to start.
        var isAdjustmentTypePermitted = adjustmentType == AdjustmentType.Internal
                                 || (adjustmentType == AdjustmentType.External 
                                 && ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ExecuteManualAdjustment));
        return IsLoggedIn && isAdjustmentTypePermitted && !_adjustmentService.IsExecuting;
      }
    }

    private void UpdateActionsVisibility()
    {
      // An empty label is what this class sets whenever an adjustment cannot be started or is
      // already running.
      if (_adjustmentService.IsExecuting || !IsAdjustmentStartAllowed)
      {
        PrimaryActionLabel = string.Empty;
      }
      else
      {
        PrimaryActionLabel = IsDueMessage
          ? LocalizationHelper.Translate("{PopupAdjustmentNotificationWorkActionStartAdjustment}")
          : LocalizationHelper.Translate("{GlobalMessageBoxWorkactionRetry}");
      }

      // The back action follows the base class flag for returning to the message summary.
      ShowBackAction = ReturnToSystemMessageSummary;

      switch (AdjustmentSystemMessage.MessageType)
      {
        case AdjustmentSystemMessageType.SystemTolerance:
        case AdjustmentSystemMessageType.AsFoundFailure:
        case AdjustmentSystemMessageType.AsLeftFailure:
        case AdjustmentSystemMessageType.GeneralFailure:
          ShowPostponementAction = false;
          // Blocking is offered only to a logged-in user, while no adjustment runs, when the
          // configuration blocks on error and the balance is currently unblocked.
          ShowBlockAction = IsLoggedIn 
            && !_adjustmentService.IsExecuting 
            && _adjustmentService.AdjustmentConfiguration.BlockOnError
            && ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState == BlockState.Unblocked;
          // For failure types this is true only while an adjustment is executing.
          HasOneStandardWorkaction = _adjustmentService.IsExecuting;
          break;
        case AdjustmentSystemMessageType.Due:
          ShowPostponementAction = IsAdjustmentStartAllowed && !_adjustmentMonitor.IsPostponed;
          ShowBlockAction = false;
          // True unless both back and postponement are shown: back shown but no postponement gives
          // true, both shown gives false.
          HasOneStandardWorkaction = !ShowBackAction || !ShowPostponementAction;
          break;
        default:
          throw new InvalidOperationException(StringHelper.Format("MessageType {0} is unknown.", AdjustmentSystemMessage.MessageType));
      }
    }

    /// <summary>
    /// Changes on the stored message re-derive all texts and flags, using the same dispatcher
    /// re-entry as OnAdjustmentServicePropertyChanged.
    /// </summary>
    private void AdjustmentSystemMessageOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        if (Dispatcher.CheckAccess())
        {
            UpdateAdjustmentSystemMessageProperties();
            return;
        }

        Dispatcher.BeginInvoke(() => AdjustmentSystemMessageOnPropertyChanged(sender, propertyChangedEventArgs));
    }

    /// <summary>
    /// Unlike the other handlers, this always posts to the dispatcher, even when already on that
    /// thread.
    /// </summary>
    private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
    {
      // Event handling must be invoked on main thread to update 
      // binded controls
      Dispatcher.BeginInvoke(() => OnPropertyChanged("DueSince"));
    }
    /// <summary>
    /// The popup closes right after the request; the displayed texts are not recomputed first.
    /// </summary>
    private void HandlePostponeAdjustmentCommand()
    {
        ServiceLocator.Default.GetInstance<IAdjustmentLauncher>().PostponeAdjustment();
        ClosePopup();
    }

    /// <summary>
    /// The popup view is hidden, not closed, so the Back result in
    /// BlockBalanceMessageBoxResultCallback can show it again.
    /// </summary>
    private void HandleBlockCommand()
    {
      HideView(ViewKeys.PopupAdjustmentNotification);
      ServicesExtensions.ShowExtraSmallMessageBoxStandalone(
        this,
        LocalizationHelper.Translate("{BlockBalanceMessagBoxTitle}"),
        MessageBoxIcon.Warning,   // Type Warning 1) Shows red border for Title 2) Sets HasFooter for ViewModel accordingly
        BlockBalanceWorkaction,
        new[] { Workaction.Back },
        LocalizationHelper.Translate("{BlockBalanceMessagBoxMessage}"),
        BlockBalanceMessageBoxResultCallback);
    }

    /// <summary>
    /// Back reopens the hidden popup; the block workaction closes it and sets the balance to
    /// blocked manually. Any other result does nothing.
    /// </summary>
    private void BlockBalanceMessageBoxResultCallback(Workaction workaction)
    {
      if (workaction == Workaction.Back)
      {
        ShowView(ViewKeys.PopupAdjustmentNotification, new NavigationTicket());
      }
      else if (workaction == BlockBalanceWorkaction)
      {
        ClosePopup();
        ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState = BlockState.BlockedManually;
      }
    }

    /// <summary>
    /// Throws when no message is stored or the adjustment service is not registered. Passes the
    /// trigger and whether the message is an as-found failure, then closes the popup.
    /// </summary>
    private void StartAdjustment()
    {
      if (_adjustmentSystemMessage == null || !ServiceLocator.Default.ContainsRegistration<IAdjustmentService>())
      {
        throw new InvalidOperationException("Adjustment service is not registered in IOC or system message is null");
      }

      ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().Start(
        _adjustmentSystemMessage.Trigger, 
        AdjustmentSystemMessage.MessageType == AdjustmentSystemMessageType.AsFoundFailure);
      ClosePopup();
    }

    protected override void OnPrimaryAction()
    {
      StartAdjustment();
    }

    /// <summary>
    /// Setting null also removes the handler from the previous message through the property setter.
    /// </summary>
    protected override void ReleaseResources()
    {
      AdjustmentSystemMessage = null;
    }

    private AdjustmentSystemMessage AdjustmentSystemMessage
    {
      get
      {
        return _adjustmentSystemMessage;
      }

      // The old message is unsubscribed before the new one is stored, so at most one message's
      // handler is attached; assigning the same instance again returns early and avoids a double
      // subscription.
      set
      {
          if (_adjustmentSystemMessage == value)
          {
              return;
          }

          if (AdjustmentSystemMessage != null)
          {
              AdjustmentSystemMessage.PropertyChanged -= AdjustmentSystemMessageOnPropertyChanged;
          }

          _adjustmentSystemMessage = value;
          if (AdjustmentSystemMessage != null)
          {
              AdjustmentSystemMessage.PropertyChanged += AdjustmentSystemMessageOnPropertyChanged;
          }
      }
    }
  }
}
