/*
 * Binds views to their frames and groups them under view models on the navigation root, with one
 * method per screen area plus a static method for the fatal error screens. Each method follows the
 * same two-step pattern: every view is first registered under a view key with an instance lifetime
 * and the frame it appears in, and then a context registration binds a view model type to a scope
 * key and a context key and lists the view keys it drives. The private methods all use the shared
 * _navigationRoot field. RegisterFatalErrorScope instead receives its root as a parameter and then
 * raises a static flag on FatalErrorViewModel. Several view types, and the StatusBar, MessageBox,
 * ServiceRequest and MultipleWorkaction context keys, are reused across scopes, each time with
 * view and frame keys specific to that scope.
 */
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Peripherals;

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Registers all Views and ViewModels in the navigation root.
    /// </summary>
    public partial class Registration
    {
        /// <summary>
        /// Registers navigation manually, for the select page
        /// </summary>
        private void RegisterSelectionScope()
        {
            //Main
            RegisterView<SelectionViewXpr, SelectionViewXsr>(ViewKeys.Selection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSelection);
            // The view above goes through the unqualified two-type RegisterView rather than
            // _navigationRoot.RegisterView. This context then binds SelectionViewModel to that
            // view's key in the Selection scope, the same scope and frame that the next two pairs
            // use.
            _navigationRoot.RegisterContext<SelectionViewModel>(ScopeKeys.Selection, ContextKeys.Selection, new[] { ViewKeys.Selection });

            //ToleranceProfileSelection
            RegisterView<ToleranceProfileSelectionViewXpr, ToleranceProfileSelectionViewXsr>(ViewKeys.ToleranceProfileSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSelection);
            // This is the second context in the Selection scope, again shown in
            // FrameKeys.MainPageSelection. It differs from the first only in its view types, view
            // key and context key.
            _navigationRoot.RegisterContext<ToleranceProfileSelectionViewModel>(ScopeKeys.Selection, ContextKeys.ToleranceProfileSelection, new[] { ViewKeys.ToleranceProfileSelection });

            //IdentificationGrid
            _navigationRoot.RegisterView<GridSelectionView>(ViewKeys.GridSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSelection);
            // The grid selection view has a single view type, so it is registered directly on
            // _navigationRoot instead of through the two-type helper. It shares the Selection
            // scope and frame with the two entries above.
            _navigationRoot.RegisterContext<GridSelectionViewModel>(ScopeKeys.Selection, ContextKeys.GridSelection, new[] { ViewKeys.GridSelection });
        }

        /// <summary>
        /// Registers navigation manually, for the standalone status bar
        /// </summary>
        private void RegisterStandaloneStatusBarScope()
        {
            // This view uses PerApplication lifetime, unlike the selection views. The LabX status
            // bar below reuses the same two view types under its own view and frame keys.
            RegisterView<StatusBarViewXpr, StatusBarViewXsr>(ViewKeys.StandaloneStatusBar, InstanceLifetime.PerApplication, FrameKeys.MainPageStandaloneStatusBar);
            // StatusBarViewModel gets ContextKeys.StatusBar here and again in the LabX scope. Only
            // the scope key and the view key set these two registrations apart.
            _navigationRoot.RegisterContext<StatusBarViewModel>(ScopeKeys.StandaloneStatusBar, ContextKeys.StatusBar, new[] { ViewKeys.StandaloneStatusBar });
        }

        /// <summary>
        /// Registers navigation manually, for the LabX status bar
        /// </summary>
        private void RegisterLabXStatusBarScope()
        {
            RegisterView<StatusBarViewXpr, StatusBarViewXsr>(ViewKeys.LabXStatusBar, InstanceLifetime.PerApplication, FrameKeys.MainPageLabXStatusBar);
            // This mirrors the standalone registration, with the same view model and context key.
            // ScopeKeys.LabXStatusBar, ViewKeys.LabXStatusBar and FrameKeys.MainPageLabXStatusBar
            // take the place of the standalone keys.
            _navigationRoot.RegisterContext<StatusBarViewModel>(ScopeKeys.LabXStatusBar, ContextKeys.StatusBar, new[] { ViewKeys.LabXStatusBar });
        }

        /// <summary>
        /// Registers navigation manually, for the setup assistant
        /// </summary>
        private void RegisterPeripheralsWizardScope()
        {
            // Every wizard step below is shown in FrameKeys.MainPagePeripheralWizard and belongs
            // to ScopeKeys.PeripheralWizard, with one view and one context per step.
            _navigationRoot.RegisterView<PeripheralWizardSelectionView>(ViewKeys.PeripheralWizardSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPagePeripheralWizard);
            _navigationRoot.RegisterContext<PeripheralWizardSelectionViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection, new[] { ViewKeys.PeripheralWizardSelection });

            // The barcode step is the only wizard view registered with PerApplication lifetime;
            // the other five wizard views use PerActiveContext.
            _navigationRoot.RegisterView<PeripheralWizardGryphon4100BarcodeView>(ViewKeys.PeripheralWizardGryphon4100Barcode, InstanceLifetime.PerApplication, FrameKeys.MainPagePeripheralWizard);
            _navigationRoot.RegisterContext<PeripheralWizardGryphon4100BarcodeViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardGryphon4100Barcode, new[] { ViewKeys.PeripheralWizardGryphon4100Barcode });

            // Each context array holds just the view key registered on the line before it, so a
            // step's view and view model are linked only through that key.
            _navigationRoot.RegisterView<PeripheralWizardConnectionSettingsView>(ViewKeys.PeripheralWizardConnectionSettings, InstanceLifetime.PerActiveContext, FrameKeys.MainPagePeripheralWizard);
            _navigationRoot.RegisterContext<PeripheralWizardConnectionSettingsViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardConnectionSettings, new[] { ViewKeys.PeripheralWizardConnectionSettings });

            _navigationRoot.RegisterView<PeripheralWizardNameView>(ViewKeys.PeripheralWizardName, InstanceLifetime.PerActiveContext, FrameKeys.MainPagePeripheralWizard);
            _navigationRoot.RegisterContext<PeripheralWizardNameViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardName, new[] { ViewKeys.PeripheralWizardName });
            
            _navigationRoot.RegisterView<PeripheralWizardSuccessView>(ViewKeys.PeripheralWizardSuccess, InstanceLifetime.PerActiveContext, FrameKeys.MainPagePeripheralWizard);
            _navigationRoot.RegisterContext<PeripheralWizardSuccessViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSuccess, new[] { ViewKeys.PeripheralWizardSuccess });

            _navigationRoot.RegisterView<PeripheralWizardBluetoothAuthenticationView>(ViewKeys.PeripheralWizardBluetoothAuthentication, InstanceLifetime.PerActiveContext, FrameKeys.MainPagePeripheralWizard);
            // The view model name is qualified with Screens.Peripherals, which resolves from the
            // enclosing PRIRONOR.DaVinci.Gui namespace. This registration therefore binds the type
            // declared in PRIRONOR.DaVinci.Gui.Screens.Peripherals.
            _navigationRoot.RegisterContext<Screens.Peripherals.PeripheralWizardBluetoothAuthenticationViewModel>(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardBluetoothAuthentication, new[] { ViewKeys.PeripheralWizardBluetoothAuthentication });
        }

        /// <summary>
        /// Registers navigation manually, for the message boxes
        /// </summary>
        private void RegisterStandaloneMessageBoxScope()
        {
            // All five message box views in this scope share FrameKeys.MainPageMessageBox and
            // PerApplication lifetime.
            _navigationRoot.RegisterView<MessageBoxSmallView>(ViewKeys.MessageBoxSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxExtraSmallView>(ViewKeys.MessageBoxExtraSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxSmallLargeIconView>(ViewKeys.MessageBoxSmallLargeIcon, InstanceLifetime.PerApplication, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxServiceRequestView>(ViewKeys.ServiceRequest, InstanceLifetime.PerApplication, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxMultipleWorkactionView>(ViewKeys.MultipleWorkaction, InstanceLifetime.PerApplication, FrameKeys.MainPageMessageBox);
            // One MessageBoxViewModel context drives three view keys: the small, extra small and
            // large-icon layouts. The service request and multiple work action views each get a
            // separate context and view model below.
            _navigationRoot.RegisterContext<MessageBoxViewModel>(ScopeKeys.MessageBox, ContextKeys.MessageBox, new[] { ViewKeys.MessageBoxSmall, ViewKeys.MessageBoxExtraSmall, ViewKeys.MessageBoxSmallLargeIcon });
            _navigationRoot.RegisterContext<ServiceRequestMessageBoxViewModel>(ScopeKeys.MessageBox, ContextKeys.ServiceRequest, new[] { ViewKeys.ServiceRequest });
            _navigationRoot.RegisterContext<MultipleWorkactionMessageBoxViewModel>(ScopeKeys.MessageBox, ContextKeys.MultipleWorkaction, new[] { ViewKeys.MultipleWorkaction });
        }

        /// <summary>
        /// Registers navigation manually, for the message boxes
        /// </summary>
        private void RegisterElevatedPermissionLoginMessageBoxScope()
        {
            // Only the extra small layout is registered for the elevated login scope, under its
            // own view key and FrameKeys.ElevatedLoginMessageBox.
            _navigationRoot.RegisterView<MessageBoxExtraSmallView>(ViewKeys.ElevatedLoginMessageBoxExtraSmall, InstanceLifetime.PerApplication, FrameKeys.ElevatedLoginMessageBox);
            // This reuses ContextKeys.MessageBox and MessageBoxViewModel from the standalone
            // message box scope. ScopeKeys.ElevatedLoginMessageBox and the single view key keep it
            // separate.
            _navigationRoot.RegisterContext<MessageBoxViewModel>(ScopeKeys.ElevatedLoginMessageBox, ContextKeys.MessageBox, new[] { ViewKeys.ElevatedLoginMessageBoxExtraSmall });
        }

        /// <summary>
        /// Registers navigation manually, for the message boxes
        /// </summary>
        private void RegisterLabXMessageBoxScope()
        {
            // This scope has the same five view types and three contexts as the standalone message
            // box scope, but uses LabX view keys, FrameKeys.MainPageLabXMessageBox and
            // ScopeKeys.LabXMessageBox.
            _navigationRoot.RegisterView<MessageBoxSmallView>(ViewKeys.LabXMessageBoxSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageLabXMessageBox);
            _navigationRoot.RegisterView<MessageBoxExtraSmallView>(ViewKeys.LabXMessageBoxExtraSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageLabXMessageBox);
            _navigationRoot.RegisterView<MessageBoxSmallLargeIconView>(ViewKeys.LabXMessageBoxSmallLargeIcon, InstanceLifetime.PerApplication, FrameKeys.MainPageLabXMessageBox);
            // Here the service request view uses PerActiveContext, whereas the standalone message
            // box scope registers the same view type with PerApplication.
            _navigationRoot.RegisterView<MessageBoxServiceRequestView>(ViewKeys.LabXServiceRequest, InstanceLifetime.PerActiveContext, FrameKeys.MainPageLabXMessageBox);
            _navigationRoot.RegisterView<MessageBoxMultipleWorkactionView>(ViewKeys.LabXMultipleWorkaction, InstanceLifetime.PerApplication, FrameKeys.MainPageLabXMessageBox);
            // The context keys are the same as in the standalone scope. Each array names only the
            // LabX view keys registered above in this method.
            _navigationRoot.RegisterContext<MessageBoxViewModel>(ScopeKeys.LabXMessageBox, ContextKeys.MessageBox, new[] { ViewKeys.LabXMessageBoxSmall, ViewKeys.LabXMessageBoxExtraSmall, ViewKeys.LabXMessageBoxSmallLargeIcon });
            _navigationRoot.RegisterContext<ServiceRequestMessageBoxViewModel>(ScopeKeys.LabXMessageBox, ContextKeys.ServiceRequest, new[] { ViewKeys.LabXServiceRequest });
            _navigationRoot.RegisterContext<MultipleWorkactionMessageBoxViewModel>(ScopeKeys.LabXMessageBox, ContextKeys.MultipleWorkaction, new[] { ViewKeys.LabXMultipleWorkaction });
        }

        /// <summary>
        /// Registers navigation for Adjustment message boxes
        /// </summary>
        private void RegisterAdjustmentMessageBoxScope()
        {
            // This is the third copy of the message box layout, for the adjustment frame and
            // scope. It matches the LabX scope, including PerActiveContext for the service request
            // view.
            _navigationRoot.RegisterView<MessageBoxSmallView>(ViewKeys.AdjustmentMessageBoxSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageAdjustmentMessageBox);
            _navigationRoot.RegisterView<MessageBoxExtraSmallView>(ViewKeys.AdjustmentMessageBoxExtraSmall, InstanceLifetime.PerApplication, FrameKeys.MainPageAdjustmentMessageBox);
            _navigationRoot.RegisterView<MessageBoxSmallLargeIconView>(ViewKeys.AdjustmentMessageBoxSmallLargeIcon, InstanceLifetime.PerApplication, FrameKeys.MainPageAdjustmentMessageBox);
            _navigationRoot.RegisterView<MessageBoxServiceRequestView>(ViewKeys.AdjustmentServiceRequest, InstanceLifetime.PerActiveContext, FrameKeys.MainPageAdjustmentMessageBox);
            _navigationRoot.RegisterView<MessageBoxMultipleWorkactionView>(ViewKeys.AdjustmentMultipleWorkaction, InstanceLifetime.PerApplication, FrameKeys.MainPageAdjustmentMessageBox);
            // The standalone, LabX and adjustment methods each register their own view keys for
            // the same layouts, so adding or changing a layout means editing all three to keep
            // them alike.
            _navigationRoot.RegisterContext<MessageBoxViewModel>(ScopeKeys.AdjustmentMessageBox, ContextKeys.MessageBox, new[] { ViewKeys.AdjustmentMessageBoxSmall, ViewKeys.AdjustmentMessageBoxExtraSmall, ViewKeys.AdjustmentMessageBoxSmallLargeIcon });
            _navigationRoot.RegisterContext<ServiceRequestMessageBoxViewModel>(ScopeKeys.AdjustmentMessageBox, ContextKeys.ServiceRequest, new[] { ViewKeys.AdjustmentServiceRequest });
            _navigationRoot.RegisterContext<MultipleWorkactionMessageBoxViewModel>(ScopeKeys.AdjustmentMessageBox, ContextKeys.MultipleWorkaction, new[] { ViewKeys.AdjustmentMultipleWorkaction });
        }

        /// <summary>
        /// Registers navigation manually, for wizard selection page
        /// </summary>
        private void RegisterWizardSelectionScope()
        {
            //Main
            RegisterView<WizardSelectionViewXpr, WizardSelectionViewXsr>(ViewKeys.WizardSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageWizardSelection);
            // The wizard selection view goes through the two-type helper like the main selection
            // view, but it lives in its own scope and frame.
            _navigationRoot.RegisterContext<WizardSelectionViewModel>(ScopeKeys.WizardSelection, ContextKeys.WizardSelection, new[] { ViewKeys.WizardSelection });
        }

        /// <summary>
        /// Registers navigation manually, for the select system message content page
        /// </summary>
        private void RegisterSystemMessageContentScope()
        {
            // Each notification popup pairs one view with one view model in
            // ScopeKeys.SystemMessageContent and FrameKeys.MainPageSystemMessage. The lifetime
            // varies from popup to popup.
            _navigationRoot.RegisterView<PopupSystemMessagesSummaryView>(ViewKeys.PopupSystemMessagesSummary, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupSystemMessagesSummaryViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupSystemMessagesSummary, new[] { ViewKeys.PopupSystemMessagesSummary });

            // This popup uses PerApplication lifetime. Its context key is
            // ContextKeys.AdjustmentNotification, without the Popup prefix that every other
            // context key in this scope carries.
            _navigationRoot.RegisterView<PopupAdjustmentNotificationView>(ViewKeys.PopupAdjustmentNotification, InstanceLifetime.PerApplication, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupAdjustmentNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.AdjustmentNotification, new[] { ViewKeys.PopupAdjustmentNotification });

            _navigationRoot.RegisterView<PopupRoutineTestNotificationView>(ViewKeys.PopupRoutineTestNotification, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupRoutineTestNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupRoutineTestNotification, new[] { ViewKeys.PopupRoutineTestNotification });

            _navigationRoot.RegisterView<PopupBalanceBlockNotificationView>(ViewKeys.PopupBalanceBlockNotification, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupBalanceBlockNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupBalanceBlockNotification, new[] { ViewKeys.PopupBalanceBlockNotification });
            
            _navigationRoot.RegisterView<PopupInfoNotificationView>(ViewKeys.PopupInfoNotification, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupInfoNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupInfoNotification, new[] { ViewKeys.PopupInfoNotification });

            // The test weight popup also uses PerApplication, as do both calibration views below.
            // The summary, routine test, balance block, info and incompatible dosing head popups
            // use PerActiveContext.
            _navigationRoot.RegisterView<PopupTestWeightNotificationView>(ViewKeys.PopupTestWeightNotification, InstanceLifetime.PerApplication, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupTestWeightNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupTestWeightNotification, new[] { ViewKeys.PopupTestWeightNotification });


            _navigationRoot.RegisterView<PopupCalibrationNotificationView>(ViewKeys.PopupCalibrationNotification, InstanceLifetime.PerApplication, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterView<PopupCalibrationBlockView>(ViewKeys.PopupCalibrationBlock, InstanceLifetime.PerApplication, FrameKeys.MainPageSystemMessage);
            // Calibration is the only context in this scope with two views: both the notification
            // view and the block view are driven by PopupCalibrationNotificationViewModel.
            _navigationRoot.RegisterContext<PopupCalibrationNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupCalibrationNotification, new[] { ViewKeys.PopupCalibrationNotification, ViewKeys.PopupCalibrationBlock });

            _navigationRoot.RegisterView<PopupIncompatibleDosingHeadNotificationView>(ViewKeys.PopupIncompatibleDosingHeadNotification, InstanceLifetime.PerActiveContext, FrameKeys.MainPageSystemMessage);
            _navigationRoot.RegisterContext<PopupIncompatibleDosingHeadNotificationViewModel>(ScopeKeys.SystemMessageContent, ContextKeys.PopupIncompatibleDosingHeadNotification, new[] { ViewKeys.PopupIncompatibleDosingHeadNotification });
        }

        /// <summary>
        /// Registers navigation manually, for the standby page
        /// </summary>
        private void RegisterStandbyScope()
        {
            // Standby, service and busy indicator each form a scope of one view and one view
            // model, each in a frame of its own.
            _navigationRoot.RegisterView<StandbyView>(ViewKeys.Standby, InstanceLifetime.PerActiveContext, FrameKeys.Standby);
            _navigationRoot.RegisterContext<StandbyViewModel>(ScopeKeys.Standby, ContextKeys.Standby, new[] { ViewKeys.Standby });
        }

        /// <summary>
        /// Registers navigation manually, for the service page
        /// </summary>
        private void RegisterServiceScope()
        {
            // This view uses PerApplication lifetime, while the standby view above and the busy
            // indicator below use PerActiveContext.
            _navigationRoot.RegisterView<ServiceStateTransitionView>(ViewKeys.ServiceStateTransitionView, InstanceLifetime.PerApplication, FrameKeys.Service);
            _navigationRoot.RegisterContext<ServiceStateTransitionViewModel>(ScopeKeys.Service, ContextKeys.ServiceStateTransition, new[] { ViewKeys.ServiceStateTransitionView });
        }

        /// <summary>
        /// Registers navigation manually, for the busy indicator
        /// </summary>
        private void RegisterBusyIndicatorScope()
        {
            _navigationRoot.RegisterView<BusyIndicatorView>(ViewKeys.BusyIndicator, InstanceLifetime.PerActiveContext, FrameKeys.BusyIndicator);
            _navigationRoot.RegisterContext<BusyIndicatorViewModel>(ScopeKeys.BusyIndicator, ContextKeys.BusyIndicator, new[] { ViewKeys.BusyIndicator });
        }

        /// <summary>
        /// Registers navigation manually, for the functional tests
        /// </summary>
        private void RegisterFunctionalTestScope()
        {
            // The dead pixel, touch and backlight tests each register three views in this order:
            // the shared introduction view type, the test view, and the shared result view type,
            // each under its own view key.
            _navigationRoot.RegisterView<FunctionalTestIntroductionView>(ViewKeys.DeadPixelTestIntroduction, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<DeadPixelTestView>(ViewKeys.DeadPixelTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<FunctionalTestResultView>(ViewKeys.DeadPixelTestResult, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            // The view key array lists the introduction, test and result keys for one view model,
            // so DeadPixelTestViewModel backs all three screens of this test.
            _navigationRoot.RegisterContext<DeadPixelTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.DeadPixelTest, new[] { ViewKeys.DeadPixelTestIntroduction, ViewKeys.DeadPixelTest, ViewKeys.DeadPixelTestResult });

            // FunctionalTestIntroductionView is registered again, this time under
            // ViewKeys.TouchTestIntroduction. A view type can appear under several view keys, and
            // the key placed in a context array decides which view model it belongs to.
            _navigationRoot.RegisterView<FunctionalTestIntroductionView>(ViewKeys.TouchTestIntroduction, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<TouchTestView>(ViewKeys.TouchTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<FunctionalTestResultView>(ViewKeys.TouchTestResult, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<TouchTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.TouchTest, new[] { ViewKeys.TouchTestIntroduction, ViewKeys.TouchTest, ViewKeys.TouchTestResult });

            // The backlight test repeats the same three-view pattern, with its own introduction,
            // test and result keys feeding BacklightTestViewModel.
            _navigationRoot.RegisterView<FunctionalTestIntroductionView>(ViewKeys.BacklightTestIntroduction, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<BacklightTestView>(ViewKeys.BacklightTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterView<FunctionalTestResultView>(ViewKeys.BacklightTestResult, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<BacklightTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.BacklightTest, new[] { ViewKeys.BacklightTestIntroduction, ViewKeys.BacklightTest, ViewKeys.BacklightTestResult });

            // The sound, status light, interface loopback and hard key LED tests have a single
            // view each. Every view in this scope uses PerApplication and is shown in
            // FrameKeys.MainPageFunctionalTest.
            _navigationRoot.RegisterView<SoundTestView>(ViewKeys.SoundTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<SoundTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.SoundTest, new[] { ViewKeys.SoundTest });

            _navigationRoot.RegisterView<StatusLightTestView>(ViewKeys.StatusLightTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<StatusLightTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.StatusLightTest, new[] { ViewKeys.StatusLightTest });

            _navigationRoot.RegisterView<InterfaceLoopbackTestView>(ViewKeys.InterfaceLoopbackTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<InterfaceLoopbackTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.InterfaceLoopbackTest, new[] { ViewKeys.InterfaceLoopbackTest });

            _navigationRoot.RegisterView<HardKeyLedTestView>(ViewKeys.HardKeyLedTest, InstanceLifetime.PerApplication, FrameKeys.MainPageFunctionalTest);
            _navigationRoot.RegisterContext<HardKeyLedTestViewModel>(ScopeKeys.FunctionalTest, ContextKeys.HardKeyLedTest, new[] { ViewKeys.HardKeyLedTest });
        }

        /// <summary>
        /// Registers navigation manually, for the fatal error page
        /// </summary>
        /// <param name="navigationRoot">NavigationRoot to register views and contexts in</param>
        internal static void RegisterFatalErrorScope(INavigationRoot navigationRoot)
        {
            // Because this method is static, it runs without a Registration instance, and every
            // call in it goes to the navigationRoot argument rather than to _navigationRoot.
            navigationRoot.RegisterView<FatalErrorView>(ViewKeys.FatalError, InstanceLifetime.PerActiveContext, FrameKeys.MainPageFatalError);
            navigationRoot.RegisterView<FatalErrorDetailView>(ViewKeys.FatalErrorDetail, InstanceLifetime.PerActiveContext, FrameKeys.MainPageFatalError);
            // FatalErrorViewModel drives both the main fatal error view and its detail view, which
            // share FrameKeys.MainPageFatalError.
            navigationRoot.RegisterContext<FatalErrorViewModel>(ScopeKeys.FatalError, ContextKeys.FatalError, new[] { ViewKeys.FatalError, ViewKeys.FatalErrorDetail });

            // The balance reset popup is placed in the fatal error frame and scope, under a view
            // key of its own that is prefixed with Fatal.
            navigationRoot.RegisterView<PopupBalanceResetView>(ViewKeys.FatalPopupBalanceReset, InstanceLifetime.PerActiveContext, FrameKeys.MainPageFatalError);
            navigationRoot.RegisterContext<PopupBalanceResetViewModel>(ScopeKeys.FatalError, ContextKeys.PopupBalanceReset, new[] { ViewKeys.FatalPopupBalanceReset });

            // The flag is set last, so it becomes true only after all four registrations above
            // have returned without throwing.
            FatalErrorViewModel.RegistrationDone = true;
        }

        /// <summary>
        /// Registers navigation manually, for the diagnostics content
        /// </summary>
        private void RegisterDiagnosticsContentScope()
        {
            // The diagnostics view uses PerApplication lifetime and is shown in
            // FrameKeys.DiagnosticsFrame under its own scope.
            _navigationRoot.RegisterView<DiagnosticsView>(ViewKeys.Diagnostics, InstanceLifetime.PerApplication, FrameKeys.DiagnosticsFrame);
            _navigationRoot.RegisterContext<DiagnosticsViewModel>(ScopeKeys.Diagnostics, ContextKeys.Diagnostics, new[] { ViewKeys.Diagnostics });
        }

        /// <summary>
        /// Registers LabX Shortcut Pages
        /// </summary>
        private void RegisterLabXShortcutPagesScope()
        {
            // The container view takes a fourth argument, the seven child frame keys numbered 0 to
            // 6, and is itself placed in FrameKeys.LabXHomeShortcutPages. The page views below are
            // registered into those child frames.
            _navigationRoot.RegisterView<LabXShortcutPagesView>(ViewKeys.LabXShortcutPages, InstanceLifetime.PerActiveContext, FrameKeys.LabXHomeShortcutPages,
                                                                new[] { FrameKeys.LabXShortcutPagesShortcutPage0, FrameKeys.LabXShortcutPagesShortcutPage1, FrameKeys.LabXShortcutPagesShortcutPage2, FrameKeys.LabXShortcutPagesShortcutPage3, FrameKeys.LabXShortcutPagesShortcutPage4, FrameKeys.LabXShortcutPagesShortcutPage5, FrameKeys.LabXShortcutPagesShortcutPage6 });
            // Page n uses ViewKeys.LabXShortcutPageViewn, FrameKeys.LabXShortcutPagesShortcutPagen
            // and the string ShortcutPageViewModeln; for example, page 0 pairs
            // ViewKeys.LabXShortcutPageView0 with FrameKeys.LabXShortcutPagesShortcutPage0 and
            // "ShortcutPageViewModel0". Adding or removing a page means changing the frame array
            // above, these calls and the context array below together.
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView0, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage0, "ShortcutPageViewModel0");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView1, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage1, "ShortcutPageViewModel1");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView2, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage2, "ShortcutPageViewModel2");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView3, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage3, "ShortcutPageViewModel3");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView4, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage4, "ShortcutPageViewModel4");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView5, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage5, "ShortcutPageViewModel5");
            RegisterView<LabXShortcutPageViewXpr, LabXShortcutPageViewXsr>(ViewKeys.LabXShortcutPageView6, InstanceLifetime.PerActiveContext, FrameKeys.LabXShortcutPagesShortcutPage6, "ShortcutPageViewModel6");
            // One LabXShortcutPagesViewModel context covers eight view keys: the container first,
            // then pages 0 to 6 in index order.
            _navigationRoot.RegisterContext<LabXShortcutPagesViewModel>(ScopeKeys.LabXShortcutPages, ContextKeys.LabXShortcutPages, new[]
                                                                        {
                                                                            ViewKeys.LabXShortcutPages,
                                                                            ViewKeys.LabXShortcutPageView0,
                                                                            ViewKeys.LabXShortcutPageView1,
                                                                            ViewKeys.LabXShortcutPageView2,
                                                                            ViewKeys.LabXShortcutPageView3,
                                                                            ViewKeys.LabXShortcutPageView4,
                                                                            ViewKeys.LabXShortcutPageView5,
                                                                            ViewKeys.LabXShortcutPageView6
                                                                        });
        }
    }
}
