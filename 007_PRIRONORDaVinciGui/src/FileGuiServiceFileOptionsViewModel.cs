/*
 * Presents a step where the user picks where files go (USB storage device, file server or local
 * file system) and reports that choice back through a callback. The caller enters the navigation
 * context first, which captures the UI dispatcher. It then calls ShowMessageBox on the UI thread
 * with a callback; that call preloads the selection from the automatic export target setting and
 * shows the view. Next, Back and Cancel all go through HandleCommand, which turns the selection
 * into a FileServiceType, hides the view, leaves the context and only then invokes the callback.
 * Leaving the context or disposing clears the dispatcher and callback, so the context must be
 * entered again before the next ShowMessageBox.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class FileGuiServiceFileOptionsViewModel : NavigatableViewModel, IFileGuiServiceFileOptionsViewModel
    {
        #region NotifyProperties

        /// <summary>
        /// Shared by all instances: the static constructor fills it with property mappings, and
        /// each constructor passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<FileGuiServiceFileOptionsViewModel>
            TypeDescriptor = GetTypeDescriptor<FileGuiServiceFileOptionsViewModel>();

        #endregion

        #region Fields

        /// <summary>
        /// Set by the first Dispose(true); after that, ShowMessageBox and HideMessageBox throw
        /// ObjectDisposedException.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Null until OnEnterContext runs and again after ReleaseResources. ShowMessageBox treats
        /// null as an inactive context and throws, while HideMessageBox returns silently.
        /// </summary>
        private Dispatcher _dispatcher;
        private string _title;
        private string _icon;

        /// <summary>
        /// Receives the command's Workaction and the chosen FileServiceType. It is null before
        /// ShowMessageBox and after ReleaseResources, and while it is null the commands do nothing.
        /// </summary>
        private Action<Workaction, FileServiceType> _hideCallback;

        private bool _hasPreviousStep;
        private bool _hasNextStep;
        private bool _isFileServerEnabled;
        private bool _isLocalFileSystemEnabled;

        private bool _isUsbStorageDeviceSelected;
        private bool _isFileServerSelected;
        private bool _isLocalFileSystemSelected;

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// True when any of the three selections is set, so the view can enable Next. It has no
        /// field of its own, so each selection setter raises a change for it as well.
        /// </summary>
        public bool IsNextButtonActivated
        {
            get { return _isUsbStorageDeviceSelected || _isFileServerSelected || _isLocalFileSystemSelected; }
        }

        public bool IsFileServerSelected
        {
            get { return _isFileServerSelected; }
            set
            {
                // The equality guard stops an unchanged value from raising notifications; every
                // settable property here follows the same pattern.
                if (_isFileServerSelected != value)
                {
                    _isFileServerSelected = value;
                    OnPropertyChanged("IsFileServerSelected");
                    OnPropertyChanged("IsNextButtonActivated");
                }
            }
        }

        public bool IsUsbStorageDeviceSelected
        {
            get { return _isUsbStorageDeviceSelected; }
            set
            {
                if (_isUsbStorageDeviceSelected != value)
                {
                    _isUsbStorageDeviceSelected = value;
                    OnPropertyChanged("IsUsbStorageDeviceSelected");
                    OnPropertyChanged("IsNextButtonActivated");
                }
            }
        }

        public bool IsLocalFileSystemSelected
        {
            get { return _isLocalFileSystemSelected; }
            set
            {
                if (_isLocalFileSystemSelected != value)
                {
                    _isLocalFileSystemSelected = value;
                    OnPropertyChanged("IsLocalFileSystemSelected");
                    OnPropertyChanged("IsNextButtonActivated");
                }
            }
        }

        #endregion
        #region Implementation of IFileGuiServiceFileOptionsViewModel

        public ICommand BackCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand NextCommand { get; set; }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public bool HasPreviousStep
        {
            get { return _hasPreviousStep; }
            set
            {
                if (_hasPreviousStep != value)
                {
                    _hasPreviousStep = value;
                    OnPropertyChanged("HasPreviousStep");
                }
            }
        }

        public bool HasNextStep
        {
            get { return _hasNextStep; }
            set
            {
                if (_hasNextStep != value)
                {
                    _hasNextStep = value;
                    OnPropertyChanged("HasNextStep");
                }
            }
        }

        public bool IsFileServerEnabled
        {
            get { return _isFileServerEnabled; }
            set
            {
                if (_isFileServerEnabled != value)
                {
                    _isFileServerEnabled = value;
                    OnPropertyChanged("IsFileServerEnabled");
                }
            }
        }

        public bool IsLocalFileSystemEnabled
        {
            get { return _isLocalFileSystemEnabled; }
            set
            {
                if (_isLocalFileSystemEnabled != value)
                {
                    _isLocalFileSystemEnabled = value;
                    OnPropertyChanged("IsLocalFileSystemEnabled");
                }
            }
        }

        #endregion

        #endregion

        #region ctor Dtor

        /// <summary>
        /// Runs once per type and registers which properties the view can read. Only the three
        /// selection properties also get a setter, so they are the only values the view can write
        /// back.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FileGuiServiceFileOptionsViewModel()
        {
            TypeDescriptor.MapProperty("Icon", model => model.Icon);
            TypeDescriptor.MapProperty("Title", model => model.Title);
            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty("HasPreviousStep", model => model.HasPreviousStep);
            TypeDescriptor.MapProperty("HasNextStep", model => model.HasNextStep);
            TypeDescriptor.MapProperty("IsFileServerEnabled", model => model.IsFileServerEnabled);
            TypeDescriptor.MapProperty("IsNextButtonActivated", model => model.IsNextButtonActivated);

            TypeDescriptor.MapProperty("IsFileServerSelected", model => model.IsFileServerSelected,
                                    (model, val) => model.IsFileServerSelected = val);
            TypeDescriptor.MapProperty("IsUsbStorageDeviceSelected", model => model.IsUsbStorageDeviceSelected,
                                    (model, val) => model.IsUsbStorageDeviceSelected = val);
            TypeDescriptor.MapProperty("IsLocalFileSystemSelected", model => model.IsLocalFileSystemSelected,
                                    (model, val) => model.IsLocalFileSystemSelected = val);
        }

        public FileGuiServiceFileOptionsViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each command captures its own Workaction and routes through HandleCommand, so all
            // three share one hide-and-report path.
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Next));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The dispatcher comes from the current application here, which is why ShowMessageBox
        /// refuses to run before the context has been entered.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher;
        }

        /// <summary>
        /// Once the dispatcher and callback are dropped, a later HideMessageBox returns without
        /// work and later commands are ignored.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }

        #endregion

        #region Implementation of IFileGuiServiceFileOptionsViewModel

        /// <summary>
        /// The checks run in this order: disposed, then active context, then UI thread. A disposed
        /// instance therefore reports ObjectDisposedException even if its context is also inactive.
        /// </summary>
        public void ShowMessageBox(string title, string icon, Action<Workaction, FileServiceType> hideCallback, bool hasPreviousStep, bool hasNextStep)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            if (_dispatcher == null)
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");

            if (!_dispatcher.CheckAccess())
                throw new InvalidOperationException("Must be called on UI thread");

            Title = title;
            Icon = PathProvider.GetIconPath(icon);
            HasPreviousStep = hasPreviousStep;
            HasNextStep = hasNextStep;
            _hideCallback = hideCallback;

            // These values are written to the fields directly rather than through the setters, so
            // this method raises no change notifications for them. Local file system is always
            // disabled here.
            _isFileServerEnabled = SystemSettings.Communication.FileServerEnabled;
            _isLocalFileSystemEnabled = false;

            // Each flag compares the same AutomaticExportTarget with a different member, so at
            // most one is true. For example, NetworkShare sets only _isFileServerSelected. A
            // target matching none of the three leaves all flags false, so IsNextButtonActivated
            // is false.
            _isUsbStorageDeviceSelected = SystemSettings.Communication.AutomaticExportTarget == FileTransferType.UsbDisk;
            _isFileServerSelected       = SystemSettings.Communication.AutomaticExportTarget == FileTransferType.NetworkShare;
            _isLocalFileSystemSelected = SystemSettings.Communication.AutomaticExportTarget == FileTransferType.LocalFileTransfer;

            ShowView(ViewKeys.FileServiceFileOptions, new NavigationTicket());
        }

        public void HideMessageBox()
        {
            // Unlike ShowMessageBox, an inactive context is not an error here: with no dispatcher
            // the call does nothing, so a second call after leaving the context simply returns.
            if (_dispatcher == null)
                return;

            if (!_dispatcher.CheckAccess())
                throw new InvalidOperationException("Must be called on UI thread");

            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            HideView(ViewKeys.FileServiceFileOptions);
            LeaveContext();
        }

        #endregion

        #region Private

        /// <summary>
        /// Only Next carries a selection; Back and Cancel always report FileServiceType.None.
        /// </summary>
        private void HandleCommand(Workaction workaction)
        {
            // The callback is copied to a local before HideMessageBox, so it can still be invoked
            // if hiding clears _hideCallback through ReleaseResources.
            var hideCallback = _hideCallback;
            if (hideCallback == null)
                return;

            var fileServiceType = FileServiceType.None;
            if (workaction == Workaction.Next)
            {
                // These checks are not exclusive, and each later one overwrites the earlier
                // result. The priority is local file system, then file server, then USB: with USB
                // and file server both selected, the result is FileServer. With nothing selected,
                // Next reports None.
                if(IsUsbStorageDeviceSelected)
                    fileServiceType = FileServiceType.UsbDevice;
                if (IsFileServerSelected)
                    fileServiceType = FileServiceType.FileServer;
                if (IsLocalFileSystemSelected)
                    fileServiceType = FileServiceType.LocalFileSystem;
            }

            // The view is hidden and the context left before the callback runs, so the callback
            // always runs with this step already closed.
            HideMessageBox();

            hideCallback(workaction, fileServiceType);
        }

        /// <summary>
        /// Used by both OnLeaveContext and Dispose. Clearing the dispatcher makes later
        /// ShowMessageBox calls throw until the context is entered again.
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first Dispose(true) sets the flag and releases resources; repeated calls
            // and calls with disposing false go straight to the base class.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
