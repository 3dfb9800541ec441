using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Follows the status of the displayed weight and reports below-MinWeigh, underload and overload.
    /// </summary>
    public class WeighingMonitor : IWeighingMonitor
    {
        private IDaVinciWeighingService _weighingService;
        private bool _isBelowMinWeigh;
        private bool _isUnderload;
        private bool _isOverload;

        public WeighingMonitor()
        {
            _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
            _weighingService.MainWeightUpdate += OnMainWeightUpdate;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBelowMinWeigh
        {
            get { return _isBelowMinWeigh; }
            private set { Set(ref _isBelowMinWeigh, value, nameof(IsBelowMinWeigh)); }
        }

        public bool IsUnderload
        {
            get { return _isUnderload; }
            private set { Set(ref _isUnderload, value, nameof(IsUnderload)); }
        }

        public bool IsOverload
        {
            get { return _isOverload; }
            private set { Set(ref _isOverload, value, nameof(IsOverload)); }
        }

        private void OnMainWeightUpdate(object sender, MainWeightUpdateEventArgs e)
        {
            var weight = e.DisplayWeight;
            if (weight == null || weight.NetValue == null)
            {
                return;
            }
            var status = weight.NetValue.Status;
            IsBelowMinWeigh = status == WeightStatus.BelowMinWeight;
            IsUnderload = status == WeightStatus.Underload || status == WeightStatus.TypeUnder;
            IsOverload = status == WeightStatus.Overload || status == WeightStatus.TypeOver;
        }

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            if (_weighingService != null)
            {
                _weighingService.MainWeightUpdate -= OnMainWeightUpdate;
                _weighingService = null;
            }
        }
    }
}
