using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One step of an external adjustment as listed beside the work screen: what to load, whether it is the current step and whether it ended well.
    /// </summary>
    public class ExternalAdjustmentStepsItemViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentStepsItemViewModel> TypeDescriptor;

        private string _name;
        private string _specification;
        private bool _isSelected;
        private bool _isResultStatusOk;

        static ExternalAdjustmentStepsItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentStepsItemViewModel>();
            TypeDescriptor.MapProperty("Name", vm => vm.Name, (vm, value) => vm.Name = value);
            TypeDescriptor.MapProperty("Specification", vm => vm.Specification, (vm, value) => vm.Specification = value);
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty("IsResultStatusOk", vm => vm.IsResultStatusOk, (vm, value) => vm.IsResultStatusOk = value);
        }

        public ExternalAdjustmentStepsItemViewModel()
            : base(TypeDescriptor)
        {
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (!Equals(_name, value))
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Specification
        {
            get { return _specification; }
            set
            {
                if (!Equals(_specification, value))
                {
                    _specification = value;
                    OnPropertyChanged("Specification");
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (!Equals(_isSelected, value))
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsResultStatusOk
        {
            get { return _isResultStatusOk; }
            set
            {
                if (!Equals(_isResultStatusOk, value))
                {
                    _isResultStatusOk = value;
                    OnPropertyChanged("IsResultStatusOk");
                }
            }
        }
    }
}
