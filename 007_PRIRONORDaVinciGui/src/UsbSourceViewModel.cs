/*
 * Represents one selectable USB source entry. It holds the source path, a display name made from a
 * translated prefix plus a number taken from the end of the path, and an IsSelected flag that
 * raises a change notification only when its value changes.
 */
using System;
using System.Globalization;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class UsbSourceViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<UsbSourceViewModel> TypeDescriptor;
        private bool _isSelected;

        static UsbSourceViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<UsbSourceViewModel>();
            TypeDescriptor.MapProperty("Name", (UsbSourceViewModel vm) => vm.Name);
            // IsSelected is mapped with a setter as well as a getter, while Name is mapped with a
            // getter only.
            TypeDescriptor.MapProperty("IsSelected", (UsbSourceViewModel vm) => vm.IsSelected, (UsbSourceViewModel vm, bool value) => vm.IsSelected = value);
        }

        public UsbSourceViewModel(string path)
            : base(TypeDescriptor)
        {
            // path must be non-null, since EndsWith is called on it below.
            var namePrefix = LocalizationHelper.Translate("{FirmwareUpdateWizardSourceNamePrefix}");

            var postfix = String.Empty;
            // A path ending in "Disk", in any letter case, gets the suffix " 1"; a path ending in
            // a digit from 2 to 9 overrides that with the digit. For example, "...Disk" gives " 1"
            // and "...Disk3" gives " 3", while a path ending in 0, 1 or anything else gets no
            // suffix.
            if (path.EndsWith("Disk", StringComparison.OrdinalIgnoreCase))
            {
                postfix = " 1";
            }

            for (var i = 2; i < 10; i++)
            {
                var candidatePostfix = i.ToString(CultureInfo.InvariantCulture);
                if (path.EndsWith(candidatePostfix, StringComparison.OrdinalIgnoreCase))
                {
                    postfix = " " + candidatePostfix;
                    break;
                }
            }

            // Name and Path are set only here and raise no change notification.
            Name = namePrefix + postfix;
            Path = path;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
