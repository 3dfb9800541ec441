/*
 * Holds one selectable list entry with a fixed name and a flag that raises change notification
 * only when the flag really changes.
 */
#region

using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    public class FileViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<FileViewModel> TypeDescriptor;
        private bool _isSelected;

        static FileViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FileViewModel>();

            TypeDescriptor.MapProperty("Name", vm => vm.Name);
            // IsSelected is mapped with a setter so it can be written through the descriptor; Name
            // is read-only there.
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
        }

        public FileViewModel(string name)
            : base(TypeDescriptor)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Skipping equal values avoids a notification when the same selection is set
                // again.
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
