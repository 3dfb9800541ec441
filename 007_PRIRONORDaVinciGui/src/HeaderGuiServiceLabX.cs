namespace PRIRONOR.DaVinci.Gui
{
   using System;
   using System.ComponentModel;

   using JetBrains.Annotations;

   using PRIRONOR.DaVinci.Base;
   using PRIRONOR.DaVinci.Base.Ioc;
   using PRIRONOR.DaVinci.BusinessLogic.Application;
   using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
   using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
   using PRIRONOR.DaVinci.BusinessLogic.Settings;
   using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
   using PRIRONOR.DaVinci.Gui.GuiServices.Header;
   using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
   using PRIRONOR.DaVinci.LabXContracts.Midl;
   using PRIRONOR.Spectra.BaseFramework;

   /// <summary>
   /// Responsible forAll presentation related code for the header in application mode.
   /// </summary>
   internal class HeaderGuiServiceLabX : HeaderGuiServiceBase, ILabXGuiContentService
   {
      #region Constants and Fields

      /// <summary>
      /// The balance settings
      /// </summary>
      private readonly IBalanceSettings _balanceSettings;


      /// <summary>
      /// The da vinci application.
      /// </summary>
      private readonly IDaVinciApplication _daVinciApplication;

      /// <summary>
      /// Used only to suppress the inclinometer wizard while the remote software shows its login
      /// view.
      /// </summary>
      private readonly IApplicationGuiStateProvider _applicationGuiStateProvider;

      /// <summary>
      /// The leveling monitor.
      /// </summary>
      private readonly ILevelingMonitor _levelingMonitor;

      /// <summary>
      /// The flyIn gui service.
      /// </summary>
      private readonly IFlyInGuiService _flyInGuiService;

      /// <summary>
      ///  The terminal speaker.
      /// </summary>
      private ITerminalSpeaker _terminalSpeaker;

      /// <summary>
      /// Indicates whether the system message button is visible
      /// </summary>
      private bool _systemStateIsButtonVisible;

      /// <summary>
      /// Describes the system message state
      /// </summary>
      private SystemStateSeverity _systemStateSeverity;

      /// <summary>
      /// Indicates whether system status feature is enabled
      /// </summary>
      private bool _isSystemStateEnabled;
      /// <summary>
      /// The global properties
      /// </summary>
      private IGlobalProperties _globalProperties;

      #endregion

      #region Properties

      /// <summary>
      /// Gets a value indicating whether we are in any state of LabX application.
      /// </summary>
      private bool InLabX
      {
         get
         {
            // Every remote-facing setter checks this and ignores the call outside a
            // remote-controlled state, logging an error instead.
            return _daVinciApplication.OperationState.IsLabXState();
         }
      }

      #endregion

      #region Constructors and Destructors

      /// <summary>
      /// Initializes a new instance of the <see cref="HeaderGuiServiceLabX "/> class.
      /// </summary>
      /// <param name="balanceSettings">
      /// The balance Settings.
      /// </param>
      public HeaderGuiServiceLabX(IBalanceSettings balanceSettings)
      {
         // The settings are injected and null-checked, while all other collaborators come from the
         // service locator, so those must already be registered when this service is built.
         _balanceSettings = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
         _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
         _applicationGuiStateProvider = ServiceLocator.Default.GetInstance<IApplicationGuiStateProvider>();
         _levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
         _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
         _globalProperties = ServiceLocator.Default.GetInstance<IGlobalProperties>();
      }

      /// <summary>
      /// Copies the current date and time texts once, because the change handler only reacts to
      /// later notifications.
      /// </summary>
      private void InitializeDateTime()
      {
         DateNow = _globalProperties.DateNow;
         TimeNow = _globalProperties.TimeNow;
         TimeNowWithoutAmPm = _globalProperties.TimeNowWithoutAmPm;
         AmPm = _globalProperties.AmPm;
      }
      #endregion

      #region Methods

      /// <summary>
      /// Resets the properties to default
      /// </summary>
      protected override void OnResetPropertiesToDefault()
      {
         // Line2 is reset together with Line1 so a stale subtitle never survives a reset.
         Line1 = Line2 = string.Empty;
         IsTwoLineLayout = false;
         IsBalanceInLevel = true;
         SystemMessageCount = 0;
         SystemMessageState = SystemMessageState.NoMessage;
         DateOverlayState = DateOverlayState.Hidden;
         IsTopFlyInCollapsed = false;
         // The right fly-in starts collapsed and the top one expanded, unlike the no-op variant,
         // where both are collapsed.
         IsRightFlyInCollapsed = true;
         // TaskState is held as the enum name text, the same form the header icon setter writes.
         TaskState = GuiServices.Header.TaskState.Standard.ToString();
         TaskStateIconPath = string.Empty;
      }

      /// <summary>
      /// This variant takes nothing from the configuration; the computations it carries are used
      /// only by the standalone variant.
      /// </summary>
      protected override void OnConfigure(HeaderGuiServiceConfiguration configuration)
      {
      }

      public override void ShowSystemMessages()
      {
         if (!IsStarted)
         {
            Log.Error("Start Header Gui Service first.");
            return;
         }

         // The remote side is notified only while it reports the system status button as visible,
         // so a tap on a hidden button does nothing.
         if (_systemStateIsButtonVisible)
         {
            ServiceLocator.Default.GetInstance<ILabXGuiNotifier>().SendSystemStatusButtonNotification();
         }
      }

      public override void ShowDateOverlay()
      {
         DateOverlayState = DateOverlayState.Visible;
      }

      public override void ShowInclinometerWizard()
      {
         if (!IsStarted)
         {
            Log.Error("Start Header Gui Service first.");
            return;
         }

         // Opening the wizard from the remote login view is ignored; in any other view the remote
         // side is asked to start it.
         if (_applicationGuiStateProvider.IsLabXViewNavigated && _applicationGuiStateProvider.NavigatedLabXView == NavigatedLabXView.Login)
         {
            return;
         }

         ServiceLocator.Default.GetInstance<ILabXGuiNotifier>().SendStartInclinometerWizardButtonNotification();
      }
      #region ILabXGuiService

      /// <summary>
      /// Sets the system state severity for LabX terminal.
      /// </summary>
      /// <param name="labXSystemState">
      /// LabX system state
      /// </param>
      public void SetSystemState([NotNull] LabXSystemState labXSystemState)
      {
         if (!InLabX)
         {
            Log.Error("Not in LabX.");
            return;
         }

         // All three values are stored before the state update and the sound, because both read
         // the stored fields rather than the argument.
         _systemStateSeverity = labXSystemState.SystemStateSeverity;
         _systemStateIsButtonVisible = labXSystemState.SystemStateIsButtonVisible;
         SystemMessageCount = labXSystemState.SystemStateMessageCount;

         UpdateSystemMessageState();
         // A sound plays on every call with a visible button, even when the severity is unchanged,
         // so repeated identical states sound again.
         PlaySound();
      }

      /// <summary>
      /// Plays notification sound.
      /// </summary>
      private void PlaySound()
      {
         // The speaker is fetched only in OnStart, so this guard keeps a call before start away
         // from a null speaker.
         if (!IsStarted)
         {
            Log.Error("Start Header Gui Service first.");
            return;
         }

         if (!_systemStateIsButtonVisible)
         {
            return;
         }

         // Undefined severity and any other value fall through silently; each sound also depends
         // on its own balance setting.
         switch (_systemStateSeverity)
         {
            case SystemStateSeverity.Info:
               if (_balanceSettings.PlaySoundOnInfo)
               {
                  _terminalSpeaker.PlayInfoSound();
               }

               break;
            case SystemStateSeverity.Warning:
               if (_balanceSettings.PlaySoundOnWarning)
               {
                  _terminalSpeaker.PlayWarningSound();
               }

               break;
            case SystemStateSeverity.Error:
               if (_balanceSettings.PlaySoundOnError)
               {
                  _terminalSpeaker.PlayErrorSound();
               }

               break;
         }
      }

      /// <summary>
      /// Updates the system message state to be presented.
      /// </summary>
      private void UpdateSystemMessageState()
      {
         // Disabled shows no message at all; enabled with a hidden button maps to Undefined, which
         // also gives NoMessage. Severity is shown only when both are true.
         SystemMessageState = _isSystemStateEnabled ? Convert(_systemStateIsButtonVisible ? _systemStateSeverity : SystemStateSeverity.Undefined) : SystemMessageState.NoMessage;
      }

      /// <summary>
      /// Converts LabX system state severity to appropriate system message state.
      /// </summary>
      /// <param name="severity">
      /// Severity to be converted.
      /// </param>
      /// <returns>
      /// System message state matching severity from parameter.
      /// </returns>
      internal static SystemMessageState Convert(SystemStateSeverity severity)
      {
         // Any unlisted severity throws rather than mapping to a default, so a new enum value must
         // be added here.
         switch (severity)
         {
            case SystemStateSeverity.Undefined:
               return SystemMessageState.NoMessage;
            case SystemStateSeverity.Info:
               return SystemMessageState.Info;
            case SystemStateSeverity.Warning:
               return SystemMessageState.Warning;
            case SystemStateSeverity.Error:
               return SystemMessageState.Error;
            default:
               throw new ArgumentOutOfRangeException("severity");
         }
      }

      /// <summary>
      /// Sets the status bar visibility for LabX application.
      /// </summary>
      /// <param name="isSystemStateEnabled">
      /// True if status bar should be visible, false otherwise.
      /// </param>
      public void SetIsSystemStateEnabled(bool isSystemStateEnabled)
      {
         if (!InLabX)
         {
            Log.Error("Not in LabX.");
            return;
         }

         _isSystemStateEnabled = isSystemStateEnabled;
         // Recomputes the shown state at once from the last stored severity and visibility,
         // without waiting for the next system state.
         UpdateSystemMessageState();
      }

      /// <summary>
      /// Sets the title bar data for LabX terminal.
      /// </summary>
      /// <param name="labXScreenTitleInfo">
      /// Title texts.
      /// </param>
      public void SetTitleInfo(LabXScreenTitleInfo labXScreenTitleInfo)
      {
         if (!InLabX)
         {
            Log.Error("Not in LabX.");
            return;
         }
         // A null title info clears both lines instead of throwing.
         Line1 = labXScreenTitleInfo != null ? labXScreenTitleInfo.Title : String.Empty;
         Line2 = labXScreenTitleInfo != null ? labXScreenTitleInfo.Subtitle : String.Empty;
         DateOverlayState = DateOverlayState.Hidden;
         // Two lines are laid out only on the XSR terminal type and only when a real subtitle
         // exists; this must be decided before Line2 is filled in below.
         IsTwoLineLayout = TypeDataSettings.IsXsrTerminal && !String.IsNullOrEmpty(Line2);
         if (String.IsNullOrEmpty(Line2))
         {
            // With no subtitle, Line2 mirrors the title, so single-line layouts that bind Line2
            // still show text.
            Line2 = Line1;
         }
      }

      /// <summary>
      /// Sets the icon next to the LabX workflow title.
      /// </summary>
      /// <param name="labXHeaderIcon">
      /// Icon info.
      /// </param>
      public void SetLabXHeaderIcon(LabXHeaderIcon labXHeaderIcon)
      {
         if (!InLabX)
         {
            Log.Error("Not in LabX.");
            return;
         }

         // labXHeaderIcon is dereferenced without a null check.
         TaskStateIconPath = labXHeaderIcon.IconPath;
         switch (labXHeaderIcon.IconAnimation)
         {
            // Rotate is shown as running, Blink as waiting, and every other animation as the
            // standard state.
            case IconAnimation.Rotate:
               TaskState = PRIRONOR.DaVinci.Gui.GuiServices.Header.TaskState.Running.ToString();
               break;
            case IconAnimation.Blink:
               TaskState = PRIRONOR.DaVinci.Gui.GuiServices.Header.TaskState.Waiting.ToString();
               break;
            default:
               TaskState = PRIRONOR.DaVinci.Gui.GuiServices.Header.TaskState.Standard.ToString();
               break;
         }
      }

      #endregion

      /// <summary>
      /// Called when the service is started.
      /// </summary>
      protected override void OnStart()
      {
         // System state display starts disabled on each start, until the remote side enables it.
         _isSystemStateEnabled = false;

         // The speaker is resolved here rather than in the constructor, so it exists only once
         // started.
         _terminalSpeaker = ServiceLocator.Default.GetInstance<ITerminalSpeaker>();
         RegisterEvents();
         UpdateIsBalanceInLevel();
         // Applies the disabled flag, so the header shows no message until the remote side enables
         // it.
         UpdateSystemMessageState();
      }

      /// <summary>
      /// Registers the needed events.
      /// </summary>
      private void RegisterEvents()
      {
         _levelingMonitor.PropertyChanged += LevelingMonitorOnPropertyChanged;
         _flyInGuiService.PropertyChanged += FlyInGuiServiceOnPropertyChanged;
         _globalProperties.PropertyChanged += OnGlobalPropertiesChanged;
         InitializeDateTime();
      }

      /// <summary>
      /// Unregisters the events.
      /// </summary>
      private void UnregisterEvents()
      {
         _levelingMonitor.PropertyChanged -= LevelingMonitorOnPropertyChanged;
         _flyInGuiService.PropertyChanged -= FlyInGuiServiceOnPropertyChanged;
         _globalProperties.PropertyChanged -= OnGlobalPropertiesChanged;
      }

      /// <summary>
      /// The on property changed event handler of <see cref="LevelingMonitor"/>.
      /// </summary>
      /// <param name="sender">
      /// The sender of this event.
      /// </param>
      /// <param name="args">
      /// The arguments for this event.
      /// </param>
      private void LevelingMonitorOnPropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         // A null or empty property name means all properties changed, so leveling is refreshed
         // then as well.
         if (args.PropertyName == "BalanceInLevel" || String.IsNullOrEmpty(args.PropertyName))
         {
            UpdateIsBalanceInLevel();
         }
      }

      /// <summary>
      /// Event handler for FlyIn Gui Service
      /// </summary>
      /// <param name="sender">
      /// Object sending event
      /// </param>
      /// <param name="args">
      /// Event arguments
      /// </param>
      private void FlyInGuiServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "RightFlyInState" || args.PropertyName == "IsRightFlyInShown")
         {
            // Collapsed when the fly-in is hidden or not shown at all; either flag alone collapses
            // it.
            IsRightFlyInCollapsed = _flyInGuiService.RightFlyInState == PRIRONOR.DaVinci.Gui.RightFlyInState.Hidden || !_flyInGuiService.IsRightFlyInShown;
         }
         else if (args.PropertyName == "TopFlyInState")
         {
            // Any change of the top fly-in state hides the date overlay.
            DateOverlayState = DateOverlayState.Hidden;
         }
      }

      /// <summary>
      /// Updates the is balance in level property.
      /// </summary>
      protected void UpdateIsBalanceInLevel()
      {
         IsBalanceInLevel = _levelingMonitor.BalanceInLevel;
      }

      private void OnGlobalPropertiesChanged(object sender, PropertyChangedEventArgs e)
      {
         // PropertyName is called without a null check, and each name updates only its matching
         // header text.
         if (e.PropertyName.Equals("DateNow"))
         {
            DateNow = _globalProperties.DateNow;
         }
         if (e.PropertyName.Equals("TimeNow"))
         {
            TimeNow = _globalProperties.TimeNow;
         }
         if (e.PropertyName.Equals("TimeNowWithoutAmPm"))
         {
            TimeNowWithoutAmPm = _globalProperties.TimeNowWithoutAmPm;
         }
         if (e.PropertyName.Equals("AmPm"))
         {
            AmPm = _globalProperties.AmPm;
         }
      }
      protected override void Dispose(bool disposing)
      {
         // Handlers are attached only in OnStart, so they are detached only when the service was
         // started.
         if (IsStarted)
         {
            UnregisterEvents();
         }

         base.Dispose(disposing);
      }

      #endregion
   }
}
