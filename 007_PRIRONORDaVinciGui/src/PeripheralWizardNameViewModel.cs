using System;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Peripheral wizard step in which the user names the new peripheral; its type and model are
    /// shown beside the name.
    /// </summary>
    public class PeripheralWizardNameViewModel : PeripheralWizardViewModelBase
    {
        private static readonly ITypeDescriptor<PeripheralWizardNameViewModel> TypeDescriptor;
        private Action<PeripheralWizardResult, string> _actionOnResult;
        private string _name;
        private string _peripheralType;
        private string _peripheralModel;

        static PeripheralWizardNameViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardNameViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("Name", vm => vm.Name, (vm, value) => vm.Name = value);
            TypeDescriptor.MapProperty("PeripheralType", vm => vm.PeripheralType);
            TypeDescriptor.MapProperty("PeripheralModel", vm => vm.PeripheralModel);
        }

        public PeripheralWizardNameViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override bool IsBackWorkactionVisible { get; protected set; }

        public override bool IsConfirmWorkactionVisible
        {
            get { return false; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                    IsNextWorkactionEnabled = !string.IsNullOrWhiteSpace(value);
                }
            }
        }

        public string PeripheralType
        {
            get { return _peripheralType; }
            private set
            {
                _peripheralType = value;
                OnPropertyChanged("PeripheralType");
            }
        }

        public string PeripheralModel
        {
            get { return _peripheralModel; }
            private set
            {
                _peripheralModel = value;
                OnPropertyChanged("PeripheralModel");
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            if (_actionOnResult == null)
            {
                throw new InvalidOperationException("Action to execute on this peripheral wizard step result must be defined");
            }

            ShowView(ViewKeys.PeripheralWizardName, navigationTicket);
        }

        public void Update(string name, string peripheralType, string peripheralModel, bool isBackNavigatable, Action<PeripheralWizardResult, string> actionOnResult, bool isCancelingPossible)
        {
            _actionOnResult = actionOnResult;
            PeripheralType = peripheralType;
            PeripheralModel = peripheralModel;
            IsBackWorkactionVisible = isBackNavigatable;
            OnPropertyChanged("IsBackWorkactionVisible");
            IsCancelWorkactionEnabled = isCancelingPossible;
            Name = name;
            IsNextWorkactionEnabled = !string.IsNullOrWhiteSpace(name);
        }

        protected override void HandleCancelCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Cancel, Name);
        }

        protected override void HandleBackCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Back, Name);
        }

        protected override void HandleNextCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Next, Name);
        }

        protected override void HandleConfirmCommand()
        {
            throw new InvalidOperationException("Confirm command is not available");
        }

        protected override void ReleaseResources()
        {
        }
    }
}
