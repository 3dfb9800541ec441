using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Peripheral wizard step that offers a list of options (devices, connections, models); the
    /// checked option is reported with Next.
    /// </summary>
    public class PeripheralWizardSelectionViewModel : PeripheralWizardViewModelBase
    {
        private static readonly ITypeDescriptor<PeripheralWizardSelectionViewModel> TypeDescriptor;
        private Action<PeripheralWizardResult, PeripheralWizardSelectionOptionViewModel> _actionOnResult;
        private string _message;

        static PeripheralWizardSelectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardSelectionViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("Message", vm => vm.Message);
            TypeDescriptor.MapProperty("Options", vm => vm.Options);
        }

        public PeripheralWizardSelectionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            Options = new ObservableCollection<PeripheralWizardSelectionOptionViewModel>();
        }

        public ObservableCollection<PeripheralWizardSelectionOptionViewModel> Options { get; private set; }

        public string Message
        {
            get { return _message; }
            private set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public override bool IsBackWorkactionVisible { get; protected set; }

        public override bool IsConfirmWorkactionVisible
        {
            get { return false; }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            if (_actionOnResult == null)
            {
                throw new InvalidOperationException("Action to execute on this peripheral wizard step result must be defined");
            }

            ShowView(ViewKeys.PeripheralWizardSelection, navigationTicket);
        }

        public void Update(IEnumerable<PeripheralWizardSelectionOptionViewModel> options, bool isCancelingPossible, Action<PeripheralWizardResult, PeripheralWizardSelectionOptionViewModel> actionOnResult)
        {
            Update(null, isCancelingPossible, options, false, actionOnResult);
        }

        public void Update(string message, bool isCancelingPossible, IEnumerable<PeripheralWizardSelectionOptionViewModel> options, bool isBackNavigatable, Action<PeripheralWizardResult, PeripheralWizardSelectionOptionViewModel> actionOnResult)
        {
            _actionOnResult = actionOnResult;
            Message = message;
            IsCancelWorkactionEnabled = isCancelingPossible;
            IsBackWorkactionVisible = isBackNavigatable;
            OnPropertyChanged("IsBackWorkactionVisible");

            Options.Clear();
            foreach (var option in options)
            {
                Options.Add(option);
            }
        }

        protected override void HandleCancelCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Cancel, null);
        }

        protected override void HandleBackCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Back, null);
        }

        protected override void HandleNextCommand()
        {
            var selectedOption = Options.FirstOrDefault(option => option.IsChecked);
            if (selectedOption == null)
            {
                return;
            }

            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Next, selectedOption);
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
