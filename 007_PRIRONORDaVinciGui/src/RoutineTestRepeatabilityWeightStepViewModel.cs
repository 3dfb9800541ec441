namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    /// Routine test step that asks for a test weight to be placed for the repeatability test.
    /// </summary>
    public class RoutineTestRepeatabilityWeightStepViewModel : RoutineTestWeightStepViewModelBase
    {
        private static readonly ITypeDescriptor<RoutineTestRepeatabilityWeightStepViewModel> TypeDescriptor;

        static RoutineTestRepeatabilityWeightStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestRepeatabilityWeightStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestRepeatabilityWeightStepViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            Instruction = LocalizationHelper.Translate("{RoutineTestRepeatabilityWeightStepInstruction}");

            ShowView(ViewKeys.RoutineTestRepeatabilityWeightStep, navigationTicket);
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
