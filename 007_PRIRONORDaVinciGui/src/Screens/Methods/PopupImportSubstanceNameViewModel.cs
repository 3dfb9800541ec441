/*
 * Drives a popup that reads the substance name from the dosing head attached to the dosing module
 * and passes it to ConfirmViewCallback when the user confirms. Entering the context resolves the
 * GUI worker and starts an asynchronous read chosen by head type, powder or liquid. It then shows
 * the view and subscribes to head-list changes; leaving unsubscribes and hides the view. Read
 * outcomes arrive in callbacks that move state changes to the UI thread through
 * DispatchToUiIfRequired, setting IsReadingData and IsReadErrorState, from which
 * IsHeadDataAvailable is derived. The attachment and head-type flags are computed live from the
 * service, so UpdateVisibilityProperties re-raises their notifications after each change.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using DosingHead = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    public class PopupImportSubstanceNameViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupImportSubstanceNameViewModel> TypeDescriptor;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PopupImportSubstanceNameViewModel));

        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        /// <summary>
        /// Assigned only in OnEnterContext, so DispatchToUiIfRequired needs the context to have
        /// been entered first; before that the field is null.
        /// </summary>
        private IWorker _guiWorker;
        private string _substanceName;
        private string _headId;
        private string _headType;
        private bool _isReadingData;
        private bool _isReadErrorState;
        /// <summary>
        /// True between OnEnterContext and OnLeaveContext; the head-change handler starts a new
        /// read only while it is set.
        /// </summary>
        private bool _isViewVisible;

        /// <summary>
        /// Registers every bound property and both commands with the type descriptor, including the
        /// derived flags that have no backing field.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PopupImportSubstanceNameViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupImportSubstanceNameViewModel>();
            TypeDescriptor.MapProperty(nameof(IsHeadDataAvailable), vm => vm.IsHeadDataAvailable);
            TypeDescriptor.MapProperty(nameof(IsHeadAttached), vm => vm.IsHeadAttached);
            TypeDescriptor.MapProperty(nameof(IsPowderHead), vm => vm.IsPowderHead);
            TypeDescriptor.MapProperty(nameof(IsLiquidHead), vm => vm.IsLiquidHead);
            TypeDescriptor.MapProperty(nameof(IsReadingData), vm => vm.IsReadingData);
            TypeDescriptor.MapProperty(nameof(IsReadErrorState), vm => vm.IsReadErrorState);
            TypeDescriptor.MapProperty(nameof(SubstanceName), vm => vm.SubstanceName);
            TypeDescriptor.MapProperty(nameof(HeadType), vm => vm.HeadType);
            TypeDescriptor.MapProperty(nameof(HeadId), vm => vm.HeadId);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(ConfirmCommand), vm => vm.ConfirmCommand);
        }

        public PopupImportSubstanceNameViewModel(IContext context, INavigationRoot navigationRoot, IDosingHeadConfigurationService dosingHeadConfigurationService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
            CancelCommand = new RelayCommand(HandleCancelCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand ConfirmCommand { get; private set; }
        /// <summary>
        /// Set by the opener of the popup; it receives SubstanceName on confirm, and when it is
        /// null, confirm only closes the popup.
        /// </summary>
        public Action<string> ConfirmViewCallback { get; set; }

        /// <summary>
        /// Example: a head is attached and its read finished without error, so the result is true;
        /// while a read runs, or after a failed read, it is false.
        /// </summary>
        public bool IsHeadDataAvailable => IsHeadAttached && !IsReadingData && !IsReadErrorState;
        /// <summary>
        /// Queries the service on each read, so it has no backing field and no setter notification;
        /// UpdateVisibilityProperties raises its change.
        /// </summary>
        public bool IsHeadAttached => _dosingHeadConfigurationService.ConnectedHeadOnDosingModule != null;
        /// <summary>
        /// Both this flag and IsLiquidHead are false without a head, and at most one is true
        /// because they test the same head's single type.
        /// </summary>
        public bool IsPowderHead
        {
            get
            {
                var connectedHeadOnDosingModule = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;
                return connectedHeadOnDosingModule != null &&
                       connectedHeadOnDosingModule.DosingHeadType == DosingHead.DosingHeadType.Powder;
            }
        }

        public bool IsLiquidHead
        {
            get
            {
                var connectedHeadOnDosingModule = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;
                return connectedHeadOnDosingModule != null &&
                       connectedHeadOnDosingModule.DosingHeadType == DosingHead.DosingHeadType.Liquid;
            }
        }

        public bool IsReadingData
        {
            get => _isReadingData;
            set
            {
                // A real change also re-raises IsHeadDataAvailable, because that value is derived
                // from this flag.
                if (_isReadingData == value) return;
                _isReadingData = value;
                OnPropertyChanged(nameof(IsReadingData));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
            }
        }
        public bool IsReadErrorState
        {
            get => _isReadErrorState;
            set
            {
                if (_isReadErrorState == value) return;
                _isReadErrorState = value;
                OnPropertyChanged(nameof(IsReadErrorState));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
            }
        }

        public string SubstanceName
        {
            get => _substanceName;
            set
            {
                if (_substanceName != value)
                {
                    _substanceName = value;
                    OnPropertyChanged(nameof(SubstanceName));
                }
            }
        }

        public string HeadType
        {
            get => _headType;
            set
            {
                if (_headType != value)
                {
                    _headType = value;
                    OnPropertyChanged(nameof(HeadType));
                }
            }
        }

        public string HeadId
        {
            get => _headId;
            set
            {
                if (_headId != value)
                {
                    _headId = value;
                    OnPropertyChanged(nameof(HeadId));
                }
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Resolved again on each entry from the service locator under the "GuiWorker" key;
            // every later UI dispatch in this class uses it.
            _guiWorker = ((IInstanceProvider)ServiceLocator.Default).GetInstance<IWorker>("GuiWorker");
            var connectedHeadOnDosingModule = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;
            // The head is read once into a local, so both type checks and the HeadId passed to the
            // loader come from the same snapshot.
            if (connectedHeadOnDosingModule != null &&
                connectedHeadOnDosingModule.DosingHeadType == DosingHead.DosingHeadType.Powder)
            {
                IsReadingData = true;
                IsReadErrorState = false;
                LoadPowderHeadData(connectedHeadOnDosingModule.HeadId);
            }
            else if (connectedHeadOnDosingModule != null &&
                     connectedHeadOnDosingModule.DosingHeadType == DosingHead.DosingHeadType.Liquid)
            {
                IsReadingData = true;
                IsReadErrorState = false;
                LoadLiquidHeadData(connectedHeadOnDosingModule.HeadId);
            }
            else
            {
                // Neither a powder nor a liquid head: no read is started and both flags are
                // cleared.
                IsReadingData = false;
                IsReadErrorState = false;
            }

            // The handler is attached only after _isViewVisible is set, and OnLeaveContext removes
            // it, so each entry adds one subscription and each leave removes it.
            UpdateVisibilityProperties();
            _isViewVisible = true;
            ShowView(ViewKeys.PopupImportSubstanceName, navigationTicket);
            _dosingHeadConfigurationService.ConnectedDosingHeadListChanged += OnDosingHeadConfigurationServiceDosingHeadHeadStateChanged;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Removes the handler added in OnEnterContext, so later head changes no longer reach
            // this instance.
            _dosingHeadConfigurationService.ConnectedDosingHeadListChanged -= OnDosingHeadConfigurationServiceDosingHeadHeadStateChanged;
            _isViewVisible = false;
            HideView(ViewKeys.PopupImportSubstanceName, navigationTicket);
        }

        private void HandleCancelCommand()
        {
            NavigationRoot.LeaveContext(ScopeKey);
        }

        /// <summary>
        /// The scope is left first, and then the current SubstanceName is passed on; if no read has
        /// succeeded yet, that value is null on first use or the name from the last successful
        /// read.
        /// </summary>
        private void HandleConfirmCommand()
        {
            NavigationRoot.LeaveContext(ScopeKey);
            ConfirmViewCallback?.Invoke(SubstanceName);
        }

        /// <summary>
        /// Can run on any thread that raises the event, so flag changes go through
        /// DispatchToUiIfRequired. A change with a head type on the dosing module restarts the
        /// matching read, but only while the view is visible.
        /// </summary>
        private void OnDosingHeadConfigurationServiceDosingHeadHeadStateChanged(object sender, DosingHeadListChangedEventArgs args)
        {
            // Example: an event with a null HeadType, or one for another location, falls to the
            // else branch and clears the reading and error flags.
            if (args.HeadType != null && args.DosingHeadLocation == DosingHead.DosingHeadLocation.DosingModule)
            {
                var dosingHead = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;
                if (_isViewVisible && dosingHead != null && dosingHead.DosingHeadType == DosingHead.DosingHeadType.Powder)
                {
                    DispatchToUiIfRequired(() =>
                    {
                        IsReadingData = true;
                        IsReadErrorState = false;
                    });
                    LoadPowderHeadData(dosingHead.HeadId);
                }
                else if (_isViewVisible && dosingHead != null &&
                         dosingHead.DosingHeadType == DosingHead.DosingHeadType.Liquid)
                {
                    DispatchToUiIfRequired(() =>
                    {
                        IsReadingData = true;
                        IsReadErrorState = false;
                    });
                    LoadLiquidHeadData(dosingHead.HeadId);
                }
            }
            else
            {
                DispatchToUiIfRequired(() =>
                {
                    IsReadingData = false;
                    IsReadErrorState = false;
                });
            }

            // Runs for every event, even while the view is hidden, so the attachment and type
            // flags follow the service.
            UpdateVisibilityProperties();
        }

        private void LoadPowderHeadData(Guid headId)
        {
            // The service calls back when the read ends, and Handle passes the completed, canceled
            // and failed outcomes to the matching handler.
            _dosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing(headId, asyncResult =>
            {
                // On success, the substance data is taken from asyncResult.Result rather than from
                // the completedResult argument.
                asyncResult.Handle(
                    completedResult => { HandleHeadDataReadSuccessful(asyncResult.Result.SubstanceData); },
                    HandleHeadDataReadCanceled,
                    failedResult =>
                    {
                        HandleHeadDataReadFailed(failedResult, "ReadPowderDosingHeadDataForViewing");
                    });
            });
        }

        private void LoadLiquidHeadData(Guid headId)
        {
            _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(headId, asyncResult =>
            {
                asyncResult.Handle(
                    completedResult => { HandleHeadDataReadSuccessful(asyncResult.Result.SubstanceData); },
                    HandleHeadDataReadCanceled,
                    failedResult =>
                    {
                        HandleHeadDataReadFailed(failedResult, "ReadLiquidDosingHeadDataForViewing");
                    });
            });
        }

        private void SetSubstanceData(DosingHeadSubstanceData substanceData)
        {
            SubstanceName = substanceData.SubstanceName;
        }

        /// <summary>
        /// The name and IsReadingData change together in one UI-thread action, so
        /// IsHeadDataAvailable turns true together with the new name.
        /// </summary>
        private void HandleHeadDataReadSuccessful(DosingHeadSubstanceData substanceData)
        {
            DispatchToUiIfRequired(() =>
            {
                SetSubstanceData(substanceData);
                IsReadingData = false;
            });
        }

        /// <summary>
        /// A canceled read clears only IsReadingData; IsReadErrorState stays false as it was set
        /// when the read began, so IsHeadDataAvailable becomes true and SubstanceName keeps its
        /// previous value.
        /// </summary>
        private void HandleHeadDataReadCanceled(AsyncResult result)
        {
            DispatchToUiIfRequired(() =>
            {
                IsReadingData = false;
            });
        }

        /// <summary>
        /// The stored exception is rethrown so that the three known read failures can be caught and
        /// logged as warnings. Any other exception type propagates out of this method before the
        /// error state below is set.
        /// </summary>
        private void HandleHeadDataReadFailed(AsyncResult failedResult, string failedCall)
        {
            try
            {
                failedResult.RethrowException();
            }
            catch (RfidReadWriteException)
            {
                Logger.Warn($"{failedCall} failed", failedResult.Exception);
            }
            catch (SpectraOperationFailedException)
            {
                Logger.Warn($"{failedCall} failed", failedResult.Exception);
            }
            catch (SpectraTimeoutException)
            {
                Logger.Warn($"{failedCall} failed", failedResult.Exception);
            }
            // After a logged failure the popup shows the error state: not reading and error set,
            // so IsHeadDataAvailable is false.
            DispatchToUiIfRequired(() =>
            {
                IsReadingData = false;
                IsReadErrorState = true;
            });
        }

        /// <summary>
        /// IsHeadAttached, IsPowderHead and IsLiquidHead have no setters, so their notifications,
        /// and that of IsHeadDataAvailable, are raised here whenever the attached head may have
        /// changed.
        /// </summary>
        private void UpdateVisibilityProperties()
        {
            DispatchToUiIfRequired(() =>
            {
                OnPropertyChanged(nameof(IsHeadAttached));
                OnPropertyChanged(nameof(IsPowderHead));
                OnPropertyChanged(nameof(IsLiquidHead));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
            });
        }

        /// <summary>
        /// A null action is ignored; otherwise the action runs inline when the GUI worker grants
        /// access, or is handed to the worker with DoTask.
        /// </summary>
        private void DispatchToUiIfRequired(Action action)
        {
            if (action == null)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(action);
            }
            else
            {
                action.Invoke();
            }
        }
    }
}
