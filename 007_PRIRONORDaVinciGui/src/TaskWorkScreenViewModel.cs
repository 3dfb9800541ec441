/*
 * Declares a part of a partial view-model class that navigation can show, and that also implements
 * ICurrentCustomUnitProvider. It declares the fields that hold the class's state. Services passed
 * in once are held in readonly fields. Others are kept in fields that can be reassigned later,
 * such as the weighing method, load cell, workers and GUI services. Work actions are listed in a
 * private enum, and separate boolean and string fields hold a per-action visibility flag and
 * column value. The command service is resolved lazily through the default service locator and
 * then cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.DaVinci.Gui.Screens;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using log4net;

namespace PRIRONOR.DaVinci.Gui
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class TaskWorkScreenViewModel : NavigatableViewModel, ICurrentCustomUnitProvider
    {
        #region Logging

        /// <summary>
        /// One logger is shared by every instance, named after the declaring type found through
        /// reflection, so a rename of the class changes the logger name automatically.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Types

        /// <summary>
        /// CancelTask is pinned to 0 and each later member takes the next integer in declared
        /// order, so PurgeLiquidDosingHead is 11; inserting or reordering members shifts the
        /// numbers of every member after the change.
        /// </summary>
        private enum TaskWorkaction
        {
            CancelTask = 0,
            StartDetectStaticCharge,
            StopStaticChargeDetection,
            StartDischarge,
            StopDischarge,
            ViewRfidTagData,
            ShowTaskSettings,
            GoToHomeBasePosition,
            SetDosingHeadPosition,
            FineAdjustDosingHeadPosition,
            ControlSampleChanger,
            PurgeLiquidDosingHead
        }

        #endregion

        #region Static

        /// <summary>
        /// Resolved once per closed generic type and shared by all instances, so the lookup cost is
        /// not repeated per view model.
        /// </summary>
        private static readonly ITypeDescriptor<TaskWorkScreenViewModel> TypeDescriptor = GetTypeDescriptor<TaskWorkScreenViewModel>();

        #endregion

        /// <summary>
        /// These readonly references can be set only during construction, so each one stays the
        /// same object for the lifetime of the view model.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IWeightUnitOrderComparerFactory _weightUnitOrderComparerFactory;
        private readonly IProcessStateVisualizerFactory _processStateVisualizerFactory;
        private readonly IPickerService _pickerService;
        private readonly ILocalization _localization;
        private readonly IDosingHeadPurgeService _dosingHeadPurgeService;
        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;
        private readonly IAdjustmentGuiService _adjustmentGuiService;

        /// <summary>
        /// Volatile makes a write from one thread visible to reads on other threads without a lock;
        /// it does not make a read-then-write sequence atomic.
        /// </summary>
        private volatile bool _disposed;
        private bool _active;
        private bool _moreParametersShown;
        private string _moreParametersContentViewKey;
        /// <summary>
        /// Marked volatile like the disposed flag, whereas the business worker field below is not,
        /// so only reads of this reference get the cross-thread visibility guarantee.
        /// </summary>
        private volatile IWorker _guiWorker;
        private IWorker _businessWorker;
        private IWeighingTaskGuiService _weighingTaskGuiService;
        private TaskParametersViewModel _taskParametersViewModel;
        private TaskInfoViewModel _taskInfoViewModel;
        private ObservableCollection<GridSelectorItemViewModel> _availableTargetUnits;
        private ObservableCollection<GridSelectorItemViewModel> _availableTargetToleranceUnits;
        private IGuiWeightStream _weightStream;
        private IDaVinciApplication _application;
        private IBarcodeGuiService _barcodeGuiService;
        private ICaptureWeightGuiService _captureWeightGuiService;
        private ISampleChangerWorkflowUiCoordinator _workflowUiCoordinator;
        private IAdjustmentService _adjustmentService;
        private IWeighingMethod _currentMethod;
        private MethodType _currentMethodType;
        private ILoadcell _loadcell;
        private ILoadcellSettings _loadcellSettings;
        private IQualityStateService _qualityStateService;
        private IDaVinciWeighingService _weighingService;
        private IWeighingMethodService _weighingMethodService;
        /// <summary>
        /// Readonly like the services above, even though it is declared among the mutable fields.
        /// </summary>
        private readonly IDosingJobListExecutor _dosingJobListExecutor;
        private bool _isWeighingInConfigurationAvailable;
        private bool _isTargetWeightEditable;
        private bool _areTolerancesEditable;
        private bool _isTargetWeightCalculated;
        private bool _isTargetWeightPromptShown;
        private bool _isLowerTargetTolerancePromptShown;
        private bool _isUpperTargetTolerancePromptShown;
        private bool _areCommandsEnabled;
        private bool _areCommandsEnabledAndNoProcessStarted;
        private bool _areCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused;
        /// <summary>
        /// A nullable Guid lets null stand for no identifier being stored, as distinct from any
        /// real Guid value.
        /// </summary>
        private Guid? _overloadStatusBarId;
        private Guid? _underloadStatusBarId;
        private bool _isCancelEnabled;
        private bool _isDisplayMessageShown;
        private IDisplay _display;
        private string _displayMessage;
        /// <summary>
        /// Follows the same null-means-none convention as the status bar identifiers above.
        /// </summary>
        private Guid? _weighingStatusSubscriptionId;
        private bool _isAddResultEnabled;
        private ICommandService _commandService;
        private IAccessRfidTagGuiService _accessRfidTagGuiService;
        private SampleChangerStateViewModel _sampleChangerStateViewModel;
        private IStaticChargeAvoidanceGuiService _staticChargeAvoidanceGuiService;
        private bool _isSetDosingHeadPositionAvailableButNotSet;
        private bool _isFineAdjustDosingHeadPositionAvailableAndNotSet;
        /// <summary>
        /// Only the list reference is fixed; items can still be added or removed through the IList
        /// interface.
        /// </summary>
        private readonly IList<TaskWorkaction> _availableWorkactions;
        /// <summary>
        /// The readonly modifier fixes only the dictionary instance; its entries can change. Each
        /// enum value can appear at most once as a key, and adding a duplicate key through Add
        /// throws.
        /// </summary>
        private readonly Dictionary<TaskWorkaction, int> _visibleWorkactions;
        /// <summary>
        /// Each of these flags pairs with one enum member, except the complete flag, which has no
        /// matching enum member.
        /// </summary>
        private bool _isCancelTaskWorkactionVisible;
        private bool _isCompleteWorkactionEnabled;
        private bool _isShowTaskSettingsWorkactionVisible;
        private bool _isStartDetectStaticChargeWorkactionVisible;
        private bool _isStartDischargingWorkactionVisible;
        private bool _isStopDischargingWorkactionVisible;
        private bool _isViewRfidTagDataWorkactionVisible;
        private bool _isGoToHomeWorkactionVisible;
        private bool _isSetDosingHeadPositionWorkactionVisible;
        private bool _isFineAdjustDosingHeadPositionWorkactionVisible;
        private bool _isControlSampleChangerWorkactionVisible;
        private bool _isPurgeLiquidDosingHeadWorkactionVisible;
        /// <summary>
        /// One column string per work action, following the same order as the visibility flags
        /// above; the complete action has no column field.
        /// </summary>
        private string _cancelTaskWorkactionColumn;
        private string _showTaskSettingsWorkactionColumn;
        private string _startDetectStaticChargeWorkactionColumn;
        private string _startDischargeWorkactionColumn;
        private string _stopDischargeWorkactionColumn;
        private string _viewRfidTagDataWorkactionColumn;
        private string _startGoToHomeWorkactionColumn;
        private string _setDosingPositionWorkactionColumn;
        private string _fineAdjustDosingPositionWorkactionColumn;
        private string _controlSampleChangerWorkactionColumn;
        private string _purgeLiquidDosingHeadWorkactionColumn;
        private bool _isSampleChangerDosingInProgress;
        private string _instructionVisualState;

        #region Properties

        /// <summary>
        /// On first access the null-coalescing operator finds the field empty, asks
        /// ServiceLocator.Default for an ICommandService, and stores the result in the field. The
        /// assignment expression yields the stored value, so that call returns it, and later calls
        /// return the cached instance without another lookup. The check and store use no lock.
        /// </summary>
        private ICommandService CommandService
        {
            get
            {
                return _commandService
                    ?? (_commandService = ServiceLocator.Default.GetInstance<ICommandService>());
            }
        }

        #endregion
    }
}
