using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The result of one weighing step (first or second) in the details of a task protocol entry.
    /// </summary>
    public class TaskProtocolWeighingResultEntryDetailsViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<TaskProtocolWeighingResultEntryDetailsViewModel> TypeDescriptor;

        private int _stepNumber;
        private string _targetWeight;
        private string _lowerTolerance;
        private string _upperTolerance;
        private string _netWeight;
        private string _grossWeight;
        private string _tareWeight;
        private string _timestamp;
        private bool? _inTolerance;
        private bool _hasResult;

        static TaskProtocolWeighingResultEntryDetailsViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskProtocolWeighingResultEntryDetailsViewModel>();
            TypeDescriptor.MapProperty("StepNumber", vm => vm.StepNumber);
            TypeDescriptor.MapProperty("TargetWeight", vm => vm.TargetWeight);
            TypeDescriptor.MapProperty("LowerTolerance", vm => vm.LowerTolerance);
            TypeDescriptor.MapProperty("UpperTolerance", vm => vm.UpperTolerance);
            TypeDescriptor.MapProperty("NetWeight", vm => vm.NetWeight);
            TypeDescriptor.MapProperty("GrossWeight", vm => vm.GrossWeight);
            TypeDescriptor.MapProperty("TareWeight", vm => vm.TareWeight);
            TypeDescriptor.MapProperty("Timestamp", vm => vm.Timestamp);
            TypeDescriptor.MapProperty("InTolerance", vm => vm.InTolerance);
            TypeDescriptor.MapProperty("HasResult", vm => vm.HasResult);
        }

        public TaskProtocolWeighingResultEntryDetailsViewModel(int stepNumber)
            : base(TypeDescriptor)
        {
            _stepNumber = stepNumber;
        }

        public int StepNumber
        {
            get { return _stepNumber; }
            private set
            {
                if (!Equals(_stepNumber, value))
                {
                    _stepNumber = value;
                    OnPropertyChanged("StepNumber");
                }
            }
        }

        public string TargetWeight
        {
            get { return _targetWeight; }
            private set
            {
                if (!Equals(_targetWeight, value))
                {
                    _targetWeight = value;
                    OnPropertyChanged("TargetWeight");
                }
            }
        }

        public string LowerTolerance
        {
            get { return _lowerTolerance; }
            private set
            {
                if (!Equals(_lowerTolerance, value))
                {
                    _lowerTolerance = value;
                    OnPropertyChanged("LowerTolerance");
                }
            }
        }

        public string UpperTolerance
        {
            get { return _upperTolerance; }
            private set
            {
                if (!Equals(_upperTolerance, value))
                {
                    _upperTolerance = value;
                    OnPropertyChanged("UpperTolerance");
                }
            }
        }

        public string NetWeight
        {
            get { return _netWeight; }
            private set
            {
                if (!Equals(_netWeight, value))
                {
                    _netWeight = value;
                    OnPropertyChanged("NetWeight");
                }
            }
        }

        public string GrossWeight
        {
            get { return _grossWeight; }
            private set
            {
                if (!Equals(_grossWeight, value))
                {
                    _grossWeight = value;
                    OnPropertyChanged("GrossWeight");
                }
            }
        }

        public string TareWeight
        {
            get { return _tareWeight; }
            private set
            {
                if (!Equals(_tareWeight, value))
                {
                    _tareWeight = value;
                    OnPropertyChanged("TareWeight");
                }
            }
        }

        public string Timestamp
        {
            get { return _timestamp; }
            private set
            {
                if (!Equals(_timestamp, value))
                {
                    _timestamp = value;
                    OnPropertyChanged("Timestamp");
                }
            }
        }

        public bool? InTolerance
        {
            get { return _inTolerance; }
            private set
            {
                if (!Equals(_inTolerance, value))
                {
                    _inTolerance = value;
                    OnPropertyChanged("InTolerance");
                }
            }
        }

        public bool HasResult
        {
            get { return _hasResult; }
            private set
            {
                if (!Equals(_hasResult, value))
                {
                    _hasResult = value;
                    OnPropertyChanged("HasResult");
                }
            }
        }

        public void UpdateItemProperties(IWeighingResultItem item)
        {
            TargetWeight = item != null && item.TargetWeight != null ? item.TargetWeight.ToString() : string.Empty;
            LowerTolerance = item != null && item.LowerTolerance != null ? item.LowerTolerance.ToString() : string.Empty;
            UpperTolerance = item != null && item.UpperTolerance != null ? item.UpperTolerance.ToString() : string.Empty;
        }

        public void UpdateResultProperties(IWeighingResult result)
        {
            HasResult = result != null;
            NetWeight = result != null && result.NetWeight != null ? result.NetWeight.ToString() : string.Empty;
            GrossWeight = result != null && result.GrossWeight != null ? result.GrossWeight.ToString() : string.Empty;
            TareWeight = result != null && result.TareWeight != null ? result.TareWeight.ToString() : string.Empty;
            Timestamp = result != null && result.IsResultTimestampValid ? result.ResultTimestamp.ToDateTimeString() : string.Empty;
            InTolerance = result != null ? result.InTolerance : null;
        }

    }
}
