using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One entry (tolerance profile or routine test) of the GWP configuration lists, which the service technician can mark.
    /// </summary>
    public class ServiceGwpConfigurationItemViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ServiceGwpConfigurationItemViewModel> TypeDescriptor;

        private string _label;
        private bool _isSelected;

        static ServiceGwpConfigurationItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ServiceGwpConfigurationItemViewModel>();
            TypeDescriptor.MapProperty("Label", vm => vm.Label);
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
        }

        public ServiceGwpConfigurationItemViewModel(string label, bool isSelected)
            : base(TypeDescriptor)
        {
            _label = label;
            _isSelected = isSelected;
        }

        public string Label
        {
            get { return _label; }
            private set
            {
                if (!Equals(_label, value))
                {
                    _label = value;
                    OnPropertyChanged("Label");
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
    }
}
