/*
 * Shows the stored data of the prioritized dosing head in a popup, for powder, powder test and
 * liquid heads and for heads with no content to read. On entering the context it starts an
 * asynchronous read through the configuration service. The result is validated against the current
 * dosing workflow and copied into string properties for binding, and a failed read switches to an
 * error state. While the context is entered it listens for prioritized-head changes and for
 * changes in the external reader connection, and it reloads or redraws when they occur. It
 * unsubscribes when the context is left. SetViewState and the display updates after a read are
 * handed to the GUI worker. Commands open the edit and copy contexts, switch between the data and
 * print views, and print labels or reports from the cached data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    /// <summary>
    /// Derived properties such as IsHeadDataAvailable and the head-type checks query the service's
    /// PrioritizedDosingHead on every get. The view sees a new value only when a change event is
    /// raised for that property, and UpdateVisibilityProperties raises those events in bulk.
    /// </summary>
    public class PopupViewDosingHeadDataViewModel : NavigatableViewModel
    {
        #region [Constants and Types]

        /// <summary>
        /// Display states requested through SetViewState. WaitForHead, ReadingHeadData and
        /// ReadError each set their own flag. HeadDataAvailable sets none, which leaves all three
        /// flags false.
        /// </summary>
        private enum ViewState
        {
            /// <summary>
            /// No head is prioritized; which wait illustration applies is decided by
            /// UpdateWaitForHeadIllustration from the head location and the reader state.
            /// </summary>
            WaitForHead,
            /// <summary>
            /// A read has been started and its completion callback has not yet requested
            /// HeadDataAvailable or ReadError.
            /// </summary>
            ReadingHeadData,
            /// <summary>
            /// The read ended in a SpectraException. While this state holds, SetViewState ignores
            /// later WaitForHead requests.
            /// </summary>
            ReadError,
            /// <summary>
            /// Either the read data has been shown, or the head type has nothing to read and only
            /// its ID and type are filled in.
            /// </summary>
            HeadDataAvailable,
        }

        #endregion


        #region [Fields]

        private static readonly ILog Logger = LogManager.GetLogger(typeof(PopupViewDosingHeadDataViewModel));
        /// <summary>
        /// Filled by the static constructor with the name and getter of every property registered
        /// for binding.
        /// </summary>
        private static readonly ITypeDescriptor<PopupViewDosingHeadDataViewModel> TypeDescriptor = GetTypeDescriptor<PopupViewDosingHeadDataViewModel>();

        /// <summary>
        /// Read only by ValidateSubstanceData, to find the active workflow whose validation target
        /// the head data is checked against.
        /// </summary>
        private readonly IWeighingTaskService _weighingTaskService;
        /// <summary>
        /// Provides the asynchronous head reads, the invalid-head flag, dosing module activity and
        /// the external reader connection state. Its reader event is subscribed only between
        /// OnEnterContext and OnLeaveContext.
        /// </summary>
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        /// <summary>
        /// Used only by the two print handlers, which pass it the cached substance and production
        /// data.
        /// </summary>
        private readonly IDosingHeadDataGuiService _dosingHeadDataGuiService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// Holds the prioritized dosing head and its location. The head-type and availability
        /// properties query it on every get, so they reflect the service at the moment they are
        /// read.
        /// </summary>
        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;
        /// <summary>
        /// Read callbacks and event handlers route their view updates through this worker instead
        /// of setting bound properties directly.
        /// </summary>
        private readonly IWorker _guiWorker;

        /// <summary>
        /// The strings below are filled from the read data by SetSubstanceData, SetProductionData
        /// and ShowLiquidDosingHeadData. MolarMass, Purity and Density show "---" when the value is
        /// null.
        /// </summary>
        private String _substanceName;
        private String _lotId;
        private String _density;
        private String _purity;
        private String _molarMass;
        private String _expiryDate;
        private Boolean _isExpiryDateVisible;
        private String _fillingDate;
        private Boolean _isFillingDateVisible;
        private String _id1Value;
        private String _id2Value;
        private String _id3Value;
        private String _id1Name;
        private String _id2Name;
        private String _id3Name;
        private String _remainingQuantity;
        private Boolean _isRemainingQuantityVisible;
        private Boolean _isRemainingLiquidQuantityVisible;
        private String _remainingDoses;
        private String _doseLimit;
        private String _numberOfDosagesTotal;
        private Boolean _areDosingCountersVisible;
        /// <summary>
        /// Raw tapping flags from the powder algorithm parameters. They have no property setters,
        /// so the powder display methods raise the changes for TappingDuringDosing and
        /// TappingBeforeDosing by hand.
        /// </summary>
        private Boolean _tapDuringDosing;
        private Boolean _tapBeforeDosing;
        private String _headId;
        private String _headType;
        private String _pumpPressure;

        private Boolean _isReadErrorState;
        /// <summary>
        /// True between OnEnterContext and OnLeaveContext. The prioritized-head handler starts a
        /// full data read only while this is set.
        /// </summary>
        private Boolean _isViewVisible;
        private Boolean _isLabXOperationMode;
        private Boolean _isWaitForHeadState;
        private Boolean _isReadingHeadState;
        private Boolean _isWaitingForHeadOnDosingModule;
        private Boolean _isWaitingForHeadOnEasyScan;
        private Boolean _isEasyScanDisconnected;
        private Boolean _isDosingHeadAttachedToDosingModule;
        private Boolean _isDosingHeadAttachedToEasyScan;
        private Boolean _isWaitingForHeadOnDosingModuleOrEasyScan;

        /// <summary>
        /// Null means no LabX restriction on editing or copying. A non-null collection must contain
        /// Permission.Visible for either to be enabled.
        /// </summary>
        private IEnumerable<Permission> _labXPermissions;
        /// <summary>
        /// Starts empty, so every Is*Valid property reports true until the first
        /// ValidateSubstanceData call replaces the collection.
        /// </summary>
        private IEnumerable<DosingWorkflowValidationError> _validationErrors = new List<DosingWorkflowValidationError>();
        /// <summary>
        /// Kept for the print commands. Both fields are null after SetHeadWithoutContentToShow, and
        /// printing then passes null to the print service.
        /// </summary>
        private DosingHeadSubstanceData _dosingHeadSubstanceData;
        private DosingHeadProductionData _dosingHeadProductionData;
        #endregion

        #region [Life Cycle]

        /// <summary>
        /// Each dependency passes through ThrowIfNull under its parameter name before it is stored,
        /// and each command wraps the matching private handler. No head data is read until
        /// OnEnterContext.
        /// </summary>
        public PopupViewDosingHeadDataViewModel(IContext context, INavigationRoot navigationRoot,
            IWeighingTaskService weighingTaskService, IDosingHeadConfigurationService dosingHeadConfigurationService, IDosingHeadDataGuiService dosingHeadDataGuiService,
            IMessageBoxGuiService messageBoxGuiService, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
            IWorker guiWorker)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
            _dosingHeadDataGuiService = dosingHeadDataGuiService.ThrowIfNull("dosingHeadDataGuiService");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _manageDosingHeadDataGuiService = manageDosingHeadDataGuiService.ThrowIfNull("manageDosingHeadDataGuiService");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            ClosePopupCommand = new RelayCommand(HandleClosePopupCommand);
            CopyHeadDataCommand = new RelayCommand(HandleCopyHeadDataCommand);
            EditHeadDataCommand = new RelayCommand(HandleEditHeadDataCommand);
            ShowPrintHeadDataCommand = new RelayCommand(HandleShowPrintHeadDataCommand);
            PrintHeadDataLabelCommand = new RelayCommand(HandlePrintHeadDataLabelCommand);
            PrintHeadDataProtocolCommand = new RelayCommand(HandlePrintHeadDataProtocolCommand);
            BackToManageViewCommand = new RelayCommand(HandleBackToManageViewCommand);
        }

        /// <summary>
        /// Registers each bound property name with a getter lambda on the shared TypeDescriptor.
        /// Using nameof keeps the registered names in step with property renames.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Fluent API in mono-expression is OK")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Fluent API")]
        static PopupViewDosingHeadDataViewModel()
        {
            TypeDescriptor.MapProperty(nameof(IsWaitForHeadState), vm => vm.IsWaitForHeadState);
            TypeDescriptor.MapProperty(nameof(IsReadingHeadState), vm => vm.IsReadingHeadState);
            TypeDescriptor.MapProperty(nameof(IsReadErrorState), vm => vm.IsReadErrorState);
            TypeDescriptor.MapProperty(nameof(IsHeadDataAvailable), vm => vm.IsHeadDataAvailable);
            TypeDescriptor.MapProperty(nameof(IsPowderHead), vm => vm.IsPowderHead);
            TypeDescriptor.MapProperty(nameof(IsPowderTestHead), vm => vm.IsPowderTestHead);
            TypeDescriptor.MapProperty(nameof(IsLiquidHead), vm => vm.IsLiquidHead);
            TypeDescriptor.MapProperty(nameof(IsReadErrorState), vm => vm.IsReadErrorState);
            TypeDescriptor.MapProperty(nameof(IsEditEnabled), vm => vm.IsEditEnabled);
            TypeDescriptor.MapProperty(nameof(IsCopyEnabled), vm => vm.IsCopyEnabled);
            TypeDescriptor.MapProperty(nameof(IsPrintEnabled), vm => vm.IsPrintEnabled);
            TypeDescriptor.MapProperty(nameof(IsDosingHeadAttachedToDosingModule), vm => vm.IsDosingHeadAttachedToDosingModule);
            TypeDescriptor.MapProperty(nameof(IsDosingHeadAttachedToEasyScan), vm => vm.IsDosingHeadAttachedToEasyScan);
            TypeDescriptor.MapProperty(nameof(IsWaitingForHeadOnDosingModule), vm => vm.IsWaitingForHeadOnDosingModule);
            TypeDescriptor.MapProperty(nameof(IsWaitingForHeadOnEasyScan), vm => vm.IsWaitingForHeadOnEasyScan);
            TypeDescriptor.MapProperty(nameof(IsWaitingForHeadOnDosingModuleOrEasyScan), vm => vm.IsWaitingForHeadOnDosingModuleOrEasyScan);
            TypeDescriptor.MapProperty(nameof(IsEasyScanDisconnected), vm => vm.IsEasyScanDisconnected);
            TypeDescriptor.MapProperty(nameof(SubstanceName), vm => vm.SubstanceName);
            TypeDescriptor.MapProperty(nameof(IsSubstanceNameValid), vm => vm.IsSubstanceNameValid);
            TypeDescriptor.MapProperty(nameof(LotId), vm => vm.LotId);
            TypeDescriptor.MapProperty(nameof(Id1Name), vm => vm.Id1Name);
            TypeDescriptor.MapProperty(nameof(Id2Name), vm => vm.Id2Name);
            TypeDescriptor.MapProperty(nameof(Id3Name), vm => vm.Id3Name);
            TypeDescriptor.MapProperty(nameof(Id1Value), vm => vm.Id1Value);
            TypeDescriptor.MapProperty(nameof(Id2Value), vm => vm.Id2Value);
            TypeDescriptor.MapProperty(nameof(Id3Value), vm => vm.Id3Value);
            TypeDescriptor.MapProperty(nameof(ExpiryDate), vm => vm.ExpiryDate);
            TypeDescriptor.MapProperty(nameof(IsExpiryDateValid), vm => vm.IsExpiryDateValid);
            TypeDescriptor.MapProperty(nameof(FillingDate), vm => vm.FillingDate);
            TypeDescriptor.MapProperty(nameof(MolarMass), vm => vm.MolarMass);
            TypeDescriptor.MapProperty(nameof(IsMolarMassValid), vm => vm.IsMolarMassValid);
            TypeDescriptor.MapProperty(nameof(Purity), vm => vm.Purity);
            TypeDescriptor.MapProperty(nameof(Density), vm => vm.Density);
            TypeDescriptor.MapProperty(nameof(IsDensityValid), vm => vm.IsDensityValid);
            TypeDescriptor.MapProperty(nameof(RemainingQuantity), vm => vm.RemainingQuantity);
            TypeDescriptor.MapProperty(nameof(IsRemainingPowderQuantityVisible), vm => vm.IsRemainingPowderQuantityVisible);
            TypeDescriptor.MapProperty(nameof(IsRemainingLiquidQuantityVisible), vm => vm.IsRemainingLiquidQuantityVisible);
            TypeDescriptor.MapProperty(nameof(IsRemainingQuantityValid), vm => vm.IsRemainingQuantityValid);
            TypeDescriptor.MapProperty(nameof(RemainingDoses), vm => vm.RemainingDoses);
            TypeDescriptor.MapProperty(nameof(NumberOfDosagesTotal), vm => vm.NumberOfDosagesTotal);
            TypeDescriptor.MapProperty(nameof(DoseLimit), vm => vm.DoseLimit);
            TypeDescriptor.MapProperty(nameof(AreDosingCountersVisible), vm => vm.AreDosingCountersVisible);
            TypeDescriptor.MapProperty(nameof(IsDoseLimitValid), vm => vm.IsDoseLimitValid);
            TypeDescriptor.MapProperty(nameof(TappingDuringDosing), vm => vm.TappingDuringDosing);
            TypeDescriptor.MapProperty(nameof(TappingBeforeDosing), vm => vm.TappingBeforeDosing);
            TypeDescriptor.MapProperty(nameof(PumpPressure), vm => vm.PumpPressure);
            TypeDescriptor.MapProperty(nameof(HeadType), vm => vm.HeadType);
            TypeDescriptor.MapProperty(nameof(HeadId), vm => vm.HeadId);
            TypeDescriptor.MapProperty(nameof(ClosePopupCommand), vm => vm.ClosePopupCommand);
            TypeDescriptor.MapProperty(nameof(CopyHeadDataCommand), vm => vm.CopyHeadDataCommand);
            TypeDescriptor.MapProperty(nameof(EditHeadDataCommand), vm => vm.EditHeadDataCommand);
            TypeDescriptor.MapProperty(nameof(ShowPrintHeadDataCommand), vm => vm.ShowPrintHeadDataCommand);
            TypeDescriptor.MapProperty(nameof(PrintHeadDataLabelCommand), vm => vm.PrintHeadDataLabelCommand);
            TypeDescriptor.MapProperty(nameof(PrintHeadDataProtocolCommand), vm => vm.PrintHeadDataProtocolCommand);
            TypeDescriptor.MapProperty(nameof(BackToManageViewCommand), vm => vm.BackToManageViewCommand);
        }
        #endregion

        #region [Properties]

        public ICommand ClosePopupCommand { get; private set; }
        public ICommand CopyHeadDataCommand { get; private set; }
        public ICommand EditHeadDataCommand { get; private set; }
        public ICommand ShowPrintHeadDataCommand { get; private set; }
        public ICommand PrintHeadDataLabelCommand { get; private set; }
        public ICommand PrintHeadDataProtocolCommand { get; private set; }
        public ICommand BackToManageViewCommand { get; private set; }

        /// <summary>
        /// Optional. The close command invokes it after leaving the context, and skips it when it
        /// is null.
        /// </summary>
        public Action CloseViewCallback { get; set; }
        /// <summary>
        /// The setter compares by reference. Assigning a new collection with the same items still
        /// raises the changes, while changing the items of the stored collection raises nothing.
        /// Only edit and copy enablement are notified, because only they read this collection.
        /// </summary>
        public IEnumerable<Permission> LabXPermissions
        {
            get { return _labXPermissions; }
            set
            {
                if (!ReferenceEquals(_labXPermissions, value))
                {
                    _labXPermissions = value;
                    OnPropertyChanged(nameof(IsEditEnabled));
                    OnPropertyChanged(nameof(IsCopyEnabled));
                }
            }
        }

        /// <summary>
        /// Raises only its own change. The illustration flags that refine the wait state are set
        /// separately by UpdateWaitForHeadIllustration.
        /// </summary>
        public Boolean IsWaitForHeadState
        {
            get { return _isWaitForHeadState; }
            set
            {
                if (_isWaitForHeadState != value)
                {
                    _isWaitForHeadState = value;
                    OnPropertyChanged(nameof(IsWaitForHeadState));
                }
            }
        }

        /// <summary>
        /// Also raises the changes for IsHeadDataAvailable, IsEditEnabled, IsCopyEnabled and
        /// IsPrintEnabled, because each of them depends on this flag, either directly or through
        /// IsHeadDataAvailable.
        /// </summary>
        public Boolean IsReadingHeadState
        {
            get { return _isReadingHeadState; }
            set
            {
                if (_isReadingHeadState != value)
                {
                    _isReadingHeadState = value;
                    OnPropertyChanged(nameof(IsReadingHeadState));
                    OnPropertyChanged(nameof(IsHeadDataAvailable));
                    OnPropertyChanged(nameof(IsEditEnabled));
                    OnPropertyChanged(nameof(IsCopyEnabled));
                    OnPropertyChanged(nameof(IsPrintEnabled));
                }
            }
        }

        /// <summary>
        /// Set only through SetViewState and the reset on leave. While it is true, SetViewState
        /// refuses to switch to WaitForHead.
        /// </summary>
        public Boolean IsReadErrorState
        {
            get { return _isReadErrorState; }
            set
            {
                if (_isReadErrorState != value)
                {
                    _isReadErrorState = value;
                    OnPropertyChanged(nameof(IsReadErrorState));
                }
            }
        }

        /// <summary>
        /// True when a head is prioritized, the configuration service does not flag it invalid, and
        /// no read is running. Example: a liquid head whose read is still in progress gives false
        /// until SetViewState(HeadDataAvailable) clears IsReadingHeadState.
        /// </summary>
        public Boolean IsHeadDataAvailable
        {
            get
            {
                var dosingHeadExists = _manageDosingHeadDataGuiService.PrioritizedDosingHead != null;
                var isNonQualifiedValidHead = dosingHeadExists && !_dosingHeadConfigurationService.IsDosingHeadInvalid;
                return (isNonQualifiedValidHead && !IsReadingHeadState);
            }
        }

        /// <summary>
        /// Like the other head-type checks, this returns false when no head is prioritized, so all
        /// of them are false in the wait state.
        /// </summary>
        public Boolean IsPowderHead
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && connectedDosingHead.DosingHeadType == DosingHeadType.Powder;
            }
        }

        public Boolean IsPowderTestHead
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && connectedDosingHead.DosingHeadType == DosingHeadType.PowderTest;
            }
        }

        /// <summary>
        /// Covers both powder variants; unlike IsPowderOrLiquidHead, it includes PowderTest.
        /// </summary>
        public Boolean IsHeadWithPowder
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && (connectedDosingHead.DosingHeadType == DosingHeadType.Powder || connectedDosingHead.DosingHeadType == DosingHeadType.PowderTest);
            }
        }

        public Boolean IsLiquidHead
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && connectedDosingHead.DosingHeadType == DosingHeadType.Liquid;
            }
        }

        /// <summary>
        /// Excludes PowderTest, so edit, copy and print all stay unavailable for powder test heads.
        /// </summary>
        public Boolean IsPowderOrLiquidHead
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && (connectedDosingHead.DosingHeadType == DosingHeadType.Powder || connectedDosingHead.DosingHeadType == DosingHeadType.Liquid);
            }
        }

        /// <summary>
        /// True for the three head types whose data is read. Any other type, shown through
        /// SetHeadWithoutContentToShow, gives false.
        /// </summary>
        public Boolean IsHeadWithContent
        {
            get
            {
                var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                return connectedDosingHead != null && (connectedDosingHead.DosingHeadType == DosingHeadType.Powder || connectedDosingHead.DosingHeadType == DosingHeadType.Liquid || connectedDosingHead.DosingHeadType == DosingHeadType.PowderTest);
            }
        }

        /// <summary>
        /// Example: a powder head is read, the user may perform EditHeads, and LabXPermissions is
        /// an empty non-null list. The first part is true, but Contains(Permission.Visible) is
        /// false, so editing is disabled. With LabXPermissions null, the result is true.
        /// </summary>
        public Boolean IsEditEnabled
        {
            get
            {
                var isEnabled = IsHeadDataAvailable
                                && BlUtilities.Authorization.IsPermitted(Operation.EditHeads)
                                && IsPowderOrLiquidHead;
                if (LabXPermissions != null)
                    isEnabled = isEnabled && LabXPermissions.Contains(Permission.Visible);
                return isEnabled;
            }
        }

        /// <summary>
        /// Uses the same rule as IsEditEnabled. Copying also requires the EditHeads operation and,
        /// when LabX permissions are set, Permission.Visible.
        /// </summary>
        public Boolean IsCopyEnabled
        {
            get
            {
                var isEnabled = IsHeadDataAvailable
                                && BlUtilities.Authorization.IsPermitted(Operation.EditHeads)
                                && IsPowderOrLiquidHead;
                if (LabXPermissions != null)
                    isEnabled = isEnabled && LabXPermissions.Contains(Permission.Visible);
                return isEnabled;
            }
        }

        /// <summary>
        /// Needs no user permission, but is false in LabX operation mode. Example: a liquid head is
        /// shown with IsLabXOperationMode true; printing is off even if editing is allowed.
        /// </summary>
        public Boolean IsPrintEnabled
        {
            get
            {
                var isEnabled = IsHeadDataAvailable && IsPowderOrLiquidHead && !IsLabXOperationMode;
                return isEnabled;
            }
        }

        /// <summary>
        /// The setter raises no change event. IsPrintEnabled picks up a new value only when its own
        /// change is raised again, for example by UpdateVisibilityProperties during OnEnterContext.
        /// </summary>
        public Boolean IsLabXOperationMode
        {
            get { return _isLabXOperationMode; }
            set { _isLabXOperationMode = value; }
        }


        #region [DosingHeadSubstanceData]

        /// <summary>
        /// The string setters below follow one pattern: they raise the change only when the new
        /// value differs by ordinal string equality. Reassigning the same text on a reload
        /// therefore raises nothing.
        /// </summary>
        public String SubstanceName
        {
            get { return _substanceName; }
            set
            {
                if (_substanceName != value)
                {
                    _substanceName = value;
                    OnPropertyChanged(nameof(SubstanceName));
                }
            }
        }

        /// <summary>
        /// The Is*Valid properties read _validationErrors, which only ValidateSubstanceData
        /// replaces. Their changes are raised together at the end of SetSubstanceData.
        /// </summary>
        public Boolean IsSubstanceNameValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.NoSubstanceName); }
        }

        public String LotId
        {
            get { return _lotId; }
            set
            {
                if (_lotId != value)
                {
                    _lotId = value;
                    OnPropertyChanged(nameof(LotId));
                }
            }
        }

        public String Id1Value
        {
            get { return _id1Value; }
            set
            {
                if (_id1Value != value)
                {
                    _id1Value = value;
                    OnPropertyChanged(nameof(Id1Value));
                }
            }
        }

        public String Id2Value
        {
            get { return _id2Value; }
            set
            {
                if (_id2Value != value)
                {
                    _id2Value = value;
                    OnPropertyChanged(nameof(Id2Value));
                }
            }
        }


        public String Id3Value
        {
            get { return _id3Value; }
            set
            {
                if (_id3Value != value)
                {
                    _id3Value = value;
                    OnPropertyChanged(nameof(Id3Value));
                }
            }
        }

        public String Id1Name
        {
            get { return _id1Name; }
            set
            {
                if (_id1Name != value)
                {
                    _id1Name = value;
                    OnPropertyChanged(nameof(Id1Name));
                }
            }
        }

        public String Id2Name
        {
            get { return _id2Name; }
            set
            {
                if (_id2Name != value)
                {
                    _id2Name = value;
                    OnPropertyChanged(nameof(Id2Name));
                }
            }
        }


        public String Id3Name
        {
            get { return _id3Name; }
            set
            {
                if (_id3Name != value)
                {
                    _id3Name = value;
                    OnPropertyChanged(nameof(Id3Name));
                }
            }
        }

        /// <summary>
        /// Holds the formatted date; whether the row is shown depends on IsExpiryDateVisible, which
        /// SetSubstanceData sets from the raw DateTime.
        /// </summary>
        public String ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                if (_expiryDate != value)
                {
                    _expiryDate = value;
                    OnPropertyChanged(nameof(ExpiryDate));
                }
            }
        }

        /// <summary>
        /// False when validation reported NoExpiryDate for the current head.
        /// </summary>
        public Boolean IsExpiryDateValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.NoExpiryDate); }
        }

        public String FillingDate
        {
            get { return _fillingDate; }
            set
            {
                if (_fillingDate != value)
                {
                    _fillingDate = value;
                    OnPropertyChanged(nameof(FillingDate));
                }
            }
        }
        public String MolarMass
        {
            get { return _molarMass; }
            set
            {
                if (_molarMass != value)
                {
                    _molarMass = value;
                    OnPropertyChanged(nameof(MolarMass));
                }
            }
        }

        /// <summary>
        /// Reflects the NoMolarWeight error from the last validation, not the text currently held
        /// in MolarMass.
        /// </summary>
        public Boolean IsMolarMassValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.NoMolarWeight); }
        }

        public String Purity
        {
            get { return _purity; }
            set
            {
                if (_purity != value)
                {
                    _purity = value;
                    OnPropertyChanged(nameof(Purity));
                }
            }
        }

        public String Density
        {
            get { return _density; }
            set
            {
                if (_density != value)
                {
                    _density = value;
                    OnPropertyChanged(nameof(Density));
                }
            }
        }

        /// <summary>
        /// Reflects the NoDensity error. Validation runs for every head type, so for powder heads
        /// this depends on what the validator reports.
        /// </summary>
        public Boolean IsDensityValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.NoDensity); }
        }

        public String RemainingQuantity
        {
            get { return _remainingQuantity; }
            set
            {
                if (_remainingQuantity != value)
                {
                    _remainingQuantity = value;
                    OnPropertyChanged(nameof(RemainingQuantity));
                }
            }
        }
        /// <summary>
        /// Backed by _isRemainingQuantityVisible. Only powder substance data with a non-zero
        /// filled-up quantity sets it to true.
        /// </summary>
        public Boolean IsRemainingPowderQuantityVisible
        {
            get { return _isRemainingQuantityVisible; }
            set
            {
                if (_isRemainingQuantityVisible != value)
                {
                    _isRemainingQuantityVisible = value;
                    OnPropertyChanged(nameof(IsRemainingPowderQuantityVisible));
                }
            }
        }
        /// <summary>
        /// Also raises AreHeadDatesVisible, because that property is derived from both date flags.
        /// </summary>
        public Boolean IsExpiryDateVisible
        {
            get { return _isExpiryDateVisible; }
            set
            {
                if (_isExpiryDateVisible != value)
                {
                    _isExpiryDateVisible = value;
                    OnPropertyChanged(nameof(IsExpiryDateVisible));
                    OnPropertyChanged(nameof(AreHeadDatesVisible));

                }
            }
        }
        /// <summary>
        /// Like IsExpiryDateVisible, also raises AreHeadDatesVisible.
        /// </summary>
        public Boolean IsFillingDateVisible
        {
            get { return _isFillingDateVisible; }
            set
            {
                if (_isFillingDateVisible != value)
                {
                    _isFillingDateVisible = value;
                    OnPropertyChanged(nameof(IsFillingDateVisible));
                    OnPropertyChanged(nameof(AreHeadDatesVisible));

                }
            }
        }

        /// <summary>
        /// Example: an expiry date left at DateTime.MinValue and a real filling date gives true.
        /// With both dates at MinValue, the result is false.
        /// </summary>
        public Boolean AreHeadDatesVisible
        {
            get { return IsExpiryDateVisible || IsFillingDateVisible; }
        }
        /// <summary>
        /// Set true only for non-powder substance data with a non-zero filled-up quantity.
        /// SetHeadWithoutContentToShow sets it false.
        /// </summary>
        public Boolean IsRemainingLiquidQuantityVisible
        {
            get { return _isRemainingLiquidQuantityVisible; }
            set
            {
                if (_isRemainingLiquidQuantityVisible != value)
                {
                    _isRemainingLiquidQuantityVisible = value;
                    OnPropertyChanged(nameof(IsRemainingLiquidQuantityVisible));
                }
            }
        }

        /// <summary>
        /// Reflects the NoRemainingQuantity error from the last validation.
        /// </summary>
        public Boolean IsRemainingQuantityValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.NoRemainingQuantity); }
        }


        public String RemainingDoses
        {
            get { return _remainingDoses; }
            set
            {
                if (_remainingDoses != value)
                {
                    _remainingDoses = value;
                    OnPropertyChanged(nameof(RemainingDoses));
                }
            }
        }

        public String DoseLimit
        {
            get { return _doseLimit; }
            set
            {
                if (_doseLimit != value)
                {
                    _doseLimit = value;
                    OnPropertyChanged(nameof(DoseLimit));
                }
            }
        }

        public String NumberOfDosagesTotal
        {
            get { return _numberOfDosagesTotal; }
            set
            {
                if (_numberOfDosagesTotal != value)
                {
                    _numberOfDosagesTotal = value;
                    OnPropertyChanged(nameof(NumberOfDosagesTotal));
                }
            }
        }

        /// <summary>
        /// True only for powder substance data with a non-zero dosing limit. Liquid data hides the
        /// counters without clearing their strings.
        /// </summary>
        public Boolean AreDosingCountersVisible
        {
            get { return _areDosingCountersVisible; }
            set
            {
                if (_areDosingCountersVisible != value)
                {
                    _areDosingCountersVisible = value;
                    OnPropertyChanged(nameof(AreDosingCountersVisible));
                }
            }
        }

        /// <summary>
        /// Reflects the InvalidDosingLimit error; DoseLimit itself is shown regardless.
        /// </summary>
        public Boolean IsDoseLimitValid
        {
            get { return !_validationErrors.Contains(DosingWorkflowValidationError.InvalidDosingLimit); }
        }

        /// <summary>
        /// Translated on every get from the raw flag. Before any powder read, the flag is false, so
        /// the inactive text is shown.
        /// </summary>
        public String TappingDuringDosing
        {
            get
            {
                if (!_tapDuringDosing)
                    return LocalizationHelper.Translate("{ManageDosingHeadSettingInactive}");
                return LocalizationHelper.Translate("{ManageDosingHeadSettingActive}");
            }
        }

        public String TappingBeforeDosing
        {
            get
            {
                if (!_tapBeforeDosing)
                    return LocalizationHelper.Translate("{ManageDosingHeadSettingInactive}");
                return LocalizationHelper.Translate("{ManageDosingHeadSettingActive}");
            }
        }

        /// <summary>
        /// Set only by ShowLiquidDosingHeadData; the other head types do not touch it.
        /// </summary>
        public String PumpPressure
        {
            get { return _pumpPressure; }
            set
            {
                if (_pumpPressure != value)
                {
                    _pumpPressure = value;
                    OnPropertyChanged(nameof(PumpPressure));
                }
            }
        }

        public String HeadType
        {
            get { return _headType; }
            set
            {
                if (_headType != value)
                {
                    _headType = value;
                    OnPropertyChanged(nameof(HeadType));
                }
            }
        }

        public String HeadId
        {
            get { return _headId; }
            set
            {
                if (_headId != value)
                {
                    _headId = value;
                    OnPropertyChanged(nameof(HeadId));
                }
            }
        }

        #endregion [DosingHeadSubstanceData]

        /// <summary>
        /// These attachment flags are set only by SetDosingHeadAttachedProperties, during the
        /// reading state, and are cleared on leave.
        /// </summary>
        public Boolean IsDosingHeadAttachedToDosingModule
        {
            get { return _isDosingHeadAttachedToDosingModule; }
            private set
            {
                if (_isDosingHeadAttachedToDosingModule != value)
                {
                    _isDosingHeadAttachedToDosingModule = value;
                    OnPropertyChanged(nameof(IsDosingHeadAttachedToDosingModule));
                }
            }
        }

        public Boolean IsDosingHeadAttachedToEasyScan
        {
            get { return _isDosingHeadAttachedToEasyScan; }
            private set
            {
                if (_isDosingHeadAttachedToEasyScan != value)
                {
                    _isDosingHeadAttachedToEasyScan = value;
                    OnPropertyChanged(nameof(IsDosingHeadAttachedToEasyScan));
                }
            }
        }

        public Boolean IsWaitingForHeadOnDosingModule
        {
            get { return _isWaitingForHeadOnDosingModule; }
            private set
            {
                if (_isWaitingForHeadOnDosingModule != value)
                {
                    _isWaitingForHeadOnDosingModule = value;
                    OnPropertyChanged(nameof(IsWaitingForHeadOnDosingModule));
                }
            }
        }

        public Boolean IsWaitingForHeadOnEasyScan
        {
            get { return _isWaitingForHeadOnEasyScan; }
            private set
            {
                if (_isWaitingForHeadOnEasyScan != value)
                {
                    _isWaitingForHeadOnEasyScan = value;
                    OnPropertyChanged(nameof(IsWaitingForHeadOnEasyScan));
                }
            }
        }

        /// <summary>
        /// Raised with a literal name instead of nameof, so renaming the property also requires
        /// changing that string.
        /// </summary>
        public Boolean IsWaitingForHeadOnDosingModuleOrEasyScan
        {
            get { return _isWaitingForHeadOnDosingModuleOrEasyScan; }
            private set
            {
                if (_isWaitingForHeadOnDosingModuleOrEasyScan != value)
                {
                    _isWaitingForHeadOnDosingModuleOrEasyScan = value;
                    OnPropertyChanged("IsWaitingForHeadOnDosingModuleOrEasyScan");
                }
            }
        }

        /// <summary>
        /// Set by UpdateWaitForHeadIllustration whenever a wait case needs the external reader and
        /// it is not connected.
        /// </summary>
        public Boolean IsEasyScanDisconnected
        {
            get { return _isEasyScanDisconnected; }
            private set
            {
                if (_isEasyScanDisconnected != value)
                {
                    _isEasyScanDisconnected = value;
                    OnPropertyChanged(nameof(IsEasyScanDisconnected));
                }
            }
        }

        #endregion [Properties]

        #region [Methods]

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The default covers the case of no prioritized head, in which the view waits.
            var viewState = ViewState.WaitForHead;
            var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
            if (connectedDosingHead != null)
            {
                // The reading state is chosen before the read is started. The read's completion
                // later requests HeadDataAvailable or ReadError, which replaces it.
                viewState = ViewState.ReadingHeadData;
                if (connectedDosingHead.DosingHeadType == DosingHeadType.Powder)
                {
                    LoadPowderHeadData(connectedDosingHead.HeadId);
                }
                else if (connectedDosingHead.DosingHeadType == DosingHeadType.PowderTest)
                {
                    LoadPowderTestHeadData(connectedDosingHead.HeadId);
                }
                else if (connectedDosingHead.DosingHeadType == DosingHeadType.Liquid)
                {
                    LoadLiquidHeadData(connectedDosingHead.HeadId);
                }
                else
                {
                    // Other head types have nothing to read, so their ID and type designation are
                    // shown at once.
                    viewState = ViewState.HeadDataAvailable;
                    SetHeadWithoutContentToShow(connectedDosingHead);
                }
            }

            // Both calls hand their work to the GUI worker rather than changing the bound flags
            // here.
            SetViewState(viewState);
            UpdateVisibilityProperties();
            // Set before the handlers are subscribed, so the prioritized-head handler reads full
            // data from the first event it receives.
            _isViewVisible = true;

            // Only the Dialog and LabXDialog scopes show a view, each with its own view key. Any
            // other scope shows nothing here.
            if (ScopeKey == ScopeKeys.Dialog)
                ShowView(ViewKeys.PopupViewHeadData, navigationTicket);
            else if (ScopeKey == ScopeKeys.LabXDialog)
                ShowView(ViewKeys.LabXPopupViewHeadData, navigationTicket);


            // Subscribed last here and removed first in OnLeaveContext, so the handlers are
            // attached only while the context is entered.
            _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged += OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;
            _dosingHeadConfigurationService.ExternalReaderConnectionStateChanged += OnDosingHeadConfigurationServiceExternalReaderConnectionStateChanged;
        }

        /// <summary>
        /// Clears the cached data, so printing then receives null, and hides the quantity and date
        /// rows. Only the ID and type come from the descriptor; HeadId is taken from HeadUid, not
        /// from the Guid HeadId used for reads.
        /// </summary>
        private void SetHeadWithoutContentToShow(DosingHeadDescriptor connectedDosingHead)
        {
            _dosingHeadProductionData = null;
            _dosingHeadSubstanceData = null;
            IsRemainingLiquidQuantityVisible = false;
            IsRemainingPowderQuantityVisible = false;
            IsExpiryDateVisible = false;
            IsFillingDateVisible = false;
            // Null is accepted because the prioritized-head handler calls this from a deferred
            // task that re-reads the service, and by then the head may be gone.
            if (connectedDosingHead != null)
            {
                HeadId = connectedDosingHead.HeadUid;
                HeadType = connectedDosingHead.HeadTypeDesignation;
            }
        }

        /// <summary>
        /// Unsubscribes before resetting, so no event raised after this point can set the flags
        /// again. The reset runs directly, not through the GUI worker.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged -= OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;
            _dosingHeadConfigurationService.ExternalReaderConnectionStateChanged -= OnDosingHeadConfigurationServiceExternalReaderConnectionStateChanged;
            _isViewVisible = false;
            ResetAllViewStateRelatedProperties();
            if (ScopeKey == ScopeKeys.Dialog)
                HideView(ViewKeys.PopupViewHeadData, navigationTicket);
            else if (ScopeKey == ScopeKeys.LabXDialog)
                HideView(ViewKeys.LabXPopupViewHeadData, navigationTicket);
        }

        /// <summary>
        /// Leaves the context of the scope hosting this popup, then invokes the optional callback,
        /// which therefore runs after LeaveContext returns.
        /// </summary>
        private void HandleClosePopupCommand()
        {
            NavigationRoot.LeaveContext(ScopeKey);
            CloseViewCallback?.Invoke();
        }

        /// <summary>
        /// Opens the copy context in the same scope that hosts this popup. The command is meant to
        /// be used while IsCopyEnabled is true.
        /// </summary>
        private void HandleCopyHeadDataCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKey, ContextKeys.PopupCopyHeadData);
        }

        /// <summary>
        /// Opens the edit context in the same scope, in the same way as the copy command.
        /// </summary>
        private void HandleEditHeadDataCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKey, ContextKeys.PopupEditHeadData);
        }

        /// <summary>
        /// Switches to the print sub-view with an empty ticket. BackToManageViewCommand and a
        /// change of prioritized head bring the data view back.
        /// </summary>
        private void HandleShowPrintHeadDataCommand()
        {
            if (ScopeKey == ScopeKeys.Dialog)
                ShowView(ViewKeys.PopupPrintDosingHeadData, NavigationTicket.EmptyTicket);
            else if (ScopeKey == ScopeKeys.LabXDialog)
                ShowView(ViewKeys.LabXPopupPrintDosingHeadData, NavigationTicket.EmptyTicket);
        }

        /// <summary>
        /// The as-cast picks the print overload at compile time. Liquid heads use the liquid
        /// overload; all others, including powder test heads, use the powder one. If the cached
        /// data has another type or is null, the argument is null.
        /// </summary>
        private void HandlePrintHeadDataLabelCommand()
        {
            if (IsLiquidHead)
                _dosingHeadDataGuiService.PrintLabel(_dosingHeadSubstanceData as LiquidDosingHeadSubstanceData, _dosingHeadProductionData);
            else
                _dosingHeadDataGuiService.PrintLabel(_dosingHeadSubstanceData as PowderDosingHeadSubstanceData, _dosingHeadProductionData);
        }

        /// <summary>
        /// Selects the overload the same way as the label command, but prints the report.
        /// </summary>
        private void HandlePrintHeadDataProtocolCommand()
        {
            if (IsLiquidHead)
                _dosingHeadDataGuiService.PrintReport(_dosingHeadSubstanceData as LiquidDosingHeadSubstanceData, _dosingHeadProductionData);
            else
                _dosingHeadDataGuiService.PrintReport(_dosingHeadSubstanceData as PowderDosingHeadSubstanceData, _dosingHeadProductionData);
        }

        /// <summary>
        /// Shows the data view again for the current scope. The prioritized-head handler also calls
        /// this, so a head change always leaves the print sub-view.
        /// </summary>
        private void HandleBackToManageViewCommand()
        {
            if (ScopeKey == ScopeKeys.Dialog)
                ShowView(ViewKeys.PopupViewHeadData, NavigationTicket.EmptyTicket);
            else if (ScopeKey == ScopeKeys.LabXDialog)
                ShowView(ViewKeys.LabXPopupViewHeadData, NavigationTicket.EmptyTicket);
        }

        /// <summary>
        /// Raised by the service, and run outside the GUI worker until the calls below hand work to
        /// it. Uses the ID and type carried in args for the reads.
        /// </summary>
        private void OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged(Object sender, PrioritizedDosingHeadChangedEventArgs args)
        {
            // Returns to the data view first, so the print sub-view does not stay open for the old
            // head while the new one is shown.
            _guiWorker.DoTask(HandleBackToManageViewCommand);
            ViewState viewState;
            // A null HeadType means that no head is prioritized any more.
            if (args.HeadType != null)
            {
                viewState = ViewState.ReadingHeadData;
                // A full read runs only while the view is visible. Otherwise, and for head types
                // with no content, the else branch shows only ID and type and marks the data as
                // available.
                if (_isViewVisible && args.HeadType == DosingHeadType.Powder)
                {
                    LoadPowderHeadData(args.HeadId);
                }
                else if (_isViewVisible && args.HeadType == DosingHeadType.PowderTest)
                {
                    LoadPowderTestHeadData(args.HeadId);
                }
                else if (_isViewVisible && args.HeadType == DosingHeadType.Liquid)
                {
                    LoadLiquidHeadData(args.HeadId);
                }
                else
                {
                    viewState = ViewState.HeadDataAvailable;
                    // Reads the descriptor from the service inside the task instead of from args,
                    // so it sees the head current when the task runs.
                    _guiWorker.DoTask(() =>
                    {
                        var connectedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;
                        SetHeadWithoutContentToShow(connectedDosingHead);
                    });
                }
            }
            else
            {
                // SetViewState ignores this request while a read error is shown.
                viewState = ViewState.WaitForHead;
            }
            SetViewState(viewState);
            UpdateVisibilityProperties();
        }

        /// <summary>
        /// Recomputes only the wait illustration, in whatever state the view is in. The next
        /// SetViewState clears those flags again before it applies its own state.
        /// </summary>
        private void OnDosingHeadConfigurationServiceExternalReaderConnectionStateChanged(Object sender, ExternalReaderConnectionStateChangedEventArgs args)
        {
            _guiWorker.DoTask(UpdateWaitForHeadIllustration);
        }


        #region [DosingHeadData]

        /// <summary>
        /// The service reports through a callback. A completed result goes to
        /// ShowPowderDosingHeadData. A not-completed result goes to HandleHeadDataReadError, with
        /// the service method's name for the log message.
        /// </summary>
        private void LoadPowderHeadData(Guid headId)
        {
            _dosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing(headId, readPowderDosingHeadDataResult =>
            {
                readPowderDosingHeadDataResult.HandleWithNotCompleted(completedResult =>
                {
                    ShowPowderDosingHeadData(completedResult.Result);
                }, failedResult =>
                {
                    HandleHeadDataReadError(failedResult, nameof(IDosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing));
                });
            });
        }

        /// <summary>
        /// Runs as one GUI worker task. Validation must come before SetSubstanceData, because that
        /// method raises the Is*Valid changes that read the newly set _validationErrors.
        /// </summary>
        private void ShowPowderDosingHeadData(PowderDosingHeadDataForViewingData powderDosingHeadData)
        {
            _guiWorker.DoTask(() =>
            {
                ValidateSubstanceData(powderDosingHeadData.SubstanceData);
                SetSubstanceData(powderDosingHeadData.SubstanceData);
                SetProductionData(powderDosingHeadData.ProductionData);
                // The cast throws InvalidCastException if the parameters are not
                // ParamAlgorithmPowder. TapBeforeDosing is read through the base type without a
                // cast.
                _tapDuringDosing = ((ParamAlgorithmPowder)powderDosingHeadData.AlgorithmParameterData).AutoTapper;
                _tapBeforeDosing = powderDosingHeadData.AlgorithmParameterData.TapBeforeDosing;
                OnPropertyChanged(nameof(TappingDuringDosing));
                OnPropertyChanged(nameof(TappingBeforeDosing));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
                // Setting HeadDataAvailable clears IsReadingHeadState, whose setter also raises
                // the edit, copy and print changes.
                SetViewState(ViewState.HeadDataAvailable);
                // The warning is shown after the data and state are set. Its close handler falls
                // back to the wait state if the head's data is no longer available.
                if (powderDosingHeadData.IsInvalid)
                    ShowInvalidDosingHeadDataMessageBox();
            });
        }

        /// <summary>
        /// Follows the same flow as LoadPowderHeadData, through the powder test read. The result
        /// uses the same data type as powder.
        /// </summary>
        private void LoadPowderTestHeadData(Guid headId)
        {
            _dosingHeadConfigurationService.ReadPowderTestDosingHeadDataForViewing(headId, readPowderTestDosingHeadDataResult =>
            {
                readPowderTestDosingHeadDataResult.HandleWithNotCompleted(completedResult =>
                {
                    ShowPowderTestDosingHeadData(completedResult.Result);
                }, failedResult =>
                {
                    HandleHeadDataReadError(failedResult, nameof(IDosingHeadConfigurationService.ReadPowderTestDosingHeadDataForViewing));
                });
            });
        }

        /// <summary>
        /// Handles powder test data exactly as powder data, including the cast of the algorithm
        /// parameters to ParamAlgorithmPowder.
        /// </summary>
        private void ShowPowderTestDosingHeadData(PowderDosingHeadDataForViewingData powderDosingHeadData)
        {
            _guiWorker.DoTask(() =>
            {
                ValidateSubstanceData(powderDosingHeadData.SubstanceData);
                SetSubstanceData(powderDosingHeadData.SubstanceData);
                SetProductionData(powderDosingHeadData.ProductionData);
                _tapDuringDosing = ((ParamAlgorithmPowder)powderDosingHeadData.AlgorithmParameterData).AutoTapper;
                _tapBeforeDosing = powderDosingHeadData.AlgorithmParameterData.TapBeforeDosing;
                OnPropertyChanged(nameof(TappingDuringDosing));
                OnPropertyChanged(nameof(TappingBeforeDosing));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
                SetViewState(ViewState.HeadDataAvailable);
                if (powderDosingHeadData.IsInvalid)
                    ShowInvalidDosingHeadDataMessageBox();
            });
        }

        /// <summary>
        /// Turns a failed or canceled read into the ReadError state and logs failures together with
        /// the name of the service call.
        /// </summary>
        private void HandleHeadDataReadError(AsyncResult notCompletedResult, String failedCall)
        {
            try
            {
                // Rethrowing lets the catch filter by type. Only SpectraException and its
                // subclasses are handled here; any other exception type propagates out of this
                // method.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                // A canceled read is not logged, but it still ends in ReadError.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
                }
                SetViewState(ViewState.ReadError);
            }
        }

        /// <summary>
        /// Follows the same flow as the powder read, using the liquid read and
        /// ShowLiquidDosingHeadData.
        /// </summary>
        private void LoadLiquidHeadData(Guid headId)
        {
            _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(headId, readPowderDosingHeadDataResult =>
            {
                readPowderDosingHeadDataResult.HandleWithNotCompleted(completedResult =>
                {
                    ShowLiquidDosingHeadData(completedResult.Result);
                }, failedResult =>
                {
                    HandleHeadDataReadError(failedResult, nameof(IDosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing));
                });
            });
        }

        /// <summary>
        /// Runs as one GUI worker task. Like the powder path, it validates before SetSubstanceData,
        /// then adds the density and pump pressure, which exist only for liquids.
        /// </summary>
        private void ShowLiquidDosingHeadData(LiquidDosingHeadDataForViewingData liquidDosingHeadData)
        {
            _guiWorker.DoTask(() =>
            {
                ValidateSubstanceData(liquidDosingHeadData.SubstanceData);
                SetSubstanceData(liquidDosingHeadData.SubstanceData);
                // Formatted with the invariant culture, so 1.05 is written as 1.05 even under a UI
                // culture that uses a decimal comma. A null density shows "---". Because this runs
                // after SetSubstanceData, the density of the previous head is overwritten.
                Density = liquidDosingHeadData.SubstanceData.Density != null
                    ? String.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{ManageDosingHeadDensityFormat}"), liquidDosingHeadData.SubstanceData.Density)
                    : "---";
                SetProductionData(liquidDosingHeadData.ProductionData);
                // The weight helper formats the raw pump pressure, and the translated format
                // string then wraps that text.
                var pumpPressure = WeightHelper.GetFormattedWeight(liquidDosingHeadData.AlgorithmParameterData.PumpPressure, 1);
                PumpPressure = String.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{ManageDosingHeadPumpPressureFormat}"), pumpPressure);
                OnPropertyChanged(nameof(IsHeadDataAvailable));
                SetViewState(ViewState.HeadDataAvailable);
                if (liquidDosingHeadData.IsInvalid)
                    ShowInvalidDosingHeadDataMessageBox();
            });
        }

        /// <summary>
        /// Chooses the validation target from the running workflow and replaces _validationErrors
        /// with the validator's result for the given substance data.
        /// </summary>
        private void ValidateSubstanceData(DosingHeadSubstanceData substanceData)
        {
            DosingValidationTarget validationTarget = null;
            // Without an activated weighing task, the target stays null and the validator runs
            // without a target.
            if (_weighingTaskService.IsActivated)
            {
                var dosingWorkflow = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;
                // The target is read under ServiceLock. The dosing item workflow takes precedence,
                // and the sample changer workflow is used only when the current item workflow is
                // not a dosing one.
                using (new LockScope(ServiceLock.Instance))
                {
                    if (dosingWorkflow != null)
                    {
                        validationTarget = dosingWorkflow.ValidationTarget;
                    }
                    else
                    {
                        var sampleChangerWorkflow = _weighingTaskService.CurrentSampleChangerWorkflow;
                        if (sampleChangerWorkflow != null)
                            validationTarget = sampleChangerWorkflow.ValidationTarget;
                    }
                }
            }
            // Replaces the previous head's errors instead of merging them, so the valid flags
            // describe only the head just read.
            _validationErrors = DosingDataValidator.ValidateDosingHeadSubstanceData(validationTarget, substanceData, new DosingHeadDataValidator());
        }

        /// <summary>
        /// Close is the only work action. The box has a warning icon and one line of translated
        /// text.
        /// </summary>
        private void ShowInvalidDosingHeadDataMessageBox()
        {
            _messageBoxGuiService.ShowSmallMessageBox(LocalizationHelper.Translate("{PopupInvalidDosingHeadDataFormatTitle}"), MessageBoxIcon.Warning, null, new List<Workaction> { Workaction.Close }
                                                    , new[] {
                                                            new TextArea(new TextElement(LocalizationHelper.Translate("{PopupInvalidDosingHeadDataFormatText}"), 1, TextStyle.Normal)),
                                                        }, wa =>
                                                        {
                                                            // Runs when the box is closed. If no valid head data
                                                            // is available by then, for example because the head
                                                            // is no longer prioritized, the view returns to the
                                                            // wait state and refreshes its derived flags.
                                                            if (!IsHeadDataAvailable)
                                                            {
                                                                SetViewState(ViewState.WaitForHead);
                                                                UpdateVisibilityProperties();
                                                            }
                                                        });
        }

        /// <summary>
        /// Caches the data for printing and fills the bound strings. It must run after
        /// ValidateSubstanceData, because its closing valid-flag changes read the new errors.
        /// </summary>
        private void SetSubstanceData(DosingHeadSubstanceData substanceData)
        {
            _dosingHeadSubstanceData = substanceData;
            SubstanceName = substanceData.SubstanceName;
            LotId = substanceData.LotId;
            Id1Name = substanceData.Id1Name;
            Id2Name = substanceData.Id2Name;
            Id3Name = substanceData.Id3Name;
            Id1Value = substanceData.Id1Value;
            Id2Value = substanceData.Id2Value;
            Id3Value = substanceData.Id3Value;
            // The date strings are always set, but DateTime.MinValue marks an unset date and hides
            // its row. Example: an ExpiryDate of MinValue gives IsExpiryDateVisible false.
            ExpiryDate = substanceData.ExpiryDate.ToDateString();
            IsExpiryDateVisible = (substanceData.ExpiryDate != DateTime.MinValue) ? true : false;
            FillingDate = substanceData.HeadFillingDate.ToDateString();
            IsFillingDateVisible = (substanceData.HeadFillingDate != DateTime.MinValue) ? true : false;
            // Formatted with the invariant culture through a translated format string. A null
            // value shows "---" instead.
            MolarMass = substanceData.MolarMass != null
                ? String.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{ManageDosingHeadMolarMassFormat}"), substanceData.MolarMass)
                : "---";
            Purity = substanceData.Purity != null
                ? String.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{ManageDosingHeadPurityFormat}"), substanceData.Purity)
                : "---";
            // Get formatted RemainingQuantity
            RemainingQuantity = substanceData.RemainingQuantityWithUnit.GetFormattedWeightWithoutTrailingZeroes();
            // Powder substance data sets the powder quantity row and the dosing counters. Any
            // other substance data takes the liquid branch.
            var powderSubstanceData = substanceData as PowderDosingHeadSubstanceData;
            if (powderSubstanceData != null)
            {
                // Example: a FilledUpQuantity of 0 hides the row, while any non-zero value such as
                // 2.5 shows it.
                IsRemainingPowderQuantityVisible = (substanceData.FilledUpQuantity == 0) ? false : true;
                IsRemainingLiquidQuantityVisible = false;
                // A null RemainingDosages gives an empty string, not "---".
                RemainingDoses = powderSubstanceData.RemainingDosages != null
                    ? powderSubstanceData.RemainingDosages.Value.ToString(CultureInfo.InvariantCulture)
                    : String.Empty;
                NumberOfDosagesTotal = powderSubstanceData.NumberOfDosages.ToString(CultureInfo.InvariantCulture);
                DoseLimit = powderSubstanceData.DosingLimit.ToString(CultureInfo.InvariantCulture);
                // Example: DosingLimit 50 and NumberOfDosages 12 give DoseLimit "50",
                // NumberOfDosagesTotal "12", and visible counters. A DosingLimit of 0 hides them.
                AreDosingCountersVisible = powderSubstanceData.DosingLimit != 0;
            }
            else
            {
                // The counter strings are left unchanged in this branch; they stay hidden because
                // AreDosingCountersVisible is false.
                IsRemainingLiquidQuantityVisible = (substanceData.FilledUpQuantity == 0) ? false : true;
                IsRemainingPowderQuantityVisible = false;
                AreDosingCountersVisible = false;
            }
            // The valid flags are computed properties without setters, so their changes are raised
            // here once the new errors and values are in place.
            OnPropertyChanged(nameof(IsSubstanceNameValid));
            OnPropertyChanged(nameof(IsExpiryDateValid));
            OnPropertyChanged(nameof(IsRemainingQuantityValid));
            OnPropertyChanged(nameof(IsDoseLimitValid));
            OnPropertyChanged(nameof(IsMolarMassValid));
            OnPropertyChanged(nameof(IsDensityValid));
        }

        /// <summary>
        /// Caches the production data for printing. HeadId here is the production data's string,
        /// while SetHeadWithoutContentToShow uses the descriptor's HeadUid.
        /// </summary>
        private void SetProductionData(DosingHeadProductionData productionData)
        {
            _dosingHeadProductionData = productionData;
            HeadType = productionData.HeadTypeName;
            HeadId = productionData.HeadId;
        }

        #endregion


        /// <summary>
        /// Raises, in one GUI worker task, the changes for every derived visibility and enablement
        /// property. It is called after a state or head change, because those properties have no
        /// setters to raise them.
        /// </summary>
        private void UpdateVisibilityProperties()
        {
            _guiWorker.DoTask(() =>
            {
                OnPropertyChanged(nameof(IsWaitingForHeadOnDosingModule));
                OnPropertyChanged(nameof(IsWaitingForHeadOnEasyScan));
                OnPropertyChanged(nameof(IsEasyScanDisconnected));
                OnPropertyChanged(nameof(IsHeadWithContent));
                OnPropertyChanged(nameof(AreHeadDatesVisible));
                OnPropertyChanged(nameof(IsPowderHead));
                OnPropertyChanged(nameof(IsLiquidHead));
                OnPropertyChanged(nameof(IsPowderOrLiquidHead));
                OnPropertyChanged(nameof(IsPowderTestHead));
                OnPropertyChanged(nameof(IsHeadWithPowder));
                OnPropertyChanged(nameof(IsRemainingLiquidQuantityVisible));
                OnPropertyChanged(nameof(IsRemainingPowderQuantityVisible));
                OnPropertyChanged(nameof(IsHeadDataAvailable));
                OnPropertyChanged(nameof(IsEditEnabled));
                OnPropertyChanged(nameof(IsCopyEnabled));
                OnPropertyChanged(nameof(IsPrintEnabled));
                OnPropertyChanged("IsHeadPrintLabelConfigured");
            });
        }

        /// <summary>
        /// Runs in a GUI worker task, so the guard below sees IsReadErrorState as it is when the
        /// task runs, not when it is requested.
        /// </summary>
        private void SetViewState(ViewState viewState)
        {
            _guiWorker.DoTask(() =>
            {
                // Example: a read fails, then the head is removed and the handler requests
                // WaitForHead; the error stays visible. A new head's ReadingHeadData request still
                // clears it.
                if (IsReadErrorState && (viewState == ViewState.WaitForHead))
                    return;
                // All state and illustration flags are cleared first, so at most one of the three
                // state flags is true afterwards.
                IsWaitForHeadState = false;
                IsReadingHeadState = false;
                IsReadErrorState = false;
                IsWaitingForHeadOnDosingModule = false;
                IsWaitingForHeadOnEasyScan = false;
                IsWaitingForHeadOnDosingModuleOrEasyScan = false;
                IsEasyScanDisconnected = false;
                switch (viewState)
                {
                    case ViewState.WaitForHead:
                        IsWaitForHeadState = true;
                        // Runs inside the same task, so the illustration flags just cleared above
                        // are set again for the wait state.
                        UpdateWaitForHeadIllustration();
                        break;
                    case ViewState.ReadingHeadData:
                        IsReadingHeadState = true;
                        // Records whether the head being read sits on the dosing module or on the
                        // external reader.
                        SetDosingHeadAttachedProperties();
                        break;
                    case ViewState.ReadError:
                        IsReadErrorState = true;
                        break;
                    case ViewState.HeadDataAvailable:
                        // No flag is set. IsHeadDataAvailable becomes true once IsReadingHeadState
                        // is false, provided a valid head is prioritized.
                        break;
                    default:
                        // Thrown inside the worker task for an enum value outside the four cases.
                        throw new InvalidOperationException("Unknown viewState: " + viewState);
                }
            });
        }

        /// <summary>
        /// Without a head location, the wait illustration depends on the reader and module. With an
        /// active dosing module and a connected reader, either device may take the head. With the
        /// reader disconnected, the disconnected-reader illustration is shown; with no active module
        /// and a connected reader, the view waits for the head on the reader.
        /// </summary>
        private void UpdateWaitForHeadIllustration()
        {
            // All four flags are cleared first, so each call sets at most one of them.
            IsWaitingForHeadOnDosingModule = false;
            IsWaitingForHeadOnEasyScan = false;
            IsWaitingForHeadOnDosingModuleOrEasyScan = false;
            IsEasyScanDisconnected = false;

            // Queries the location and the reader connection afresh on each call.
            var dosingHeadLocation = _manageDosingHeadDataGuiService.PrioritizedDosingHeadLocation();
            var isExternalReaderConnected = _dosingHeadConfigurationService.ExternalReaderConnectionState == ExternalReaderConnectionState.Connected;
            // Example: no location, an active dosing module and a connected reader give
            // IsWaitingForHeadOnDosingModuleOrEasyScan. The same case with the reader disconnected
            // gives IsEasyScanDisconnected.
            if (dosingHeadLocation == null)
            {
                if (_dosingHeadConfigurationService.IsDosingModuleActive)
                {
                    if (isExternalReaderConnected)
                        IsWaitingForHeadOnDosingModuleOrEasyScan = true;
                    else
                        IsEasyScanDisconnected = true;
                }
                else
                {
                    if (isExternalReaderConnected)
                        IsWaitingForHeadOnEasyScan = true;
                    else
                        IsEasyScanDisconnected = true;
                }
                return;
            }

            // A head located on the dosing module needs no reader check. Any location value other
            // than the two listed leaves all four flags false.
            switch (dosingHeadLocation.Value)
            {
                case DosingHeadLocation.DosingModule:
                    IsWaitingForHeadOnDosingModule = true;
                    break;
                case DosingHeadLocation.EasyScan:
                    // A head on the external reader is shown as awaited only while the reader is
                    // connected.
                    if (isExternalReaderConnected)
                        IsWaitingForHeadOnEasyScan = true;
                    else
                        IsEasyScanDisconnected = true;
                    break;
            }
        }

        /// <summary>
        /// A null location matches no case, so both flags stay false.
        /// </summary>
        private void SetDosingHeadAttachedProperties()
        {
            IsDosingHeadAttachedToDosingModule = false;
            IsDosingHeadAttachedToEasyScan = false;
            var dosingHeadLocation = _manageDosingHeadDataGuiService.PrioritizedDosingHeadLocation();
            switch (dosingHeadLocation)
            {
                case DosingHeadLocation.DosingModule:
                    IsDosingHeadAttachedToDosingModule = true;
                    break;
                case DosingHeadLocation.EasyScan:
                    IsDosingHeadAttachedToEasyScan = true;
                    break;
            }
        }

        /// <summary>
        /// Called from OnLeaveContext. It clears the state, illustration and attachment flags
        /// directly rather than through the GUI worker.
        /// </summary>
        private void ResetAllViewStateRelatedProperties()
        {
            IsWaitForHeadState = false;
            IsReadingHeadState = false;
            IsReadErrorState = false;
            IsWaitingForHeadOnDosingModule = false;
            IsWaitingForHeadOnEasyScan = false;
            IsEasyScanDisconnected = false;
            IsDosingHeadAttachedToDosingModule = false;
            IsDosingHeadAttachedToEasyScan = false;
        }

        #endregion [Methods]
    }
}
