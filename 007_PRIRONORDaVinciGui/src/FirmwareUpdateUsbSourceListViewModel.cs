/*
 * Mirrors the firmware update service's list of found USB source paths as a collection of
 * selectable item view models, and passes the user's selection back to the service. Activate
 * creates the collection, subscribes to the service's PropertyChanged, fills the list and re-marks
 * the source the service already has selected. Deactivate and Dispose undo this through
 * ReleaseResources. Service notifications are moved onto the dispatcher captured at construction
 * before the list is touched. SynchronizeUsbSources adds new paths, removes vanished ones, and
 * clears the service's selection when the selected source disappears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class FirmwareUpdateUsbSourceListViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<FirmwareUpdateUsbSourceListViewModel> TypeDescriptor;
        /// <summary>
        /// Captured at construction and used to run service callbacks on the dispatcher's thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        private volatile bool _disposed;
        /// <summary>
        /// Guards Activate and Deactivate against repeated calls, and makes service callbacks that
        /// arrive while inactive be ignored.
        /// </summary>
        private bool _activated;
        private IFirmwareUpdateService _firmwareUpdateService;

        static FirmwareUpdateUsbSourceListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdateUsbSourceListViewModel>();
            TypeDescriptor.MapProperty("UsbSources", vm => vm.UsbSources);
            TypeDescriptor.MapProperty("AreUsbSourcesAvailable", vm => vm.AreUsbSourcesAvailable);
        }

        public FirmwareUpdateUsbSourceListViewModel()
            : base(TypeDescriptor)
        {
            _dispatcher = Application.Current.Dispatcher;
        }

        /// <summary>
        /// Null before Activate and again after Deactivate or Dispose.
        /// </summary>
        public ObservableCollection<UsbSourceViewModel> UsbSources { get; private set; }
        public bool AreUsbSourcesAvailable
        {
            get
            {
                // False both when the list is empty and when it does not exist.
                return UsbSources != null && UsbSources.Count > 0;
            }
        }

        public void Activate()
        {
            if (_activated)
            {
                return;
            }

            // The collection is created before subscribing and synchronizing, because
            // SynchronizeUsbSources returns early while it is null.
            UsbSources = new ObservableCollection<UsbSourceViewModel>();
            _firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();
            _firmwareUpdateService.PropertyChanged += OnFirmwareUpdateServicePropertyChanged;
            SynchronizeUsbSources();
            // Restores the service's existing selection. Setting IsSelected raises the item's
            // change event, whose handler passes the same path back to SelectUsbSource.
            if (!String.IsNullOrEmpty(_firmwareUpdateService.SelectedUsbSource))
            {
                var usbSourceViewModel = UsbSources.FirstOrDefault(vm => vm.Path == _firmwareUpdateService.SelectedUsbSource);
                // Nothing is marked if the selected path is not among the found sources.
                if (usbSourceViewModel != null)
                {
                    usbSourceViewModel.IsSelected = true;
                }
            }

            // Set last, so a callback handled on this thread before this point is dropped by the
            // _activated check.
            _activated = true;
        }

        public void Deactivate()
        {
            if (!_activated)
            {
                return;
            }

            // Unsubscribes and discards the list; a later Activate rebuilds everything from the
            // service.
            ReleaseResources();
            _activated = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Release happens only on explicit disposal and only once; base.Dispose runs every
            // time.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by Deactivate and Dispose; each step checks for null, so it does nothing when
        /// nothing is held.
        /// </summary>
        private void ReleaseResources()
        {
            if (_firmwareUpdateService != null)
            {
                _firmwareUpdateService.PropertyChanged -= OnFirmwareUpdateServicePropertyChanged;
                _firmwareUpdateService = null;
            }

            if (UsbSources != null)
            {
                // Item handlers are detached before clearing so that discarded items no longer
                // call back into this view model.
                foreach (var usbSourceViewModel in UsbSources)
                {
                    usbSourceViewModel.PropertyChanged -= OnUsbSourceViewModelPropertyChanged;
                }

                // The collection is emptied and disposed, then set to null so that
                // AreUsbSourcesAvailable reports false and SynchronizeUsbSources returns early.
                UsbSources.Clear(true);
                UsbSources.Dispose();
                UsbSources = null;
            }
        }

        private void OnFirmwareUpdateServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Service events can arrive on another thread. The handler re-invokes itself
            // synchronously on the dispatcher, so the code past this check runs only on the
            // dispatcher's thread.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(() => OnFirmwareUpdateServicePropertyChanged(sender, e));
                return;
            }

            // Callbacks that arrive while the view model is inactive are ignored.
            if (!_activated)
            {
                return;
            }

            // Only a change to FoundUsbSources triggers a resync; other service properties are
            // ignored.
            if (e.PropertyName == "FoundUsbSources")
            {
                SynchronizeUsbSources();
            }
        }

        /// <summary>
        /// Works in two passes: it adds an item for each found path not yet listed, then removes
        /// each listed item whose path is no longer found. For example, with {A, B} listed and {B,
        /// C} found, C is added to give {A, B, C}, then A is removed to give {B, C}.
        /// </summary>
        private void SynchronizeUsbSources()
        {
            if (_firmwareUpdateService == null || _firmwareUpdateService.FoundUsbSources == null || UsbSources == null)
            {
                return;
            }

            // A snapshot of the found paths, so that both passes compare against the same list.
            var foundUsbSources = _firmwareUpdateService.FoundUsbSources.ToList();

            foreach (var foundUsbSource in foundUsbSources)
            {
                var sourcePath = foundUsbSource;
                // Paths are matched with ordinal string equality. A found path that appears twice
                // yields one item, because the second check sees the item already added.
                var isAdded = UsbSources.Any(source => source.Path == sourcePath);
                if (!isAdded)
                {
                    var sourceViewModel = new UsbSourceViewModel(foundUsbSource);
                    // Each added item gets the selection handler; removal and ReleaseResources
                    // detach it again.
                    sourceViewModel.PropertyChanged += OnUsbSourceViewModelPropertyChanged;
                    UsbSources.Add(sourceViewModel);
                }
            }

            // Iterates over a copy because items are removed from UsbSources inside the loop.
            var usbSourcesCopy = UsbSources.ToList();
            foreach (var usbSource in usbSourcesCopy)
            {
                var sourcePath = usbSource.Path;
                var isPresent = foundUsbSources.Any(source => source == sourcePath);
                if (!isPresent)
                {
                    // When the removed item was the selected one, the service's selection is
                    // cleared with an empty path.
                    if (usbSource.IsSelected)
                    {
                        _firmwareUpdateService.SelectUsbSource(String.Empty);
                    }

                    usbSource.PropertyChanged -= OnUsbSourceViewModelPropertyChanged;
                    UsbSources.Remove(usbSource);
                    // Each removed item is disposed after it leaves the collection.
                    usbSource.Dispose();
                }
            }

            // Raised after every sync, even when nothing changed, so bindings re-read the list and
            // the availability flag.
            OnPropertyChanged("UsbSources");
            OnPropertyChanged("AreUsbSourcesAvailable");
        }

        /// <summary>
        /// Forwards a selection to the service. Deselecting an item sends nothing, so the service's
        /// selection is cleared only when the selected item is removed during a sync.
        /// </summary>
        private void OnUsbSourceViewModelPropertyChanged(
            object sender,
            PropertyChangedEventArgs eventArgs)
        {
            // Item events that arrive after disposal are ignored.
            if (_disposed)
            {
                return;
            }

            if (eventArgs.PropertyName == "IsSelected")
            {
                var usbSourceViewModel = sender as UsbSourceViewModel;
                if (usbSourceViewModel != null)
                {
                    if (usbSourceViewModel.IsSelected)
                    {
                        _firmwareUpdateService.SelectUsbSource(usbSourceViewModel.Path);
                    }
                }
            }
        }
    }
}
