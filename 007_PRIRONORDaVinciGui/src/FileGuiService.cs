using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;

namespace PRIRONOR.DaVinci.Gui
{
    public class FileGuiService : IFileGuiService, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileGuiService"/> class.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="guiWorker">The GUI worker.</param>
        public FileGuiService(INavigationRoot navigationRoot, IWorker guiWorker)
        {
            // Instances built with this constructor have no device notification service, USB list
            // or credential store. Only members that don't touch those fields can be used on them.
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileGuiService"/> class.
        /// </summary>
        /// <param name="deviceNotificationService">The device notification service.</param>
        /// <param name="credentialStorageService">The credential storage service.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="guiWorker">The GUI worker.</param>
        public FileGuiService(IDeviceNotificationService deviceNotificationService, ICredentialStorageService credentialStorageService, INavigationRoot navigationRoot,
            IWorker guiWorker)
            : this(navigationRoot, guiWorker)
        {
            _connectedUsbDevices = new Collection<UsbDeviceChangedEventArgs>();
            _deviceNotificationService = deviceNotificationService;
            // This subscription lasts for the lifetime of the instance and is removed only in
            // Dispose.
            _deviceNotificationService.UsbDeviceChanged += OnUsbDeviceChanged;
            _credentialStorageService = credentialStorageService.ThrowIfNull("credentialStorageService");
        }

        #endregion Constructor

        #region Workaction FileServiceOptionSelection

        /// <summary>
        /// Shows the filegui service options selection.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="hasPreviousStep">if set to <c>true</c> [has previous step].</param>
        /// <param name="hasNextStep">if set to <c>true</c> [has next step].</param>
        /// <param name="isBackDirection">if set to <c>true</c> [is back direction].</param>
        public void ShowFileServiceOptionSelection(string title, string icon, Action<Workaction, FileServiceType> resultCallback, bool hasPreviousStep, bool hasNextStep, bool isBackDirection)
        {
            CheckUiThread();
            // When the file server is disabled, no screen is shown and the callback runs
            // synchronously. Going back yields Back/None, and going forward yields Next/UsbDisk,
            // so the flow moves straight to USB.
            if (SystemSettings.Communication.FileServerEnabled)
            {
                _navigationRoot.NavigateToContext(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileOptions);
                IFileGuiServiceFileOptionsViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileOptions) as IFileGuiServiceFileOptionsViewModel;
                if (vm != null)
                {
                    vm.ShowMessageBox(title, icon, resultCallback, hasPreviousStep, hasNextStep);
                }
            }
            else
            {
                if (isBackDirection)
                {
                    resultCallback.Invoke(Workaction.Back, FileServiceType.None);
                }
                else
                {
                    resultCallback.Invoke(Workaction.Next, FileServiceType.UsbDevice);
                }
            }
        }

        #endregion Workaction FileServiceOptionSelection

        #region Workaction UsbDiskSearch

        #region Event

        /// <summary>
        /// Occurs when [drive changed].
        /// </summary>
        public event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceChanged;

        #endregion Event

        #region Field

        private readonly object _lock = new object();

        private readonly Collection<UsbDeviceChangedEventArgs> _connectedUsbDevices;
        private readonly ICredentialStorageService _credentialStorageService;
        private IDeviceNotificationService _deviceNotificationService;

        #endregion Field

        #region Property

        public IEnumerable<UsbDeviceChangedEventArgs> ConnectedUsbDevices
        {
            get
            {
                IEnumerable<UsbDeviceChangedEventArgs> diskDrives;

                lock (_lock)
                {
                    // A copy is returned under the lock, so callers can enumerate it while
                    // notifications add or remove drives on another thread.
                    diskDrives = _connectedUsbDevices.ToList();
                }

                return diskDrives;
            }
        }

        #endregion Property

        #region EventHandler

        /// <summary>
        /// Called when [usb device changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="UsbDeviceChangedEventArgs"/> instance containing the event data.</param>
        private void OnUsbDeviceChanged(object sender, UsbDeviceChangedEventArgs args)
        {
            string driveName = args.Name;

            // Only names starting with "UsbDisk" (ordinal, case-sensitive) are tracked. Other
            // devices are neither listed nor forwarded to subscribers.
            if (!driveName.StartsWith("UsbDisk", StringComparison.Ordinal))
            {
                return;
            }

            bool alreadyExists;
            UsbDeviceChangedEventArgs toRemove;

            lock (_lock)
            {
                // Drives are keyed by Name. A second attach with the same name keeps the first
                // entry, and a detach removes the one entry with that name.
                alreadyExists = _connectedUsbDevices.Any(a => a.Name.Equals(args.Name));

                if (args.Attached && !alreadyExists)
                {
                    _connectedUsbDevices.Add(args);
                }
                else
                {
                    if (!args.Attached)
                    {
                        if(alreadyExists)
                        {
                            toRemove = _connectedUsbDevices.FirstOrDefault(e => e.Name.Equals(driveName));
                            _connectedUsbDevices.Remove(toRemove);
                        }
                    }
                }
            }

            // Raised for every UsbDisk notification, including a duplicate attach or the detach of
            // an unknown drive that left the list unchanged. It runs after the lock is released,
            // so handlers never execute while holding it.
            RaiseUsbDeviceChanged(args);
        }

