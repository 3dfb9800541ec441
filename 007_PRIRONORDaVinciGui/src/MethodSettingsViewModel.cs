/*
 * Declares the state of a navigatable view model for method settings that also acts as a settings
 * context and a current custom unit provider. It holds editor state names, a type descriptor and a
 * lock shared by every instance, and service references fixed at construction. It also holds
 * selection and availability flags, mode lookup tables, weighing method references, configuration
 * providers and nested view models. Static fields are shared across all instances. Readonly
 * instance fields are set once during construction, and the remaining fields can change at any
 * time.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.Gui
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// These three state names are constants, so they are fixed at compile time and identical
        /// for every instance; editing one changes the literal at each place it is used.
        /// </summary>
        private const string ItemTemplateEditorInitialState = "Initial";
        private const string ItemTemplateEditorShownState = "Shown";
        private const string ItemTemplateEditorHiddenState = "Hidden";

        /// <summary>
        /// Assigned in the static constructor.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsViewModel> TypeDescriptor;

        /// <summary>
        /// This field is static readonly with no initializer, so, like TypeDescriptor, it can only
        /// be assigned during static initialization. Being static, one lock is shared by every
        /// instance of this view model rather than one per screen.
        /// </summary>
        private static readonly ReentrantLock Lock;

        /// <summary>
        /// The readonly service references from here down to the permission service can only be
        /// assigned while an instance is being constructed and cannot be replaced afterwards.
        /// </summary>
        private readonly IWorker _guiWorker;
        private readonly ISelectionService _selectionService;
        private readonly ILocalizationManager _localizationManager;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IToleranceProfileService _toleranceProfileService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWeightUnitOrderComparerFactory _weightUnitOrderComparerFactory;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly IMethodChangePreventionValidator _methodChangePreventionValidator;
        private readonly ILocalization _localization;
        private readonly IKeyboardService _keyboardService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Volatile makes each read see the latest write from any thread instead of a cached copy.
        /// A check followed by a set is still two separate steps, though, and is not atomic on its
        /// own.
        /// </summary>
        private volatile bool _disposed;
        private bool _isInContext;
        private string _itemTemplateEditorState;
        private ItemTemplateEditorViewModel _itemTemplateEditorViewModel;
        /// <summary>
        /// Each section flag is a separate bool, so nothing in these declarations prevents more
        /// than one from being true at the same time.
        /// </summary>
        private bool _isBaseConfigurationSelected;
        private bool _isSpecificConfigurationSelectedForSimpleFormulation;
        private bool _isSpecificConfigurationSelectedForIntervalWeighing;
        private bool _isSpecificConfigurationSelectedForTitration;
        private bool _isSpecificConfigurationSelectedForDensityDetermination;
        private bool _isSpecificConfigurationSelectedForAutomatedDosing;
        private bool _isSpecificConfigurationSelectedForSolution;
        private bool _isItemDefaultConfigurationSelected;
        private bool _isItemTemplateEditorSelected;
        private bool _isWeighingConfigurationSelected;
        private bool _isAutomationConfigurationSelected;
        private bool _isIdentificationSelected;
        private bool _isPrintExportSelected;
        private bool _isSubViewShown;
        private string _shownSubView;
        private bool _isSubNavigationRunning;
        private string _viewToShowOnSubViewNavigatedAfterTabSwitchRequested;
        private string _oldMethodName;
        private bool _isLftBalance;
        private bool _startEditMethodRequired;
        private bool _cancelEditMethodRequired;
        private bool _isProtocolPrintingAvailable;
        private bool _isProtocolExportAvailable;
        private bool _isWeightTransferAvailable;
        /// <summary>
        /// These tables map a string key to a mode value and are null until assigned. A Dictionary
        /// indexer throws on a missing key, while TryGetValue returns false instead.
        /// </summary>
        private IList<string> _resultIdModes;
        private Dictionary<string, IdentifierSuffix> _idModes;
        private Dictionary<string, TareMode> _tareModes;
        private Dictionary<string, LabelCuttingMode> _labelCuttingModes;
        private IWeighingMethod _method;
        private IGeneralWeighingMethod _generalWeighingMethod;

        /// <summary>
        /// Unlike the service fields above, these providers are not readonly, so they start as null
        /// and may be reassigned at any point after construction.
        /// </summary>
        private IAutomaticResultTriggerConfigurationProvider _automaticResultTriggerConfigurationProvider;
        private IAutomaticZeroTareConfigurationProvider _automaticZeroTareConfigurationProvider;
        private IAutomaticTareAfterResultConfigurationProvider _automaticTareAfterResultConfigurationProvider;
        private ICaptureModeConfigurationProvider _captureModeConfigurationProvider;
        private ICaptureWeightGuiService _captureWeightGuiService;
        private IToleranceProfileConfigurationProvider _toleranceProfileConfigurationProvider;
        private ISmartTracConfigurator _smartTracConfigurator;
        private IAntistaticConfigurationProvider _antistaticConfigurationProvider;
        private IAutomaticTaskCompletionConfigurationProvider _automaticTaskCompletionConfigurationProvider;
        private ITaskStatisticsConfigurationProvider _taskStatisticsConfigurationProvider;
        private IBatchStatisticsConfigurationProvider _batchStatisticsConfigurationProvider;

        #region Sub ViewModels

        /// <summary>
        /// The nested view models, unit list and unit converter are also mutable and null until
        /// assigned, so code reading them must not assume they have been set.
        /// </summary>
        private MethodSettingsSpecificConfigurationViewModel _specificConfigurationViewModel;
        private ObservableCollection<GridSelectorItemViewModel> _availableThresholdUnits;
        private IWeightUnitStringConverter _weightUnitStringConverter;
        private MethodSettingsStatisticsViewModel _statisticsViewModel;

        #endregion
    }
}
