using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model for a network share
    /// </summary>
    public class NetShareViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<NetShareViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<NetShareViewModel>();
        
        static NetShareViewModel()
        {
            TypeDescriptor.MapProperty<string>("Name", vm => vm.Name);

            // The setter delegate routes writes through IsSelected, so descriptor-driven changes
            // still pass the equality check and raise notification.
            TypeDescriptor.MapProperty<bool>("IsSelected", vm => vm.IsSelected, (vm, value) => {
                vm.IsSelected = value;
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetShareViewModel"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public NetShareViewModel(string path)
            :base(TypeDescriptor)
        {
            // Name starts equal to Path; derived classes can change either through the protected
            // setters.
            Name = Path = path;
        }

        /// <summary>
        /// Gets the name of the net share.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // Name has no change notification, so a later change made by a derived class will not
            // reach bindings.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public string Path
        {
            get;
            protected set;
        }

        private bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Assigning the current value returns early, so listeners are notified only on a
                // real change.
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
