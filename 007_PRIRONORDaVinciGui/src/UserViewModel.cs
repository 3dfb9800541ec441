using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class UserViewModel : NotifyPropertyChangedBase<UserViewModel>
    {
        /// <summary>
        /// Leaves Name and DomainName null, which QualifiedUserName tolerates through its null
        /// fallback for the domain.
        /// </summary>
        public UserViewModel()
        {
        }
        
        public UserViewModel(String name)
        {
            var index = name.LastIndexOf("\\", StringComparison.Ordinal);
            if (index > 0)
            {
                DomainName = name.Substring(0, index + 1);
                Name = name.Substring(index + 1, name.Length - index - 1);
            }
            else
            {
                DomainName = String.Empty;
                Name = name;
            }
        }

        public String Name { get; private set; }

        public String DomainName { get; private set; }

        public String QualifiedUserName
        {
            get
            {
                // Concatenating the two parts gives back the original string for names built by
                // the splitting constructor.
                return (DomainName ?? String.Empty) + Name;
            }
        }

        public Boolean HasDomainName
        {
            get
            {
                return !String.IsNullOrEmpty(DomainName);
            }
        }

        public Boolean IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value == _isSelected)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private Boolean _isSelected;
    }
}
