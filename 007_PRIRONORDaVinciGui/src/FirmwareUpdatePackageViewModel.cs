/*
 * Wraps one product software package for display. It copies the id and version text, parses the
 * version into a comparable number, and asks a version comparer helper whether the package is an
 * upgrade or a downgrade. The static descriptor maps property names for bindings, and only
 * IsSelected and IsPressed have setters, the two values the view can change. Only those two raise
 * change notifications. Every other value is fixed once in the constructor. The list view model
 * sorts items by SoftwareVersionNumber and listens for IsSelected.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class FirmwareUpdatePackageViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<FirmwareUpdatePackageViewModel> TypeDescriptor;

        private bool _isSelected;
        private bool _isPressed;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FirmwareUpdatePackageViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdatePackageViewModel>();
            TypeDescriptor.MapProperty("Id", vm => vm.Id);
            TypeDescriptor.MapProperty("SoftwareVersion", vm => vm.SoftwareVersion);
            TypeDescriptor.MapProperty("IsUpgrade", vm => vm.IsUpgrade);
            TypeDescriptor.MapProperty("IsDowngrade", vm => vm.IsDowngrade);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Avoid problems with old package versions")]
        public FirmwareUpdatePackageViewModel(ProductSoftwarePackage package)
            : base(TypeDescriptor)
        {
            this.Package = package;
            ProductSoftwareInfo softwareInfo = package.Info;
            this.Id = softwareInfo.Id;
            this.SoftwareVersion = softwareInfo.Version;
            // If the version string does not parse as a Version, for example "1" or "abc",
            // the version number stays null.
            try
            {
                // For example, "2.1.0" parses to 2.1.0, which compares numerically for sorting.
                this.SoftwareVersionNumber = new Version(this.SoftwareVersion);
            }
            catch (Exception)
            {
                this.SoftwareVersionNumber = null;
            }

            // Compares this package's info with the IProductSoftwareInfo instance from the service
            // locator. The result is computed once here and is not refreshed later.
            var softwareInfoFunctions = new VersionComparerHelper(softwareInfo, ServiceLocator.Default.GetInstance<IProductSoftwareInfo>());
            this.IsUpgrade = softwareInfoFunctions.IsUpgrade;
            this.IsDowngrade = softwareInfoFunctions.IsDowngrade;
        }

        public ProductSoftwarePackage Package { get; private set; }

        public string Id { get; private set; }

        /// <summary>
        /// Null when the version text does not parse. The list sorts these entries last.
        /// </summary>
        public Version SoftwareVersionNumber { get; private set; }

        public string SoftwareVersion { get; private set; }

        public bool IsUpgrade { get; private set; }

        public bool IsDowngrade { get; private set; }

        public bool IsEnabled
        {
            get
            {
                // When the helper reports neither an upgrade nor a downgrade, the item is
                // disabled.
                return this.IsUpgrade || this.IsDowngrade;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Notifies only on a real change, so assigning the same value again raises no
                // event and does not trigger another SelectPackage call from the list.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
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
                // Same change-only rule as IsSelected; nothing in the list listens for this
                // property.
                if (_isPressed != value)
                {
                    _isPressed = value;
                    this.OnPropertyChanged("IsPressed");
                }
            }
        }
    }
}
