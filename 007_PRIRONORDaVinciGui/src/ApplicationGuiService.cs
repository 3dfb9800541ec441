/*
 * Tracks which kinds of transient UI are on screen (input controls, fly-ins, generic dialogs,
 * settings editors, messages and user workflows) and tears that UI down on request. The
 * constructor subscribes to change events on many services resolved from the service locator and
 * on the navigation root, then seeds six cached flags by polling. Each handler recomputes one flag
 * by OR-ing the relevant service properties, and the property setters raise PropertyChanged only
 * when a flag actually flips. ResetStandaloneUi runs only on the GUI worker: it aborts firmware
 * update and printing, cancels the running operation, and in that operation's completion hides
 * every standalone control and leaves overlay and dialog contexts. Dispose removes the same
 * subscriptions the constructor added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.Service;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Log4Net = log4net;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Each public flag is a cached value refreshed by event handlers, not computed on read, so a
    /// reader sees the state as of the last relevant event.
    /// </summary>
    public class ApplicationGuiService : IApplicationGuiService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing fields for the six flags. The constructor writes them directly; the handlers
        /// write them through the property setters so that changes are announced.
        /// </summary>
        private bool _isUserWorkflowShown;
        private bool _isAnyMessageShown;
        private bool _isAnyStandaloneSettingsDialogOpen;
        private bool _isAnyGenericDialogOpen;
        private bool _isAnyStandaloneFlyInOpen;
        private bool _isAnyInputControlShown;

        /// <summary>
        /// Source of active context keys for the dialog and settings checks, and the target of the
        /// LeaveContext calls during a reset.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Worker resolved under the name "GuiWorker"; its CheckAccess guards ResetStandaloneUi,
        /// and DoTask moves hiding work onto it.
        /// </summary>
        private readonly IWorker _guiWorker;

        private static readonly Log4Net.ILog Log = Log4Net.LogManager.GetLogger(typeof(ApplicationGuiService));

        public ApplicationGuiService(INavigationRoot navigationRoot)
        {
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");

            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            // Every event subscribed here is routed to the handler that refreshes exactly one
            // flag; Dispose removes each of these subscriptions, so any new subscription needs a
            // matching removal there.
            ServiceLocator.Default.GetInstance<IFlyInGuiService>().PropertyChanged += OnFlyInPropertyChanged;
            // The keyboard and date/time picker events carry plain EventArgs, so they use
            // OnInputControlChanged instead of the PropertyChanged-shaped handler.
            ServiceLocator.Default.GetInstance<IKeyboardService>().IsKeyboardShownChanged += OnInputControlChanged;
            ServiceLocator.Default.GetInstance<ISelectionService>().PropertyChanged += OnInputControlPropertyChanged;
            ServiceLocator.Default.GetInstance<IPickerService>().IsDatePickerShownChanged += OnInputControlChanged;
            ServiceLocator.Default.GetInstance<IPickerService>().IsTimePickerShownChanged += OnInputControlChanged;
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().PropertyChanged += OnMessagePropertyChanged;
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().PropertyChanged += OnMessagePropertyChanged;
            _navigationRoot.ContextNavigated += OnNavigationRootContextNavigated;
            ServiceLocator.Default.GetInstance<IMethodSettingsService>().PropertyChanged += OnStandaloneSettingsPropertyChanged;
            ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().PropertyChanged += OnStandaloneSettingsPropertyChanged;
            ServiceLocator.Default.GetInstance<IUserManagementGuiService>().PropertyChanged += OnStandaloneSettingsPropertyChanged;
            ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>().PropertyChanged += OnStandaloneSettingsPropertyChanged;
            ServiceLocator.Default.GetInstance<IDataFilterConfigurationGuiService>().PropertyChanged += OnStandaloneSettingsPropertyChanged;
            // These four services feed IsUserWorkflowShown; any property change on them triggers a
            // full recheck, not only the property that matters.
            ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().PropertyChanged += OnUserWorkflowPropertyChanged;
            ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().PropertyChanged += OnUserWorkflowPropertyChanged;
            ServiceLocator.Default.GetInstance<IPeripheralGuiService>().PropertyChanged += OnUserWorkflowPropertyChanged;
            ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().PropertyChanged += OnUserWorkflowPropertyChanged;
            // Password dialog changes count towards the input-control flag rather than having a
            // flag of their own.
            ServiceLocator.Default.GetInstance<IPasswordService>().PropertyChanged += OnPasswordServicePropertyChanged;
            ServiceLocator.Default.GetInstance<ILocalizationManager>().CultureChanged += OnCultureChanged;

            // Seeding writes the fields directly, bypassing the setters, so no PropertyChanged is
            // raised during construction; listeners hear only of later changes.
            _isAnyGenericDialogOpen = CheckAnyGenericDialogOpen();
            _isAnyInputControlShown = CheckAnyInputControlShown();
            _isAnyMessageShown = CheckAnyMessageShown();
            _isAnyStandaloneFlyInOpen = CheckAnyStandaloneFlyInOpen();
            _isAnyStandaloneSettingsDialogOpen = CheckAnyStandaloneSettingsDialogOpen();
            _isUserWorkflowShown = CheckAnyUserWorkflowShown();
        }

        /// <summary>
        /// Unlike the other flags this one has a public setter, but a value set from outside lasts
        /// only until the next keyboard, selection, picker or password event recomputes it.
        /// </summary>
        public bool IsAnyInputControlShown
        {
            get
            {
                return _isAnyInputControlShown;
            }

            set
            {
                // The equality guard keeps the handlers, which recompute on every event, from
                // raising PropertyChanged when nothing changed. The other five setters follow the
                // same pattern.
                if (_isAnyInputControlShown == value)
                {
                    return;
                }

                _isAnyInputControlShown = value;
                OnPropertyChanged("IsAnyInputControlShown");
            }
        }
        
        /// <summary>
        /// True when at least one fly-in is shown in an expanded state, as defined by
        /// CheckAnyStandaloneFlyInOpen.
        /// </summary>
        public bool IsAnyStandaloneFlyInOpen
        {
            get
            {
                return _isAnyStandaloneFlyInOpen;
            }

            private set
            {
                if (_isAnyStandaloneFlyInOpen == value)
                {
                    return;
                }

                _isAnyStandaloneFlyInOpen = value;
                OnPropertyChanged("IsAnyStandaloneFlyInOpen");
            }
        }

        /// <summary>
        /// Refreshed only by navigation events, because it depends solely on the Overlay,
        /// OverlayLevel2 and Dialog context keys.
        /// </summary>
        public bool IsAnyGenericDialogOpen
        {
            get
            {
                return _isAnyGenericDialogOpen;
            }

            private set
            {
                if (_isAnyGenericDialogOpen == value)
                {
                    return;
                }

                _isAnyGenericDialogOpen = value;
                OnPropertyChanged("IsAnyGenericDialogOpen");
            }
        }

        /// <summary>
        /// Refreshed both by settings-service events and by navigation events, since an Overlay
        /// context can also make it true.
        /// </summary>
        public bool IsAnyStandaloneSettingsDialogOpen
        {
            get
            {
                return _isAnyStandaloneSettingsDialogOpen;
            }

            private set
            {
                if (_isAnyStandaloneSettingsDialogOpen == value)
                {
                    return;
                }

                _isAnyStandaloneSettingsDialogOpen = value;
                OnPropertyChanged("IsAnyStandaloneSettingsDialogOpen");
            }
        }

        /// <summary>
        /// True while a system message summary, a system message or a message box is visible.
        /// </summary>
        public bool IsAnyMessageShown
        {
            get
            {
                return _isAnyMessageShown;
            }

            private set
            {
                if (_isAnyMessageShown == value)
                {
                    return;
                }

                _isAnyMessageShown = value;
                OnPropertyChanged("IsAnyMessageShown");
            }
        }

        /// <summary>
        /// True while a routine test, leveling aid, peripheral wizard or adjustment is in progress.
        /// </summary>
        public bool IsUserWorkflowShown
        {
            get
            {
                return _isUserWorkflowShown;
            }

            private set
            {
                if (_isUserWorkflowShown == value)
                {
                    return;
                }

                _isUserWorkflowShown = value;
                OnPropertyChanged("IsUserWorkflowShown");
            }
        }

        /// <summary>
        /// Returns true only if no scope listed in the ScopeKeys resources has an active context
        /// outside whiteList. The scope names are read from the resource set of the current UI
        /// culture.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Reliability", checkId: "CA2003:ResourceManagerMustPassInvariantCultureToResourceSetCtor", Justification = @"Using 'CurrentCulture' 
        because the language is selected by the UI. So the active resource view must be used.")]
        public bool GetContextsActive(string[] whiteList)
        {
            // The entry values are the scope names that are checked; the entry keys are not used.
            ResourceSet resourceSet = ScopeKeys.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            List<string> contextNames = new List<string>();
            foreach (DictionaryEntry entry in resourceSet)
            {
                contextNames.Add(entry.Value.ToString());
            }

            foreach (string contextName in contextNames)
            {
                // Production is skipped before asking the navigation root, so it never causes a
                // false result.
                if (contextName == ScopeKeys.Production)
                {
                    // Sample Changer is not managed by navigation root and so will never be on whitelist
                    continue;
                }

                if (contextName == ScopeKeys.SampleChangerWorkflowActionButton && TypeDataSettings.IsXsrTerminal)
                {
                    // This is a scope for displaying certain views. But such view may never be displayed, so the context will be not active even if all is correct.
                    // This is not an issue, as this scope is only to separate views and will have no impact to functionality.
                    // So give it a pass and completely ignore it.
                    continue;
                }

                var activeContextKey = _navigationRoot.GetActiveContextKey(contextName);
                // A null or empty active key means nothing is open in that scope, so it passes.
                // Example: with whiteList {"A"}, a scope whose active key is "B" is logged and
                // ends the loop with false. whiteList is only consulted once some scope has a
                // non-empty key.
                if (!string.IsNullOrEmpty(activeContextKey) && !whiteList.Contains(activeContextKey))
                {
                    Log.Info(activeContextKey + " active and not contained in the white list.");
                    return false;
                }
            }

            // Also reached when the resource set yields no names, so an empty set counts as all
            // contexts allowed.
            return true;
        }

        /// <summary>
        /// Same reset with no completion notification.
        /// </summary>
        public void ResetStandaloneUi(ResetUiTrigger trigger, bool forcedCancel)
        {
            ResetStandaloneUi(trigger, forcedCancel, null);
        }

        /// <summary>
        /// Order matters: threading and firmware checks first, then background work is stopped, and
        /// only then the running operation is cancelled, with the UI hidden from that cancel's
        /// completion. callback is optional; it receives true after a normal cancel and false when
        /// the cancel threw a tolerated exception during POST.
        /// </summary>
        public void ResetStandaloneUi(ResetUiTrigger trigger, bool forcedCancel, ResetCallback callback)
        {
            // Throws on a thread where the GUI worker's CheckAccess fails, before anything has
            // been stopped or hidden.
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException("UI cleanup must only be triggered on UI thread.");
            }

            // When TryAbort returns false, Standby and Logout triggers are refused with an
            // exception; other triggers continue, but the Overlay context is then left open by
            // HideStandaloneControls.
            bool firmwareUpdateAborted = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>().TryAbort();
            if (!firmwareUpdateAborted)
            {
                if (trigger == ResetUiTrigger.Standby || trigger == ResetUiTrigger.Logout)
                {
                    throw new InvalidOperationException("Home and Standby not allowed during firmware update.");
                }
            }

            // Cancel or stop any background activties else the cancel call may hang forever and nothing works anymore.
            ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Cancel();

            // Dosing job execution is stopped only for Standby and Error triggers; Logout and
            // other triggers leave it running.
            if (trigger == ResetUiTrigger.Standby || trigger == ResetUiTrigger.Error)
            {
                ServiceLocator.Default.GetInstance<IDosingJobListExecutor>().StopExecuting();
            }

            IOperationControllerGuiService operationControllerService =
                ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            try
            {
                // The completion does not hide inline; it queues HideStandaloneControls on the GUI
                // worker with DoTask and wraps the caller's callback so it reports true.
                // forcedCancel is passed through to the operation controller unchanged.
                operationControllerService.Cancel(() =>
                    {
                        _guiWorker.DoTask(() => HideStandaloneControls(trigger, firmwareUpdateAborted, () =>
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }));
                    },
                    forcedCancel);
            }
            catch (Exception e)
            {
                // Outside PostInitializing any exception from Cancel is rethrown unchanged, so the
                // UI is not hidden and callback is not invoked.
                if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.PostInitializing)
                {
                    throw; // Any other exception may not happen in any situation besides POST!
                }

                // During POST, only timeout and operation-failed exceptions are tolerated: the UI
                // is still hidden so the screen is cleared, and callback reports false.
                if (e is SpectraTimeoutException || e is SpectraOperationFailedException)
                {
                    Log.Warn("Error cleaning up operation in bridge error", e);
                    // Called directly because the access check at the top already placed this code
                    // on the GUI worker.
                    HideStandaloneControls(trigger, firmwareUpdateAborted, () =>
                        {
                            if (callback != null)
                            {
                                callback(false);
                            }
                        });

                    return;
                }

                // Any other exception type is rethrown even during POST.
                throw;
            }
        }

        /// <summary>
        /// We hide all standalone control triggers
        /// </summary>
        private void HideStandaloneControls(ResetUiTrigger trigger, bool firmwareUpdateAborted, Action callback)
        {
            // If called from another thread it re-queues itself on the GUI worker with the same
            // arguments and returns, so the body below always runs on that worker.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => HideStandaloneControls(trigger, firmwareUpdateAborted, callback));
                return;
            }

            //Hiding Keyboard
            ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(false);

            //Hiding uncompleted user selection
            ServiceLocator.Default.GetInstance<ISelectionService>().HideSelection();
            ServiceLocator.Default.GetInstance<ISelectionService>().HideGridSelection();
            ServiceLocator.Default.GetInstance<ISelectionService>().HideWizardSelection(false);
            ServiceLocator.Default.GetInstance<ISelectionService>().HideToleranceProfileSelection();

            //Hiding message boxes
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().HideAllMessageBoxes();

            //Hiding Pickers
            ServiceLocator.Default.GetInstance<IPickerService>().HideAnyPicker(false);

            //Possibly open tooltip errors
            GuiValidationHelper.HideValidationMessageIfShown();

            //Reset status bar service of standalone UI on error
            if (trigger == ResetUiTrigger.Error)
            {
                // The status bar service is resolved by the name "StatusBarServiceStandalone";
                // both it and the busy indicator are cleared only for the Error trigger.
                ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").HideAll();
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
            }

            // Hide system message summary
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().HideSummary();

            //Resetting Fly-ins
            ServiceLocator.Default.GetInstance<IFlyInController>().ResetFlyIns();

            //Stopping the leveling assistant
            ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().HideLevelingAid();

            //Hide user authentication diaog
            ServiceLocator.Default.GetInstance<IPasswordService>().HideDialog();

            //Hide data filter configuration
            ServiceLocator.Default.GetInstance<IDataFilterConfigurationGuiService>().Hide();

            //Hide service start
            ServiceLocator.Default.GetInstance<IServiceGuiService>().Hide();

            //Hide file search
            ServiceLocator.Default.GetInstance<IFileGuiService>().HideFileSearch();

            //Hide USB disk search
            ServiceLocator.Default.GetInstance<IFileGuiService>().HideUsbDiskSearch();

            // Pending system messages are cancelled only on Logout; for other triggers only the
            // summary above is hidden.
            if (trigger == ResetUiTrigger.Logout)
            {
                ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().CancelSystemMessages();
            }

            // Overlay is left only when the firmware update was aborted; otherwise whatever is in
            // Overlay stays open.
            if (firmwareUpdateAborted)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Overlay);
            }

            // OverlayLevel2 and Dialog are left for every trigger; together with Overlay these are
            // the scopes CheckAnyGenericDialogOpen inspects.
            _navigationRoot.LeaveContext(ScopeKeys.OverlayLevel2);
            _navigationRoot.LeaveContext(ScopeKeys.Dialog);

            // The direct cast requires the TaskWorkScreen context of StandaloneContent to hold a
            // TaskWorkScreenViewModel; its more-parameters cancel command is run on every reset.
            var standaloneContent =
                (TaskWorkScreenViewModel)
                _navigationRoot.GetContextViewModel(ScopeKeys.StandaloneContent, ContextKeys.TaskWorkScreen);
            standaloneContent.MoreParametersCancelCommand.Execute(null);

            // Invoked last, after all hiding and context changes. Both call sites in
            // ResetStandaloneUi pass a non-null wrapper that checks the caller's callback itself.
            callback();
        }

        /// <summary>
        /// Shared by the message box and system message services; any property change on either
        /// triggers a full recheck.
        /// </summary>
        private void OnMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyMessageShown = CheckAnyMessageShown();
        }

        /// <summary>
        /// Example: summary hidden, no system message, message box shown gives true. All three
        /// sources are read fresh from the service locator on each call.
        /// </summary>
        private static bool CheckAnyMessageShown()
        {
            bool isMessageShown = false;
            isMessageShown |= ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().IsSummaryShown;
            isMessageShown |= ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().IsSystemMessageShown;
            isMessageShown |= ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().IsMessageBoxShown;

            return isMessageShown;
        }

        private void OnStandaloneSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyStandaloneSettingsDialogOpen = CheckAnyStandaloneSettingsDialogOpen();
        }

        /// <summary>
        /// Not static because the last check needs the navigation root. Five settings services are
        /// checked for their shown state, plus the Overlay scope. Example: all five hidden but
        /// Overlay active with UserAdjustmentSettings still gives true.
        /// </summary>
        private bool CheckAnyStandaloneSettingsDialogOpen()
        {
            bool standaloneSettingsOpen = false;
            standaloneSettingsOpen |= ServiceLocator.Default.GetInstance<IMethodSettingsService>().IsEditorShown;
            standaloneSettingsOpen |=
                ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().IsShown;
            standaloneSettingsOpen |= ServiceLocator.Default.GetInstance<IUserManagementGuiService>().IsShown;
            standaloneSettingsOpen |=
                ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>().IsShown;
            standaloneSettingsOpen |=
                ServiceLocator.Default.GetInstance<IDataFilterConfigurationGuiService>().IsShown;
            var overlayKey = _navigationRoot.GetActiveContextKey(ScopeKeys.Overlay);
            standaloneSettingsOpen |= !string.IsNullOrEmpty(overlayKey)
                                      && overlayKey.Equals(ContextKeys.UserAdjustmentSettings);

            return standaloneSettingsOpen;
        }

        private void OnUserWorkflowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsUserWorkflowShown = CheckAnyUserWorkflowShown();
        }

        /// <summary>
        /// Password dialog visibility is part of CheckAnyInputControlShown, so this handler
        /// refreshes the input-control flag.
        /// </summary>
        private void OnPasswordServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyInputControlShown = CheckAnyInputControlShown();
        }

        /// <summary>
        /// A workflow counts while it is started or running, not only while its view is visible;
        /// for example an adjustment that is running counts.
        /// </summary>
        private static bool CheckAnyUserWorkflowShown()
        {
            bool atLeastOneUserWorkflowShown = false;
            atLeastOneUserWorkflowShown |= ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().IsTestStarted;
            atLeastOneUserWorkflowShown |=
                ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().IsLevelingAidShown;
            atLeastOneUserWorkflowShown |= ServiceLocator.Default.GetInstance<IPeripheralGuiService>().IsWizardStarted;
            atLeastOneUserWorkflowShown |=
                ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().IsAdjustmentRunning;

            return atLeastOneUserWorkflowShown;
        }

        private void OnInputControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyInputControlShown = CheckAnyInputControlShown();
        }

        /// <summary>
        /// Handler for the EventArgs-based keyboard and picker events; it does the same recheck as
        /// the PropertyChanged-based handler.
        /// </summary>
        private void OnInputControlChanged(object sender, EventArgs e)
        {
            IsAnyInputControlShown = CheckAnyInputControlShown();
        }

        /// <summary>
        /// True if a keyboard, a selection, a date or time picker, or the password dialog is shown.
        /// </summary>
        private static bool CheckAnyInputControlShown()
        {
            bool inputBoxShown = false;
            inputBoxShown |= ServiceLocator.Default.GetInstance<IKeyboardService>().IsKeyboardShown;
            inputBoxShown |= ServiceLocator.Default.GetInstance<ISelectionService>().IsSelectionShown;
            inputBoxShown |= ServiceLocator.Default.GetInstance<IPickerService>().IsAnyPickerShown;
            inputBoxShown |= ServiceLocator.Default.GetInstance<IPasswordService>().IsDialogShown;

            return inputBoxShown;
        }

        private void OnFlyInPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyStandaloneFlyInOpen = CheckAnyStandaloneFlyInOpen();
        }

        /// <summary>
        /// Being shown is not enough: left and top fly-ins count only when their state is not
        /// Hidden, and the right fly-in only when its state is not LowDetail. Example: right fly-in
        /// shown in LowDetail, others hidden, gives false.
        /// </summary>
        private static bool CheckAnyStandaloneFlyInOpen()
        {
            bool isStandaloneFlyInOpen = false;
            IFlyInGuiService flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            isStandaloneFlyInOpen |= flyInGuiService.IsLeftFlyInShown &&
                                     flyInGuiService.LeftFlyInState != FlyInState.Hidden;
            isStandaloneFlyInOpen |= flyInGuiService.IsRightFlyInShown &&
                                     flyInGuiService.RightFlyInState != RightFlyInState.LowDetail;
            isStandaloneFlyInOpen |=
                flyInGuiService.IsTopFlyInShown && flyInGuiService.TopFlyInState != FlyInState.Hidden;
            return isStandaloneFlyInOpen;
        }

        /// <summary>
        /// A navigation can change the generic dialog scopes and the Overlay key used by the
        /// settings check, so both flags are refreshed.
        /// </summary>
        private void OnNavigationRootContextNavigated(object sender, NavigatedEventArgs e)
        {
            IsAnyGenericDialogOpen = CheckAnyGenericDialogOpen();
            IsAnyStandaloneSettingsDialogOpen = CheckAnyStandaloneSettingsDialogOpen();
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            // These operation must be reset to allow specific views with new resources
            // they are created prohibiting corresponding viewGuiService to be reinitialized
            // since during OperationState.Standby scope contents are created, reset scopes only during standby

            if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.Standby)
            {
                // In any other operation state a culture change leaves the cached views as they
                // are.
                _navigationRoot.RecreateCachedViewsOfAllScopes();
            }
        }

        /// <summary>
        /// True if any of Overlay, OverlayLevel2 or Dialog has a non-null, non-empty active context
        /// key.
        /// </summary>
        private bool CheckAnyGenericDialogOpen()
        {
            bool genericDialogOpen = false;
            genericDialogOpen |= !string.IsNullOrEmpty(_navigationRoot.GetActiveContextKey(ScopeKeys.Overlay));
            genericDialogOpen |= !string.IsNullOrEmpty(_navigationRoot.GetActiveContextKey(ScopeKeys.OverlayLevel2));
            genericDialogOpen |= !string.IsNullOrEmpty(_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog));
            return genericDialogOpen;
        }

        #region INotifyPropertyChanged

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" />-event.
        /// </summary>
        /// <param name="propertyName">
        ///     Name of the property which value has changed.
        /// </param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means the null check and the call use the same handler
            // list, even if a subscriber detaches in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// With disposing false nothing is done, and this class declares no finalizer. After
        /// disposal the cached flags keep their last values, because no further events update them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ServiceLocator.Default.GetInstance<IFlyInGuiService>().PropertyChanged -= OnFlyInPropertyChanged;
                ServiceLocator.Default.GetInstance<IKeyboardService>()
                    .IsKeyboardShownChanged -= OnInputControlChanged;
                ServiceLocator.Default.GetInstance<ISelectionService>()
                    .PropertyChanged -= OnInputControlPropertyChanged;
                ServiceLocator.Default.GetInstance<IPickerService>().IsDatePickerShownChanged -= OnInputControlChanged;
                ServiceLocator.Default.GetInstance<IPickerService>().IsTimePickerShownChanged -= OnInputControlChanged;
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().PropertyChanged -= OnMessagePropertyChanged;
                ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().PropertyChanged -=
                    OnMessagePropertyChanged;
                _navigationRoot.ContextNavigated -= OnNavigationRootContextNavigated;
                ServiceLocator.Default.GetInstance<IMethodSettingsService>().PropertyChanged -=
                    OnStandaloneSettingsPropertyChanged;
                ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().PropertyChanged
                    -= OnStandaloneSettingsPropertyChanged;
                ServiceLocator.Default.GetInstance<IUserManagementGuiService>()
                    .PropertyChanged -= OnStandaloneSettingsPropertyChanged;
                ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>()
                    .PropertyChanged -= OnStandaloneSettingsPropertyChanged;
                ServiceLocator.Default.GetInstance<IDataFilterConfigurationGuiService>()
                    .PropertyChanged -= OnStandaloneSettingsPropertyChanged;
                ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().PropertyChanged -=
                    OnUserWorkflowPropertyChanged;
                ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().PropertyChanged -=
                    OnUserWorkflowPropertyChanged;
                ServiceLocator.Default.GetInstance<IPeripheralGuiService>().PropertyChanged -=
                    OnUserWorkflowPropertyChanged;
                ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().PropertyChanged -=
                    OnUserWorkflowPropertyChanged;
                ServiceLocator.Default.GetInstance<IPasswordService>().PropertyChanged -=
                    OnPasswordServicePropertyChanged;
                ServiceLocator.Default.GetInstance<ILocalizationManager>().CultureChanged -= OnCultureChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because all cleanup is done by Dispose(true).
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
