/*
 * Shows the closing success screen of a routine test. On entry it fills Instruction and
 * InstructionComment with localized text, then runs the base entry logic, then shows the success
 * view. The comment template depends on whether the routine test GUI service reports the finished
 * dialog as suppressed. Every execution-change hook from the base class is overridden with an
 * empty body, so later changes to the test, the step or the auto-step state do not update this
 * screen.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestSuccessViewModel : RoutineTestStepViewModelBase<ZeroTestStep>
    {
        /// <summary>
        /// The descriptor is shared by all instances and is mapped once, in the static constructor.
        /// </summary>
        private static readonly ITypeDescriptor<RoutineTestSuccessViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<RoutineTestSuccessViewModel>();

        private readonly ILocalization _localization;
        private readonly IRoutineTestGuiService _routineTestGuiService;

        static RoutineTestSuccessViewModel()
        {
            MapProperties<RoutineTestSuccessViewModel>(TypeDescriptor);
        }

        public RoutineTestSuccessViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, IRoutineTestGuiService routineTestGuiService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Both dependencies are checked for null before any context is entered, because
            // OnEnterContext uses them without further checks.
            _localization = localization.ThrowIfNull("localization");
            _routineTestGuiService = routineTestGuiService.ThrowIfNull("routineTestGuiService");
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            Instruction = _localization.Translate("{RoutineTestSuccessInstruction}");

            // The same translated reference text is passed as the argument to whichever comment
            // template is chosen below.
            var finishedDialogSuppressedReference = _localization.Translate("{RoutineTestSuccessInstructionCommentCompleteTestReference}");
            if (_routineTestGuiService.IsFinishedDialogSuppressed)
            {
                InstructionComment = _localization.Translate("{RoutineTestSuccessInstructionWithSuppressedFinishedDialogComment}", finishedDialogSuppressedReference);
            }
            else
            {
                InstructionComment = _localization.Translate("{RoutineTestSuccessInstructionComment}", finishedDialogSuppressedReference);
            }

            base.OnEnterContext(navigationTicket);

            ShowView(ViewKeys.RoutineTestSuccess, navigationTicket);
        }

        /// <summary>
        /// These hooks are empty, so the text set on entry stays as it is until the screen is left.
        /// </summary>
        protected override void OnExecutingTestChanged() { }

        protected override void OnExecutingStepChanged(ZeroTestStep executingStep) { }

        protected override void OnExecutingStepPropertyChanged() { }

        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive) { }
    }
}
