using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Application;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary>
    /// Keeps the fly-ins on the layer of the screen shown: the LabX layer while a LabX view is
    /// navigated, the standalone layer otherwise. Start navigates the standalone fly-ins;
    /// ResetFlyIns hides all fly-ins.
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
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;
            UpdateFlyInLayer();
            // The standalone fly-ins are navigated at rest: top and left (by UpdateFlyInLayer) hidden,
            // right in low detail.
            if (FlyInLayer == FlyInLayer.Standalone)
            {
                _flyInGuiService.ShowFlyIn(FlyInPosition.Top, FlyInType.Standalone, FlyInState.Hidden);
                _flyInGuiService.ShowFlyIn(FlyInPosition.Right, FlyInType.Standalone);
            }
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
                _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
            }
        }

        private void OnApplicationGuiStateProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLabXViewNavigated" || string.IsNullOrEmpty(e.PropertyName))
            {
                UpdateFlyInLayer();
            }
        }

        /// <summary>
        /// A standalone fly-in that opens shows its frame and its standalone content (the LabX screens
        /// navigate their fly-ins themselves).
        /// </summary>
        private void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_applicationGuiStateProvider.IsLabXViewNavigated || _daVinciApplication.OperationState == OperationState.LabX)
            {
                return;
            }

            if (e.PropertyName == "IsLeftFlyInShown" && _flyInGuiService.IsLeftFlyInShown)
            {
                _flyInGuiService.ShowFlyIn(FlyInPosition.Left, FlyInType.Standalone, _flyInGuiService.LeftFlyInState);
            }
            else if (e.PropertyName == "IsTopFlyInShown" && _flyInGuiService.IsTopFlyInShown)
            {
                _flyInGuiService.ShowFlyIn(FlyInPosition.Top, FlyInType.Standalone, _flyInGuiService.TopFlyInState);
            }
            else if (e.PropertyName == "IsRightFlyInShown" && _flyInGuiService.IsRightFlyInShown)
            {
                _flyInGuiService.ShowFlyIn(FlyInPosition.Right, FlyInType.Standalone, _flyInGuiService.RightFlyInState);
            }
        }

        private void UpdateFlyInLayer()
        {
            FlyInLayer = _applicationGuiStateProvider.IsLabXViewNavigated || _daVinciApplication.OperationState == OperationState.LabX
                ? FlyInLayer.LabX
                : FlyInLayer.Standalone;

            // The menu of the layer is entered hidden, so the menu key has a menu to open.
            _flyInGuiService.ShowFlyIn(FlyInPosition.Left, FlyInLayer == FlyInLayer.LabX ? FlyInType.LabX : FlyInType.Standalone, FlyInState.Hidden);
        }
    }
}
