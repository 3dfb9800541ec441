using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The entry of the configured user adjustment in the adjustment list: its type, whether it runs right now and whether it may be used.
    /// </summary>
    public class UserAdjustmentsListEntryViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<UserAdjustmentsListEntryViewModel> TypeDescriptor;

        private string _name;
        private bool _isChecked;
        private bool _isLocked;
        private bool _isExecuted;

        static UserAdjustmentsListEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<UserAdjustmentsListEntryViewModel>();
            TypeDescriptor.MapProperty("Name", vm => vm.Name);
            TypeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty("IsExecuted", vm => vm.IsExecuted);
        }

        public UserAdjustmentsListEntryViewModel()
            : base(TypeDescriptor)
        {
        }

        public string Name
        {
            get { return _name; }
            private set
            {
                if (!Equals(_name, value))
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (!Equals(_isChecked, value))
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            private set
            {
                if (!Equals(_isLocked, value))
                {
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }

        public bool IsExecuted
        {
            get { return _isExecuted; }
            private set
            {
                if (!Equals(_isExecuted, value))
                {
                    _isExecuted = value;
                    OnPropertyChanged("IsExecuted");
                }
            }
        }

        /// <summary>
        /// Shows the configuration; a locked entry cannot be checked.
        /// </summary>
        public void RefreshProperties(BaseAdjustmentConfiguration configuration, bool isForceLocked, bool isExecuted)
        {
            Name = ValueTranslator.TranslateEnum(configuration.AdjustmentType);
            IsLocked = isForceLocked;
            IsExecuted = isExecuted;
            if (isForceLocked)
            {
                IsChecked = false;
            }
        }

    }
}
