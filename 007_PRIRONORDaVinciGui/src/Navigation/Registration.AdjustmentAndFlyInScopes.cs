/*
 * Registers the views and view models for the adjustment workflow and the top, left and right
 * fly-in panels with the navigation root. Each RegisterView call binds a view type to a view key,
 * an instance lifetime and a host frame. It can also take either an array of frames that the view
 * itself provides or a string shared with a partner view. RegisterContext then groups view keys
 * under a view model type, a scope key and a context key. Frames nest: a view placed in one frame
 * can offer child frames that later views target. The only flag read is _hasSmallDisplay, which
 * decides whether the manual operations views exist.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    public partial class Registration
    {
        /// <summary>
        /// Fills ScopeKeys.Adjustment with eight contexts. These are an internal-adjustment popup,
        /// a completion screen, five external-adjustment step screens and a weight input wizard.
        /// Within each group, the views are registered before the context that lists their keys.
        /// </summary>
        private void RegisterAdjustmentScope()
        {
            // The progress popup is placed in the main page's adjustment overlay frame and gets a
            // context of its own that holds just this one view.
            _navigationRoot.RegisterView<InternalAdjustmentProgressWizardPopupView>(
                ViewKeys.InternalAdjustmentProgressWizardPopup,
                InstanceLifetime.PerApplication,
                FrameKeys.MainPageAdjustmentOverlay);

            _navigationRoot.RegisterContext<InternalAdjustmentProgressWizardPopupViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.InternalAdjustmentProgressWizardPopup,
                new[] { ViewKeys.InternalAdjustmentProgressWizardPopup });

            // The completion view shares the overlay frame with the progress popup and provides
            // the AdjustmentCompletionAdjustmentData frame. The data and selection views below are
            // placed in that frame, so this view is their parent. It uses PerActiveContext, while
            // both children use PerApplication.
            _navigationRoot.RegisterView<AdjustmentCompletionView>(
                ViewKeys.AdjustmentCompletion,
                InstanceLifetime.PerActiveContext,
                FrameKeys.MainPageAdjustmentOverlay,
                new[] { FrameKeys.AdjustmentCompletionAdjustmentData });

            // Here a string goes where other calls pass child frames. The selection view below
            // passes neither, so the two children that share the
            // AdjustmentCompletionAdjustmentData frame are registered differently.
            _navigationRoot.RegisterView<AdjustmentDataView>(
                ViewKeys.AdjustmentData,
                InstanceLifetime.PerApplication,
                FrameKeys.AdjustmentCompletionAdjustmentData,
                "AdjustmentDataViewModel");

            _navigationRoot.RegisterView<AdjustmentSelectionView>(
                ViewKeys.AdjustmentSelection,
                InstanceLifetime.PerApplication,
                FrameKeys.AdjustmentCompletionAdjustmentData);

            // This one context lists the parent completion view and both children. Because the
            // data view and the selection view target the same frame, they compete for one slot in
            // it.
            _navigationRoot.RegisterContext<AdjustmentCompletionViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.AdjustmentCompletion,
                new[] { ViewKeys.AdjustmentCompletion, ViewKeys.AdjustmentData, ViewKeys.AdjustmentSelection });

            // Five external adjustment step views follow: zero, push load, weight, 3-point and
            // 5-point fine linearization load. Each targets ExternalAdjustmentWorkScreenContent
            // with PerApplication lifetime and is paired with its own single-view context in the
            // Adjustment scope.
            _navigationRoot.RegisterView<ExternalAdjustmentZeroView>(
                ViewKeys.ExternalAdjustmentZeroStep,
                InstanceLifetime.PerApplication,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            _navigationRoot.RegisterContext<ExternalAdjustmentZeroViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.ExternalAdjustmentZeroStep,
                new[] { ViewKeys.ExternalAdjustmentZeroStep });

            _navigationRoot.RegisterView<ExternalAdjustmentPushLoadView>(
                ViewKeys.ExternalAdjustmentPushLoadStep,
                InstanceLifetime.PerApplication,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            _navigationRoot.RegisterContext<ExternalAdjustmentPushLoadViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.ExternalAdjustmentPushLoadStep,
                new[] { ViewKeys.ExternalAdjustmentPushLoadStep });

            _navigationRoot.RegisterView<ExternalAdjustmentWeightView>(
                ViewKeys.ExternalAdjustmentWeightStep,
                InstanceLifetime.PerApplication,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            _navigationRoot.RegisterContext<ExternalAdjustmentWeightViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.ExternalAdjustmentWeightStep,
                new[] { ViewKeys.ExternalAdjustmentWeightStep });

            _navigationRoot.RegisterView<ExternalAdjustment3PtFineLinearizationLoadView>(
                ViewKeys.ExternalAdjustment3PtFineLinearizationLoadStep,
                InstanceLifetime.PerApplication,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            _navigationRoot.RegisterContext<ExternalAdjustment3PtFineLinearizationLoadViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.ExternalAdjustment3PtFineLinearizationLoadStep,
                new[] { ViewKeys.ExternalAdjustment3PtFineLinearizationLoadStep });

            _navigationRoot.RegisterView<ExternalAdjustmentFactoryExternal5PtFineLinLoadView>(
                ViewKeys.ExternalAdjustmentFactoryExternal5PtFineLinLoadStep,
                InstanceLifetime.PerApplication,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            _navigationRoot.RegisterContext<ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.ExternalAdjustmentFactoryExternal5PtFineLinLoadStep,
                new[] { ViewKeys.ExternalAdjustmentFactoryExternal5PtFineLinLoadStep });

            // The weight input wizard goes into the same work-screen content frame as the step
            // views. It uses PerActiveContext, whereas the five step views use PerApplication.
            _navigationRoot.RegisterView<WeightInputWizardView>(
                ViewKeys.WeightInputWizardExternalAdjustment,
                InstanceLifetime.PerActiveContext,
                FrameKeys.ExternalAdjustmentWorkScreenContent);

            // The two-type RegisterView helper of this class registers the keyboard under one view
            // key. It puts the keyboard in a separate main-page frame rather than in the
            // work-screen content frame.
            RegisterView<WeightSelectionKeyboardViewXpr, WeightSelectionKeyboardViewXsr>(
                ViewKeys.WeightSelectionKeyboardExternalAdjustment,
                InstanceLifetime.PerApplication,
                FrameKeys.MainPageWeightSelectionKeyboardExternalAdjustment);

            // This context lists both the wizard and the keyboard, so one context spans two
            // frames: ExternalAdjustmentWorkScreenContent and
            // MainPageWeightSelectionKeyboardExternalAdjustment.
            _navigationRoot.RegisterContext<WeightInputWizardViewModel>(
                ScopeKeys.Adjustment,
                ContextKeys.WeightInputWizardExternalAdjustment,
                new[] { ViewKeys.WeightInputWizardExternalAdjustment, ViewKeys.WeightSelectionKeyboardExternalAdjustment });
        }

        /// <summary>
        /// Builds the top fly-in in two layers. First come two shell variants in MainPageTopFlyIn
        /// with their contexts in ScopeKeys.TopFlyIn. Then a content view splits the standalone
        /// shell into center and bottom frames. Its list/work-actions pairs go into a single
        /// context in the separate ScopeKeys.TopFlyInContent scope.
        /// </summary>
        private void RegisterTopFlyInScope()
        {
            // The standalone and LabX shells share the MainPageTopFlyIn host frame, but each
            // provides a different child frame: TopFlyInStandalone or TopFlyInLabX.
            RegisterView<TopFlyInViewXpr, TopFlyInViewXsr>(
                ViewKeys.TopFlyIn,
                InstanceLifetime.PerActiveContext,
                FrameKeys.MainPageTopFlyIn,
                new[] { FrameKeys.TopFlyInStandalone });
            RegisterView<TopFlyInLabXViewXpr, TopFlyInLabXViewXsr>(
                ViewKeys.TopFlyInLabX,
                InstanceLifetime.PerActiveContext,
                FrameKeys.MainPageTopFlyIn,
                new[] { FrameKeys.TopFlyInLabX });

            // Only the standalone frame receives this content view. The view provides the center
            // and bottom frames that the list and work-actions views below target.
            _navigationRoot.RegisterView<TopFlyInContentView>(
                ViewKeys.TopFlyInContent,
                InstanceLifetime.PerActiveContext,
                FrameKeys.TopFlyInStandalone,
                new[] { FrameKeys.TopFlyInStandaloneCenterContent, FrameKeys.TopFlyInStandaloneBottomContent });

            // Views are registered in pairs. A list view goes into the center frame with
            // PerActiveContext, and its work-actions view goes into the bottom frame with
            // PerApplication. Both members of a pair pass the same string, such as
            // "MethodsListViewModel" here and at 134.
            RegisterView<MethodsListViewXpr, MethodsListViewXsr>(
                ViewKeys.MethodsList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.TopFlyInStandaloneCenterContent,
                "MethodsListViewModel");
            _navigationRoot.RegisterView<MethodsListWorkActionsView>(
                ViewKeys.MethodsListWorkActions,
                InstanceLifetime.PerApplication,
                FrameKeys.TopFlyInStandaloneBottomContent,
                "MethodsListViewModel");

            // When _hasSmallDisplay is true, neither manual-operations view is registered. The
            // same flag is tested at 215 to leave their keys out of the standalone context, and
            // the two tests must stay in step.
            if (!_hasSmallDisplay)
            {
                _navigationRoot.RegisterView<ManualOperationsListView>(
                    ViewKeys.ManualOperationsList,
                    InstanceLifetime.PerActiveContext,
                    FrameKeys.TopFlyInStandaloneCenterContent,
                    "ManualOperationsListViewModel");

                _navigationRoot.RegisterView<ManualOperationsListWorkActionsView>(
                    ViewKeys.ManualOperationsListWorkActions,
                    InstanceLifetime.PerApplication,
                    FrameKeys.TopFlyInStandaloneBottomContent,
                    "ManualOperationsListViewModel");
            }

            _navigationRoot.RegisterView<TasksListView>(
                ViewKeys.TasksList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.TopFlyInStandaloneCenterContent,
                "TasksListViewModel");
            _navigationRoot.RegisterView<TasksListWorkActionsView>(
                ViewKeys.TasksListWorkActions,
                InstanceLifetime.PerApplication,
                FrameKeys.TopFlyInStandaloneBottomContent,
                "TasksListViewModel");

            RegisterView<RoutineTestsListViewXpr, RoutineTestsListViewXsr>(
                ViewKeys.RoutineTestsList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.TopFlyInStandaloneCenterContent,
                "RoutineTestsListViewModel");
            _navigationRoot.RegisterView<RoutineTestsWorkactionsView>(
                ViewKeys.RoutineTestsWorkActions,
                InstanceLifetime.PerApplication,
                FrameKeys.TopFlyInStandaloneBottomContent,
                "RoutineTestsListViewModel");

            _navigationRoot.RegisterView<UserAdjustmentsListView>(
                ViewKeys.UserAdjustmentsList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.TopFlyInStandaloneCenterContent,
                "UserAdjustmentsListViewModel");
            _navigationRoot.RegisterView<UserAdjustmentsListWorkActionsView>(
                ViewKeys.UserAdjustmentsListWorkActions,
                InstanceLifetime.PerApplication,
                FrameKeys.TopFlyInStandaloneBottomContent,
                "UserAdjustmentsListViewModel");

            // One view model type, TopFlyInViewModel, backs two contexts in the same scope. Each
            // context holds only its own shell view, standalone or LabX.
            _navigationRoot.RegisterContext<TopFlyInViewModel>(
                ScopeKeys.TopFlyIn,
                ContextKeys.TopFlyIn,
                new[] { ViewKeys.TopFlyIn });

            _navigationRoot.RegisterContext<TopFlyInViewModel>(
                ScopeKeys.TopFlyIn,
                ContextKeys.TopFlyInLabX,
                new[] { ViewKeys.TopFlyInLabX });

            // The list starts with nine keys: the content view plus four list/work-actions pairs.
            // With a larger display the block at 215 adds the manual operations pair, giving
            // eleven.
            var standaloneContextViewKeys = new List<string>
            {
                ViewKeys.TopFlyInContent,

                ViewKeys.MethodsList,
                ViewKeys.MethodsListWorkActions,

                ViewKeys.TasksList,
                ViewKeys.TasksListWorkActions,

                ViewKeys.RoutineTestsList,
                ViewKeys.RoutineTestsWorkActions,

                ViewKeys.UserAdjustmentsList,
                ViewKeys.UserAdjustmentsListWorkActions,
            };

            if (!_hasSmallDisplay)
            {
                standaloneContextViewKeys.Add(ViewKeys.ManualOperationsList);
                standaloneContextViewKeys.Add(ViewKeys.ManualOperationsListWorkActions);
            }

            // The array is taken after the conditional adds. The context therefore holds exactly
            // the views registered above for the current display size.
            _navigationRoot.RegisterContext<TopFlyInContentViewModel>(
                ScopeKeys.TopFlyInContent,
                ContextKeys.TopFlyInStandaloneContent,
                standaloneContextViewKeys.ToArray());
        }

        /// <summary>
        /// One LeftFlyIn view, with PerApplication lifetime, provides both the standalone and LabX
        /// frames. Top and right instead register one shell per variant. Only the standalone frame
        /// gets a content view here, and the shell and content contexts sit in different scopes.
        /// </summary>
        private void RegisterLeftFlyInScope()
        {
            _navigationRoot.RegisterView<LeftFlyInView>(
                ViewKeys.LeftFlyIn,
                InstanceLifetime.PerApplication,
                FrameKeys.MainPageLeftFlyIn,
                new[] { FrameKeys.LeftFlyInStandalone, FrameKeys.LeftFlyInLabX });

            // The content view is registered through the two-type helper and uses PerApplication.
            // The top and right content views use PerActiveContext.
            RegisterView<LeftFlyInContentViewXpr, LeftFlyInContentViewXsr>(
                ViewKeys.LeftFlyInContent,
                InstanceLifetime.PerApplication,
                FrameKeys.LeftFlyInStandalone);

            _navigationRoot.RegisterContext<LeftFlyInContentViewModel>(
                ScopeKeys.LeftFlyInContent,
                ContextKeys.LeftFlyInStandaloneContent,
                new[] { ViewKeys.LeftFlyInContent });

            _navigationRoot.RegisterContext<LeftFlyInViewModel>(
                ScopeKeys.LeftFlyIn,
                ContextKeys.LeftFlyIn,
                new[] { ViewKeys.LeftFlyIn });
        }

        /// <summary>
        /// Sets up the right fly-in in three scopes. RightFlyIn holds the two shell contexts and
        /// RightFlyInContainer holds the standalone content context. RightFlyInContent holds three
        /// alternative contexts, task protocol, routine test steps and external adjustment steps,
        /// and each one fills the content view's frames with its own views.
        /// </summary>
        private void RegisterRightFlyInScope()
        {
            // The standalone and LabX shells share MainPageRightFlyIn and each provides its own
            // child frame, as in the top fly-in, but here with PerApplication lifetime.
            RegisterView<RightFlyInViewXpr, RightFlyInViewXsr>(
                ViewKeys.RightFlyIn,
                InstanceLifetime.PerApplication,
                FrameKeys.MainPageRightFlyIn,
                new[] { FrameKeys.RightFlyInStandalone });
            RegisterView<RightFlyInLabXViewXpr, RightFlyInLabXViewXsr>(
                ViewKeys.RightFlyInLabX,
                InstanceLifetime.PerApplication,
                FrameKeys.MainPageRightFlyIn,
                new[] { FrameKeys.RightFlyInLabX });

            // The content view goes into the standalone frame and provides the four header, list,
            // details and footer frames. Each RightFlyInContent context below targets these
            // frames.
            RegisterView<RightFlyInContentViewXpr, RightFlyInContentViewXsr>(
                ViewKeys.RightFlyInContent,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandalone,
                new[] { FrameKeys.RightFlyInStandaloneHeader, FrameKeys.RightFlyInStandaloneList, FrameKeys.RightFlyInStandaloneDetails, FrameKeys.RightFlyInStandaloneFooter });

            _navigationRoot.RegisterContext<RightFlyInViewModel>(
                ScopeKeys.RightFlyIn,
                ContextKeys.RightFlyIn,
                new[] { ViewKeys.RightFlyIn });

            _navigationRoot.RegisterContext<RightFlyInViewModel>(
                ScopeKeys.RightFlyIn,
                ContextKeys.RightFlyInLabX,
                new[] { ViewKeys.RightFlyInLabX });

            // The context for the content view lives in RightFlyInContainer, not RightFlyIn, so
            // the shell and its content are in different scopes.
            _navigationRoot.RegisterContext<RightFlyInContentViewModel>(
                ScopeKeys.RightFlyInContainer,
                ContextKeys.RightFlyInStandalone,
                new[] { ViewKeys.RightFlyInContent });

            // Four detail views are registered into the same details frame. The weighing-item and
            // density-determination views pass the same string, so they are linked to one
            // entry-details name.
            _navigationRoot.RegisterView<TaskProtocolWeighingItemDetailsView>(
                ViewKeys.TaskProtocolWeighingItemDetails,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneDetails,
                "TaskProtocolWeighingItemEntryDetailsViewModel");
            _navigationRoot.RegisterView<TaskProtocolDensityDeterminationItemDetailsView>(
                ViewKeys.TaskProtocolDensityDeterminationItemDetails,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneDetails,
                "TaskProtocolWeighingItemEntryDetailsViewModel");

            // The same view type, TaskProtocolWeighingTaskDetailsView, is registered under two
            // keys, one for task statistics and one for batch statistics. Each key passes a
            // different string, so the two keys differ only in that string.
            _navigationRoot.RegisterView<TaskProtocolWeighingTaskDetailsView>(
                ViewKeys.TaskProtocolWeighingTaskStatisticsDetails,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneDetails,
                "TaskProtocolWeighingTaskEntryDetailsViewModel");
            _navigationRoot.RegisterView<TaskProtocolWeighingTaskDetailsView>(
                ViewKeys.TaskProtocolWeighingBatchStatisticsDetails,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneDetails,
                "TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel");

            _navigationRoot.RegisterView<TaskProtocolHeaderView>(
                ViewKeys.TaskProtocolHeader,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneHeader);

            _navigationRoot.RegisterView<TaskProtocolListView>(
                ViewKeys.TaskProtocolList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneList);

            // Besides being placed in the footer frame, the task protocol footer provides two
            // frames of its own for further content. These are a primary action frame for the
            // weighing-item workflow and a sample-changer action button frame.
            _navigationRoot.RegisterView<TaskProtocolFooterView>(
                ViewKeys.TaskProtocolFooter,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneFooter,
                new[] { FrameKeys.TaskProtocolFooterWeighingItemWorkflowPrimaryActionXpr, FrameKeys.TaskProtocolFooterSampleChangerActionButton });

            // This context lists seven views: the four detail views plus header, list and footer.
            // All of them share one TaskProtocolViewModel.
            _navigationRoot.RegisterContext<TaskProtocolViewModel>(
                ScopeKeys.RightFlyInContent,
                ContextKeys.TaskProtocol,

                new[] { ViewKeys.TaskProtocolWeighingItemDetails, ViewKeys.TaskProtocolDensityDeterminationItemDetails, ViewKeys.TaskProtocolWeighingTaskStatisticsDetails, ViewKeys.TaskProtocolWeighingBatchStatisticsDetails, ViewKeys.TaskProtocolHeader, ViewKeys.TaskProtocolList, ViewKeys.TaskProtocolFooter });

            // The routine test steps use the same header, list and footer frames as the task
            // protocol views, all with PerActiveContext.
            _navigationRoot.RegisterView<RoutineTestStepsHeaderView>(
                ViewKeys.RoutineTestStepsHeader,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneHeader);

            _navigationRoot.RegisterView<RoutineTestStepsListView>(
                ViewKeys.RoutineTestStepsList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneList);

            _navigationRoot.RegisterView<RoutineTestStepsFooterView>(
                ViewKeys.RoutineTestStepsFooter,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneFooter);

            // Only three views are listed and none targets the details frame. The same holds for
            // the external adjustment steps context at 365.
            _navigationRoot.RegisterContext<RoutineTestStepsViewModel>(
                ScopeKeys.RightFlyInContent,
                ContextKeys.RoutineTestSteps,

                new[] { ViewKeys.RoutineTestStepsHeader, ViewKeys.RoutineTestStepsList, ViewKeys.RoutineTestStepsFooter });

            // The external adjustment steps repeat the routine test steps pattern. A header, list
            // and footer view are placed in the right fly-in's standalone frames under their own
            // context in ScopeKeys.RightFlyInContent.
            _navigationRoot.RegisterView<ExternalAdjustmentStepsHeaderView>(
                ViewKeys.ExternalAdjustmentStepsHeader,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneHeader);

            _navigationRoot.RegisterView<ExternalAdjustmentStepsListView>(
                ViewKeys.ExternalAdjustmentStepsList,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneList);

            _navigationRoot.RegisterView<ExternalAdjustmentStepsFooterView>(
                ViewKeys.ExternalAdjustmentStepsFooter,
                InstanceLifetime.PerActiveContext,
                FrameKeys.RightFlyInStandaloneFooter);

            _navigationRoot.RegisterContext<ExternalAdjustmentStepsViewModel>(
                ScopeKeys.RightFlyInContent,
                ContextKeys.ExternalAdjustmentSteps,

                new[] { ViewKeys.ExternalAdjustmentStepsHeader, ViewKeys.ExternalAdjustmentStepsList, ViewKeys.ExternalAdjustmentStepsFooter });
        }
    }
}
