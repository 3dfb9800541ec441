using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Localized version of UpgradeDeviceInfoViewModel
    /// </summary>
    public class LocalizedUpgradeDeviceInfoViewModel : NotifyPropertyChangedBase
    {
        #region TypeDescriptor
        /// <summary>
        /// One descriptor is shared by every instance and handed to the base constructor, so
        /// property mappings are registered once per type rather than per object.
        /// </summary>
        private static readonly ITypeDescriptor<LocalizedUpgradeDeviceInfoViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LocalizedUpgradeDeviceInfoViewModel>();
        static LocalizedUpgradeDeviceInfoViewModel()
        {
            // Mapped properties are read-only here, with no setter delegate, unlike IsSelected in
            // the share view model.
            TypeDescriptor.MapProperty<string>("Label", vm => vm.Label);
            TypeDescriptor.MapProperty<string>("Version", vm => vm.Version);
            TypeDescriptor.MapProperty<string>("CurrentVersion", vm => vm.CurrentVersion);
            TypeDescriptor.MapProperty<bool>("IsUpgrade", vm => vm.IsUpgrade);
            TypeDescriptor.MapProperty<bool>("IsDowngrade", vm => vm.IsDowngrade);
        }
        #endregion

        /// <summary>
        /// The base receives the shared descriptor, so the static constructor has already run and
        /// all five mappings exist before any instance is used.
        /// </summary>
        public LocalizedUpgradeDeviceInfoViewModel()
            : base(TypeDescriptor)
        {
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            // Auto-properties raise no change notification, so values should be set before
            // binding; later assignments will not refresh the screen.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current version.
        /// </summary>
        /// <value>
        /// The current version.
        /// </value>
        public string CurrentVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is upgrade.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is upgrade; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpgrade
        {
            // IsUpgrade and IsDowngrade are independent flags; nothing here stops both being true
            // or both false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downgrade.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is downgrade; otherwise, <c>false</c>.
        /// </value>
        public bool IsDowngrade
        {
            get;
            set;
        }
    }
}
