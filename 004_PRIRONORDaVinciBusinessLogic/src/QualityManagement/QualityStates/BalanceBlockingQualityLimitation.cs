using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Met while the balance is blocked, manually or after a failed test, adjustment or calibration.
    /// </summary>
    public class BalanceBlockingQualityLimitation : BaseQualityLimitation
    {
        private IDaVinciApplication _daVinciApplication;

        public BalanceBlockingQualityLimitation()
        {
            StatusLightState = StatusLightState.Error;
            GwpApprovedBalanceState = GwpApprovedState.NotApproved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.NotApproved;

            _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _daVinciApplication.BlockStateChanged += OnBlockStateChanged;

            Update();
        }

        private void OnBlockStateChanged(object sender, EventArgs e)
        {
            Update();
        }

        private void Update()
        {
            var isMet = _daVinciApplication.BlockState != BlockState.Unblocked;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                OnChanged();
            }
        }

        protected override void ReleaseResources()
        {
            _daVinciApplication.BlockStateChanged -= OnBlockStateChanged;
            _daVinciApplication = null;
        }
    }
}
