using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Routine test step in which the attached dosing head doses the test quantity.
    /// </summary>
    public class RoutineTestPowderDosingTestStepViewModel : RoutineTestPowderDosingTestStepViewModelBase<PowderDosingTestStep>
    {
        private static readonly ITypeDescriptor<RoutineTestPowderDosingTestStepViewModel> TypeDescriptor;

        static RoutineTestPowderDosingTestStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestPowderDosingTestStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestPowderDosingTestStepViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings)
            : base(TypeDescriptor, context, navigationRoot, sampleChangerService, localization, modulesDosingSettings)
        {
            localization.ThrowIfNull("localization");

            ImageKind = PowderDosingTestStepViewModelImageKind.DosingHeadAttached;
            TestSpecificationLabel = localization.Translate("{RoutineTestStepTargetWeightLabel}");
            Instruction = localization.Translate("{RoutineTestPowderDosingTestStepInstruction}");
            InstructionComment = localization.Translate("{RoutineTestInstructionCommentConfirmWithButton}", localization.Translate("{GlobalWorkactionOk}"));
            IsTestSpecificationVisible = true;
            IsSampleChangerVisible = false;
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            ShowView(ViewKeys.RoutineTestPowderDosingTestStep, navigationTicket);
        }

        protected override void OnExecutingStepChanged(PowderDosingTestStep executingStep)
        {
        }

        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
        }

        protected override void OnExecutingStepPropertyChanged()
        {
        }
    }
}
