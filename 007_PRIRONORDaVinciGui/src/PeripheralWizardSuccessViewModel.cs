using System;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Last step of the peripheral wizard: tells the user that the peripheral was added; only
    /// confirm (and cancel, where the caller allows it) are offered.
    /// </summary>
    public class PeripheralWizardSuccessViewModel : PeripheralWizardViewModelBase
    {
        private static readonly ITypeDescriptor<PeripheralWizardSuccessViewModel> TypeDescriptor;
        private Action<PeripheralWizardResult> _actionOnResult;

        static PeripheralWizardSuccessViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardSuccessViewModel>();
            MapProperties(TypeDescriptor);
        }

        public PeripheralWizardSuccessViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override bool IsBackWorkactionVisible
        {
            get { return false; }
            protected set { }
        }

        public override bool IsConfirmWorkactionVisible
        {
            get { return true; }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            if (_actionOnResult == null)
            {
                throw new InvalidOperationException("Action to execute on this peripheral wizard step result must be defined");
            }

            ShowView(ViewKeys.PeripheralWizardSuccess, navigationTicket);
        }

        public void Update(Action<PeripheralWizardResult> actionOnResult, bool isCancelingPossible)
        {
            _actionOnResult = actionOnResult;
            IsCancelWorkactionEnabled = isCancelingPossible;
        }

        protected override void HandleCancelCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Cancel);
        }

        protected override void HandleBackCommand()
        {
            throw new InvalidOperationException("Back command is not available");
        }

        protected override void HandleNextCommand()
        {
            throw new InvalidOperationException("Next command is not available");
        }

        protected override void HandleConfirmCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Confirm);
        }

        protected override void ReleaseResources()
        {
        }
    }
}