        #endregion EventHandler

        /// <summary>
        /// Shows the USB disk search.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="requiredDiskSpace">The required disk space.</param>
        /// <param name="hasPreviousStep">if set to <c>true</c> [has previous step].</param>
        /// <param name="hasNextStep">if set to <c>true</c> [has next step].</param>
        public void ShowUsbDiskSearch(string title, string icon, Action<Workaction, string> resultCallback, ulong requiredDiskSpace, bool hasPreviousStep, bool hasNextStep)
        {
            CheckUiThread();
            _navigationRoot.NavigateToContext(ScopeKeys.FileService, ContextKeys.FileGuiServiceUsbDiskSearch);
            IFileGuiServiceUsbSearchViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceUsbDiskSearch) as IFileGuiServiceUsbSearchViewModel;

            if (vm != null)
            {
                List<Guid> deviceClass = new List<Guid> { DeviceClass.DiskDrive };

                lock (_lock)
                {
                    // The list is emptied before the listener starts, so drives reported in an
                    // earlier search session are not carried over.
                    _connectedUsbDevices.Clear();
                }

                _deviceNotificationService.StartListener(deviceClass);
                vm.ShowMessageBox(title, icon, resultCallback, requiredDiskSpace, hasPreviousStep, hasNextStep);
                // Each call adds one subscription. HandleContextNavigated removes one subscription
                // per deregistration of the FileService scope and stops the listener then.
                _navigationRoot.ContextNavigated += HandleContextNavigated;
            }
        }

        #endregion Workaction UsbDiskSearch

        #region Workaction FileServerCredential

        #region Workaction GetFileServerCredential

        /// <summary>
        /// Gets the file server credential.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="hasPreviousStep">if set to <c>true</c> [has previous step].</param>
        /// <param name="hasNextStep">if set to <c>true</c> [has next step].</param>
        public void GetFileServerCredential(string title, string icon, Action<Workaction, FileServiceType, NetworkCredential> resultCallback, NetworkCredential credentials, bool hasPreviousStep, bool hasNextStep)
        {
            CheckUiThread();
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupCredential);
            PopupCredentialViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupCredential) as PopupCredentialViewModel;

            if (vm != null)
            {
                // The validator accepts every credential. Accept is mapped to Next so the caller's
                // step flow treats confirming the login as moving forward. The callback runs
                // before the popup is hidden.
                vm.ShowDialog(title, credentials, credential => true, (Workaction workaction, NetworkCredential credential) =>
                {

                    if (workaction == Workaction.Accept)
                    {
                        workaction = Workaction.Next;
                    }

                    resultCallback.Invoke(workaction, FileServiceType.FileServer, credential);
                    vm.HideView(ViewKeys.PopupCredentials);
                });
                // This popup lives in the Dialog scope, but the handler reacts only to the
                // FileService scope. The subscription is therefore dropped on the next FileService
                // deregistration.
                _navigationRoot.ContextNavigated += HandleContextNavigated;
            }
        }

        #endregion Workaction GetFileServerCredential

        #region Workaction LoadFileServerCredential

        /// <summary>
        /// Loads the file server credentials from database.
        /// </summary>
        public NetworkCredential LoadFileServerCredential(FileServiceType fileServiceType)
        {
            NetworkCredential retVal;
            // Only the file server uses stored credentials. Any other type gets a new
            // NetworkCredential with no user name or password.
            if (fileServiceType == FileServiceType.FileServer)
            {
                retVal = _credentialStorageService.LoadCredentials();
            }
            else
            {
                retVal = new NetworkCredential();
            }

            return retVal;
        }

        #endregion Workaction LoadFileServerCredential

        #region Workaction TestFileServerAccess

        /// <summary>
        /// Tests the file server access.
        /// </summary>
        /// <param name="progressTitle">The progress title.</param>
        /// <param name="progressIcon">The progress icon.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="testCallback">The test callback.</param>
        /// <param name="networkName">Name of the network.</param>
        /// <param name="directory">The directory.</param>
        /// <param name="credential">The credential.</param>
        /// <param name="hasPreviousStep">if set to <c>true</c> [has previous step].</param>
        /// <param name="hasNextStep">if set to <c>true</c> [has next step].</param>
        public void TestFileServerAccess(string progressTitle, string progressIcon, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, Action<Workaction, FileServiceType, NetworkCredential> testCallback, string networkName, string directory, NetworkCredential credential,
            ConnectionUse connectionUse, bool hasPreviousStep, bool hasNextStep)
        {
            CheckUiThread();
            // The busy message stays up for the whole asynchronous test and is hidden at the start
            // of NetworkConnectionTestedCallback.
            ShowProgress(progressTitle, progressIcon, LocalizationHelper.Translate("{PopupCheckingCredentialsMessage}"));
            // The step state and both callbacks travel through the asynchronous call in
            // TestFileServerAccessParameter and come back with the result.
            ServiceLocator.Default.GetInstance<INetworkConnectionFactory>().TestConnectionAsync(networkName, directory, credential, new TestFileServerAccessParameter(resultCallback, testCallback, connectionUse, hasPreviousStep, hasNextStep), NetworkConnectionTestedCallback);
        }

        /// <summary>
        /// Networks the connection tested callback.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <param name="directory">The directory.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorText">The error text.</param>
        private void NetworkConnectionTestedCallback(NetworkCredential credentials, string directory, WNetError errorCode, string errorText, TestFileServerAccessParameter param)
        {
            // The network test reports back on a thread of its own choosing, so the call is
            // re-posted to the GUI worker and re-entered. Everything below therefore runs on the
            // GUI thread, which the navigation and message box calls need.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => NetworkConnectionTestedCallback(credentials, directory, errorCode, errorText, param));
                return;
            }

            HideProgress();

            if (errorCode == WNetError.NoError)
            {
                // Credentials are stored only after a successful test and only when a user name is
                // set. An anonymous success leaves whatever was stored before untouched.
                if (!string.IsNullOrEmpty(credentials.UserName))
                {
                    _credentialStorageService.StoreCredentials(credentials);
                }

                param.ResultCallback.Invoke(Workaction.Accept, directory, FileServiceType.FileServer, credentials);
            }
            else
            {
                _navigationRoot.NavigateToContext(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileServerTestAccess);
                IFileGuiServiceFileServerTestAccessModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileServerTestAccess) as IFileGuiServiceFileServerTestAccessModel;

                if (vm != null)
                {
                    // On failure the test-access view gets GetServerCredentials as its retry path.
                    // That path reopens the login dialog with the caller's test callback, so the
                    // caller can run the test again with the new credentials.
                    vm.ShowMessageBox("system_critical_re", param.ResultCallback, GetServerCredentials, param.TestCallback, credentials, param.ConnectionUse, errorCode, errorText,
                        param.HasPreviousStep, param.HasNextStep);
                }
            }
        }
        #endregion Workaction TestFileServerAccess

        #region Progress

        /// <summary>
        /// Shows the progress.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="message">The message.</param>
        private void ShowProgress(string title, string icon, string message)
        {
            // Any busy box still open is hidden first. Only one id is tracked, and overwriting it
            // would leave the earlier box on screen with no way to close it.
            HideProgress();

            _progressMessageBoxId = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowBusyIndicatorMessageBox(title, icon, null,
                new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", "cancel_workaction_prim_re", false, false), new List<TextArea> { new TextArea(new TextElement(message, 2, TextStyle.Normal)) },
                null);
        }

        /// <summary>
        /// Hides the progress.
        /// </summary>
        private void HideProgress()
        {
            if (_progressMessageBoxId != Guid.Empty)
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().HideMessageBox(_progressMessageBoxId);
                // The id is reset, so a second HideProgress, for example after a re-dispatched
                // callback, does nothing.
                _progressMessageBoxId = Guid.Empty;
            }
        }

        #endregion Progress

        /// <summary>
        /// Gets the server credentials.
        /// </summary>
        /// <param name="workaction">The workaction.</param>
        /// <param name="path">The path.</param>
        /// <param name="credentials">The credentials.</param>
        private void GetServerCredentials(Workaction workaction, string path, NetworkCredential credentials, Action<Workaction, FileServiceType, NetworkCredential> testCallback)
        {
            // Only Next reopens the login dialog. Any other workaction ends the retry here.
            if (workaction == Workaction.Next)
            {
                GetFileServerCredential(LocalizationHelper.Translate("{FileServerLoginTitle}"), "save_titlebar_re", testCallback, credentials, false, false);
            }
        }

        /// <summary>
        /// Handles the ContextNavigated event of the _navigationRoot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NavigatedEventArgs"/> instance containing the event data.</param>
        private void HandleContextNavigated(object sender, NavigatedEventArgs e)
        {
            // Deregistering the FileService scope ends a search session. One subscription is
            // removed and the listener is stopped.
            if (e.ScopeKey.Equals(ScopeKeys.FileService) && e.NavigationType.Equals(NavigationType.LeaveContext))
            {
                _navigationRoot.ContextNavigated -= HandleContextNavigated;
                _deviceNotificationService.StopListener();
            }
        }

        /// <summary>
        /// Hides the usb disk search user interface.
        /// </summary>
        public void HideUsbDiskSearch()
        {
            CheckUiThread();
            IFileGuiServiceUsbSearchViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceUsbDiskSearch) as IFileGuiServiceUsbSearchViewModel;

            if (vm != null)
            {
                vm.HideMessageBox();
            }

            _navigationRoot.LeaveContext(ScopeKeys.FileService);
        }

        #region File Search

        /// <summary>
        /// Shows the file search.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="path">The path.</param>
        /// <param name="fileEnding">The file typ.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="fileServiceType">Type of the file service.</param>
        /// <param name="credential">The credential.</param>
        /// <param name="hasPreviousStep">if set to <c>true</c> [has previous step].</param>
        public bool ShowFileSearch(string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, FileServiceType fileServiceType, NetworkCredential credential, bool hasPreviousStep)
        {
            CheckUiThread();
            _navigationRoot.NavigateToContext(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileSearch);
            IFileGuiServiceFileSearchViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileSearch) as IFileGuiServiceFileSearchViewModel;
            
            // Returns false when the view model is missing or refuses to show. Navigation to the
            // search context has already happened either way.
            return vm != null && vm.ShowMessageBox(title, icon, path, fileEnding, resultCallback, fileServiceType, credential, hasPreviousStep);
        }

        public void HideFileSearch()
        {
            CheckUiThread();
            IFileGuiServiceFileSearchViewModel vm = _navigationRoot.GetContextViewModel(ScopeKeys.FileService, ContextKeys.FileGuiServiceFileSearch) as IFileGuiServiceFileSearchViewModel;

            if (vm != null)
            {
                vm.HideMessageBox();
            }

            _navigationRoot.LeaveContext(ScopeKeys.FileService);
        }

        #endregion File Search

        #endregion Workaction FileServerCredential

        #region Event raiser
        /// <summary>
        /// Raises the drive changed.
        /// </summary>
        /// <param name="args">The <see cref="PRIRONOR.Spectra.OperatingSystemInterface.UsbDeviceChangedEventArgs" /> instance containing the event data.</param>
        private void RaiseUsbDeviceChanged(UsbDeviceChangedEventArgs args)
        {
            EventHandler<UsbDeviceChangedEventArgs> temp;
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot cause a null invocation.
            temp = UsbDeviceChanged;
            if (temp != null)
            {
                temp(this, args);
            }
        }

        #endregion Event raiser

        #region Mapping

        /// <summary>
        /// Holds the callbacks and step flags of one access test until its result arrives, so the
        /// failure view can be built with the same flow.
        /// </summary>
        private class TestFileServerAccessParameter
        {
            public Action<Workaction, string, FileServiceType, NetworkCredential> ResultCallback { get; private set; }

            public Action<Workaction, FileServiceType, NetworkCredential> TestCallback { get; private set; }

            public ConnectionUse ConnectionUse { get; private set; }

            public bool HasPreviousStep { get; private set; }

            public bool HasNextStep { get; private set; }

            public TestFileServerAccessParameter(Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, Action<Workaction, FileServiceType, NetworkCredential> testCallback, ConnectionUse connectionUse, bool hasPreviousStep, bool hasNextStep)
            {
                this.ResultCallback = resultCallback;
                this.TestCallback = testCallback;
                this.ConnectionUse = connectionUse;
                this.HasPreviousStep = hasPreviousStep;
                this.HasNextStep = hasNextStep;
            }
        }

        #endregion

        /// <summary>
        /// Checks the ui thread.
        /// </summary>
        private static void CheckUiThread()
        {
            // Every public UI entry point calls this check. Being off the application's dispatcher
            // thread throws InvalidOperationException instead of touching views.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("MessageBoxGuiService must be used on UI thread.");
            }
        }

        private Guid _progressMessageBoxId = Guid.Empty;

        private readonly INavigationRoot _navigationRoot;

        private readonly IWorker _guiWorker;
    
        #region IDisposable

        #region Dispose Method

        private bool _disposed;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c>
        /// to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Null after a first Dispose, or when the short constructor was used, so a
                    // repeated Dispose skips this block.
                    if (_deviceNotificationService != null)
                    {
                        _deviceNotificationService.UsbDeviceChanged -= OnUsbDeviceChanged;
                        // The listener is stopped before the service is disposed, so no
                        // notification arrives during teardown.
                        _deviceNotificationService.StopListener();
                        _deviceNotificationService.Dispose();
                        _deviceNotificationService = null;
                    }

                    // Drops any subscription left by a search whose scope was never deregistered.
                    _navigationRoot.ContextNavigated -= this.HandleContextNavigated;
                }
            }

            _disposed = true;
        }
        #endregion Dispose Method
        #endregion IDisposable
    }
}
