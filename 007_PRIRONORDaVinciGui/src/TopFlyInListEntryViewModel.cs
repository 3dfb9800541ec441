/*
 * Serves as the base for entries in a fly-in list. It holds type and status icon paths for the
 * regular and the pressed-or-checked look, along with checked and pressed flags. Each setter
 * returns early when the value is unchanged, so change notifications are raised only on real
 * changes. IsPressedOrChecked is computed rather than stored, so the IsChecked and IsPressed
 * setters also raise its notification. Derived classes pass their type descriptor to MapProperties
 * so the binding names resolve to these members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class TopFlyInListEntryViewModel : NotifyPropertyChangedBase
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : TopFlyInListEntryViewModel
        {
            typeDescriptor.MapProperty("RegularTypeIconPath", vm => vm.RegularTypeIconPath);
            typeDescriptor.MapProperty("PressedOrCheckedTypeIconPath", vm => vm.PressedOrCheckedTypeIconPath);
            typeDescriptor.MapProperty("RegularStatusIconPath", vm => vm.RegularStatusIconPath);
            typeDescriptor.MapProperty("PressedOrCheckedStatusIconPath", vm => vm.PressedOrCheckedStatusIconPath);
            typeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
            typeDescriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
            typeDescriptor.MapProperty("IsPressedOrChecked", vm => vm.IsPressedOrChecked);
        }

        /// <summary>
        /// Protected because subclasses supply their own descriptor, normally one already passed
        /// through MapProperties.
        /// </summary>
        protected TopFlyInListEntryViewModel(ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
        }

        public String RegularTypeIconPath
        {
            get
            {
                return _regularTypeIconPath;
            }
            // The icon paths can be set only by subclasses; string equality is by value, so
            // assigning an equal but separate string raises no notification.
            protected set
            {
                if (_regularTypeIconPath == value)
                {
                    return;
                }
                _regularTypeIconPath = value;

                OnPropertyChanged("RegularTypeIconPath");
            }
        }

        public String PressedOrCheckedTypeIconPath
        {
            get
            {
                return _pressedOrCheckedTypeIconPath;
            }
            protected set
            {
                if (_pressedOrCheckedTypeIconPath == value)
                {
                    return;
                }
                _pressedOrCheckedTypeIconPath = value;

                OnPropertyChanged("PressedOrCheckedTypeIconPath");
            }
        }

        public String RegularStatusIconPath
        {
            get
            {
                return _regularStatusIconPath;
            }
            protected set
            {
                if (_regularStatusIconPath == value)
                {
                    return;
                }
                _regularStatusIconPath = value;

                OnPropertyChanged("RegularStatusIconPath");
            }
        }

        public String PressedOrCheckedStatusIconPath
        {
            get
            {
                return _pressedOrCheckedStatusIconPath;
            }
            protected set
            {
                if (_pressedOrCheckedStatusIconPath == value)
                {
                    return;
                }
                _pressedOrCheckedStatusIconPath = value;

                OnPropertyChanged("PressedOrCheckedStatusIconPath");
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;

                // IsPressedOrChecked is raised as well because it is derived from this flag.
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("IsPressedOrChecked");
            }
        }

        public bool IsPressed
        {
            get
            {
                return _isPressed;
            }
            set
            {
                if (_isPressed == value)
                {
                    return;
                }
                _isPressed = value;

                OnPropertyChanged("IsPressed");
                OnPropertyChanged("IsPressedOrChecked");
            }
        }

        public bool IsPressedOrChecked
        {
            get
            {
                // For example, with IsPressed true and IsChecked false this is true; when
                // IsPressed becomes false, its setter notifies and this reads false.
                return IsPressed || IsChecked;
            }
        }

        private String _regularTypeIconPath;
        private String _pressedOrCheckedTypeIconPath;
        private String _regularStatusIconPath;
        private String _pressedOrCheckedStatusIconPath;
        private bool _isChecked;
        private bool _isPressed;
    }
}
