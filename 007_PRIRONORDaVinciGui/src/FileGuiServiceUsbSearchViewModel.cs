/*
 * Backs a dialog in which the user picks a connected USB drive and confirms it has enough free
 * space. OnEnterContext must run first: it captures the UI dispatcher and prepares the list, and
 * ShowMessageBox throws without it. ShowMessageBox then fills the list from IFileGuiService,
 * subscribes to its device events and shows the view. From then on, OnUsbDeviceChanged keeps the
 * list current and OnUsbSourcePropertyChanged tracks the chosen entry. Every command goes through
 * HandleCommand, which passes the result and path to the caller's callback. Leaving the context or
 * disposing runs ReleaseResources, which ends the subscription and drops the list.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    public class FileGuiServiceUsbSearchViewModel : NavigatableViewModel, IFileGuiServiceUsbSearchViewModel
    {
        /// <summary>
        /// Shared by every instance, filled once by the static constructor and handed to the base
        /// constructor; the mapped names are the only properties registered with it.
        /// </summary>
        private static readonly ITypeDescriptor<FileGuiServiceUsbSearchViewModel> TypeDescriptor;
        private bool _disposed;
        private Dispatcher _dispatcher;
        private string _title;
        private string _icon;
        /// <summary>
        /// Set by ShowMessageBox and cleared by ReleaseResources; while it is null, HandleCommand
        /// ignores every command.
        /// </summary>
        private Action<Workaction, string> _hideCallback;
        /// <summary>
        /// Set when an entry's IsSelected becomes true, or directly when a removed selected entry
        /// hands the selection to the first remaining one.
        /// </summary>
        private UsbSourceViewModel _selectedUsbSource;
        /// <summary>
        /// In bytes, compared against the chosen drive's free space on Accept.
        /// </summary>
        private ulong _requiredDiskSpace;
        private IFileSystem _fileSystem;
        private bool _hasPreviousStep;
        private bool _hasNextStep;
        private bool _isSelectionVisible;

        public ICommand BackCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public ObservableCollection<UsbSourceViewModel> UsbSources { get; private set; }

        public bool HasPreviousStep
        {
            get
            {
                return _hasPreviousStep;
            }
            set
            {
                if (_hasPreviousStep == value)
                {
                    return;
                }

                _hasPreviousStep = value;
                OnPropertyChanged("HasPreviousStep");
            }
        }

        public bool HasNextStep
        {
            get
            {
                return _hasNextStep;
            }
            set
            {
                if (_hasNextStep == value)
                {
                    return;
                }

                _hasNextStep = value;
                OnPropertyChanged("HasNextStep");
            }
        }

        /// <summary>
        /// Computed with no backing field, so OnUsbDeviceChanged and OnUsbSourcePropertyChanged
        /// raise its change notification by hand.
        /// </summary>
        public bool IsNextButtonActivated
        {
            get
            {
                return UsbSources.Any(i => i.IsSelected);
            }
        }

        public string Icon
        {
            get
            {
                return _icon;
            }

            private set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public bool IsSelectionVisible
        {
            get
            {
                return _isSelectionVisible;
            }

            set
            {
                if (_isSelectionVisible == value)
                {
                    return;
                }

                _isSelectionVisible = value;
                OnPropertyChanged("IsSelectionVisible");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FileGuiServiceUsbSearchViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FileGuiServiceUsbSearchViewModel>();

            TypeDescriptor.MapProperty("Icon", model => model.Icon);
            TypeDescriptor.MapProperty("Title", model => model.Title);
            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", model => model.ConfirmCommand);
            TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty("UsbSources", vm => vm.UsbSources);
            TypeDescriptor.MapProperty("HasPreviousStep", vm => vm.HasPreviousStep);
            TypeDescriptor.MapProperty("HasNextStep", vm => vm.HasNextStep);
            TypeDescriptor.MapProperty("IsNextButtonActivated", vm => vm.IsNextButtonActivated);
        }

        public FileGuiServiceUsbSearchViewModel(IContext context, INavigationRoot navigationRoot, IFileSystem fileSystem)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");

            // Confirm and Next both send Accept, so both run the same existence and free-space
            // checks.
            ConfirmCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        /// <summary>
        /// A null _dispatcher is what the other methods read as "context not entered".
        /// ReleaseResources sets UsbSources to null, so a later entry builds a new collection.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;
            if (UsbSources == null)
            {
                UsbSources = new ObservableCollection<UsbSourceViewModel>();
            }
            else
            {
                UsbSources.Clear(true);
            }
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }

        /// <summary>
        /// Checks run in a fixed order: disposed, then context entered, then caller on the UI
        /// thread.
        /// </summary>
        public void ShowMessageBox(string title, string icon, Action<Workaction, string> hideCallback, ulong requiredDiskSpace, bool hasPreviousStep, bool hasNextStep)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            Title = title;
            HasPreviousStep = hasPreviousStep;
            HasNextStep = hasNextStep;
            Icon = PathProvider.GetIconPath(icon);
            // Reset on every call and turned on below only when at least one device is already
            // connected.
            IsSelectionVisible = false;
            _hideCallback = hideCallback;
            _requiredDiskSpace = requiredDiskSpace;

            // Subscribed before the initial fill, so that a drive reported while the list is read
            // is not lost (a drive reported twice is listed once); ReleaseResources unsubscribes
            // when the context is left or the object is disposed.
            var guiService = ServiceLocator.Default.GetInstance<IFileGuiService>();
            guiService.UsbDeviceChanged += OnUsbDeviceChanged;
            if (guiService.ConnectedUsbDevices.Any())
            {
                IsSelectionVisible = true;
            }

            foreach (var usbDevice in guiService.ConnectedUsbDevices)
            {
                AddToUsbSourceList(usbDevice.Name);
            }

            // Selecting the first entry raises its IsSelected change, which
            // OnUsbSourcePropertyChanged records as _selectedUsbSource.
            if (UsbSources.Count > 0)
            {
                UsbSources[0].IsSelected = true;
            }

            ShowView(ViewKeys.FileServiceUsbDiskSearch, new NavigationTicket());
        }

        /// <summary>
        /// Unlike ShowMessageBox, this returns quietly when the context is not active. Dispose
        /// clears _dispatcher through ReleaseResources, so a call after disposal also returns here
        /// instead of reaching the disposed check.
        /// </summary>
        public void HideMessageBox()
        {
            if (_dispatcher == null)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            HideView(ViewKeys.FileServiceUsbDiskSearch);
            LeaveContext();
        }

        /// <summary>
        /// Back, Cancel, and Accept with nothing selected all reach the callback with a null path.
        /// Accept with a selected drive returns early, leaving the dialog open, when the directory
        /// is gone or the free space is short.
        /// </summary>
        private void HandleCommand(Workaction workaction)
        {
            if (_hideCallback == null)
            {
                return;
            }

            var path = (string)null;

            if (workaction == Workaction.Accept && _selectedUsbSource != null)
            {
                path = _selectedUsbSource.Path;
                if (!_fileSystem.Directory.Exists(path))
                {
                    // Reselect the drive if it somehow got unplugged by the time Next was pressed
                    return;
                }

                var availableDiskSpace = new StorageLocation(path).Info.FreeSpaceInBytes;
                // Both values are ulong byte counts; the equal case passes, so 500 MB free meets a
                // 500 MB requirement.
                if (availableDiskSpace < _requiredDiskSpace)
                {
                    // Megabytes shown use integer division: 524,288,000 bytes gives 500, and
                    // 1,572,863 bytes gives 1 because the remainder is dropped.
                    ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{FileServiceNotEnoughMemoryTitle}"),
                        MessageBoxIcon.Warning,
                        Workaction.Retry,
                        new[] { Workaction.Cancel },
                        LocalizationHelper.Translate("{FileServiceNotEnoughMemoryMessage}", _requiredDiskSpace / 1024 / 1024),
                        result =>
                        {
                            // Retry does nothing, so the search dialog stays open for another
                            // choice. Cancel reports Cancel with an empty path and asks the
                            // service to hide the search.
                            if (result == Workaction.Cancel)
                            {
                                _hideCallback(result, string.Empty);
                                ServiceLocator.Default.GetInstance<IFileGuiService>().HideUsbDiskSearch();
                            }
                        });
                    return;
                }
            }

            // The callback runs before LeaveContext, while the path is still known and the context
            // is still active.
            _hideCallback(workaction, path);
            LeaveContext();
        }

        /// <summary>
        /// Copies _dispatcher to a local because ReleaseResources can set the field to null. When
        /// called off the UI thread, it queues itself through BeginInvoke and returns. The queued
        /// call re-reads the field, so an event queued before ReleaseResources ran is dropped.
        /// </summary>
        private void OnUsbDeviceChanged(object sender, UsbDeviceChangedEventArgs args)
        {
            var dispatcher = _dispatcher;
            if (dispatcher == null || UsbSources == null)
            {
                return;
            }

            if (!dispatcher.CheckAccess())
            {
                var tempSender = sender;
                var tempArgs = args;
                dispatcher.BeginInvoke(new Action(() => OnUsbDeviceChanged(tempSender, tempArgs)));
                return;
            }

            if (args.Attached)
            {
                IsSelectionVisible = true;
                AddToUsbSourceList(args.Name);
                // Auto-selects only when this drive is the sole entry; with other drives listed,
                // the current choice stands.
                if (UsbSources.Count == 1)
                {
                    UsbSources[0].IsSelected = true;
                }
            }
            else
            {
                // The entry is found by comparing its Path with the reported name.
                var usbToRemove = UsbSources.FirstOrDefault(usb => usb.Path.Equals(args.Name));
                if (usbToRemove != null)
                {
                    var wasSelected = usbToRemove.IsSelected;

                    // Unsubscribed before removal and disposal, so the disposed entry can no
                    // longer reach OnUsbSourcePropertyChanged.
                    usbToRemove.PropertyChanged -= OnUsbSourcePropertyChanged;
                    UsbSources.Remove(usbToRemove);
                    usbToRemove.Dispose();

                    // If the removed entry held the selection, the first remaining entry takes it.
                    // _selectedUsbSource is set directly as well.
                    if (wasSelected && UsbSources.Any())
                    {
                        UsbSources[0].IsSelected = true;
                        _selectedUsbSource = UsbSources[0];
                    }
                }

                if (UsbSources.Count <= 0)
                {
                    IsSelectionVisible = false;
                }
            }

            // Raised after every attach and detach, since the button state depends on the list
            // content.
            OnPropertyChanged("IsNextButtonActivated");
        }

        /// <summary>
        /// Only IsSelected matters here. A deselection leaves _selectedUsbSource unchanged and only
        /// refreshes the button state.
        /// </summary>
        private void OnUsbSourcePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("IsSelected"))
            {
                return;
            }

            var usbSource = sender as UsbSourceViewModel;
            if (usbSource != null)
            {
                if (usbSource.IsSelected)
                {
                    _selectedUsbSource = usbSource;
                }

                OnPropertyChanged("IsNextButtonActivated");

            }
        }

        /// <summary>
        /// Duplicates are detected by Name. A rejected new instance was never subscribed or added,
        /// so it is disposed at once.
        /// </summary>
        private void AddToUsbSourceList(string usbDeviceName)
        {
            var usbSource = new UsbSourceViewModel(usbDeviceName);
            if (!UsbSources.Any(s => s.Name.Equals(usbSource.Name)))
            {
                usbSource.PropertyChanged += OnUsbSourcePropertyChanged;
                UsbSources.Add(usbSource);
            }
            else
            {
                usbSource.Dispose();
            }
        }

        /// <summary>
        /// Runs from both OnLeaveContext and Dispose. The null check on UsbSources lets a second
        /// run skip the list. Nulling _dispatcher makes ShowMessageBox throw, and makes
        /// HideMessageBox and OnUsbDeviceChanged return, until OnEnterContext runs again.
        /// </summary>
        private void ReleaseResources()
        {
            ServiceLocator.Default.GetInstance<IFileGuiService>().UsbDeviceChanged -= OnUsbDeviceChanged;
            _dispatcher = null;
            _hideCallback = null;
            if (UsbSources != null)
            {
                UsbSources.Clear(true);
                UsbSources.Dispose();
                UsbSources = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Dispose only in case of explicit call.
            if (disposing && !_disposed)
            {
                // Set before ReleaseResources, so a repeated Dispose(true) skips the release.
                _disposed = true;
                ReleaseResources();
            }

            // Always call base class Dispose(bool).
            base.Dispose(disposing);
        }
    }
}
