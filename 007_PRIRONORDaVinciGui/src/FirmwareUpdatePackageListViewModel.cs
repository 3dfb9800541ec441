/*
 * Builds the list of firmware update packages offered for selection from the packages found by the
 * firmware update service, and keeps the service's selected package in step with the list.
 * Activate fills Packages once per activation: it drops packages whose file name contains a fixed
 * string, wraps each remaining one in a package view model, orders them newest version first,
 * listens to each item and marks the service's current selection. When an item turns selected, its
 * package is passed to the service. Deactivate and Dispose both drop the service reference, unhook
 * the items and empty the collection, so Packages is null until Activate runs again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class FirmwareUpdatePackageListViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// One static descriptor shared by all instances maps the bindable property names to
        /// getters and is handed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<FirmwareUpdatePackageListViewModel> TypeDescriptor;

        /// <summary>
        /// Set once by Dispose; the item handler checks it to ignore notifications that arrive
        /// after disposal.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Makes repeated Activate or Deactivate calls do nothing until the opposite call has run.
        /// </summary>
        private bool _activated;
        private IFirmwareUpdateService _firmwareUpdateService;

        static FirmwareUpdatePackageListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdatePackageListViewModel>();
            TypeDescriptor.MapProperty("Packages", vm => vm.Packages);
            TypeDescriptor.MapProperty("ArePackagesAvailable", vm => vm.ArePackagesAvailable);
        }

        public FirmwareUpdatePackageListViewModel()
            : base(TypeDescriptor)
        {
        }

        public ObservableCollection<FirmwareUpdatePackageViewModel> Packages { get; private set; }

        public bool ArePackagesAvailable
        {
            get
            {
                // Packages is null while inactive, so false covers both an empty list and the
                // inactive state.
                return this.Packages != null && this.Packages.Count > 0;
            }
        }

        public void Activate()
        {
            if (_activated)
            {
                return;
            }

            this.Packages = new ObservableCollection<FirmwareUpdatePackageViewModel>();
            _firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();

            var packages = _firmwareUpdateService.FoundPackages.ToList();
            // Packages whose file name contains this fixed string are left out of the list.
            var validPackages = packages.Where(package => package.FileName.Contains("30248444") == false).ToList();
            var viewModels = validPackages.Select(matchingPackage => new FirmwareUpdatePackageViewModel(matchingPackage)).ToList();
            // Version compares numerically, so 10.0 sorts before 2.1. Items whose version text did
            // not parse have a null number, which the default comparer treats as smallest, so they
            // come last.
            IEnumerable<FirmwareUpdatePackageViewModel> sortedPackages = viewModels.OrderByDescending(package => package.SoftwareVersionNumber);

            foreach (var viewModel in sortedPackages)
            {
                // The handler is attached before the item is added, and ReleaseResources removes
                // it.
                viewModel.PropertyChanged += this.OnPackageViewModelPropertyChanged;
                this.Packages.Add(viewModel);
            }

            // Packages now holds a new instance, so bindings must be told, and
            // ArePackagesAvailable is derived from it.
            this.OnPropertyChanged("Packages");
            this.OnPropertyChanged("ArePackagesAvailable");

            if (_firmwareUpdateService.SelectedPackage != null)
            {
                // The match is by reference against the objects from FoundPackages. If the
                // selected package was filtered out, no item is marked.
                var vm = this.Packages.FirstOrDefault(viewModel => viewModel.Package == _firmwareUpdateService.SelectedPackage);
                if (vm != null)
                {
                    // The handler is already attached, so this also calls SelectPackage again with
                    // the same package.
                    vm.IsSelected = true;
                }
            }

            _activated = true;
        }

        public void Deactivate()
        {
            if (!_activated)
            {
                return;
            }

            this.ReleaseResources();
            _activated = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Resources are released only on the first managed dispose; later calls only reach the
            // base.
            if (disposing && !_disposed)
            {
                this.ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            _firmwareUpdateService = null;
            if (this.Packages != null)
            {
                foreach (var vm in this.Packages)
                {
                    // Handlers are removed before the items are cleared, so items no longer call
                    // back into this instance.
                    vm.PropertyChanged -= this.OnPackageViewModelPropertyChanged;
                }

                this.Packages.Clear(true);
                this.Packages.Dispose();
            }

            this.Packages = null;
        }

        private void OnPackageViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Only a change of IsSelected to true is forwarded. Deselecting an item leaves the
            // service's selection as it was.
            if (_disposed == false && eventArgs.PropertyName == "IsSelected")
            {
                var vm = sender as FirmwareUpdatePackageViewModel;
                if (vm != null)
                {
                    if (vm.IsSelected)
                    {
                        _firmwareUpdateService.SelectPackage(vm.Package);
                    }
                }
            }
        }
    }
}
