/*
 * Builds the GUI's navigation table at startup. Load records whether the display is small and then
 * runs a fixed sequence of scope registrations. Each one tells the navigation root which view type
 * fills which frame under a view key, and which view-model type (a context) is bound to a set of
 * those view keys within a scope. Views that declare child frames, such as the task work screen
 * and the routine test work screen, provide the frames that other registrations target, so view
 * keys, frame keys and context view lists must agree across methods. The small-display flag is the
 * only mutable state shared between Load and the scope methods, and it decides whether the sample
 * changer action button is registered at all. Most views here use a per-visibility lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// This class contains registrations for core view models.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Central registration of all navigation")]
    public partial class Registration
    {
        /// <summary>
        /// Target of the direct RegisterView and RegisterContext calls below: views are registered
        /// against frame keys, and contexts against scope keys. It is set once in the constructor.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;
        /// <summary>
        /// Factory-method registry received at construction; being readonly, it stays fixed for the
        /// object's lifetime.
        /// </summary>
        private readonly IViewModelFactoryMethodRegistry _viewModelFactoryMethodRegistry;
        /// <summary>
        /// Display-size flag written by Load and read by RegisterSampleChangerActionButtonXpr. It
        /// is false until Load runs, and each later Load call overwrites it.
        /// </summary>
        private bool _hasSmallDisplay;

        /// <summary>
        /// Initializes a new instance of the <see cref="Registration" /> class.
        /// </summary>
        /// <param name="navigationRoot">The navigation root</param>
        /// <param name="viewModelFactoryMethodRegistry">The view model factory method registry</param>
        public Registration(INavigationRoot navigationRoot, IViewModelFactoryMethodRegistry viewModelFactoryMethodRegistry)
        {
            // The value returned by ThrowIfNull is what gets stored, with the parameter name
            // passed along for the check.
            _navigationRoot = navigationRoot.ThrowIfNull(nameof(navigationRoot));
            _viewModelFactoryMethodRegistry = viewModelFactoryMethodRegistry.ThrowIfNull(nameof(viewModelFactoryMethodRegistry));
        }

        /// <summary>
        /// Loads all registrations
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Central registration of all navigation")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        public void Load(bool hasSmallDisplay)
        {
            // Must be assigned before any registration method runs, because
            // RegisterSampleChangerActionButtonXpr reads it. Moving this line below those calls
            // would make that method see false (or the previous Load's value) and register the
            // button on a small display.
            _hasSmallDisplay = hasSmallDisplay;

            // Screens
            RegisterHeaderScope();
            // Fly-in scopes for the top, left and right edges follow the header; their LabX
            // counterparts are registered near the end of Load.
            RegisterTopFlyInScope();
            RegisterLeftFlyInScope();
            RegisterRightFlyInScope();
            // The login scope covers the ordinary login, the elevated-permission login and the
            // LabX connecting screen; see RegisterLoginScope.
            RegisterLoginScope();
            // Registers the standalone work screens. The task work screen declares child frames
            // that the guidance and Xsr primary-action registrations below fill, and the routine
            // test work screen declares the frame used by RegisterRoutineTestContentScope.
            RegisterStandaloneContentScope();

            // Task Workflow Xpr
            RegisterWeighingItemWorkflowGuidanceScope();
            // The Xpr and Xsr primary-action registrations use the same view and view-model types
            // but different view, scope, context and frame keys. The Xpr one goes into a
            // task-protocol footer frame, the Xsr one into a frame declared by the task work
            // screen.
            RegisterWeighingItemWorkflowPrimaryActionScopeXpr();

            // Task Workflow Xsr
            RegisterWeighingItemWorkflowPrimaryActionScopeXsr();

            // SampleChanger Action Button (Xpr)
            RegisterSampleChangerActionButtonXpr();

            // Core
            RegisterRoutineTestContentScope();

            // Overlay
            RegisterOverlayScope();

            // SystemSettings
            RegisterSystemSettingsScope(InstanceLifetime.PerApplication);

            // UserManagement
            RegisterUserManagementScope();

            // OverlayLevel2
            RegisterOverlayLevel2Scope();

            // Dialog
            RegisterDialogScope();

            // Selection
            RegisterSelectionScope();

            // Status Bar
            RegisterStandaloneStatusBarScope();
            // Two status bar scopes are registered, one standalone and one for LabX, matching the
            // standalone/LabX pairs used for message boxes and content further down.
            RegisterLabXStatusBarScope();

            // Peripherals
            RegisterPeripheralsWizardScope();

            // MessageBox
            RegisterStandaloneMessageBoxScope();
            // Besides the standalone and LabX message box scopes, separate scopes exist for the
            // elevated-permission login and for adjustment. The elevated login view model resolves
            // its message box service by name (see RegisterLoginScope).
            RegisterElevatedPermissionLoginMessageBoxScope();
            RegisterLabXMessageBoxScope();
            RegisterAdjustmentMessageBoxScope();

            // File service
            RegisterFileServiceScope();

            // Wizard selection
            RegisterWizardSelectionScope();

            // SystemMessageContent
            RegisterSystemMessageContentScope();

            // StandbyPage
            RegisterStandbyScope();

            // ServiceContent
            RegisterServiceScope();

            // AdjustmentContent
            RegisterAdjustmentScope();

            // FunctionalTest
            RegisterFunctionalTestScope();

            // FatalError
            RegisterFatalErrorScope(_navigationRoot);

            // DiagnosticsContent
            RegisterDiagnosticsContentScope();

            // BusyIndicator
            RegisterBusyIndicatorScope();

            // Communication
            RegisterCommunicationScope();

            // LabX Shortcut Pages
            RegisterLabXShortcutPagesScope();

            // LabX Content
            RegisterLabXContentScope();

            // LabX Top FlyIn Content
            RegisterLabXTopFlyInContentScope();

            // LabX Left FlyIn
            RegisterLabXLeftFlyInScope();

            // LabX Right FlyIn
            RegisterLabXRightFlyInScope();

            // LabX Dialog
            RegisterLabXDialogScope();
        }

        /// <summary>
        /// Registers the header and its overlay as two views in separate main-page frames, and
        /// binds both view keys to a single HeaderViewModel context so that one view model serves
        /// both.
        /// </summary>
        private void RegisterHeaderScope()
        {
            // The two-type RegisterView call receives an Xpr and an Xsr view type for one view
            // key; the overlay on the next line is registered the same way.
            RegisterView<HeaderViewXpr, HeaderViewXsr>(ViewKeys.Header, InstanceLifetime.PerVisibility, FrameKeys.MainPageHeader);
            RegisterView<HeaderOverlayViewXpr, HeaderOverlayViewXsr>(ViewKeys.HeaderOverlay, InstanceLifetime.PerVisibility, FrameKeys.MainPageHeaderOverlay);

            // The list must name every view key that should share this view model; a view key left
            // out is not bound to this context by this call.
            _navigationRoot.RegisterContext<HeaderViewModel>(ScopeKeys.Header, ContextKeys.Header, new List<string>
                                                                                                   {
                                                                                                       ViewKeys.Header,
                                                                                                       ViewKeys.HeaderOverlay
                                                                                                   });
        }
        
        /// <summary>
        /// Registers the login screens. Each login view declares a child frame that its matching
        /// core view fills, and each pair of views is bound to a view model built by a lambda that
        /// resolves its dependencies from the container.
        /// </summary>
        private void RegisterLoginScope()
        {
            // Core views go into their own frames. The outer login views below declare these frame
            // keys as child frames, which is how each core view ends up hosted inside its login
            // view.
            _navigationRoot.RegisterView<LoginCoreView>(ViewKeys.LoginCore, InstanceLifetime.PerVisibility, FrameKeys.LoginCore);
            _navigationRoot.RegisterView<ElevatedPermissionLoginCoreView>(ViewKeys.ElevatedPermissionLoginCore, InstanceLifetime.PerVisibility, FrameKeys.ElevatedPermissionLoginCore);

            // The last argument lists the child frames this view provides; FrameKeys.LoginCore
            // matches the frame the login core view targets above.
            _navigationRoot.RegisterView<LoginView>(ViewKeys.Login, InstanceLifetime.PerVisibility, FrameKeys.MainPageLogin, new[] { FrameKeys.LoginCore });
            // Unlike plain RegisterContext, this call also supplies the construction. The lambda
            // receives the container and the context, and passes the navigation root and the
            // unnamed message box GUI service to the view model.
            RegisterContextAndFactoryMethod<LoginViewModel>(ScopeKeys.Login, ContextKeys.Login, new[] { ViewKeys.Login, ViewKeys.LoginCore },
                                                            (container, context) => new LoginViewModel(context, container.GetInstance<INavigationRoot>(), container.GetInstance<IMessageBoxGuiService>()));

            _navigationRoot.RegisterView<ElevatedPermissionLoginView>(ViewKeys.ElevatedPermissionLogin, InstanceLifetime.PerVisibility, FrameKeys.MainPageElevatedPermissionLogin, new[] { FrameKeys.ElevatedPermissionLoginCore });
            // Reuses ContextKeys.Login under a different scope key. The message box service is
            // resolved by the name "MessageBoxGuiServiceElevatedLogin" rather than the unnamed
            // registration used by the ordinary login.
            RegisterContextAndFactoryMethod<ElevatedPermissionLoginViewModel>(ScopeKeys.ElevatedPermissionLogin, ContextKeys.Login, new[] { ViewKeys.ElevatedPermissionLogin, ViewKeys.ElevatedPermissionLoginCore },
                                                                              (container, context) => new ElevatedPermissionLoginViewModel(context, container.GetInstance<INavigationRoot>(), container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceElevatedLogin")));

            // The LabX connecting screen has no child frames and no factory lambda. Its context
            // shares ScopeKeys.Login with the ordinary login but uses its own context key.
            _navigationRoot.RegisterView<LabXConnectingView>(ViewKeys.LabXConnecting, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXConnecting);
            _navigationRoot.RegisterContext<LabXConnectingViewModel>(ScopeKeys.Login, ContextKeys.LabXConnecting, new List<string> { ViewKeys.LabXConnecting });
        }

        /// <summary>
        /// Registers each screen that fills the main-page standalone content frame: the error
        /// screen, the task work screen, the attended and unattended routine test screens, the
        /// external adjustment screen and the service work screen. Each gets its own context in the
        /// StandaloneContent scope, and the task work screen also brings in its task-parameter,
        /// info and sample-changer views.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void RegisterStandaloneContentScope()
        {
            // The error screen is the first of several views targeting
            // FrameKeys.MainPageStandaloneContent; they differ by view key and each is bound to a
            // separate context.
            RegisterView<ErrorScreenViewXpr, ErrorScreenViewXsr>(ViewKeys.ErrorScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent);
            _navigationRoot.RegisterContext<ErrorScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.ErrorScreen, new List<string> { ViewKeys.ErrorScreen });
            
            // Declares five child frames. The important-parameters and info frames are filled in
            // this method; the guidance image, guidance instruction and Xsr primary-action frames
            // are filled by RegisterWeighingItemWorkflowGuidanceScope and
            // RegisterWeighingItemWorkflowPrimaryActionScopeXsr.
            RegisterView<TaskWorkScreenViewXpr, TaskWorkScreenViewXsr>(ViewKeys.TaskWorkScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent,
                                                                       new[] { FrameKeys.TaskWorkScreenImportantParameters, FrameKeys.TaskWorkScreenInfo, FrameKeys.TaskWorkScreenWeighingItemWorkflowGuidanceImage, FrameKeys.TaskWorkScreenWeighingItemWorkflowGuidanceInstruction, FrameKeys.TaskWorkScreenWeighingItemWorkflowPrimaryActionXsr });

            // Important Parameters
            RegisterView<TaskParametersImportantGeneralWeighingViewXpr, TaskParametersImportantDynamicViewXsr>(ViewKeys.TaskParametersImportantGeneralWeighing, InstanceLifetime.PerVisibility,
                                                                                                               FrameKeys.TaskWorkScreenImportantParameters,
                                                                                                               "TaskParametersViewModel");

            // All important-parameters views share one frame and pass the same trailing string
            // "TaskParametersViewModel". TaskParametersImportantDynamicViewXsr is reused for
            // general weighing, simple formulation and titration, so changing it affects all
            // three.
            RegisterView<TaskParametersImportantSimpleFormulationViewXpr, TaskParametersImportantDynamicViewXsr>(ViewKeys.TaskParametersImportantSimpleFormulation, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            RegisterView<TaskParametersImportantPieceCountingViewXpr, TaskParametersImportantPieceCountingViewXsr>(ViewKeys.TaskParametersImportantPieceCounting, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            // Interval weighing, and SQC weighing further down, call the single-type RegisterView
            // on the navigation root directly, so only one view type is given for each.
            _navigationRoot.RegisterView<TaskParametersImportantIntervalWeighingView>(ViewKeys.TaskParametersImportantIntervalWeighing, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            RegisterView<TaskParametersImportantTitrationViewXpr, TaskParametersImportantDynamicViewXsr>(ViewKeys.TaskParametersImportantTitration, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            RegisterView<TaskParametersImportantDensityDeterminationViewXpr, TaskParametersImportantDensityDeterminationViewXsr>(ViewKeys.TaskParametersImportantDensityDetermination, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            RegisterView<TaskParametersImportantDensityDeterminationConfirmationViewXpr, TaskParametersImportantDensityDeterminationConfirmationViewXsr>(ViewKeys.TaskParametersImportantDensityDeterminationConfirmation, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            // View key TaskParametersImportantDosing is paired with the automated-dosing view
            // types; the context list below uses this same key.
            RegisterView<TaskParametersImportantAutomatedDosingViewXpr, TaskParametersImportantAutomatedDosingViewXsr>(ViewKeys.TaskParametersImportantDosing, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            RegisterView<TaskParametersImportantSolutionConfirmationViewXpr, TaskParametersImportantSolutionConfirmationViewXsr>(ViewKeys.TaskParametersImportantSolutionConfirmation, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersImportantSqcWeighingViewXpr>(ViewKeys.TaskParametersImportantSqcWeighing, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters, "TaskParametersViewModel");
            // The sample changer state view shares the important-parameters frame but is
            // registered without the trailing string argument the parameter views pass.
            RegisterView<SampleChangerStateViewXpr, SampleChangerStateViewXsr>(ViewKeys.SampleChangerState, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenImportantParameters);

            // Info
            _navigationRoot.RegisterView<TaskInfoDosingView>(ViewKeys.TaskInfoDosing, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenInfo, "TaskInfoViewModel");

            // More
            _navigationRoot.RegisterView<TaskParametersMoreView>(ViewKeys.TaskParametersMore, InstanceLifetime.PerVisibility, FrameKeys.MainPageTaskParametersMore, new[] { FrameKeys.TaskParametersMoreContent });

            // These views target TaskParametersMoreContent, the child frame declared by the
            // TaskParametersMore view just above, and pass the same trailing string as the
            // important-parameters views.
            _navigationRoot.RegisterView<TaskParametersMoreGeneralWeighingView>(ViewKeys.TaskParametersMoreGeneralWeighing, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreSimpleFormulationView>(ViewKeys.TaskParametersMoreSimpleFormulation, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMorePieceCountingView>(ViewKeys.TaskParametersMorePieceCounting, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreIntervalWeighingView>(ViewKeys.TaskParametersMoreIntervalWeighing, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreTitrationView>(ViewKeys.TaskParametersMoreTitration, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreDensityDeterminationView>(ViewKeys.TaskParametersMoreDensityDetermination, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreAutomatedDosingView>(ViewKeys.TaskParametersMoreAutomatedDosing, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreSolutionView>(ViewKeys.TaskParametersMoreSolution, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");
            _navigationRoot.RegisterView<TaskParametersMoreSqcWeighingView>(ViewKeys.TaskParametersMoreSqcWeighing, InstanceLifetime.PerVisibility, FrameKeys.TaskParametersMoreContent, "TaskParametersViewModel");

            // One TaskWorkScreenViewModel context is bound to all 23 view keys registered for the
            // task work screen: the screen itself, ten important-parameter views, the
            // more-parameters page and its nine content views, the dosing info view and the sample
            // changer state view. A new task view needs both its RegisterView call and an entry
            // here.
            _navigationRoot.RegisterContext<TaskWorkScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.TaskWorkScreen, new List<string>
                                                                                                                               {
                                                                                                                                   ViewKeys.TaskWorkScreen,
                                                                                                                                   ViewKeys.TaskParametersImportantGeneralWeighing,
                                                                                                                                   ViewKeys.TaskParametersImportantSimpleFormulation,
                                                                                                                                   ViewKeys.TaskParametersImportantPieceCounting,
                                                                                                                                   ViewKeys.TaskParametersImportantIntervalWeighing,
                                                                                                                                   ViewKeys.TaskParametersImportantTitration,
                                                                                                                                   ViewKeys.TaskParametersImportantDensityDetermination,
                                                                                                                                   ViewKeys.TaskParametersImportantDensityDeterminationConfirmation,
                                                                                                                                   ViewKeys.TaskParametersImportantDosing,
                                                                                                                                   ViewKeys.TaskParametersImportantSolutionConfirmation,
                                                                                                                                   ViewKeys.TaskParametersImportantSqcWeighing,
                                                                                                                                   ViewKeys.TaskParametersMore,
                                                                                                                                   ViewKeys.TaskParametersMoreGeneralWeighing,
                                                                                                                                   ViewKeys.TaskParametersMoreSimpleFormulation,
                                                                                                                                   ViewKeys.TaskParametersMorePieceCounting,
                                                                                                                                   ViewKeys.TaskParametersMoreIntervalWeighing,
                                                                                                                                   ViewKeys.TaskParametersMoreTitration,
                                                                                                                                   ViewKeys.TaskParametersMoreDensityDetermination,
                                                                                                                                   ViewKeys.TaskParametersMoreAutomatedDosing,
                                                                                                                                   ViewKeys.TaskParametersMoreSolution,
                                                                                                                                   ViewKeys.TaskParametersMoreSqcWeighing,
                                                                                                                                   ViewKeys.TaskInfoDosing,
                                                                                                                                   ViewKeys.SampleChangerState
                                                                                                                               });

            // Routinetest standalone
            _navigationRoot.RegisterView<RoutineTestWorkScreenView>(ViewKeys.RoutineTestWorkScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent, new[] { FrameKeys.RoutineTestWorkScreenContent });
            // The routine test work screen declares RoutineTestWorkScreenContent, the frame each
            // step view in RegisterRoutineTestContentScope targets. This context lists only the
            // outer screen's key, because the step views get contexts of their own.
            _navigationRoot.RegisterContext<RoutineTestWorkScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.RoutineTestWorkScreen, new List<string>
                                                                                                                                            {
                                                                                                                                                ViewKeys.RoutineTestWorkScreen
                                                                                                                                            });

            // The unattended variant shares the standalone content frame but, unlike the attended
            // routine test screen above, declares no child frame.
            _navigationRoot.RegisterView<UnattendedRoutineTestWorkScreenView>(ViewKeys.UnattendedRoutineTestWorkScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent);
            _navigationRoot.RegisterContext<UnattendedRoutineTestWorkScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.UnattendedRoutineTestWorkScreen, new List<string>
                                                                                                                                                               {
                                                                                                                                                                   ViewKeys.UnattendedRoutineTestWorkScreen
                                                                                                                                                               });
            
            // Declares ExternalAdjustmentWorkScreenContent as its child frame; its context holds
            // only the outer screen's view key.
            _navigationRoot.RegisterView<ExternalAdjustmentWorkScreenView>(ViewKeys.ExternalAdjustmentWorkScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent, new[] { FrameKeys.ExternalAdjustmentWorkScreenContent });
            _navigationRoot.RegisterContext<ExternalAdjustmentWorkScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.ExternalAdjustmentWorkScreen, new List<string>
            {
                ViewKeys.ExternalAdjustmentWorkScreen
            });
            
            // Follows the same pattern as the unattended routine test: one view in the standalone
            // content frame, no child frames and a single-key context.
            _navigationRoot.RegisterView<ServiceWorkScreenView>(ViewKeys.ServiceWorkScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageStandaloneContent);
            _navigationRoot.RegisterContext<ServiceWorkScreenViewModel>(ScopeKeys.StandaloneContent, ContextKeys.ServiceWorkScreen, new List<string>
                                                                                                                                   {
                                                                                                                                       ViewKeys.ServiceWorkScreen
                                                                                                                                   });
        }

        /// <summary>
        /// Fills the guidance image and instruction frames declared by the task work screen with
        /// two views, and binds both view keys to one WeighingItemWorkflowGuidanceViewModel
        /// context.
        /// </summary>
        private void RegisterWeighingItemWorkflowGuidanceScope()
        {
            _navigationRoot.RegisterView<WeighingItemWorkflowGuidanceImageView>(ViewKeys.WeighingItemWorkflowGuidanceImage, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenWeighingItemWorkflowGuidanceImage);
            _navigationRoot.RegisterView<WeighingItemWorkflowGuidanceInstructionView>(ViewKeys.WeighingItemWorkflowGuidanceInstruction, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenWeighingItemWorkflowGuidanceInstruction);
            _navigationRoot.RegisterContext<WeighingItemWorkflowGuidanceViewModel>(ScopeKeys.WeighingItemWorkflowGuidance, ContextKeys.WeighingItemWorkflowGuidance, new List<string>
                                                                                                                                                                   {
                                                                                                                                                                       ViewKeys.WeighingItemWorkflowGuidanceImage,
                                                                                                                                                                       ViewKeys.WeighingItemWorkflowGuidanceInstruction
                                                                                                                                                                   });
        }

        /// <summary>
        /// Places the primary-action view in the task-protocol footer frame under the Xpr keys; the
        /// Xsr method below registers the same view and view-model types under separate keys.
        /// </summary>
        private void RegisterWeighingItemWorkflowPrimaryActionScopeXpr()
        {
            _navigationRoot.RegisterView<WeighingItemWorkflowPrimaryActionView>(ViewKeys.WeighingItemWorkflowPrimaryActionXpr, InstanceLifetime.PerVisibility, FrameKeys.TaskProtocolFooterWeighingItemWorkflowPrimaryActionXpr);
            _navigationRoot.RegisterContext<WeighingItemWorkflowPrimaryActionViewModel>(ScopeKeys.WeighingItemWorkflowPrimaryActionXpr, ContextKeys.WeighingItemWorkflowPrimaryActionXpr, new List<string>
            {
                ViewKeys.WeighingItemWorkflowPrimaryActionXpr
            });
        }

        /// <summary>
        /// Targets TaskWorkScreenWeighingItemWorkflowPrimaryActionXsr, one of the five child frames
        /// declared by the task work screen. This yields a context registration under its own scope
        /// and context keys, apart from the Xpr one.
        /// </summary>
        private void RegisterWeighingItemWorkflowPrimaryActionScopeXsr()
        {
            _navigationRoot.RegisterView<WeighingItemWorkflowPrimaryActionView>(ViewKeys.WeighingItemWorkflowPrimaryActionXsr, InstanceLifetime.PerVisibility, FrameKeys.TaskWorkScreenWeighingItemWorkflowPrimaryActionXsr);
            _navigationRoot.RegisterContext<WeighingItemWorkflowPrimaryActionViewModel>(ScopeKeys.WeighingItemWorkflowPrimaryActionXsr, ContextKeys.WeighingItemWorkflowPrimaryActionXsr, new List<string>
                                                                                                                                                                                   {
                                                                                                                                                                                       ViewKeys.WeighingItemWorkflowPrimaryActionXsr
                                                                                                                                                                                   });
        }
        
        /// <summary>
        /// Registers the sample changer action button into the task-protocol footer, but only when
        /// Load was called with hasSmallDisplay set to false.
        /// </summary>
        private void RegisterSampleChangerActionButtonXpr()
        {
            // On a small display neither the view nor its context is registered, so nothing is
            // bound to ViewKeys.SampleChangerWorkflowActionButton. This check relies on Load
            // having set the flag first.
            if (_hasSmallDisplay)
            {
                return;
            }
            
            _navigationRoot.RegisterView<SampleChangerWorkflowActionButtonView>(ViewKeys.SampleChangerWorkflowActionButton, InstanceLifetime.PerVisibility, FrameKeys.TaskProtocolFooterSampleChangerActionButton);
            _navigationRoot.RegisterContext<SampleChangerWorkflowActionButtonViewModel>(ScopeKeys.SampleChangerWorkflowActionButton, ContextKeys.SampleChangerWorkflowActionButton, new List<string>
                                                                                                                                                                                     {
                                                                                                                                                                                         ViewKeys.SampleChangerWorkflowActionButton
                                                                                                                                                                                     });
        }
        
        /// <summary>
        /// Registers each routine test step as a view in RoutineTestWorkScreenContent paired with
        /// its own single-view context in the RoutineTestContent scope. It then registers the
        /// success view and the weight input wizard together with its keyboard.
        /// </summary>
        private void RegisterRoutineTestContentScope()
        {
            // Step views all target the same frame and differ only by view key. For example, the
            // zero step is registered under ViewKeys.RoutineTestZeroStep and bound to
            // RoutineTestZeroStepViewModel.
            _navigationRoot.RegisterView<RoutineTestZeroStepView>(ViewKeys.RoutineTestZeroStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestZeroStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestZeroStep, new List<string>
                                                                                                                                         {
                                                                                                                                             ViewKeys.RoutineTestZeroStep
                                                                                                                                         });

            _navigationRoot.RegisterView<RoutineTestTareStepView>(ViewKeys.RoutineTestTareStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestTareStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestTareStep, new List<string>
                                                                                                                                         {
                                                                                                                                             ViewKeys.RoutineTestTareStep
                                                                                                                                         });

            _navigationRoot.RegisterView<RoutineTestTareStepWithPlaceRemoveWeightView>(ViewKeys.RoutineTestTareStepWithPlaceRemoveWeight, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestTareStepWithPlaceRemoveWeightViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestTareStepWithPlaceRemoveWeight, new List<string>
                                                                                                                                                                             {
                                                                                                                                                                                 ViewKeys.RoutineTestTareStepWithPlaceRemoveWeight
                                                                                                                                                                             });

            _navigationRoot.RegisterView<RoutineTestSensitivityWeightStepView>(ViewKeys.RoutineTestSensitivityWeightStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestSensitivityWeightStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestSensitivityWeightStep, new List<string>
                                                                                                                                                                   {
                                                                                                                                                                       ViewKeys.RoutineTestSensitivityWeightStep
                                                                                                                                                                   });

            _navigationRoot.RegisterView<RoutineTestRepeatabilityWeightStepView>(ViewKeys.RoutineTestRepeatabilityWeightStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestRepeatabilityWeightStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestRepeatabilityWeightStep, new List<string>
                                                                                                                                                                       {
                                                                                                                                                                           ViewKeys.RoutineTestRepeatabilityWeightStep
                                                                                                                                                                       });

            _navigationRoot.RegisterView<RoutineTestEccentricityWeightStepView>(ViewKeys.RoutineTestEccentricityWeightStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestEccentricityWeightStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestEccentricityWeightStep, new List<string>
                                                                                                                                                                     {
                                                                                                                                                                         ViewKeys.RoutineTestEccentricityWeightStep
                                                                                                                                                                     });

            // RoutineTestPowderDosingTestStepView is registered four times under different view
            // keys (move vial one, place container, test, finish), each bound to a different view
            // model. The view key, not the view type, links each registration to its context.
            _navigationRoot.RegisterView<RoutineTestPowderDosingTestStepView>(ViewKeys.RoutineTestPowderDosingMoveVialOneStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestPowderDosingMoveVialOneStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestPowderDosingMoveVialOneStep, new List<string>
                                                                                                                                                                             {
                                                                                                                                                                                 ViewKeys.RoutineTestPowderDosingMoveVialOneStep
                                                                                                                                                                             });

            _navigationRoot.RegisterView<RoutineTestPowderDosingTestStepView>(ViewKeys.RoutineTestPowderDosingPlaceContainerStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestPowderDosingPlaceContainerStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestPowderDosingPlaceContainerStep, new List<string>
                                                                                                                                                                                       {
                                                                                                                                                                                           ViewKeys.RoutineTestPowderDosingPlaceContainerStep
                                                                                                                                                                                       });

            _navigationRoot.RegisterView<RoutineTestPowderDosingTestStepView>(ViewKeys.RoutineTestPowderDosingTestStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestPowderDosingTestStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestPowderDosingTestStep, new List<string>
                                                                                                                                                                   {
                                                                                                                                                                       ViewKeys.RoutineTestPowderDosingTestStep
                                                                                                                                                                   });

            _navigationRoot.RegisterView<RoutineTestPowderDosingTestStepView>(ViewKeys.RoutineTestPowderDosingFinishStep, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestPowderDosingFinishTestStepViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestPowderDosingFinishStep, new List<string>
                                                                                                                                                                         {
                                                                                                                                                                             ViewKeys.RoutineTestPowderDosingFinishStep
                                                                                                                                                                         });

            // Like each step, the success view gets a context containing only its own key.
            _navigationRoot.RegisterView<RoutineTestSuccessView>(ViewKeys.RoutineTestSuccess, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            _navigationRoot.RegisterContext<RoutineTestSuccessViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.RoutineTestSuccess, new List<string>
                                                                                                                                       {
                                                                                                                                           ViewKeys.RoutineTestSuccess
                                                                                                                                       });

            // Weight selector
            _navigationRoot.RegisterView<WeightInputWizardView>(ViewKeys.WeightInputWizardRoutineTest, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestWorkScreenContent);
            // This keyboard is the only registration here with a PerActiveContext lifetime instead of
            // PerVisibility. It targets a main page frame rather than the routine test content frame.
            RegisterView<WeightSelectionKeyboardViewXpr, WeightSelectionKeyboardViewXsr>(ViewKeys.WeightSelectionKeyboardRoutineTest, InstanceLifetime.PerActiveContext, FrameKeys.MainPageWeightSelectionKeyboardRoutineTest);

            // Unlike the step contexts, this one binds two view keys to one
            // WeightInputWizardViewModel: the wizard in the routine test content frame and the
            // keyboard in its main-page frame.
            _navigationRoot.RegisterContext<WeightInputWizardViewModel>(ScopeKeys.RoutineTestContent, ContextKeys.WeightInputWizardRoutineTest, new List<string>
                                                                                                                                                    {
                                                                                                                                                        ViewKeys.WeightInputWizardRoutineTest,
                                                                                                                                                        ViewKeys.WeightSelectionKeyboardRoutineTest
                                                                                                                                                    });
        }
    }
}
