/*
 * Guides the user through installing a web service certificate as a wizard built on the Stateless
 * state machine, whose state lives in _state through the getter and setter given to its
 * constructor. The caller starts it with HandleWebServiceSettingsCertificateInstallation. Each
 * state's entry action posts a dialog to the dispatcher, and that dialog's Workaction answer comes
 * back to a callback that either opens the next dialog directly or turns the answer into a trigger
 * through Fire. The path runs from choosing USB or file server, to reaching a folder, to searching
 * it for .pfx files, then validating the chosen file and asking for its password. Entering None
 * reports CertificateAction.Done to the caller's callback, so cancelling, stopping and finishing
 * all end with that report, and a completed install reports Install first.
 */
using System;
using System.IO;
using System.Net;

using log4net;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

using Stateless;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Service handling the permanent web service certificate installation from USB or
    /// USB and network
    /// </summary>
    public class WebServiceCertificateGuiService : IWebServiceCertificateGuiService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ImportExportGuiService));
        private const string SearchFileExtension = ".pfx";

        private readonly IFileGuiService _fileGuiService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ICertificateService _certificateService;
        private readonly IPasswordService _passwordService;
        /// <summary>
        /// Taken from Application.Current in the constructor, so a running WPF application must
        /// exist when the service is created; each dialog is shown through BeginInvoke on it.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Replaced by each HandleWebServiceSettingsCertificateInstallation call; while null,
        /// reports are dropped.
        /// </summary>
        private Action<CertificateAction, string, string> _certificateInstallationAction;

        /// <summary>
        /// Holds Invalid until the user picks a service with Next; SearchPfxFiles reads this field,
        /// not the type passed to the file selection callback.
        /// </summary>
        private FileServiceType _selectedFileServiceType;
        private string _selectedDirectory;
        /// <summary>
        /// The directory and credential are kept from the Accept in file selection so the
        /// parameterless SearchPfxFiles, which is CertificateFileSelection's entry action, can
        /// repeat the search.
        /// </summary>
        private NetworkCredential _selectedCredential;

        /// <summary>
        /// 1024*1024 = 1,048,576, handed to ShowUsbDiskSearch.
        /// </summary>
        private const ulong RequiredDiskSpaceForPfxFile = 1024*1024;

        private readonly StateMachine<ImportCertificateState, Trigger> _stateMachine;
        private ImportCertificateState _state;

        private enum Trigger
        {
            Cancel,
            Back,
            Done,
            Next,
            Accept,
            Start,
            Stop
        }

        /// <summary>
        /// A braced key of the same form as those given to LocalizationHelper.Translate, returned
        /// as the message for an overlong password.
        /// </summary>
        private const string PasswordLengthValidationFailed = "{WebServiceCertificatePopupPasswordLengthValidationFailedMessage}";

        #region Constructor

        public WebServiceCertificateGuiService(IFileGuiService fileGuiService, ICertificateService certificateService, IPasswordService passwordService, IMessageBoxGuiService messageBoxGuiService)
        {
            _fileGuiService = fileGuiService;
            _certificateService = certificateService;
            _passwordService = passwordService;
            _messageBoxGuiService = messageBoxGuiService;
            _dispatcher = Application.Current.Dispatcher;
            _selectedFileServiceType = FileServiceType.Invalid;

            // Stateless reads and writes the current state through these two delegates, so State
            // and _state always agree.
            _stateMachine = new StateMachine<ImportCertificateState, Trigger>(() => _state, s => _state = s);

            ConfigureStateMachine();
        }
        #endregion

        public void HandleWebServiceSettingsCertificateInstallation(Action<CertificateAction, string, string> certificateInstallationCallback)
        {
            _certificateInstallationAction = certificateInstallationCallback;
            // Fires Start, which only None permits; in any other state the trigger reaches the
            // unhandled-trigger handler, which only logs it.
            OnOperationStart();
        }

        public ImportCertificateState State
        {
            get => _stateMachine.State;
        }



        #region Ui Helpers
        private void ShowSelectCertificateFileOperations()
        {
            // This parameterless form serves as the entry action and as a dispatcher target; false
            // means the forward direction.
            ShowSelectCertificateFileOperations(false);
        }

        private void ShowSelectCertificateFileOperations(bool backDirection)
        {
            _dispatcher.BeginInvoke(delegate
            {
                _fileGuiService.ShowFileServiceOptionSelection(
                    LocalizationHelper.Translate("{PopupWebServiceCertificateFileTitle}"),
                    "file_listitem_re", HandleSelectCertificateFileServiceOptionsCallback, false, true, backDirection);
            });
        }

        /// <summary>
        /// The saved credential for the chosen service is loaded again each time the access step
        /// opens, retries included.
        /// </summary>
        private void ShowSelectCertificateFileAccess()
        {
            var credential = _fileGuiService.LoadFileServerCredential(_selectedFileServiceType);
            ShowSelectCertificateFileAccess(Workaction.Next, _selectedFileServiceType, credential);
        }

        private void ShowSelectCertificateFileAccess(Workaction workaction, FileServiceType selectedServiceType,
            NetworkCredential credential)
        {
            // Only Next opens a dialog, and a service type other than USB or file server opens
            // none. Cancel and Back become triggers, and any other answer is ignored.
            if (workaction == Workaction.Next)
            {
                _dispatcher.BeginInvoke(delegate
                {
                    switch (selectedServiceType)
                    {
                        case FileServiceType.UsbDevice:
                            _fileGuiService.ShowUsbDiskSearch(
                                 LocalizationHelper.Translate("{PopupWebServiceCertificateFileTitle}"),
                                "save_titlebar_re", HandleFileSelectionCallback, RequiredDiskSpaceForPfxFile, true, true);
                            break;

                        case FileServiceType.FileServer:
                            // With no certificate subpath set, the folder is the share name alone;
                            // with share S and subpath C it is Path.Combine(S, C), that is S\C.
                            _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{PopupWebServiceCertificateFileTitle}"),
                                "save_titlebar_re", HandleFileSelectionCallback, ShowSelectCertificateFileAccess,
                                SystemSettings.Communication.GetNetShareName,
                                string.IsNullOrEmpty(SystemSettings.Communication.FileServerCertificatesPath)
                                    ? SystemSettings.Communication.GetNetShareName
                                    : Path.Combine(SystemSettings.Communication.GetNetShareName,
                                        SystemSettings.Communication.FileServerCertificatesPath),
                                credential, ConnectionUse.Import, true, true);
                            break;
                    }
                });
            }
            else if (workaction == Workaction.Cancel || workaction == Workaction.Back)
            {
                Fire(workaction);
            }
        }
        #endregion

        #region Processing Helpers
        /// <summary>
        /// Only Next stores the chosen type before firing; every other answer is passed on
        /// unchanged, so Cancel returns to None and answers such as Close become Stop.
        /// </summary>
        private void HandleSelectCertificateFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType)
        {
            if (workaction == Workaction.Next)
            {
                _selectedFileServiceType = selectedServiceType;
                Fire(workaction);
            }
            else
            {
                Fire(workaction);
            }
        }

        private void HandleFileSelectionCallback(Workaction workaction, string path)
        {
            // USB disk search reports only a path, so this overload supplies the USB type and an
            // empty credential.
            HandleFileSelectionCallback(workaction, path, FileServiceType.UsbDevice, new NetworkCredential());
        }


        private void HandleFileSelectionCallback(Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Accept opens the .pfx search directly without firing a trigger, so the machine stays
            // in CertificateFileAccess while the search is shown and later answers are handled
            // from that state.
            if (workaction == Workaction.Accept)
            {
                _selectedDirectory = directory;
                _selectedCredential = credential;
                SearchPfxFiles();
            }
            else
            {
                Fire(workaction);

            }
        }

        private void SearchPfxFiles()
        {
            SearchPfxFiles(_selectedDirectory, _selectedFileServiceType, _selectedCredential);
        }

        private void SearchPfxFiles(string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            _dispatcher.BeginInvoke(delegate
            {
                // A false return from ShowFileSearch is taken to mean that no matching file was
                // found in the folder.
                if (!_fileGuiService.ShowFileSearch(
                    LocalizationHelper.Translate("{PopupWebServiceCertificateFileConfigurationTitle}"),
                    "save_titlebar_re", directory, SearchFileExtension,
                    HandlePfxFileSearchCallback, fileServiceType, credential, true))
                {
                    ShowNoFilesFoundMessageBox(fileServiceType, directory);
                }
            });
        }

        private void ShowNoFilesFoundMessageBox(FileServiceType fileServiceType, string directory)
        {
            // The search view is hidden first so it does not stay open behind the warning.
            _fileGuiService.HideFileSearch();
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                fileServiceType==FileServiceType.UsbDevice ? Workaction.Retry : null,
                new[] { Workaction.Cancel },
                LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxMessage}", directory),
                (selectedWorkaction) =>
                {
                    if (selectedWorkaction == Workaction.Retry)
                    {
                        switch(fileServiceType)
                        {
                            case FileServiceType.UsbDevice:
                                // Retry reopens the access step on the dispatcher without a
                                // trigger, so the state stays as it was.
                                _dispatcher.BeginInvoke(ShowSelectCertificateFileAccess);
                                break;
                            case FileServiceType.FileServer:
                                _dispatcher.BeginInvoke(ShowSelectCertificateFileOperations);
                                break;
                            default:
                                _dispatcher.BeginInvoke(ShowSelectCertificateFileOperations);
                                break;
                        }
                    }
                    else if (selectedWorkaction == Workaction.Cancel)
                    {
                        // Cancel leads to None, which reports Done to the caller.
                        Fire(selectedWorkaction);
                    }
                });
        }

        private void HandlePfxFileSearchCallback(Workaction workaction, string fileName, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                //Validate the Certificate File
                if (!_certificateService.ValidatePfx(fileName))
                {
                    //Valid Error. Show MessageBox
                    _dispatcher.BeginInvoke(() =>
                    {
                        _messageBoxGuiService.ShowExtraSmallMessageBox(
                            LocalizationHelper.Translate("{PopupWebServiceCertificateFileTitle}"),
                            MessageBoxIcon.Critical,
                            null,
                            new[] { Workaction.Close },
                            LocalizationHelper.Translate("{PopupWebServiceCertificateFileCorruptMessage}"),
                            null);
                    });
                    // Cancel is fired right after posting the error box, not after the box closes,
                    // so the wizard reaches None and reports Done without waiting for the user.
                    Fire(Workaction.Cancel);
                }
                else
                {
                    //Show Password Text
                    _passwordService.ShowEnterPasswordDialog(LocalizationHelper.Translate("{WebServiceCertificateSettingsPasswordPopupTitle}"),
                        LocalizationHelper.Translate("{WebServiceCertificateSettingsPasswordPopupLabel}"), 
                        (string pwd)=>ValidatePassword(fileName, pwd), (workAction, password) =>
                        {
                            // ValidatePassword serves as the dialog's check for each entered
                            // password; on Accept the password is reported with Install, then Done
                            // moves the machine to None, whose entry reports Done too.
                            if(workAction==Workaction.Accept)
                            {
                                FireInstallationCallback(CertificateAction.Install, fileName, password);
                                OnOperationFinished();
                            }
                            else
                            {
                                Fire(Workaction.Cancel);
                            }
                        }, true);
                }
            }
            else
            {
                // Any other answer from the search, such as Back or Cancel, is turned into a
                // trigger.
                Fire(workaction);
            }
        }

        private PasswordVerificationResult ValidatePassword(string pfxFilePath, string password)
        {
            var result = _certificateService.ValidatePfxPassword(pfxFilePath, password);

            // Mismatch and invalid key length fail without a message, an overlong password fails
            // with the length message, and any result not listed also fails.
            switch (result)
            {
                case CertificatePasswordValidation.PasswordMismatch:
                case CertificatePasswordValidation.KeyLengthInvalid:
                    return new PasswordVerificationResult(false);
                case CertificatePasswordValidation.PasswordToLong:
                    return new PasswordVerificationResult(false, PasswordLengthValidationFailed);
                case CertificatePasswordValidation.Success:
                    return new PasswordVerificationResult(true);
                default:
                    return new PasswordVerificationResult(false);
            }
        }

        #endregion

        #region State Machine

        private void ConfigureStateMachine()
        {
            // Replaces Stateless's default of throwing when a state does not permit a trigger;
            // such triggers are logged and the state stays unchanged.
            _stateMachine.OnUnhandledTrigger(HandledUnexpectedTrigger);

            // The idle and final state: its entry reports Done with empty strings, and only Start
            // leaves it.
            _stateMachine.Configure(ImportCertificateState.None)
                .OnEntry(() =>
                {
                    FireInstallationCallback(CertificateAction.Done, string.Empty, string.Empty);
                })
                .Permit(Trigger.Start, ImportCertificateState.CertificateFileServiceOptions);

            _stateMachine.Configure(ImportCertificateState.CertificateFileServiceOptions)
                .OnEntry(() =>
                {
                    ShowSelectCertificateFileOperations();
                })
                .Permit(Trigger.Cancel, ImportCertificateState.None)
                .Permit(Trigger.Stop, ImportCertificateState.None)
                .Permit(Trigger.Next, ImportCertificateState.CertificateFileAccess);

            // Reached by Back from the access step; it shows the same service choice with
            // backDirection set to true.
            _stateMachine.Configure(ImportCertificateState.CertificateFileServiceOptionsBack)
                .OnEntry(() =>
                {
                    ShowSelectCertificateFileOperations(true);
                })
                .Permit(Trigger.Cancel, ImportCertificateState.None)
                .Permit(Trigger.Stop, ImportCertificateState.None)
                .Permit(Trigger.Back, ImportCertificateState.None) //Useless wizard cycle
                .Permit(Trigger.Next, ImportCertificateState.CertificateFileAccess);

            // Accept and Next both lead to file selection, and Done ends the wizard.
            _stateMachine.Configure(ImportCertificateState.CertificateFileAccess)
               .OnEntry(ShowSelectCertificateFileAccess)
               .Permit(Trigger.Cancel, ImportCertificateState.None)
               .Permit(Trigger.Back, ImportCertificateState.CertificateFileServiceOptionsBack)
               .Permit(Trigger.Stop, ImportCertificateState.None)
               .Permit(Trigger.Accept, ImportCertificateState.CertificateFileSelection)
               .Permit(Trigger.Next, ImportCertificateState.CertificateFileSelection)
               .Permit(Trigger.Done, ImportCertificateState.None);

            // Back returns to the access step, whose entry action reopens the USB search or the
            // file server test.
            _stateMachine.Configure(ImportCertificateState.CertificateFileSelection)
                .OnEntry(SearchPfxFiles)
                .Permit(Trigger.Cancel, ImportCertificateState.None)
                .Permit(Trigger.Back, ImportCertificateState.CertificateFileAccess)
                .Permit(Trigger.Stop, ImportCertificateState.None)
                .Permit(Trigger.Done, ImportCertificateState.None);
        }

        /// <summary>
        /// Cancel, Back, Next and Accept map to triggers of the same name; any other answer, such
        /// as Close or Retry, becomes Stop, which takes every wizard state back to None.
        /// </summary>
        private void Fire(Workaction workaction)
        {
            if (workaction == Workaction.Cancel)
            {
                _stateMachine.Fire(Trigger.Cancel);
            }
            else if (workaction == Workaction.Back)
            {
                _stateMachine.Fire(Trigger.Back);
            }
            else if (workaction == Workaction.Next)
            {
                _stateMachine.Fire(Trigger.Next);
            }
            else if (workaction == Workaction.Accept)
            {
                _stateMachine.Fire(Trigger.Accept);
            }
            else
            {
                _stateMachine.Fire(Trigger.Stop);
            }
        }

        private bool OnOperationStart()
        {
            _stateMachine.Fire(Trigger.Start);
            return true;
        }

        /// <summary>
        /// Only the access and file selection states permit Done; anywhere else it is just logged.
        /// </summary>
        private bool OnOperationFinished()
        {
            _stateMachine.Fire(Trigger.Done);
            return true;
        }

        private void FireInstallationCallback(CertificateAction certificateAction, string fileName, string password)
        {
            _certificateInstallationAction?.Invoke(certificateAction, password, fileName);
        }
        #endregion

        #region Error handling

        /// <summary>
        /// Logged at debug level; the trigger is otherwise dropped.
        /// </summary>
        private void HandledUnexpectedTrigger(ImportCertificateState state, Trigger trigger)
        {
            Logger.DebugFormat("Unhandled trigger {0} in ImportCertificateState {1}.", trigger, state);
        }

        #endregion
    }
}
