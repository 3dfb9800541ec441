/*
 * Drives the dosing head status indicators of a task info panel from whichever workflow is current
 * on the weighing task facade: the item workflow when one exists, otherwise the sample changer
 * workflow. The constructor and the two facade change handlers cast that workflow to a connection
 * status provider and a precondition state provider. They pass both to UpdateInformationProvider,
 * which moves the event subscriptions over to them and recomputes the flags in UpdateProperties.
 * Each event handler first moves itself onto the GUI worker, returns if the object is disposed,
 * and then works under ServiceLock. Derived classes register the bindable properties through
 * MapProperties in their static constructors and decide IsInfoVisible.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;

    public abstract class TaskInfoDosingViewModel : TaskInfoViewModel
    {
        private readonly IWorker _guiWorker;

        private readonly IMessageBoxGuiService _messageBoxGuiService;

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;

        /// <summary>
        /// Changed only through the protected setter, so derived classes decide visibility; it
        /// stays false until one of them sets it.
        /// </summary>
        private bool _isInfoVisible;

        private bool _isDosingHeadConnected;

        private bool _isDosingHeadDataInvalid;

        private bool _isDosingHeadReadingWritingIconVisible;

        private bool _isDosingHeadValidIconVisible;

        private bool _isDosingHeadInvalidIconVisible;

        /// <summary>
        /// Source of connection status. It is null when the current workflow does not implement the
        /// interface, and UpdateProperties then treats the dosing head as absent.
        /// </summary>
        private IDosingHeadInformationProvider _dosingHeadInformationProvider;

        /// <summary>
        /// Source of the dosing preconditions. It is null when no suitable workflow is current,
        /// which also clears every status flag.
        /// </summary>
        private IDosingWorkflowPreconditionStateProvider _dosingWorkflowPreconditionStateProvider;

        /// <summary>
        /// Registers each bindable property name with its getter on the descriptor of a concrete
        /// subclass. The names are the same strings that the setters below raise through
        /// OnPropertyChanged.
        /// </summary>
        protected static void MapProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor)
            where TDescribed : TaskInfoDosingViewModel
        {
            typeDescriptor.MapProperty("IsInfoVisible", (TDescribed vm) => vm.IsInfoVisible);
            typeDescriptor.MapProperty("IsDosingHeadConnected", (TDescribed vm) => vm.IsDosingHeadConnected);
            typeDescriptor.MapProperty("IsDosingHeadDataInvalid", (TDescribed vm) => vm.IsDosingHeadDataInvalid);
            typeDescriptor.MapProperty("IsDosingHeadReadingWritingIconVisible", (TDescribed vm) => vm.IsDosingHeadReadingWritingIconVisible);
            typeDescriptor.MapProperty("IsDosingHeadValidIconVisible", (TDescribed vm) => vm.IsDosingHeadValidIconVisible);
            typeDescriptor.MapProperty("IsDosingHeadInvalidIconVisible", (TDescribed vm) => vm.IsDosingHeadInvalidIconVisible);
            typeDescriptor.MapProperty("DosingHeadPropertiesCommand", (TDescribed vm) => vm.DosingHeadPropertiesCommand);
        }

        /// <summary>
        /// The suppression covers the constructor reaching the virtual UpdateProperties through
        /// UpdateInformationProvider, so an override runs before the derived constructor body.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected TaskInfoDosingViewModel(
            IWorker guiWorker, 
            IMessageBoxGuiService messageBoxGuiService, 
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade, 
            IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
            ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            // Both facade subscriptions are detached again in Dispose.
            _weighingTaskApplicationFacade.CurrentItemWorkflowChanged += OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged;
            _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged += OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged;
            _manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, "manageDosingHeadDataGuiService");
            DosingHeadPropertiesCommand = new RelayCommand(HandleDosingHeadPropertiesCommand);
            // The workflows are read under ServiceLock, as in every handler below.
            using (new LockScope(ServiceLock.Instance))
            {
                // The item workflow takes precedence, and the sample changer workflow is used only
                // when no item workflow is set. A workflow that implements neither interface
                // yields null providers.
                if (_weighingTaskApplicationFacade.CurrentItemWorkflow != null)
                {
                    UpdateInformationProvider((_weighingTaskApplicationFacade.CurrentItemWorkflow as IDosingHeadInformationProvider), (_weighingTaskApplicationFacade.CurrentItemWorkflow as IDosingWorkflowPreconditionStateProvider));
                }
                else
                {
                    // The sample changer workflow is passed as the precondition provider without a
                    // cast, while the information provider still comes from an 'as' cast and may
                    // be null.
                    UpdateInformationProvider((_weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as IDosingHeadInformationProvider), _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow);
                }
            }
        }
        
        private void OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged(object sender, System.EventArgs e)
        {
            // When called off the GUI thread, the handler queues itself on the GUI worker with the
            // same arguments and returns. The queued call passes this check and continues.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged(sender, e));
                return;
            }

            // A queued call can run after Dispose has detached the handlers, so it stops here
            // instead of subscribing to new providers.
            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                // The item workflow is re-read instead of using the event arguments. If it is now
                // null, both providers become null, and unlike the constructor there is no
                // fallback to the sample changer workflow.
                UpdateInformationProvider((_weighingTaskApplicationFacade.CurrentItemWorkflow as IDosingHeadInformationProvider), (_weighingTaskApplicationFacade.CurrentItemWorkflow as IDosingWorkflowPreconditionStateProvider));
            }
        }

        private void OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged(object sender, System.EventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged(sender, e));
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                // The providers are replaced with the sample changer workflow's, even while an
                // item workflow is current.
                UpdateInformationProvider((_weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as IDosingHeadInformationProvider), _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow);
            }
        }

        /// <summary>
        /// Detaches from each old provider before replacing its field, so passing the same provider
        /// again does not subscribe it twice. Either argument may be null, which leaves that field
        /// unsubscribed. The flags are recomputed at the end.
        /// </summary>
        private void UpdateInformationProvider(
            IDosingHeadInformationProvider dosingHeadInformationProvider, 
            IDosingWorkflowPreconditionStateProvider preconditionStateProvider)
        {
            if (_dosingHeadInformationProvider != null)
            {
                _dosingHeadInformationProvider.ConnectionStatusChanged -= OnConnectionStatusChanged;
            }

            _dosingHeadInformationProvider = dosingHeadInformationProvider;
            if (_dosingHeadInformationProvider != null)
            {
                _dosingHeadInformationProvider.ConnectionStatusChanged += OnConnectionStatusChanged;
            }

            if (_dosingWorkflowPreconditionStateProvider != null)
            {
                _dosingWorkflowPreconditionStateProvider.PreconditionStateChanged -= OnPreconditionStateChanged;
            }

            _dosingWorkflowPreconditionStateProvider = preconditionStateProvider;
            if (_dosingWorkflowPreconditionStateProvider != null)
            {
                _dosingWorkflowPreconditionStateProvider.PreconditionStateChanged += OnPreconditionStateChanged;
            }

            UpdateProperties();
        }

        /// <summary>
        /// The status is read back from the provider in UpdateProperties rather than taken from the
        /// event.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, System.EventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnConnectionStatusChanged(sender, e));
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                UpdateProperties();    
            }
        }

        /// <summary>
        /// The new state carried in stateChangedEventArgs is not used; UpdateProperties reads
        /// PreconditionState from the provider instead.
        /// </summary>
        private void OnPreconditionStateChanged(object sender, StateChangedEventArgs<DosingWorkflowPreconditionState> stateChangedEventArgs)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnPreconditionStateChanged(sender, stateChangedEventArgs));
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                UpdateProperties();    
            }
        }

        /// <summary>
        /// Recomputes the five status flags from the current providers. The three icons are
        /// mutually exclusive: at most one is visible, and exactly one is visible whenever
        /// IsDosingHeadConnected is true.
        /// </summary>
        protected virtual void UpdateProperties()
        {
            // With either provider missing, every flag is cleared and no icon is shown.
            if ((_dosingHeadInformationProvider == null) || (_dosingWorkflowPreconditionStateProvider == null))
            {
                IsDosingHeadConnected              = false;
                IsDosingHeadReadingWritingIconVisible = false;
                IsDosingHeadValidIconVisible       = false;
                IsDosingHeadInvalidIconVisible     = false;
                IsDosingHeadDataInvalid          = false;
                return;
            }

            var dosingWorkflowPreconditionState   = _dosingWorkflowPreconditionStateProvider.PreconditionState;
            var dosingHeadInformation             = _dosingHeadInformationProvider.ConnectionStatus;
            // The valid icon needs a valid head of the required type that is connected and not
            // reading or writing. For example, a connected, idle, valid head of the right type
            // gives true, while the same head during a read gives false.
            var isDosingHeadValidIconVisible      = dosingWorkflowPreconditionState.IsDosingHeadValid 
                                                    && dosingWorkflowPreconditionState.IsRequiredHeadTypeConnected
                                                    && dosingHeadInformation.IsDosingHeadConnected
                                                    && !dosingHeadInformation.IsDosingHeadDataReadingOrWriting;
            // A head that is reading or writing counts as connected even when the status reports
            // it as not connected.
            IsDosingHeadConnected                 = dosingHeadInformation.IsDosingHeadConnected || dosingHeadInformation.IsDosingHeadDataReadingOrWriting;
            IsDosingHeadReadingWritingIconVisible = dosingHeadInformation.IsDosingHeadDataReadingOrWriting;
            IsDosingHeadValidIconVisible          = isDosingHeadValidIconVisible;
            // Uses the properties assigned just above, so this line must stay after them. For
            // example, a head that is connected, not reading or writing and not valid shows only
            // the invalid icon.
            IsDosingHeadInvalidIconVisible        = IsDosingHeadConnected && !IsDosingHeadReadingWritingIconVisible && !IsDosingHeadValidIconVisible;
            // Independent of the icons and of the connection: true whenever the data is not valid,
            // the data version is incompatible, or the data is flagged as corrupt.
            IsDosingHeadDataInvalid             = !dosingWorkflowPreconditionState.IsDosingHeadDataValid || !dosingWorkflowPreconditionState.IsDataVersionCompatible || dosingWorkflowPreconditionState.IsDosingHeadDataCorrupt;
        }

        /// <summary>
        /// Set once in the constructor and bound to HandleDosingHeadPropertiesCommand.
        /// </summary>
        public ICommand DosingHeadPropertiesCommand { get; private set; }

        public bool IsInfoVisible
        {
            get { return _isInfoVisible; }
            protected set
            {
                if (_isInfoVisible != value)
                {
                    _isInfoVisible = value;
                    OnPropertyChanged("IsInfoVisible");
                }
            }
        }

        public bool IsDosingHeadConnected
        {
            get { return _isDosingHeadConnected; }
            private set
            {
                // PropertyChanged is raised only on an actual change, as in the other flag
                // setters, so UpdateProperties can reassign every flag on each event without
                // raising events for unchanged values.
                if (_isDosingHeadConnected == value)
                {
                    return;
                }

                _isDosingHeadConnected = value;
                OnPropertyChanged("IsDosingHeadConnected");
            }
        }

        public bool IsDosingHeadDataInvalid
        {
            get { return _isDosingHeadDataInvalid; }
            private set
            {
                if (_isDosingHeadDataInvalid == value)
                {
                    return;
                }

                _isDosingHeadDataInvalid = value;
                OnPropertyChanged("IsDosingHeadDataInvalid");
            }
        }

        public bool IsDosingHeadReadingWritingIconVisible
        {
            get { return _isDosingHeadReadingWritingIconVisible; }
            private set
            {
                if (_isDosingHeadReadingWritingIconVisible == value)
                {
                    return;
                }

                _isDosingHeadReadingWritingIconVisible = value;
                OnPropertyChanged("IsDosingHeadReadingWritingIconVisible");
            }
        }

        public bool IsDosingHeadValidIconVisible
        {
            get { return _isDosingHeadValidIconVisible; }
            private set
            {
                if (_isDosingHeadValidIconVisible == value)
                {
                    return;
                }

                _isDosingHeadValidIconVisible = value;
                OnPropertyChanged("IsDosingHeadValidIconVisible");
            }
        }

        public bool IsDosingHeadInvalidIconVisible
        {
            get { return _isDosingHeadInvalidIconVisible; }
            private set
            {
                if (_isDosingHeadInvalidIconVisible == value)
                {
                    return;
                }

                _isDosingHeadInvalidIconVisible = value;
                OnPropertyChanged("IsDosingHeadInvalidIconVisible");
            }
        }

        /// <summary>
        /// Gets weighing task application facade.
        /// </summary>
        protected IWeighingTaskApplicationFacade WeighingTaskApplicationFacade
        {
            get { return _weighingTaskApplicationFacade; }
        }

        /// <summary>
        /// Reads the precondition state under ServiceLock, then shows either the dosing head data
        /// view or a warning outside the lock.
        /// </summary>
        private void HandleDosingHeadPropertiesCommand()
        {
            DosingWorkflowPreconditionState dosingWorkflowPreconditionState;
            using (new LockScope(ServiceLock.Instance))
            {
                dosingWorkflowPreconditionState = _dosingWorkflowPreconditionStateProvider.PreconditionState;
            }

            // The negation of the test behind IsDosingHeadDataInvalid, evaluated on a freshly read
            // state rather than on the cached property.
            var isDosingHeadDataValid = dosingWorkflowPreconditionState.IsDosingHeadDataValid && dosingWorkflowPreconditionState.IsDataVersionCompatible && !dosingWorkflowPreconditionState.IsDosingHeadDataCorrupt;
            if (isDosingHeadDataValid)
            {
                _manageDosingHeadDataGuiService.ShowViewDosingHeadData();
            }
            else
            {
                // The warning offers only a Close action, and its callback does nothing.
                _messageBoxGuiService.ShowSmallMessageBox(
                    LocalizationHelper.Translate("{PopupInvalidDosingHeadDataFormatTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new List<Workaction> { Workaction.Close },
                    new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{PopupInvalidDosingHeadDataFormatText}"), 1, TextStyle.Normal)) },
                    workaction => { });
            }
        }

        /// <summary>
        /// The cleanup runs once. It detaches from the facade and both providers and nulls the
        /// provider fields. Together with the IsDisposed checks in the handlers, this means a call
        /// already queued on the GUI worker does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                _weighingTaskApplicationFacade.CurrentItemWorkflowChanged -= OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged;
                _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged -= OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged;

                if (_dosingHeadInformationProvider != null)
                {
                    _dosingHeadInformationProvider.ConnectionStatusChanged -= OnConnectionStatusChanged;
                    _dosingHeadInformationProvider = null;
                }

                if (_dosingWorkflowPreconditionStateProvider != null)
                {
                    _dosingWorkflowPreconditionStateProvider.PreconditionStateChanged -= OnPreconditionStateChanged;
                    _dosingWorkflowPreconditionStateProvider = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
