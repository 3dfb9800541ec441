/*
 * Drives the final screen of a powder dosing routine test. Entering the screen first runs the base
 * setup, which may create and position the sample changer view model. It then shows the
 * remove-dosing-head image and hides the sample changer panel. It also sets the instruction texts
 * from the test result before showing the view. The three step hooks do nothing, so these texts
 * are only computed when the screen is entered, not while the step runs.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestPowderDosingFinishTestStepViewModel : RoutineTestPowderDosingTestStepViewModelBase<PowderDosingFinishTestStep>
    {
        /// <summary>
        /// Built once by the static constructor and passed to the base constructor, so every
        /// instance shares the same property mappings.
        /// </summary>
        private static readonly ITypeDescriptor<RoutineTestPowderDosingFinishTestStepViewModel> TypeDescriptor;

        private readonly ILocalization _localization;

        static RoutineTestPowderDosingFinishTestStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestPowderDosingFinishTestStepViewModel>();
            // Registers the shared powder dosing properties on this descriptor. It must run before
            // any instance is built, because instances receive the descriptor through the base
            // constructor.
            MapProperties(TypeDescriptor);
        }

        public RoutineTestPowderDosingFinishTestStepViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings)
            : base(TypeDescriptor, context, navigationRoot, sampleChangerService, localization, modulesDosingSettings)
        {
            _localization = localization.ThrowIfNull("localization");
            // Set only here; OnEnterContext leaves the label untouched, so it stays the same
            // across repeated entries.
            TestSpecificationLabel = _localization.Translate("{RoutineTestStepTargetWeightLabel}");
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Runs first, so the sample changer setup in the base class is done before this method
            // overwrites the image and visibility flags.
            base.OnEnterContext(navigationTicket);

            ImageKind = PowderDosingTestStepViewModelImageKind.RemoveDosingHead;

            IsSampleChangerVisible = false;
            // The test specification is shown only when the sample changer service reports no
            // sample changer.
            IsTestSpecificationVisible = !IsSampleChangerAvailable;

            // Success or Warning sets the success text. Any other result, a missing test or
            // missing result data clears it.
            if (ExecutingRoutineTest != null && ExecutingRoutineTest.ResultData != null)
            {
                RoutineTestResult testResult = ExecutingRoutineTest.ResultData.Result;
                if (testResult == RoutineTestResult.Success || testResult == RoutineTestResult.Warning)
                {
                    Instruction = _localization.Translate("{RoutineTestSuccessInstruction}");
                    // This reference text is translated separately and inserted into the success
                    // comment template on the next line.
                    string commentCompleteTest = _localization.Translate("{RoutineTestSuccessInstructionCommentCompleteTestReference}");
                    InstructionComment = _localization.Translate("{RoutineTestSuccessInstructionComment}", commentCompleteTest);
                }
                else
                {
                    // Any other result leaves the screen with no instruction, for example a failed
                    // test.
                    Instruction = InstructionComment = null;
                }
            }
            else
            {
                Instruction = InstructionComment = null;
            }

            // Called last, after every bound property has its final value for this entry.
            ShowView(ViewKeys.RoutineTestPowderDosingFinishStep, navigationTicket);
        }

        /// <summary>
        /// Kept empty on purpose: the finish screen reacts to nothing while a step runs.
        /// </summary>
        protected override void OnExecutingStepChanged(PowderDosingFinishTestStep executingStep)
        {
            // Nothing to do here
        }

        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
            // Nothing to do here
        }

        protected override void OnExecutingStepPropertyChanged()
        {
            // Nothing to do here
        }
    }
}
