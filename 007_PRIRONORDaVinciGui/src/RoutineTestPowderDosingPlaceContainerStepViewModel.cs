/*
 * Drives the step that asks the user to place a container. The image, the texts and the visibility
 * flags are all chosen once in the constructor, from whether the sample changer service reports a
 * sample changer. One variant guides placement through the sample changer; the other shows the
 * place-container image with a confirm-with-button comment. Entering the screen only runs the base
 * setup and shows the view, and the step hooks are empty.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestPowderDosingPlaceContainerStepViewModel : RoutineTestPowderDosingTestStepViewModelBase<PowderDosingPlaceContainerTestStep>
    {
        private static readonly ITypeDescriptor<RoutineTestPowderDosingPlaceContainerStepViewModel> TypeDescriptor;

        static RoutineTestPowderDosingPlaceContainerStepViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestPowderDosingPlaceContainerStepViewModel>();
            MapProperties(TypeDescriptor);
        }

        public RoutineTestPowderDosingPlaceContainerStepViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings)
            : base(TypeDescriptor, context, navigationRoot, sampleChangerService, localization, modulesDosingSettings)
        {
            // The returned value is discarded; the call only serves to throw when localization is
            // null.
            localization.ThrowIfNull("localization");

            // Availability is read once at construction. No other member of this class resets
            // these values, so a later change in availability does not update the texts.
            if (IsSampleChangerAvailable)
            {
                ImageKind = PowderDosingTestStepViewModelImageKind.None;
                TestSpecificationLabel = localization.Translate("{RoutineTestPowderDosingSampleChangerPlaceContainerStepTestSpecificationLabel}");
                Instruction = localization.Translate("{RoutineTestPowderDosingSampleChangerPlaceContainerStepInstruction}");
                // Both variants insert the translated OK caption into their comment template.
                InstructionComment = localization.Translate("{RoutineTestPowderDosingSampleChangerPlaceContainerStepInstructionComment}", localization.Translate("{GlobalWorkactionOk}"));
            }
            else
            {
                ImageKind = PowderDosingTestStepViewModelImageKind.PlaceContainer;
                TestSpecificationLabel = localization.Translate("{RoutineTestPowderDosingPlaceContainerStepTestSpecificationLabel}");
                Instruction = localization.Translate("{RoutineTestPowderDosingPlaceContainerStepInstruction}");
                InstructionComment = localization.Translate("{RoutineTestInstructionCommentConfirmWithButton}", localization.Translate("{GlobalWorkactionOk}"));
            }
            IsTestSpecificationVisible = true;
            // The sample changer panel is visible only when a sample changer is available.
            IsSampleChangerVisible = IsSampleChangerAvailable;
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base call creates and positions the sample changer view model before the view is
            // shown.
            base.OnEnterContext(navigationTicket);

            ShowView(ViewKeys.RoutineTestPowderDosingPlaceContainerStep, navigationTicket);
        }

        protected override void OnExecutingStepChanged(PowderDosingPlaceContainerTestStep executingStep)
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
