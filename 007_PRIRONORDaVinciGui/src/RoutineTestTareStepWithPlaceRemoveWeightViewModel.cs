/*
 * Drives a tare step screen that also offers Place Weight and Remove Weight buttons. The
 * instruction and comment text come from a three-way choice on IsFirstTareStep and IsTareCheck.
 * That text is rebuilt on entry, when the executing step changes and when the step's properties
 * change. The two commands act only on the first tare step. Each one disables both buttons and
 * starts a weight operation through RoutineTestGuiService, passing a callback. The callback
 * re-enables the buttons on the dispatcher, but only if the view is still on the first tare step.
 */
using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestTareStepWithPlaceRemoveWeightViewModel : RoutineTestTareStepViewModel
    {
        private bool _isTareCheck;
        private bool _isPlaceWeightEnabled;
        private bool _isRemoveWeightEnabled;

        private static readonly ITypeDescriptor<RoutineTestTareStepWithPlaceRemoveWeightViewModel> TypeDescriptor =
            NotifyPropertyChangedBase.GetTypeDescriptor<RoutineTestTareStepWithPlaceRemoveWeightViewModel>();
        
        static RoutineTestTareStepWithPlaceRemoveWeightViewModel()
        {
            MapProperties();
        }
        
        private static void MapProperties()
        {
            // This class's own bindable properties are registered before the shared mapping call,
            // so the views can bind to the command and enable-state properties.
            TypeDescriptor.MapProperty("IsTareCheck", model => model.IsTareCheck);
            TypeDescriptor.MapProperty("IsPlaceWeightEnabled", model => model.IsPlaceWeightEnabled);
            TypeDescriptor.MapProperty("IsRemoveWeightEnabled", model => model.IsRemoveWeightEnabled);
            TypeDescriptor.MapProperty("PlaceWeightCommand", model => model.PlaceWeightCommand);
            TypeDescriptor.MapProperty("RemoveWeightCommand", model => model.RemoveWeightCommand);

            MapProperties<RoutineTestTareStepWithPlaceRemoveWeightViewModel>(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the RoutineTestTareStepWithPlaceRemoveWeightViewModel class.
        /// </summary>
        public RoutineTestTareStepWithPlaceRemoveWeightViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            PlaceWeightCommand = new RelayCommand(HandlePlaceWeightCommand);
            RemoveWeightCommand = new RelayCommand(HandleRemoveWeightCommand);

            // Both buttons start enabled. They are disabled only while a weight operation is in
            // progress.
            _isPlaceWeightEnabled = true;
            _isRemoveWeightEnabled = true;
        }


        /// <summary>
        /// Only the texts are prepared before the view is shown. IsTareCheck keeps whatever value
        /// the step callbacks last assigned.
        /// </summary>
        protected override void EnterContext(NavigationTicket navigationTicket)
        {
            Instruction = GetStepInstruction();
            InstructionComment = GetStepInstructionComment();

            ShowView(ViewKeys.RoutineTestTareStepWithPlaceRemoveWeight, navigationTicket);
        }

        protected override void OnExecutingStepChanged(TareTestStep executingStep)
        {
            // A null step leaves IsTareCheck unchanged, but the texts below are still rebuilt from
            // the current flags.
            if (executingStep != null)
            {
                IsTareCheck = executingStep.IsTareCheck;
            }

            Instruction = GetStepInstruction();
            InstructionComment = GetStepInstructionComment();
        }
        
        /// <summary>
        /// Example: if IsFirstTareStep is false, the generic tare instruction is used whatever
        /// IsTareCheck is. If it is the first step and IsTareCheck is false, the
        /// confirm-tare-position text is used. If it is the first step and IsTareCheck is true, the
        /// confirm-place-tare text is used.
        /// </summary>
        private string GetStepInstruction()
        {
            if (!IsFirstTareStep)
            {
                return LocalizationHelper.Translate("{AutomatedRoutineTestTareStepInstruction}");
            }

            if (!IsTareCheck)
            {
                return LocalizationHelper.Translate("{AutomatedRoutineTestStepConfirmTarePositionInstruction}");
            }

            return LocalizationHelper.Translate("{AutomatedRoutineTestStepConfirmPlaceTareInstruction}");
        }

        /// <summary>
        /// This follows the same three-way choice as GetStepInstruction. Only the two first-step
        /// variants get the translated OK action label as a template argument.
        /// </summary>
        private string GetStepInstructionComment()
        {
            if (!IsFirstTareStep)
            {
                return LocalizationHelper.Translate("{AutomatedRoutineTestTareStepInstructionComment}");
            }

            if (!IsTareCheck)
            {
                return LocalizationHelper.Translate("{AutomatedRoutineTestStepConfirmTarePositionInstructionComment}",
                                                    LocalizationHelper.Translate("{GlobalWorkactionOk}"));
            }

            return LocalizationHelper.Translate("{AutomatedRoutineTestStepConfirmPlaceTareInstructionComment}",
                                                LocalizationHelper.Translate("{GlobalWorkactionOk}"));
        }

        protected override void OnExecutingStepPropertyChanged()
        {
            // The base handling runs first. After that, the flag and texts are refreshed only when
            // a step is executing; otherwise they keep their previous values.
            base.OnExecutingStepPropertyChanged();

            if (ExecutingRoutineTestStep != null)
            {
                IsTareCheck = ExecutingRoutineTestStep.IsTareCheck;

                Instruction = GetStepInstruction();
                InstructionComment = GetStepInstructionComment();
            }
        }

        protected override string GetTestSpecificationString(string weight, string unit, string tareName)
        {
            // A null or empty tare name falls back to the two-argument template. For example,
            // "100", "g" and "" produce the unnamed specification.
            if (!String.IsNullOrEmpty(tareName))
            {
                return LocalizationHelper.Translate("{AutomatedRoutineTestTareWithNameStepSpecification}", weight, unit, tareName);
            }
            return LocalizationHelper.Translate("{AutomatedRoutineTestTareStepSpecification}", weight, unit);
        }

        public bool IsTareCheck
        {
            get { return _isTareCheck; }
            set
            {
                // Notification fires only on an actual change, so repeated refreshes with the same
                // step value do not raise redundant PropertyChanged events.
                if (_isTareCheck != value)
                {
                    _isTareCheck = value;
                    OnPropertyChanged("IsTareCheck");
                }
            }
        }

        public ICommand PlaceWeightCommand { get; set; }

        public ICommand RemoveWeightCommand { get; set; }

        public bool IsPlaceWeightEnabled
        {
            get { return _isPlaceWeightEnabled; }
            private set
            {
                if (_isPlaceWeightEnabled != value)
                {
                    _isPlaceWeightEnabled = value;
                    OnPropertyChanged("IsPlaceWeightEnabled");
                }
            }
        }

        public bool IsRemoveWeightEnabled
        {
            get { return _isRemoveWeightEnabled; }
            private set
            {
                if (_isRemoveWeightEnabled != value)
                {
                    _isRemoveWeightEnabled = value;
                    OnPropertyChanged("IsRemoveWeightEnabled");
                }
            }
        }

        private void HandlePlaceWeightCommand()
        {
            // Outside the first tare step the command does nothing. Disabling both buttons before
            // the call prevents a second place or remove operation from starting before
            // OnWeightOperationFinished runs.
            if (IsFirstTareStep)
            {
                IsPlaceWeightEnabled = false;
                IsRemoveWeightEnabled = false;

                RoutineTestGuiService.PlaceWeight(OnWeightOperationFinished);
            }
        }

        private void HandleRemoveWeightCommand()
        {
            if (IsFirstTareStep)
            {
                IsPlaceWeightEnabled = false;
                IsRemoveWeightEnabled = false;

                RoutineTestGuiService.RemoveWeight(OnWeightOperationFinished);
            }
        }

        private void OnWeightOperationFinished()
        {
            // The re-enable is queued through the dispatcher, so the enable-state properties are
            // set on the dispatcher's thread whichever thread invokes this callback.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // The buttons return to enabled only if the view is still on the first tare step.
                // If the step changed during the operation, they stay disabled.
                IsPlaceWeightEnabled = IsFirstTareStep;
                IsRemoveWeightEnabled = IsFirstTareStep;
            }));
        }
    }
}
