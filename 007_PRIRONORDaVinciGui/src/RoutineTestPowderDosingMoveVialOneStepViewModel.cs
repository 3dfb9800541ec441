/*
 * Drives the step that moves vial one of the sample changer to a predefined position. On entry the
 * sample changer panel and test specification are shown by default. The remove-dosing-head image
 * replaces them when the target is take-out position 1 and the vial is not being loaded. The
 * instruction texts are rebuilt on entry and on every property change of the executing step. The
 * displayed sample changer position is refreshed on entry, and later only while the step is
 * executing or after it has finished. MoveVialOneTestStep reads the routine test's executing step
 * and yields null unless that step is of the MoveVialOne type.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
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
    public class RoutineTestPowderDosingMoveVialOneStepViewModel : RoutineTestPowderDosingTestStepViewModelBase<PowderDosingMoveVialOneTestStep>
    {
        private readonly ILocalization _localization;

        private static readonly ITypeDescriptor<RoutineTestPowderDosingMoveVialOneStepViewModel> TypeDescriptor;

        static RoutineTestPowderDosingMoveVialOneStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestPowderDosingMoveVialOneStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestPowderDosingMoveVialOneStepViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings)
            : base(TypeDescriptor, context, navigationRoot, sampleChangerService, localization, modulesDosingSettings)
        {
            _localization = localization.ThrowIfNull("localization");
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            // Starts from the defaults; the unloading case below overrides them.
            ImageKind = PowderDosingTestStepViewModelImageKind.None;
            IsSampleChangerVisible = true;
            IsTestSpecificationVisible = true;
            TestSpecificationLabel = _localization.Translate("{RoutineTestPowderDosingMoveVialOneStepTestSpecificationLabel}");

            // Only the take-out unloading case, meaning the step is not loading a vial, switches
            // to the remove-dosing-head image and hides both panels.
            if (MoveVialOneTestStep.PredefinedPosition == SampleChangerPredefinedPosition.TakeOutSidePosition1 && !MoveVialOneTestStep.IsLoadingVial)
            {
                ImageKind = PowderDosingTestStepViewModelImageKind.RemoveDosingHead;
                IsSampleChangerVisible = false;
                IsTestSpecificationVisible = false;
            }
            UpdateInstructionLabels(MoveVialOneTestStep);

            // Reads the current position from the sample changer service, so the panel matches the
            // device at the moment the screen opens.
            UpdateSampleChangerPosition();

            ShowView(ViewKeys.RoutineTestPowderDosingMoveVialOneStep, navigationTicket);
        }

        protected override void OnExecutingStepChanged(PowderDosingMoveVialOneTestStep executingStep)
        {
            // Nothing to do here
        }

        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
            // Nothing to do here
        }

        protected override void OnExecutingStepPropertyChanged()
        {
            // Called before the null check because UpdateInstructionLabels already returns early
            // for a null step.
            UpdateInstructionLabels(MoveVialOneTestStep);

            if (MoveVialOneTestStep != null)
            {
                // A pending step has not moved the vial yet, so the position is only re-read once
                // movement has started or finished.
                if (MoveVialOneTestStep.IsExecuting || MoveVialOneTestStep.IsExecutionDone)
                {
                    UpdateSampleChangerPosition();
                }
            }
        }

        /// <summary>
        /// Picks localization keys from the target position and the execution state. For take-out
        /// position 1, an executing step gets a loading or unloading text, and a step that has not
        /// started gets the move prompt. A finished step keeps both texts empty. Home always gets
        /// its fixed pair of texts. Any other position leaves both keys empty. All results are
        /// translated at the end.
        /// </summary>
        private void UpdateInstructionLabels(PowderDosingMoveVialOneTestStep moveVialOneTestStep)
        {
            string instructionText = string.Empty;
            string instructionCommentText = string.Empty;

            if (moveVialOneTestStep == null)
            {
                // Returns before any assignment, so Instruction and InstructionComment keep
                // whatever values they had.
                return;
            }

            if (moveVialOneTestStep.PredefinedPosition == SampleChangerPredefinedPosition.TakeOutSidePosition1)
            {
                if (moveVialOneTestStep.IsExecuting)
                {
                    if (moveVialOneTestStep.IsLoadingVial)
                    {
                        instructionText = "{RoutineTestPowderDosingMovingVialOneToTakeOutLoadingStepInstruction}";
                    }
                    else
                    {
                        instructionText = "{RoutineTestPowderDosingMovingVialOneToTakeOutUnloadingStepInstruction}";
                    }
                }
                else if (!moveVialOneTestStep.IsExecutionDone)
                {
                    instructionText = "{RoutineTestPowderDosingMoveVialOneToTakeOutStepInstruction}";
                }

                // Unlike the instruction, the comment does not depend on loading versus unloading.
                if (moveVialOneTestStep.IsExecuting)
                {
                    instructionCommentText = "{RoutineTestPowderDosingMovingVialOneToTakeOutStepInstructionComment}";
                }
                else if (!moveVialOneTestStep.IsExecutionDone)
                {
                    instructionCommentText = "{RoutineTestPowderDosingMoveVialOneToTakeOutStepInstructionComment}";
                }
            }
            else if (moveVialOneTestStep.PredefinedPosition == SampleChangerPredefinedPosition.Home)
            {
                instructionText = "{RoutineTestPowderDosingMovingVialOneToHomeStepInstruction}";
                instructionCommentText = "{RoutineTestPowderDosingMovingVialOneToHomeStepInstructionComment}";
            }

            Instruction = _localization.Translate(instructionText);
            // The translated OK button caption is inserted into the comment template.
            InstructionComment = _localization.Translate(instructionCommentText, _localization.Translate("{GlobalWorkactionOk}"));
        }

        private PowderDosingMoveVialOneTestStep MoveVialOneTestStep
        {
            get
            {
                // The StepType check comes before the cast, so a different step type yields null
                // instead of an invalid cast.
                if (ExecutingRoutineTest == null || ExecutingRoutineTest.ExecutingStep == null || ExecutingRoutineTest.ExecutingStep.StepType != RoutineTestStepType.MoveVialOne)
                {
                    return null;
                }

                return (PowderDosingMoveVialOneTestStep)ExecutingRoutineTest.ExecutingStep;
            }
        }
    }
}
