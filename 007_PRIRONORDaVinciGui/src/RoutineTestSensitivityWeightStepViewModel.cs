namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    /// Routine test step that asks for a test weight to be placed for the sensitivity test.
    /// </summary>
    public class RoutineTestSensitivityWeightStepViewModel : RoutineTestWeightStepViewModelBase
    {
        private static readonly ITypeDescriptor<RoutineTestSensitivityWeightStepViewModel> TypeDescriptor;

        static RoutineTestSensitivityWeightStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestSensitivityWeightStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestSensitivityWeightStepViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            Instruction = LocalizationHelper.Translate("{RoutineTestSensitivityWeightStepInstruction}");

            ShowView(ViewKeys.RoutineTestSensitivityWeightStep, navigationTicket);
        }

        protected override void OnExecutingTestChanged()
        {
        }

        protected override void OnExecutingStepChanged(WeightTestStep executingStep)
        {
            if (executingStep == null)
            {
                Instruction = InstructionComment = null;
            }
        }
    }
}
