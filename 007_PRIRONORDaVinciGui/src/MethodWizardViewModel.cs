using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using IWorker = PRIRONOR.Spectra.BaseFramework.Threading.IWorker;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the MethodWizard view: the stages choose the type of
    /// the new method (one of the available method types), give it a name and confirm it. Only
    /// Finish makes and saves the method; a name the method name validation refuses keeps the
    /// wizard open on the confirmation and saves nothing.
    /// </summary>
    public class MethodWizardViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<MethodWizardViewModel> TypeDescriptor;
        private static readonly string[] StageViewKeys = { ViewKeys.MethodWizardType, ViewKeys.MethodWizardIdentification, ViewKeys.MethodWizardConfirmation };

        private MethodType[] _methodTypes;
        private ObservableCollection<SelectionItemViewModel> _methodTypeItems;
        private WizardStagesViewModel _wizardStagesViewModel;
        private string _methodName;

        static MethodWizardViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<MethodWizardViewModel>();
            TypeDescriptor.MapProperty("WizardStagesViewModel", vm => vm.WizardStagesViewModel);
            TypeDescriptor.MapProperty("MethodTypes", vm => vm.MethodTypes);
            TypeDescriptor.MapProperty("MethodTypeName", vm => vm.MethodTypeName);
            TypeDescriptor.MapProperty("MethodName", vm => vm.MethodName, (vm, value) => vm.MethodName = value);
            TypeDescriptor.MapProperty("NextCommand", vm => vm.NextCommand);
            TypeDescriptor.MapProperty("BackCommand", vm => vm.BackCommand);
            TypeDescriptor.MapProperty("FinishCommand", vm => vm.FinishCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
        }

        public MethodWizardViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            NextCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = Math.Min(WizardStagesViewModel.SelectedStageNumber + 1, StageViewKeys.Length));
            BackCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = Math.Max(WizardStagesViewModel.SelectedStageNumber - 1, 1));
            FinishCommand = new RelayCommand(HandleFinishCommand);
            CancelCommand = new RelayCommand(() => LeaveContext());
            RegisterValidator("MethodNameTextBox", (string name, bool intermediate) => GuiValidationHelper.ValidateMethodName(name, null, intermediate));
        }

        public WizardStagesViewModel WizardStagesViewModel
        {
            get { return _wizardStagesViewModel; }
        }

        /// <summary>
        /// The available method types; the one selected is the type of the new method.
        /// </summary>
        public ObservableCollection<SelectionItemViewModel> MethodTypes
        {
            get { return _methodTypeItems; }
        }

        public string MethodTypeName
        {
            get
            {
                var selected = SelectedMethodType;
                return selected.HasValue ? MethodsValueTranslator.Translate(ToSelectableMethodType(selected.Value)) : string.Empty;
            }
        }

        /// <summary>
        /// A non-empty name that fails the method name validation is not stored, as in the task's
        /// save-as popup; the text box then reads back the last accepted name.
        /// </summary>
        public string MethodName
        {
            get { return _methodName; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(MethodsValidation.ValidateMethodName(value, null)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("MethodName"); });
                    return;
                }

                if (_methodName != value)
                {
                    _methodName = value;
                    OnPropertyChanged("MethodName");
                }
            }
        }

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand FinishCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        private MethodType? SelectedMethodType
        {
            get
            {
                var index = _methodTypeItems == null ? -1 : _methodTypeItems.ToList().FindIndex(item => item.IsSelected);
                return index < 0 ? (MethodType?)null : _methodTypes[index];
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _methodName = null;
            using (new LockScope(ServiceLock.Instance))
            {
                _methodTypes = ServiceLocator.Default.GetInstance<IWeighingMethodService>().AvailableMethodTypes.ToArray();
            }

            // The first type is preselected; selecting another one deselects it.
            _methodTypeItems = new ObservableCollection<SelectionItemViewModel>();
            for (int i = 0; i < _methodTypes.Length; i++)
            {
                var item = new SelectionItemViewModel(new SelectionItem(MethodsValueTranslator.Translate(ToSelectableMethodType(_methodTypes[i])), i, i == 0));
                item.PropertyChanged += OnMethodTypeItemPropertyChanged;
                _methodTypeItems.Add(item);
            }

            _wizardStagesViewModel = new WizardStagesViewModel();
            _wizardStagesViewModel.AssignWizardStages(new ObservableCollection<WizardStageViewModel>
            {
                new WizardStageViewModel(LocalizationHelper.Translate("{MethodSettingsMethodType}")),
                new WizardStageViewModel(LocalizationHelper.Translate("{MethodSettingsListItemIdentificationConfiguration}")),
                new WizardStageViewModel(LocalizationHelper.Translate("{GlobalWorkactionFinalizationPageFinish}"))
            });
            _wizardStagesViewModel.StageSelectionChanged += (sender, e) => ShowView(StageViewKeys[e.SelectedStageNumber - 1], new NavigationTicket());
            OnPropertyChanged(null);

            ShowView(ViewKeys.MethodWizard, navigationTicket);
            ShowView(ViewKeys.MethodWizardWizardStages, navigationTicket);
            _wizardStagesViewModel.SelectedStageNumber = 1;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            GuiValidationHelper.HideValidationMessageIfShown();
            _wizardStagesViewModel.Dispose();
            _methodTypeItems.Clear(true);
            _methodTypeItems.Dispose();
        }

        private void OnMethodTypeItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsSelected" || !((SelectionItemViewModel)sender).IsSelected)
            {
                return;
            }

            foreach (var item in _methodTypeItems.Where(item => item != sender))
            {
                item.IsSelected = false;
            }

            OnPropertyChanged("MethodTypeName");
        }

        private void HandleFinishCommand()
        {
            var methodType = SelectedMethodType;
            var methodName = _methodName ?? string.Empty;
            if (!methodType.HasValue || !GuiValidationHelper.ValidateMethodName(methodName, null, false))
            {
                return;
            }

            // Made and saved like the method settings save their changes: on the blockable worker,
            // under the service lock.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(
                ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker"),
                () => ServiceLock.Instance.DoSafe(new SafeAction(() =>
                {
                    var method = CreateMethod(ServiceLocator.Default.GetInstance<IMethodFactory>(), methodType.Value);
                    method.MethodName = methodName;
                    ServiceLocator.Default.GetInstance<IWeighingMethodService>().SaveChanges(method);
                })));
            LeaveContext();
        }

        private static SelectableMethodType ToSelectableMethodType(MethodType methodType)
        {
            // Each method type is offered under the selectable type of the same name.
            return (SelectableMethodType)Enum.Parse(typeof(SelectableMethodType), methodType.ToString());
        }

        private static IWeighingMethod CreateMethod(IMethodFactory methodFactory, MethodType methodType)
        {
            switch (methodType)
            {
                case MethodType.GeneralWeighing:
                    return methodFactory.CreateGeneralWeighingMethod();
                case MethodType.SimpleFormulation:
                    return methodFactory.CreateSimpleFormulationMethod();
                case MethodType.PieceCounting:
                    return methodFactory.CreatePieceCountingMethod();
                case MethodType.IntervalWeighing:
                    return methodFactory.CreateIntervalWeighingMethod();
                case MethodType.Titration:
                    return methodFactory.CreateTitrationMethod();
                case MethodType.DensityDetermination:
                    return methodFactory.CreateDensityDeterminationMethod();
                case MethodType.AutomatedDosing:
                    return methodFactory.CreateAutomatedDosingMethod();
                case MethodType.Solution:
                    return methodFactory.CreateSolutionMethod();
                case MethodType.Sqc:
                    return methodFactory.CreateSqcWeighingMethod();
                default:
                    throw new ArgumentOutOfRangeException("methodType", "Unknown method type: " + methodType);
            }
        }
    }
}
