/*
 * Drives a dialog that reports a failed file-server connection test and lets the user go back,
 * cancel, confirm or move to the next step. The caller first calls ShowMessageBox on the UI thread
 * with the error code, credentials and three callbacks. That method stores the callbacks, derives
 * the title, the message and whether Next is enabled from the error code, and then shows the view.
 * All four commands route into HandleCommand, which gives Back and Cancel to the hide callback and
 * every other action to the failure callback. OnLeaveContext and Dispose clear the dispatcher and
 * the hide callback, so commands do nothing until ShowMessageBox runs again. The static
 * NetworkPath is shared by all instances and is passed unchanged to whichever callback runs.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using ViewKeysClass = PRIRONOR.DaVinci.Gui.Navigation.ViewKeys;

namespace PRIRONOR.DaVinci.Gui
{
    public class FileGuiServiceFileServerTestAccessModel: NavigatableViewModel, IFileGuiServiceFileServerTestAccessModel
    {
        /// <summary>
        /// Builds the type descriptor once for the type and maps each bindable property name to a
        /// getter. The same names are the strings the setters below pass to OnPropertyChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FileGuiServiceFileServerTestAccessModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<FileGuiServiceFileServerTestAccessModel>();

            TypeDescriptor.MapProperty(
                "Icon", 
                (FileGuiServiceFileServerTestAccessModel model) => model.Icon);

            TypeDescriptor.MapProperty(
                "Title",
                (FileGuiServiceFileServerTestAccessModel model) => model.Title);

            TypeDescriptor.MapProperty(
                "CancelCommand",
                (FileGuiServiceFileServerTestAccessModel model) => model.CancelCommand);

            TypeDescriptor.MapProperty(
                "BackCommand",
                (FileGuiServiceFileServerTestAccessModel model) => model.BackCommand);

            TypeDescriptor.MapProperty(
                "ConfirmCommand",
                (FileGuiServiceFileServerTestAccessModel model) => model.ConfirmCommand);

            TypeDescriptor.MapProperty(
                "NextCommand",
                (FileGuiServiceFileServerTestAccessModel model) => model.NextCommand);

            TypeDescriptor.MapProperty(
                "ErrorMessage",
                (FileGuiServiceFileServerTestAccessModel model) => model.ErrorMessage);

            TypeDescriptor.MapProperty(
                "HasPreviousStep",
                (FileGuiServiceFileServerTestAccessModel vm) => vm.HasPreviousStep);

            TypeDescriptor.MapProperty(
                "HasNextStep",
                (FileGuiServiceFileServerTestAccessModel vm) => vm.HasNextStep);

            TypeDescriptor.MapProperty(
                "IsNextButtonActivated",
                (FileGuiServiceFileServerTestAccessModel vm) => vm.IsNextButtonActivated);
        }

        /// <summary>
        /// Each command wraps HandleCommand with a fixed Workaction. Confirm sends Accept, so both
        /// Confirm and Next end up in the failure callback.
        /// </summary>
        public FileGuiServiceFileServerTestAccessModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ConfirmCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Next));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        public ICommand BackCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Only ShowMessageBox sets this. The setter raises no notification when the value is
        /// unchanged, as do the other property setters in this class.
        /// </summary>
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
        /// True only when the configured file server share name is non-empty and the stored flag is
        /// set. For example, AccessDenied with an empty share name gives false. The share name is
        /// read again on every get and is not cached here.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsNextButtonActivated
        {
            get
            {
                return !string.IsNullOrEmpty(BusinessLogic.Settings.SystemSettings.Communication.FileServerShareName) && _isNextButtonActivated;
            }
            set
            {
                if (_isNextButtonActivated == value)
                {
                    return;
                }

                _isNextButtonActivated = value;
                OnPropertyChanged("IsNextButtonActivated");
            }
        }

        /// <summary>
        /// Icon, Title and ErrorMessage have private setters, so only ShowMessageBox fills them.
        /// </summary>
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

        /// <summary>
        /// This is the displayed text, built by GetErrorMessage. It is separate from _errorText,
        /// the raw text passed in by the caller.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _shownErrorMessage;
            }

            private set
            {
                if (_shownErrorMessage != value)
                {
                    _shownErrorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Passes straight through to the communication settings on every access.
        /// </summary>
        public static string NetShare
        {
            get
            {
                return BusinessLogic.Settings.SystemSettings.Communication.GetNetShareName;
            }
        }

        /// <summary>
        /// Static, so one value is shared by every instance. Nothing in this class assigns it;
        /// HandleCommand only reads it and forwards it.
        /// </summary>
        public static string NetworkPath { get; set; }

        /// <summary>
        /// Captures the application dispatcher so later calls can check that they run on the UI
        /// thread.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;
        }

        /// <see cref="INavigatableViewModel.OnLeaveContext"/>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // De-initialize local resources
            ReleaseResources();
        }

        /// <summary>
        /// Stores the callbacks, credentials and raw error text, then derives the display state
        /// from errorCode and shows the view with a fresh ticket.
        /// </summary>
        public void ShowMessageBox(
            string icon,
            Action<Workaction, string, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential> hideCallback,
            Action<Workaction, string, NetworkCredential, Action<Workaction, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential>> failureCallback,
            Action<Workaction, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential> testCallback,
            NetworkCredential credential,
            ConnectionUse connectionUse,
            BusinessLogic.Communication.FileServer.WNetError errorCode,
            string errorText,
            bool hasPreviousStep,
            bool hasNextStep)
        {
            // The guards run in this order: disposed, then wrong thread. When the context has not
            // been entered yet or has already been released, the UI dispatcher is captured here
            // before the thread check, so the view can be shown again.
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                _dispatcher = Application.Current.Dispatcher;
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            HasPreviousStep = hasPreviousStep;
            HasNextStep = hasNextStep;
            Icon = PathProvider.GetIconPath(icon);

            _hideCallback = hideCallback;
            _failureCallback = failureCallback;
            _testCallback = testCallback;
            _credentials = credential;
            // This must be assigned before GetErrorMessage runs, because that method's default
            // branch builds the message from this text.
            _errorText = errorText;
            // Next is enabled only for the four credential errors. UserLockedOut gets the
            // credentials title but leaves Next off, and BadNetName also gives false.
            IsNextButtonActivated = errorCode == BusinessLogic.Communication.FileServer.WNetError.AccessDenied 
                                        || errorCode == BusinessLogic.Communication.FileServer.WNetError.BadNetPassword
                                        || errorCode == BusinessLogic.Communication.FileServer.WNetError.LogonFailure
                                        || errorCode == BusinessLogic.Communication.FileServer.WNetError.BadUsername;
            // Both lookups take the code as an int and cast it back to WNetError before switching
            // on it.
            Title = GetErrorTitle((int)errorCode);
            ErrorMessage = GetErrorMessage((int)errorCode, connectionUse);

            // The view is shown only after every property is set, so it opens with the final
            // title, message and button state.
            ShowView(ViewKeysClass.FileServiceFileServerTestAccess, new NavigationTicket());
        }

        /// <summary>
        /// Returns silently when no dispatcher is held, which is the case before any context entry
        /// or ShowMessageBox. Dispose also clears the dispatcher, so once disposed this method
        /// returns at the first check. Here the thread check runs before the disposed check, the
        /// reverse of ShowMessageBox.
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

            // Hides the view first, then leaves the context.
            HideView(ViewKeysClass.FileServiceFileServerTestAccess);
            LeaveContext();
        }

        /// <summary>
        /// Does nothing while no hide callback is stored: before the first ShowMessageBox, and
        /// after ReleaseResources has run.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleCommand(Workaction workaction)
        {
            if (_hideCallback == null)
            {
                return;
            }

            // Back and Cancel both call the hide callback with FileServiceType.Default and the
            // stored credentials. Back returns early and does not leave the context, while Cancel
            // falls through to LeaveContext.
            if (workaction == Workaction.Back)
            {
                _hideCallback(workaction, NetworkPath, BusinessLogic.Communication.Enums.FileServiceType.Default, _credentials);
                return;
            }
            else if (workaction == Workaction.Cancel)
            {
                _hideCallback(workaction, NetworkPath, BusinessLogic.Communication.Enums.FileServiceType.Default, _credentials);
            }
            else
            {
                // Accept and Next go to the failure callback, and the stored test callback is
                // handed along as its last argument.
                _failureCallback(workaction, NetworkPath, _credentials, _testCallback);
            }

            // Reached for every action except Back.
            LeaveContext();
        }

        /// <summary>
        /// Clears only the dispatcher and the hide callback. Clearing the hide callback is what
        /// turns HandleCommand into a no-op. The other callbacks and the credentials stay
        /// referenced until the next ShowMessageBox overwrites them.
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;
        }

        /// <summary>
        /// The _disposed flag makes the release run only once. base.Dispose is still called on
        /// every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Maps the code to a localized title. The five credential-related codes, including
        /// UserLockedOut, share one title, and any code not listed falls to the generic network
        /// error title.
        /// </summary>
        private static string GetErrorTitle(int connectionError)
        {
            string mb;

            // see https://msdn.microsoft.com/de-de/library/windows/desktop/aa385326(v=vs.85).aspx
            var connectionErrorCode = (BusinessLogic.Communication.FileServer.WNetError)connectionError;
            switch (connectionErrorCode)
            {
                case BusinessLogic.Communication.FileServer.WNetError.AccessDenied:
                case BusinessLogic.Communication.FileServer.WNetError.BadNetPassword:
                case BusinessLogic.Communication.FileServer.WNetError.BadUsername:
                case BusinessLogic.Communication.FileServer.WNetError.LogonFailure:
                case BusinessLogic.Communication.FileServer.WNetError.UserLockedOut:
                    mb = Base.Localization.LocalizationHelper.Translate("{FileGuiServiceInvalidCredentialsTitle}");
                    break;
                case BusinessLogic.Communication.FileServer.WNetError.BadNetName:
                case BusinessLogic.Communication.FileServer.WNetError.BadNetResource:
                    mb = Base.Localization.LocalizationHelper.Translate("{FileGuiServiceNoServerFoundTitle}");
                    break;
                case BusinessLogic.Communication.FileServer.WNetError.BadProvider:
                    mb = Base.Localization.LocalizationHelper.Translate("{FileGuiServiceCheckNetworkConnectionTitle}");
                    break;
                default:
                    mb = Base.Localization.LocalizationHelper.Translate("{FileServiceNetworkError}");
                    break;
            }

            return mb;
        }

        /// <summary>
        /// Unlike the title, UserLockedOut gets its own message here, and the not-found and
        /// provider cases choose their text by connectionUse. The method is not static because its
        /// default branch reads _errorText.
        /// </summary>
        private string GetErrorMessage(int connectionError, ConnectionUse connectionUse)
        {
            string mb;

            // see https://msdn.microsoft.com/de-de/library/windows/desktop/aa385326(v=vs.85).aspx
            var connectionErrorCode = (BusinessLogic.Communication.FileServer.WNetError)connectionError;
            switch (connectionErrorCode)
            {
                case BusinessLogic.Communication.FileServer.WNetError.AccessDenied:
                case BusinessLogic.Communication.FileServer.WNetError.BadNetPassword:
                case BusinessLogic.Communication.FileServer.WNetError.BadUsername:
                case BusinessLogic.Communication.FileServer.WNetError.LogonFailure:
                    mb = Base.Localization.LocalizationHelper.Translate("{FileGuiServiceInvalidCredentialsMsg}");
                    break;
                case BusinessLogic.Communication.FileServer.WNetError.BadNetName:
                case BusinessLogic.Communication.FileServer.WNetError.BadNetResource:
                    // Any connectionUse other than Import gets the export wording, here and in the
                    // other branches.
                    mb = connectionUse == ConnectionUse.Import
                             ? Base.Localization.LocalizationHelper.Translate("{FileGuiServiceNoImportServerFoundMsg}")
                             : Base.Localization.LocalizationHelper.Translate("{FileGuiServiceNoExportServerFoundMsg}");
                    break;
                case BusinessLogic.Communication.FileServer.WNetError.BadProvider:
                    mb = connectionUse == ConnectionUse.Import
                             ? Base.Localization.LocalizationHelper.Translate("{FileGuiServiceCheckImportNetworkConnectionMsg}")
                             : Base.Localization.LocalizationHelper.Translate("{FileGuiServiceCheckExportNetworkConnectionMsg}");
                    break;
                case BusinessLogic.Communication.FileServer.WNetError.UserLockedOut:
                    mb = Base.Localization.LocalizationHelper.Translate("{SystemSettingsServicesFileServerLockedCredentialsMessage}");
                    break;
                default:
                    // For example, with _errorText "X" and Import, the result is "X. " followed by
                    // the translated try-another-source text. A null _errorText gives just ". "
                    // plus that text.
                    mb = _errorText + ". "
                         + (connectionUse == ConnectionUse.Import
                                ? Base.Localization.LocalizationHelper.Translate("{FileGuiServiceTryAnotherImportSourceMsg}")
                                : Base.Localization.LocalizationHelper.Translate("{FileGuiServiceTryAnotherExportTargetMsg}"));
                    break;
            }

            return mb;
        }

        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static readonly ITypeDescriptor<FileGuiServiceFileServerTestAccessModel> TypeDescriptor;
        private bool _disposed;
        /// <summary>
        /// Null until OnEnterContext or ShowMessageBox runs, and null again after ReleaseResources.
        /// </summary>
        private Dispatcher _dispatcher;
        private string _title;
        private string _icon;
        private string _shownErrorMessage;
        /// <summary>
        /// The raw error text from the caller. Only GetErrorMessage's default branch uses it.
        /// </summary>
        private string _errorText;
        /// <summary>
        /// Null means no dialog is active, and HandleCommand checks for that before doing anything.
        /// </summary>
        private Action<Workaction, string, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential> _hideCallback;
        private Action<Workaction, string, NetworkCredential, Action<Workaction, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential>> _failureCallback;
        private Action<Workaction, BusinessLogic.Communication.Enums.FileServiceType, NetworkCredential> _testCallback;
        private NetworkCredential _credentials;
        private bool _hasPreviousStep;
        private bool _hasNextStep;
        /// <summary>
        /// This is only the stored flag. The public getter also requires a non-empty share name.
        /// </summary>
        private bool _isNextButtonActivated;
    }
}
