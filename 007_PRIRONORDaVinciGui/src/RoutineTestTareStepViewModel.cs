/*
 * Drives the screen for a routine-test tare step. On entering the navigation context it picks a
 * localized instruction and shows the tare step view: place a container on the first tare step,
 * otherwise remove the weight. The base class reports changes to the executing step, to that
 * step's properties and to the auto-step flag. These hooks refresh the instruction comment and
 * rebuild the specification text from the step's formatted tare weight, its unit and its optional
 * name. Subclasses can pass their own type descriptor through the protected constructor and can
 * override EnterContext and GetTestSpecificationString.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This step asks the operator to place a container on the scale or to remove the weight from the scale, and shows the tare specification of the step.
    /// </summary>
    public class RoutineTestTareStepViewModel : RoutineTestStepViewModelBase<TareTestStep>
    {
        #region Fields

        /// <summary>
        /// Built once in the static constructor and passed to the base by the public constructor.
        /// </summary>
        static readonly ITypeDescriptor<RoutineTestTareStepViewModel> TypeDescriptor;

        string _testSpecification;

        #endregion


        #region Constructors

        static RoutineTestTareStepViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<RoutineTestTareStepViewModel>();
            // Runs once, before the first instance is created, so the descriptor is ready when any
            // constructor uses it.
            MapProperties<RoutineTestTareStepViewModel>(TypeDescriptor);
        }


        /// <summary>
        /// cTOr
        /// </summary>
        public RoutineTestTareStepViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {            
        }


        /// <summary>
        /// Protected cTor for children view models to inherit our type descriptor
        /// </summary>
        protected RoutineTestTareStepViewModel(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
        }

        #endregion


        #region INavigationContext methods override

        /// <summary>
        /// When the view has entered the context
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            // Base handling runs first; EnterContext is virtual so a subclass can choose a
            // different instruction or view.
            EnterContext(navigationTicket);
        }


        /// <summary>
        /// When the view has entered the context
        /// </summary>
        protected virtual void EnterContext(NavigationTicket navigationTicket)
        {
            if (IsFirstTareStep)
                Instruction = LocalizationHelper.Translate("{RoutineTestTareStepPlaceContainerInstruction}");
            else
                Instruction = LocalizationHelper.Translate("{RoutineTestTareStepRemoveWeightInstruction}");

            // Instruction is set before the view is shown, so the view opens with the correct
            // text.
            ShowView(ViewKeys.RoutineTestTareStep, navigationTicket);
        }


        /// <summary>
        /// Call OnEnterContext in base to avoid stack overflow
        /// </summary>
        protected void CallBaseOnEnterContext(NavigationTicket navigationTicket)
        {
            // A subclass that overrides OnEnterContext can call this to run only the base class's
            // handling, without going through EnterContext here.
            base.OnEnterContext(navigationTicket);
        }

        #endregion


        #region Properties

        /// <summary>
        /// A string representing the routine test specification of the tare step
        /// </summary>
        public string TestSpecification
        {
            get { return _testSpecification; }
            set
            {
                // Setting the same text again raises no notification.
                if (_testSpecification != value)
                {
                    _testSpecification = value;
                    OnPropertyChanged("TestSpecification");
                }
            }
        }

        #endregion


        #region Overriden properties changed event handlers

        /// <summary>
        /// Left empty because this step updates its text only from step-level and auto-step
        /// changes.
        /// </summary>
        protected override void OnExecutingTestChanged()
        { }


        protected override void OnExecutingStepChanged(TareTestStep executingStep)
        {
            // With a step present, only the comment is refreshed; Instruction stays as
            // EnterContext set it.
            if (executingStep != null)
                InstructionComment = GetStepInstructionComment(executingStep.RoutineTest.IsAutoStepActive);
            else
                Instruction = InstructionComment = null;
        }


        protected override void OnExecutingStepPropertyChanged()
        {
            var tareTestStep = ExecutingRoutineTestStep;
            // Requires TareValueUnit to have a value whenever a step is present; with no step, the
            // specification becomes null.
            TestSpecification = tareTestStep == null ? null : GetTestSpecificationString(WeightHelper.GetFormattedWeight(tareTestStep.TareValue), WeightUnitStringMapper.GetStringValue(tareTestStep.TareValueUnit.Value), tareTestStep.TareName);
        }


        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
            InstructionComment = GetStepInstructionComment(isAutoStepActive);
        }

        #endregion


        #region Private methods

        protected virtual string GetTestSpecificationString(string weight, string unit, string tareName)
        {
            // A name such as "Beaker" selects the three-argument text; a null or empty name
            // selects the two-argument text with weight and unit only.
            if (!string.IsNullOrEmpty(tareName))
                return LocalizationHelper.Translate("{RoutineTestTareWithNameStepSpecification}", weight, unit, tareName);
            else
                return LocalizationHelper.Translate("{RoutineTestTareStepSpecification}", weight, unit);
        }


        static string GetStepInstructionComment(bool? isAutoStepActive)
        {
            // A null flag gives no comment. False gives the manual comment with the translated OK
            // label embedded. True gives the auto-accept comment.
            if (isAutoStepActive != null)
            {
                if (isAutoStepActive.Value == false)
                    return LocalizationHelper.Translate("{RoutineTestTareStepInstructionComment}", LocalizationHelper.Translate("{GlobalWorkactionOk}"));
                else
                    return LocalizationHelper.Translate("{RoutineTestAutoAcceptStepInstructionComment}");
            }
            return null;
        }

        #endregion
    }
}
