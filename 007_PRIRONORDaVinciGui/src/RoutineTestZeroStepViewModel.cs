/*
 * Drives the zero step of a routine test. On entering, it sets a translated instruction that
 * depends on whether the automated test includes dosing, then shows the zero-step view. When the
 * executing step or the auto-step flag changes, it recomputes the instruction comment: an
 * auto-accept hint when auto-step is active, a zero-step hint when it is inactive, and nothing
 * when the flag is unknown. Changes to the executing test and to step properties are ignored.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// Represents a step devoted to zero balance.
    /// </summary>
    public class RoutineTestZeroStepViewModel : RoutineTestStepViewModelBase<ZeroTestStep>
    {
        #region Fields

        /// <summary>
        /// Built once in the static constructor and handed to the base class by every instance
        /// constructor.
        /// </summary>
        private static readonly ITypeDescriptor<RoutineTestZeroStepViewModel> TypeDescriptor;

        #endregion

        #region Constructors and Destructors

        static RoutineTestZeroStepViewModel()
        {
            // The static constructor finishes before the first instance exists, so the descriptor
            // is ready when the constructor passes it to the base class.
            TypeDescriptor = GetTypeDescriptor<RoutineTestZeroStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestZeroStepViewModel(IContext context, INavigationRoot navigationRoot)
                : base(TypeDescriptor, context, navigationRoot)
        { }

        #endregion

        #region Public Methods and Operators

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            // The instruction key is picked per entry. An automated test with dosing gets the
            // with-dosing text, and any other test gets the plain zero-step text.
            Instruction = LocalizationHelper.Translate(IsAutomatedRoutineTestWithDosing ? "{RoutineTestZeroStepWithDosingInstruction}" : "{RoutineTestZeroStepInstruction}");

            ShowView(ViewKeys.RoutineTestZeroStep, navigationTicket);
        }

        #endregion

        #region Methods

        protected override void OnExecutingTestChanged()
        { }

        protected override void OnExecutingStepChanged(ZeroTestStep executingStep)
        {
            if (executingStep != null)
            {
                // The comment follows the auto-step flag of the test that owns the new step, so it
                // is correct from the moment the step starts.
                InstructionComment = GetStepInstructionComment(executingStep.RoutineTest.IsAutoStepActive);
            }
            else
            {
                // With no step executing, both texts are cleared so the view shows no leftover
                // text from the previous step.
                Instruction = InstructionComment = null;
            }
        }

        protected override void OnExecutingStepPropertyChanged()
        { }

        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
            InstructionComment = GetStepInstructionComment(isAutoStepActive);
        }

        private static string GetStepInstructionComment(bool? isAutoStepActive)
        {
            // Trace: null gives null, so no comment is shown. True gives the auto-accept text.
            // False gives the zero-step comment, with the translated OK work-action label passed
            // in as its format argument.
            return isAutoStepActive != null
                               ? isAutoStepActive.Value
                                         ? LocalizationHelper.Translate("{RoutineTestAutoAcceptStepInstructionComment}")
                                         : LocalizationHelper.Translate(
                                                   "{RoutineTestZeroStepInstructionComment}",
                                                   LocalizationHelper.Translate("{GlobalWorkactionOk}"))
                               : null;
        }

        #endregion
    }
}
