/*
 * Shows a popup for one routine test system message and decides which action buttons it offers.
 * The base class calls UpdateProperties, which checks the message type, notes whether an
 * ActionOnFinished callback makes the popup automatic, and subscribes to the message. It then
 * fills the icon, title and test text, picks an ActionsCombination together with the Description,
 * and turns that combination into the Show* flags and the primary label, always in that order. Any
 * later property change on the message runs the same refresh on the dispatcher thread. The primary
 * action starts the test, the block command asks for confirmation before blocking the balance, and
 * log off clears the GUI user.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    ///     PopupRoutineTestNotification view model.
    /// </summary>
    public class PopupRoutineTestNotificationViewModel : PopupNotificationViewModelBase
    {
        /// <summary>
        ///     Type descriptor.
        /// </summary>
        private static readonly ITypeDescriptor<PopupRoutineTestNotificationViewModel> TypeDescriptor;

        /// <summary>
        ///     Work action to block the balance.
        /// </summary>
        private static readonly Workaction BlockBalanceWorkaction;

        /// <summary>
        ///     Routine test system message.
        /// </summary>
        private RoutineTestSystemMessage _routineTestSystemMessage;

        /// <summary>
        ///     Title of the test.
        /// </summary>
        private string _testName;

        /// <summary>
        ///     Last execution date of the test.
        /// </summary>
        private string _lastExecution;

        /// <summary>
        ///     Frequency of the test.
        /// </summary>
        private string _testFrequency;

        /// <summary>
        ///     Determines if the test is due.
        /// </summary>
        private bool _isTestDue;

        /// <summary>
        ///     Determines if the test should block on error.
        /// </summary>
        private bool _blockOnError;

        /// <summary>
        ///     Determines if the test is executing automatically.
        /// </summary>
        private bool _isAutomatic;

        /// <summary>
        ///     Showing close action.
        /// </summary>
        private bool _showCloseAction;

        /// <summary>
        ///     Showing back action.
        /// </summary>
        private bool _showBackAction;

        /// <summary>
        ///     Showing log off action.
        /// </summary>
        private bool _showLogOffAction;

        /// <summary>
        ///     Showing skip action..
        /// </summary>
        private bool _showSkipAction;

        /// <summary>
        ///     Showing block action.
        /// </summary>
        private bool _showBlockAction;

        /// <summary>
        ///     Determines the combination of the actions dynamically depending on permissions etc..
        /// </summary>
        private ActionsCombination _actionsCombination;

        /// <summary>
        ///     There are more basic actions than close or back combined with start.
        /// </summary>
        private bool _hasMultipleBasicActions;

        /// <summary>
        ///     This worker is used to run tasks on the GUI thread.
        /// </summary>
        private readonly Spectra.BaseFramework.Threading.ISyncWorker _guiWorker;

        /// <summary>
        ///     Initializes static members of the PopupRoutineTestNotificationViewModel class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PopupRoutineTestNotificationViewModel()
        {
            // One descriptor is shared by all instances. Each name mapped below matches the string
            // its setter passes to OnPropertyChanged, so keep both in step when renaming a
            // property.
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<PopupRoutineTestNotificationViewModel>();
            // A single shared instance. BlockBalanceMessageBoxResultCallback recognises the user's
            // choice by comparing against this same object with ==, so the message box must be
            // given this field and not a freshly built Workaction.
            BlockBalanceWorkaction = new Workaction("{BlockBalanceMessageBoxWorkActionBlockBalance}", true, "block_workaction_re", "block_workaction_prim_re");

            MapProperties<PopupRoutineTestNotificationViewModel>(TypeDescriptor);
            TypeDescriptor.MapProperty("TestName", model => model.TestName);
            TypeDescriptor.MapProperty("LastExecution", model => model.LastExecution);
            TypeDescriptor.MapProperty("TestFrequency", model => model.TestFrequency);

            // These flags are written only by UpdateActionsVisibility, which derives them from
            // _actionsCombination.
            TypeDescriptor.MapProperty("HasMultipleBasicActions", model => model.HasMultipleBasicActions);
            TypeDescriptor.MapProperty("ShowBackAction", model => model.ShowBackAction);
            TypeDescriptor.MapProperty("ShowCloseAction", model => model.ShowCloseAction);
            TypeDescriptor.MapProperty("ShowBlockAction", model => model.ShowBlockAction);
            TypeDescriptor.MapProperty("ShowLogOffAction", model => model.ShowLogOffAction);
            TypeDescriptor.MapProperty("ShowSkipAction", model => model.ShowSkipAction);

            // Only the secondary buttons have commands here; the start button goes through the
            // base class primary action and OnPrimaryAction.
            TypeDescriptor.MapProperty("BlockBalanceCommand", model => model.BlockBalanceCommand);
            TypeDescriptor.MapProperty("SkipTestCommand", model => model.SkipTestCommand);
            TypeDescriptor.MapProperty("LogOffCommand", model => model.LogOffCommand);
        }

        /// <summary>
        ///     Initializes a new instance of the PopupRoutineTestNotificationViewModel class.
        /// </summary>
        public PopupRoutineTestNotificationViewModel(Spectra.GuiFramework.Navigation.IContext context, Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each instance gets its own commands, each wrapping a private handler further down.
            BlockBalanceCommand = new RelayCommand(HandleBlockBalanceCommand);
            SkipTestCommand = new RelayCommand(HandleSkipTestCommand);
            LogOffCommand = new RelayCommand(HandleLogOffCommand);

            // Resolved once by the key "GuiWorker"; StartTest's completion callback uses it to run
            // the popup closing on this worker rather than on whatever thread reports the result.
            _guiWorker = ServiceLocator.Default.GetInstance<Spectra.BaseFramework.Threading.ISyncWorker>("GuiWorker");
        }

        /// <summary>
        ///     The command to block the balance.
        /// </summary>
        public ICommand BlockBalanceCommand { get; private set; }

        /// <summary>
        ///     The command to skip the test.
        /// </summary>
        public ICommand SkipTestCommand { get; private set; }

        /// <summary>
        ///     The command to log the user off.
        /// </summary>
        public ICommand LogOffCommand { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether there are more basic actions than close or back combined with start.
        /// </summary>
        public bool HasMultipleBasicActions
        {
            get
            {
                return _hasMultipleBasicActions;
            }

            private set
            {
                // Raises the notification only on an actual change; the other flag and text
                // setters below follow the same pattern.
                if (_hasMultipleBasicActions != value)
                {
                    _hasMultipleBasicActions = value;
                    OnPropertyChanged("HasMultipleBasicActions");
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether close action is available.
        /// </summary>
        public bool ShowCloseAction
        {
            get
            {
                return _showCloseAction;
            }

            private set
            {
                // Written by UpdateActionsVisibility for the Close, CloseStart, CloseSkipStart and
                // CloseBlockStart combinations.
                if (_showCloseAction != value)
                {
                    _showCloseAction = value;
                    OnPropertyChanged("ShowCloseAction");
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether back action is available.
        /// </summary>
        public bool ShowBackAction
        {
            get
            {
                return _showBackAction;
            }

            private set
            {
                // Back replaces Close whenever ReturnToSystemMessageSummary is set, except in the
                // automatic combinations, which never offer Back.
                if (_showBackAction != value)
                {
                    _showBackAction = value;
                    OnPropertyChanged("ShowBackAction");
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether log off action is available.
        /// </summary>
        public bool ShowLogOffAction
        {
            get
            {
                return _showLogOffAction;
            }

            private set
            {
                // True only for the LogOff combination: a due test with a GUI user present but
                // without GuiLogin permission.
                if (_showLogOffAction != value)
                {
                    _showLogOffAction = value;
                    OnPropertyChanged("ShowLogOffAction");
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether skip action is available.
        /// </summary>
        public bool ShowSkipAction
        {
            get
            {
                return _showSkipAction;
            }

            private set
            {
                // True only for SkipStart, CloseSkipStart and BackSkipStart, which arise for due
                // tests that do not block on error.
                if (_showSkipAction != value)
                {
                    _showSkipAction = value;
                    OnPropertyChanged("ShowSkipAction");
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether block action is available.
        /// </summary>
        public bool ShowBlockAction
        {
            get
            {
                return _showBlockAction;
            }

            private set
            {
                // True only when the test blocks on error and the balance is currently unblocked.
                if (_showBlockAction != value)
                {
                    _showBlockAction = value;
                    OnPropertyChanged("ShowBlockAction");
                }
            }
        }

        /// <summary>
        ///     Gets the test name.
        /// </summary>
        public string TestName
        {
            get
            {
                return _testName;
            }

            private set
            {
                // C# string != compares by value, so a freshly translated but identical text
                // raises no notification.
                if (_testName != value)
                {
                    _testName = value;
                    OnPropertyChanged("TestName");
                }
            }
        }

        /// <summary>
        ///     Gets the last execution date of the test.
        /// </summary>
        public string LastExecution
        {
            get
            {
                return _lastExecution;
            }

            private set
            {
                // Holds either "date / result text" or the translated never-executed text,
                // composed in UpdateRoutineTestSystemMessageProperties.
                if (_lastExecution != value)
                {
                    _lastExecution = value;
                    OnPropertyChanged("LastExecution");
                }
            }
        }

        /// <summary>
        ///     Gets the routine test frequency.
        /// </summary>
        public string TestFrequency
        {
            get
            {
                return _testFrequency;
            }

            private set
            {
                // Holds the translated enum text of the test frequency, not the raw enum value.
                if (_testFrequency != value)
                {
                    _testFrequency = value;
                    OnPropertyChanged("TestFrequency");
                }
            }
        }

        /// <summary>
        ///     Key of this view.
        /// </summary>
        protected override string ViewKey
        {
            get
            {
                // The same key is passed to HideView and ShowView below, so the popup can be
                // hidden behind a message box and brought back.
                return ViewKeys.PopupRoutineTestNotification;
            }
        }

        /// <summary>
        ///     Routine test system message for this popup.
        /// </summary>
        private RoutineTestSystemMessage RoutineTestSystemMessage
        {
            get
            {
                return _routineTestSystemMessage;
            }

            set
            {
                // Assigning the same instance again keeps its single subscription untouched.
                if (ReferenceEquals(_routineTestSystemMessage, value))
                {
                    return;
                }

                // Detaches from the previous message first, so a message that is no longer shown
                // cannot trigger refreshes here and its event no longer holds this view model.
                if (RoutineTestSystemMessage != null)
                {
                    RoutineTestSystemMessage.PropertyChanged -= RoutineTestSystemMessageOnPropertyChanged;
                }

                _routineTestSystemMessage = value;

                // A null value, as set by ReleaseResources, leaves the view model with no
                // subscription at all.
                if (RoutineTestSystemMessage != null)
                {
                    RoutineTestSystemMessage.PropertyChanged += RoutineTestSystemMessageOnPropertyChanged;
                }
            }
        }

        /// <summary>
        ///     Updates the properties of this view model.
        /// </summary>
        protected override void UpdateProperties()
        {
            // The popup works only with routine test messages; any other message type throws
            // InvalidOperationException instead of showing a half-filled popup.
            var systemMessage = SystemMessage as RoutineTestSystemMessage;
            if (systemMessage == null)
            {
                throw new InvalidOperationException("SystemMessage in not of type RoutineTestSystemMessage");
            }

            // Must be set before the fill below, because UpdateActionsRelatedProperties reads it
            // to choose the automatic combinations, which never offer Back.
            _isAutomatic = ActionOnFinished != null;

            // Going through the property swaps the change subscription before the first fill, so
            // changes made from here on trigger a refresh.
            RoutineTestSystemMessage = systemMessage;

            // The change handler runs this same fill through DoSafe, so initial display and later
            // updates share one path.
            ServiceLock.Instance.DoSafe(UpdateRoutineTestSystemMessageProperties);
        }

        /// <summary>
        ///     Updates the properties relating to routine test system message.
        /// </summary>
        private void UpdateRoutineTestSystemMessageProperties()
        {
            // A local copy keeps the whole refresh on one message even if the property is replaced
            // while it runs.
            RoutineTestSystemMessage currentSystemMessage = RoutineTestSystemMessage;

            // Without a message or test nothing is touched: title, texts and buttons keep their
            // previous values.
            if ((currentSystemMessage == null) || (currentSystemMessage.Test == null))
            {
                return;
            }

            BaseRoutineTest test = currentSystemMessage.Test;
            // Cached in fields because UpdateActionsRelatedProperties reads these instead of the
            // message.
            _isTestDue = currentSystemMessage.IsTestDue;
            _blockOnError = test.BlockOnError;

            // Critical and Error share the critical icon, Warning has its own, and every other
            // severity gets the information icon.
            switch (currentSystemMessage.Severity)
            {
                case SystemMessageSeverity.Critical:
                case SystemMessageSeverity.Error:
                    TitleIcon = PathProvider.GetIconPath("system_critical_re_no");
                    break;
                case SystemMessageSeverity.Warning:
                    TitleIcon = PathProvider.GetIconPath("system_warning_re_wa");
                    break;
                default:
                    TitleIcon = PathProvider.GetIconPath("system_information_re_info");
                    break;
            }

            // Failed tests get a separate title; due and approaching tests share the normal one.
            Title = currentSystemMessage.IsFailedTest ? LocalizationHelper.Translate("{PopupRoutineTestFailedNotificationTitle}") : LocalizationHelper.Translate("{PopupRoutineTestNotificationTitle}");

            TestName = test.Name;
            TestFrequency = ValueTranslator.TranslateEnum(test.Frequency);

            string lastResultMessage;
            // A missing LastResult is treated as Cancelled. If LastExecuted is also missing, the
            // never-executed text below is used and this result text is discarded.
            switch (test.LastResult ?? RoutineTestResult.Cancelled)
            {
                case RoutineTestResult.Success:
                case RoutineTestResult.SuccessWithWarning:
                    lastResultMessage = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionPassed}");
                    break;
                case RoutineTestResult.Failed:
                    lastResultMessage = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionFailed}");
                    break;
                default:
                    lastResultMessage = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionCancelled}");
                    break;
            }

            // Example: executed on some date with LastResult Failed gives "<date> / <failed
            // text>"; SuccessWithWarning shows the passed text.
            LastExecution = test.LastExecuted.HasValue
                ? Spectra.BaseFramework.StringHelper.Format("{0} / {1}", test.LastExecuted.Value.ToDateString(), lastResultMessage)
                : LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionNever}");

            // The combination must be chosen before visibility is derived from it; reversing these
            // calls would show the buttons of the previous refresh.
            UpdateActionsRelatedProperties();
            UpdateActionsVisibility();
        }

        /// <summary>
        ///     Updates properties that are referring to actions before they are being attached to the view model.
        /// </summary>
        private void UpdateActionsRelatedProperties()
        {
            // Not null-checked here: this must only be called after
            // UpdateRoutineTestSystemMessageProperties has returned early for a missing message or
            // test.
            RoutineTestSystemMessage currentSystemMessage = RoutineTestSystemMessage;
            IDaVinciApplication app = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            IUser guiUser = app.GuiUser;

            bool userManagementEnabled = SystemSettings.Security.UserManagementEnabled;
            // noGuiUserPause is true only when a GUI user is logged in and GuiLogin is permitted;
            // with no user it is false whatever the permission says.
            bool hasGuiUser = guiUser != null, noGuiUserPause = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.GuiLogin) && hasGuiUser;
            var isTestFailed = currentSystemMessage.IsFailedTest;
            var isGwpLockedTest = currentSystemMessage.IsGwpLockedTest;
            // Requires both a block-on-error test and a currently unblocked balance; only then is
            // a Block button offered.
            var stateBalanceUnblocked = _blockOnError && ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState == BlockState.Unblocked;

            // With user management on and nobody logged in, the popup shows login-screen texts
            // with only Close or Back and returns, so the due and permission branches below never
            // run.
            if (userManagementEnabled && (hasGuiUser == false))
            {
                Description = isTestFailed
                                  ? (isGwpLockedTest
                                      ? LocalizationHelper.Translate("{PopupRoutineTestFailedGwpTestDescription}", TestName)
                                          : LocalizationHelper.Translate("{PopupRoutineTestFailedTestDescription}", TestName))
                                      : (_isTestDue
                                          ? LocalizationHelper.Translate("{PopupRoutineTestDueNotificationLoginScreenDescription}", TestName)
                                          : LocalizationHelper.Translate("{PopupRoutineTestApproachingNotificationLoginScreenDescription}", TestName, currentSystemMessage.TestDueDateDifference, currentSystemMessage.TestDueDateDifferenceUnit));

                _actionsCombination = ReturnToSystemMessageSummary ? ActionsCombination.Back : ActionsCombination.Close;
                return;
            }
            else if (!noGuiUserPause && _isTestDue)
            {
                // A due test that the current user may not start; the branch at the due check then
                // offers LogOff if a user is present, otherwise Close or Back.
                Description = LocalizationHelper.Translate("{PopupRoutineTestDueNotificationNoPermission}", TestName);
            }
            else
            {
                // Failed tests take precedence over due and approaching ones; an approaching test
                // also reports how far away the due date is, with its unit.
                Description = isTestFailed
                                  ? (isGwpLockedTest
                                      ? LocalizationHelper.Translate("{PopupRoutineTestFailedGwpTestDescription}", TestName)
                                          : LocalizationHelper.Translate("{PopupRoutineTestFailedTestDescription}", TestName))
                                      : (_isTestDue
                                          ? (_blockOnError
                                              ? LocalizationHelper.Translate("{PopupRoutineTestDueNotificationBlockDescription}", TestName)
                                                  : LocalizationHelper.Translate("{PopupRoutineTestDueNotificationNoBlockDescription}", TestName))
                                          : LocalizationHelper.Translate("{PopupRoutineTestApproachingNotificationDescription}", TestName, currentSystemMessage.TestDueDateDifference, currentSystemMessage.TestDueDateDifferenceUnit));
            }

            // Decision table for the buttons. Due tests depend on permission, block-on-error and
            // automatic mode; tests that are not due only decide whether Start is offered.
            if (_isTestDue)
            {
                if (noGuiUserPause)
                {
                    if (_blockOnError)
                    {
                        if (_isAutomatic)
                        {
                            // Example: due, permitted, blocking, automatic and balance unblocked
                            // gives BlockStart, which shows Block and Start with no Close.
                            _actionsCombination = stateBalanceUnblocked ? ActionsCombination.BlockStart : ActionsCombination.CloseStart;
                        }
                        else
                        {
                            // Example: manual, ReturnToSystemMessageSummary set and balance
                            // already blocked gives BackStart, so Back and Start are shown with no
                            // Block.
                            _actionsCombination = ReturnToSystemMessageSummary ? (stateBalanceUnblocked ? ActionsCombination.BackBlockStart : ActionsCombination.BackStart) : (stateBalanceUnblocked ? ActionsCombination.CloseBlockStart : ActionsCombination.CloseStart);
                        }
                    }
                    else
                    {
                        if (_isAutomatic)
                        {
                            // A non-blocking automatic test offers Skip as its only secondary
                            // button.
                            _actionsCombination = ActionsCombination.SkipStart;
                        }
                        else
                        {
                            _actionsCombination = ReturnToSystemMessageSummary ? ActionsCombination.BackSkipStart : ActionsCombination.CloseSkipStart;
                        }
                    }
                }
                else
                {
                    // Reached for a due test without start permission: a present user lacking
                    // GuiLogin gets LogOff, while no user at all (possible here only with user
                    // management off) gets Close or Back.
                    _actionsCombination = hasGuiUser ? ActionsCombination.LogOff : (ReturnToSystemMessageSummary ? ActionsCombination.Back : ActionsCombination.Close);
                }
            }
            else if (noGuiUserPause)
            {
                // Not due but permitted, so the test may be started early; the automatic case
                // always uses Close.
                if (_isAutomatic)
                {
                    _actionsCombination = ActionsCombination.CloseStart;
                }
                else
                {
                    _actionsCombination = ReturnToSystemMessageSummary ? ActionsCombination.BackStart : ActionsCombination.CloseStart;
                }
            }
            else
            {
                if (_isAutomatic)
                {
                    // Neither due nor permitted: no Start button, only a way out of the popup.
                    _actionsCombination = ActionsCombination.Close;
                }
                else
                {
                    _actionsCombination = ReturnToSystemMessageSummary ? ActionsCombination.Back : ActionsCombination.Close;
                }
            }
        }

        /// <summary>
        ///     Updates the visibility of the action buttons.
        /// </summary>
        private void UpdateActionsVisibility()
        {
            // Every flag is cleared before the switch sets some back, so a flag that stays true
            // across a refresh still raises two notifications, true to false and back to true.
            HasMultipleBasicActions = ShowCloseAction = ShowBackAction = ShowLogOffAction = ShowBlockAction = ShowSkipAction = false;

            // Stays empty for Close, Back and LogOff, the only combinations without a Start
            // action.
            PrimaryActionLabel = string.Empty;

            // There is one case for each of the eleven ActionsCombination members, so every value
            // sets its buttons; adding a member without a case would leave every button hidden.
            switch (_actionsCombination)
            {
                case ActionsCombination.Close:
                    ShowCloseAction = true;
                    break;
                case ActionsCombination.Back:
                    ShowBackAction = true;
                    break;
                case ActionsCombination.LogOff:
                    ShowLogOffAction = true;
                    break;
                case ActionsCombination.BlockStart:
                    ShowBlockAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.SkipStart:
                    ShowSkipAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.CloseStart:
                    ShowCloseAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.BackStart:
                    ShowBackAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.CloseSkipStart:
                    // Set only for the four combinations that show two secondary buttons next to
                    // Start.
                    HasMultipleBasicActions = true;
                    ShowCloseAction = true;
                    ShowSkipAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.BackSkipStart:
                    HasMultipleBasicActions = true;
                    ShowBackAction = true;
                    ShowSkipAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.CloseBlockStart:
                    HasMultipleBasicActions = true;
                    ShowCloseAction = true;
                    ShowBlockAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
                case ActionsCombination.BackBlockStart:
                    HasMultipleBasicActions = true;
                    ShowBackAction = true;
                    ShowBlockAction = true;
                    PrimaryActionLabel = LocalizationHelper.Translate("{PopupRoutineTestNotificationWorkActionStartTest}");
                    break;
            }
        }

        /// <summary>
        ///     Handles the event fires whenever a property of the routine test system message changes.
        /// </summary>
        /// <param name="sender">
        ///     The sender of the event.
        /// </param>
        /// <param name="propertyChangedEventArgs">
        ///     Additional event information.
        /// </param>
        private void RoutineTestSystemMessageOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Message changes can arrive on any thread. Off the dispatcher thread the handler
            // posts itself back via BeginInvoke and returns, and the posted call then passes this
            // check.
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    RoutineTestSystemMessageOnPropertyChanged(sender, propertyChangedEventArgs);
                });
                return;
            }

            // Whatever property changed, the whole fill runs again, including the choice of
            // buttons.
            ServiceLock.Instance.DoSafe(UpdateRoutineTestSystemMessageProperties);
        }

        /// <summary>
        ///     Handles the Logoff <see cref="ICommand" />.
        /// </summary>
        private void HandleLogOffCommand()
        {
            // The popup is closed first; the GUI user is cleared only from the callback handed to
            // the operation controller's Cancel, posted through the dispatcher.
            ClosePopup();

            IOperationControllerGuiService operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            operationControllerGuiService.Cancel(() => Dispatcher.BeginInvoke(() => ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser = null), false);
        }

        /// <summary>
        ///     Handles the Skip test <see cref="ICommand" />.
        /// </summary>
        private void HandleSkipTestCommand()
        {
            // Skipping changes no test state here; OnPopupClosing only clears the reminder pending
            // flag.
            ClosePopup();
        }

        /// <summary>
        ///     Handles the BlockBalance <see cref="ICommand" />.
        /// </summary>
        private void HandleBlockBalanceCommand()
        {
            // Hidden, not closed, so the message box callback can show the same popup again when
            // the user goes back.
            HideView(ViewKeys.PopupRoutineTestNotification);

            // Offers BlockBalanceWorkaction and Back; the callback tells them apart by reference.
            this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{BlockBalanceMessagBoxTitle}"), MessageBoxIcon.Warning, BlockBalanceWorkaction, new[] { Workaction.Back }, LocalizationHelper.Translate("{BlockBalanceMessagBoxMessage}"), BlockBalanceMessageBoxResultCallback);
        }

        /// <summary>
        ///     Called when the Message box for balance blocking has completed.
        /// </summary>
        /// <param name="workaction">
        ///     The selected workaction.
        /// </param>
        private void BlockBalanceMessageBoxResultCallback(Workaction workaction)
        {
            // Back re-shows the popup with a new navigation ticket. Any workaction other than Back
            // or the block action matches neither branch, and the popup stays hidden.
            if (workaction == Workaction.Back)
            {
                ShowView(ViewKeys.PopupRoutineTestNotification, new Spectra.GuiFramework.Navigation.NavigationTicket());
            }
            else if (workaction == BlockBalanceWorkaction)
            {
                ClosePopup();

                // The popup is closed before the block state is set to BlockedTestFailed.
                ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState = BlockState.BlockedTestFailed;
            }
        }

        /// <summary>
        ///     Handles the Do routine test <see cref="ICommand" />.
        /// </summary>
        /// <exception cref="InvalidOperationException">Service 'IRoutineTestService' is not registered.</exception>
        // ReSharper disable once StyleCop.SA1650
        private void StartTest()
        {
            // Either a missing message or an unregistered IRoutineTestService throws
            // InvalidOperationException instead of starting anything.
            if ((RoutineTestSystemMessage == null) || !ServiceLocator.Default.ContainsRegistration<IRoutineTestService>())
            {
                throw new InvalidOperationException("Routine test service is not registered in IOC or system message is null");
            }

            var routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            // The service's executing test is read through DoSafe and compared with ==; if it is
            // this popup's test, no second run is started.
            if (ServiceLock.Instance.DoSafe(() => routineTestService.ExecutingTest) == RoutineTestSystemMessage.Test)
            {
                // Hides the popup behind a Close-only message box;
                // TestCannotStartMessageBoxCallback brings it back.
                HideView(ViewKeys.PopupRoutineTestNotification);

                this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{RoutineTestNotificationTestCannotStartMessageBoxTitle}"), MessageBoxIcon.Warning, null, new[] {Workaction.Close}, LocalizationHelper.Translate("{RoutineTestNotificationTestAlreadyExecutingMessageBoxMessage}"), TestCannotStartMessageBoxCallback);
            }
            else
            {
                // Captured in a local so the callback shows the message that was started, even
                // after ReleaseResources has cleared the property.
                RoutineTestSystemMessage message = RoutineTestSystemMessage;

                IRoutineTestGuiService guiService = ServiceLocator.Default.GetInstance<IRoutineTestGuiService>();
                // The test is started with the Manual trigger; the completion callback may run
                // later and on another thread.
                guiService.StartTest(message.Test, RoutineTestTrigger.Manual, false, result =>
                {
                    _guiWorker.DoTask(() =>
                    {
                        // The popup is closed on the GUI worker whatever the result.
                        ClosePopup();

                        // Only a false result re-shows the system message, and not once this view
                        // model has been disposed.
                        if ((result == false) && (IsDisposed == false))
                        {
                            this.ShowSystemMessage(message, true);
                        }
                    });
                });
            }
        }

        /// <summary>
        ///     Called when message box for not being able to start a test is closed.
        /// </summary>
        /// <param name="obj">
        ///     The selected Workaction.
        /// </param>
        // ReSharper disable once UnusedParameter.Local
        private void TestCannotStartMessageBoxCallback(Workaction obj)
        {
            // Every choice in that message box leads back to the hidden popup; the workaction
            // itself is ignored.
            ShowView(ViewKeys.PopupRoutineTestNotification, new Spectra.GuiFramework.Navigation.NavigationTicket());
        }

        /// <summary>
        ///     Called when the popup is about to close.
        /// </summary>
        protected override void OnPopupClosing()
        {
            // Whichever action closes the popup, the message's reminder pending flag is cleared
            // before the base closing logic runs.
            RoutineTestSystemMessage routineTestSystemMessage = RoutineTestSystemMessage;
            if (routineTestSystemMessage != null)
            {
                routineTestSystemMessage.IsReminderConfirmationPending = false;
            }

            base.OnPopupClosing();
        }

        /// <summary>
        ///     Called when the <see cref="PopupNotificationViewModelBase.PrimaryAction" /> is about to execute
        /// </summary>
        protected override void OnPrimaryAction()
        {
            // The primary button always tries to start the test; the combinations without Start
            // leave PrimaryActionLabel empty.
            StartTest();
        }

        /// <summary>
        ///     Called when resources need to be released.
        /// </summary>
        protected override void ReleaseResources()
        {
            // Setting null through the property detaches the message's PropertyChanged handler.
            RoutineTestSystemMessage = null;
        }

        /// <summary>
        ///     Defines the combinations of actions.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private enum ActionsCombination
        {
            /// <summary>
            ///     Action close combination.
            /// </summary>
            Close, 

            /// <summary>
            ///     Action back combination.
            /// </summary>
            Back, 

            /// <summary>
            ///     Action log off combination.
            /// </summary>
            LogOff, 

            /// <summary>
            ///     Action block start action.
            /// </summary>
            BlockStart, 

            /// <summary>
            ///     Action skip start combination.
            /// </summary>
            SkipStart, 

            /// <summary>
            ///     Action close start combination.
            /// </summary>
            CloseStart, 

            /// <summary>
            ///     Action back start combination.
            /// </summary>
            BackStart, 

            /// <summary>
            ///     Action close and block start combination.
            /// </summary>
            CloseBlockStart, 

            /// <summary>
            ///     Action back and block start combination.
            /// </summary>
            BackBlockStart, 

            /// <summary>
            ///     Action close and skip start combination.
            /// </summary>
            CloseSkipStart, 

            /// <summary>
            ///     Action back and skip start combination.
            /// </summary>
            BackSkipStart
        }
    }
}
