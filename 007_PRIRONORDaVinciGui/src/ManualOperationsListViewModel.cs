using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The manual operations of the top fly-in: adjusting the sample changer and viewing the data
    /// of the dosing head. Starting an operation closes the fly-in.
    /// </summary>
    public class ManualOperationsListViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ManualOperationsListViewModel> TypeDescriptor;

        private readonly ISampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;
        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;
        private readonly IFlyInGuiService _flyInGuiService;
        private bool _disposed;

        static ManualOperationsListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ManualOperationsListViewModel>();
            TypeDescriptor.MapProperty("AdjustSampleChangerCommand", vm => vm.AdjustSampleChangerCommand);
            TypeDescriptor.MapProperty("ViewDosingHeadDataCommand", vm => vm.ViewDosingHeadDataCommand);
            TypeDescriptor.MapProperty("IsAdjustSampleChangerAvailable", vm => vm.IsAdjustSampleChangerAvailable);
            TypeDescriptor.MapProperty("IsViewDosingHeadDataAvailable", vm => vm.IsViewDosingHeadDataAvailable);
        }

        public ManualOperationsListViewModel(
            ISampleChangerAdjustmentApplicationFacade sampleChangerAdjustmentApplicationFacade,
            IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
            IFlyInGuiService flyInGuiService)
            : base(TypeDescriptor)
        {
            _sampleChangerAdjustmentApplicationFacade = sampleChangerAdjustmentApplicationFacade;
            _manageDosingHeadDataGuiService = manageDosingHeadDataGuiService;
            _flyInGuiService = flyInGuiService;

            AdjustSampleChangerCommand = new RelayCommand(HandleAdjustSampleChangerCommand);
            ViewDosingHeadDataCommand = new RelayCommand(HandleViewDosingHeadDataCommand);
            _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged += OnPrioritizedDosingHeadChanged;
        }

        public ICommand AdjustSampleChangerCommand { get; private set; }

        public ICommand ViewDosingHeadDataCommand { get; private set; }

        /// <summary>
        /// The sample changer can be adjusted while one is there and initialized.
        /// </summary>
        public bool IsAdjustSampleChangerAvailable
        {
            get { return _sampleChangerAdjustmentApplicationFacade.IsSampleChangerAvailable && _sampleChangerAdjustmentApplicationFacade.GetSampleChangerStatus() == SampleChangerStatus.Initialized; }
        }

        public bool IsViewDosingHeadDataAvailable
        {
            get { return _manageDosingHeadDataGuiService.PrioritizedDosingHead != null; }
        }

        public bool AreAnyManualOperationsAvailable
        {
            get { return IsAdjustSampleChangerAvailable || IsViewDosingHeadDataAvailable; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged -= OnPrioritizedDosingHeadChanged;
            }

            base.Dispose(disposing);
        }

        private void HandleAdjustSampleChangerCommand()
        {
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            _sampleChangerAdjustmentApplicationFacade.NotifyPositionAdjustmentStartRequest(SampleChangerAdjustmentInitiator.ManualOperation, isStarted => { });
        }

        private void HandleViewDosingHeadDataCommand()
        {
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            _manageDosingHeadDataGuiService.ShowViewDosingHeadData();
        }

        private void OnPrioritizedDosingHeadChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsViewDosingHeadDataAvailable");
            OnPropertyChanged("AreAnyManualOperationsAvailable");
        }
    }
}
