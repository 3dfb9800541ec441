using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Application;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary>
    /// Keeps the fly-ins on the layer of the screen shown: the LabX layer while a LabX view is
    /// navigated, the standalone layer otherwise, each fly-in navigated to that layer's context
    /// and hidden; ResetFlyIns hides all fly-ins.
    /// </summary>
    internal class FlyInController : IFlyInController, IDisposable
    {
        private readonly IFlyInGuiService _flyInGuiService;
        private readonly IApplicationGuiStateProvider _applicationGuiStateProvider;
        private readonly IDaVinciApplication _daVinciApplication;
        private FlyInLayer _flyInLayer;
        private bool _isStarted;

        public FlyInController(IFlyInGuiService flyInGuiService, IApplicationGuiStateProvider applicationGuiStateProvider, IDaVinciApplication daVinciApplication)
        {
            _flyInGuiService = flyInGuiService;
            _applicationGuiStateProvider = applicationGuiStateProvider;
            _daVinciApplication = daVinciApplication;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FlyInLayer FlyInLayer
        {
            get { return _flyInLayer; }
            set
            {
                if (_flyInLayer != value)
                {
                    _flyInLayer = value;
                    var handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("FlyInLayer"));
                    }
                }
            }
        }

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            _isStarted = true;
            _applicationGuiStateProvider.PropertyChanged += OnApplicationGuiStateProviderPropertyChanged;
            UpdateFlyInLayer();
        }

        public void ResetFlyIns()
        {
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            _flyInGuiService.LeftFlyInState = FlyInState.Hidden;
            _flyInGuiService.RightFlyInState = RightFlyInState.Hidden;
        }

        public void Dispose()
        {
            if (_isStarted)
            {
                _isStarted = false;
                _applicationGuiStateProvider.PropertyChanged -= OnApplicationGuiStateProviderPropertyChanged;
            }
        }

        private void OnApplicationGuiStateProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLabXViewNavigated" || string.IsNullOrEmpty(e.PropertyName))
            {
                UpdateFlyInLayer();
            }
        }

        private void UpdateFlyInLayer()
        {
            FlyInLayer = _applicationGuiStateProvider.IsLabXViewNavigated || _daVinciApplication.OperationState == OperationState.LabX
                ? FlyInLayer.LabX
                : FlyInLayer.Standalone;
            var type = FlyInLayer == FlyInLayer.LabX ? FlyInType.LabX : FlyInType.Standalone;
            _flyInGuiService.ShowFlyIn(FlyInPosition.Top, type, FlyInState.Hidden);
            _flyInGuiService.ShowFlyIn(FlyInPosition.Left, type, FlyInState.Hidden);
            _flyInGuiService.ShowFlyIn(FlyInPosition.Right, type, RightFlyInState.Hidden);
        }
    }
}
