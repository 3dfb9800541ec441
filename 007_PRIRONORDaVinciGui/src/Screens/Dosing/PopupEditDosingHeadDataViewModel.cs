/*
 * Lets a user view and change the substance and algorithm data held on the tag of the currently
 * prioritized powder or liquid dosing head. On entering, it subscribes to prioritized-head
 * changes, starts an asynchronous read for the attached head, and copies the result into string
 * and bool properties that the view binds to. Apply folds those properties back into the stored
 * substance and algorithm data and starts a write with them. If a later head change arrives after
 * a failed write, the write is retried with the stored tag UID. A private ViewState value, set
 * only through SetViewState, decides which of eight Is...State flags the view sees. The _current*
 * data fields, _editingHeadId, _currentTagUid and two bool flags are shared between the read,
 * edit, write and retry paths.
 */
namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
  using System;
  using PRIRONOR.DaVinci.Base.Helpers;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using Base;
  using BusinessLogic.Dosing;
  using BusinessLogic.Dosing.DosingHead;
  using BusinessLogic.Rfid.TagData;
  using Gui.Navigation;
  using BusinessLogic.Helpers;
  using BusinessLogic.Time;
  using BusinessLogic.QualityManagement.QualityStates;
  using Devices;
  using Devices.MtRpc.DosingModule.Generated;
  using Devices.RfidDataAdapter;
  using Devices.Utilities;
  using GuiServices.Dosing;
  using Spectra.BaseFramework;
  using Spectra.BaseFramework.Exceptions;
  using Spectra.BaseFramework.Threading;
  using Spectra.GuiFramework.GuiServices.Keyboard;
  using Spectra.GuiFramework.GuiServices.Picker;
  using Spectra.GuiFramework.Navigation;
  using log4net;
  using Spectra.XamlBridge.Framework.Base;
  using Spectra.XamlBridge.Framework.Input;
  using Spectra.XamlBridge.Framework.Mvvm;
  using Spectra.XamlBridge.Framework.View;
  using Base.Localization;
  using Base.Threading;
  using Base.Exceptions;
  using Base.Helpers;

  /// <summary>
  /// Navigation context behind the edit-head-data popup. Its bindable properties are string forms
  /// of the head data, and it turns them back into numbers and dates only when changes are applied.
  /// </summary>
  public class PopupEditDosingHeadDataViewModel : NavigatableViewModel
  {
    private readonly Base.Localization.ILocalization _localization;

    /// <summary>
    /// Receives a warning when a read or write call fails for any reason other than cancellation.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(typeof(PopupEditDosingHeadDataViewModel));

    /// <summary>
    /// One descriptor shared by all instances. The static constructor fills it with binding names,
    /// and every instance hands it to the base class.
    /// </summary>
    private static readonly ITypeDescriptor<PopupEditDosingHeadDataViewModel> TypeDescriptor = GetTypeDescriptor<PopupEditDosingHeadDataViewModel>();

    /// <summary>
    /// These two bounds and the monitor's DateTimeErrorLimit are checked together in both
    /// date-picker callbacks.
    /// </summary>
    private readonly DateTime _minRfidDate;
    private readonly DateTime _maxRfidDate;

    private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
    private readonly IPickerService _pickerService;
    private readonly ILocalizationManager _localizationManager;

    /// <summary>
    /// Only its DateTimeErrorLimit is used. It is the lower bound for picked dates, and any stored
    /// date before it is replaced by today when a picker opens.
    /// </summary>
    private readonly IDateTimeMonitor _dateTimeMonitor;
    private readonly IDateTimeAccess _dateTimeAccess;

    /// <summary>
    /// State flag updates, read results and error display are all applied inside this worker's
    /// DoTask.
    /// </summary>
    private readonly IWorker _guiWorker;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly IKeyboardService _keyboardService;
    /// <summary>
    /// Supplies the prioritized head, that head's location and the change event that drives
    /// re-reads, retries and the wait-for-head state.
    /// </summary>
    private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;

    /// <summary>
    /// Hold the data from the last read, as later edited. Every Change* call on the substance data
    /// stores its returned value back into these fields, so they always carry the newest edits. A
    /// retry writes exactly what is held here.
    /// </summary>
    private PowderDosingHeadSubstanceData _currentPowderSubstanceData;
    private PowderAlgorithmParameterData _currentPowderAlgoData;
    private LiquidDosingHeadSubstanceData _currentLiquidSubstanceData;
    private LiquidAlgorithmParameterData _currentLiquidAlgoData;

    /// <summary>
    /// Head that the last read started for; the first write after Apply goes to this id.
    /// </summary>
    private Guid _editingHeadId;

    /// <summary>
    /// Keyboard language active on entry, restored on leave whether or not it was switched.
    /// </summary>
    private KeyboardLanguage _currentlyActiveKeyboardLanguage;

    /// <summary>
    /// Last state passed to SetViewState that was not ignored. It gates WaitForHead and, together
    /// with _isWritingDosingHeadDataFailed, decides between a retry and a fresh read.
    /// </summary>
    private ViewState _viewState;

    /// <summary>
    /// Set true by a write error. Cleared by a successful write and at the start of a retry.
    /// </summary>
    private bool _isWritingDosingHeadDataFailed;
    /// <summary>
    /// UID of the tag from the last completed read, passed unchanged to either retry call.
    /// </summary>
    private byte[] _currentTagUid;
    /// <summary>
    /// True only after the public RemainingQuantity setter changed the value. Loading goes through
    /// SetRemainingQuantity and leaves it false, so Apply rewrites the quantities only after a user
    /// edit. It is reset on entry and after the quantity has been applied.
    /// </summary>
    private bool _remainingQuantityChanged;


    /// <summary>
    /// Registers each bindable member under its binding name. Entries with a setter delegate are
    /// two-way fields; the state flags, texts and commands are read-only to the view. Each name
    /// string must match the one its property passes to OnPropertyChanged, or the view misses the
    /// update.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Generated code.")]
    static PopupEditDosingHeadDataViewModel()
    {
      TypeDescriptor.MapProperty("IsWaitForHeadState", vm => vm.IsWaitForHeadState);
      TypeDescriptor.MapProperty("IsReadWriteErrorState", vm => vm.IsReadWriteErrorState);
      TypeDescriptor.MapProperty("IsCancelEditingState", vm => vm.IsCancelEditingState);
      TypeDescriptor.MapProperty("IsCancelWritingState", vm => vm.IsCancelWritingState);
      TypeDescriptor.MapProperty("IsReadingWritingState", vm => vm.IsReadingWritingState);
      TypeDescriptor.MapProperty("IsEditFinishedState", vm => vm.IsEditFinishedState);
      TypeDescriptor.MapProperty("IsEditingState", vm => vm.IsEditingState);
      TypeDescriptor.MapProperty("IsWrongHeadTypeState", vm => vm.IsWrongHeadTypeState);
      TypeDescriptor.MapProperty("IsDosingModuleUsed", vm => vm.IsDosingModuleUsed);
      TypeDescriptor.MapProperty("IsEasyScanUsed", vm => vm.IsEasyScanUsed);
      TypeDescriptor.MapProperty("IsPowderHead", vm => vm.IsPowderHead);
      TypeDescriptor.MapProperty("IsLiquidHead", vm => vm.IsLiquidHead);
      TypeDescriptor.MapProperty("ReadWriteErrorText", vm => vm.ReadWriteErrorText);
      TypeDescriptor.MapProperty("BusyIndicatorText", vm => vm.BusyIndicatorText);
      TypeDescriptor.MapProperty("SubstanceName", vm => vm.SubstanceName, (vm, value) => vm.SubstanceName = value);
      TypeDescriptor.MapProperty("LotId", vm => vm.LotId, (vm, value) => vm.LotId = value);
      TypeDescriptor.MapProperty(
        "VerifyExpiryDateBeforeDosing", vm => vm.VerifyExpiryDateBeforeDosing, (vm, value) => vm.VerifyExpiryDateBeforeDosing = value);
      TypeDescriptor.MapProperty("ExpiryDate", vm => vm.ExpiryDate, (vm, value) => vm.ExpiryDate = value);
      TypeDescriptor.MapProperty(
        "FillingDateEnabled", vm => vm.FillingDateEnabled, (vm, value) => vm.FillingDateEnabled = value);
      TypeDescriptor.MapProperty(
        "FillingDate", vm => vm.FillingDate, (vm, value) => vm.FillingDate = value);
      TypeDescriptor.MapProperty("Id1Label", vm => vm.Id1Label, (vm, value) => vm.Id1Label = value);
      TypeDescriptor.MapProperty("Id1Value", vm => vm.Id1Value, (vm, value) => vm.Id1Value = value);
      TypeDescriptor.MapProperty("Id2Label", vm => vm.Id2Label, (vm, value) => vm.Id2Label = value);
      TypeDescriptor.MapProperty("Id2Value", vm => vm.Id2Value, (vm, value) => vm.Id2Value = value);
      TypeDescriptor.MapProperty("Id3Label", vm => vm.Id3Label, (vm, value) => vm.Id3Label = value);
      TypeDescriptor.MapProperty("Id3Value", vm => vm.Id3Value, (vm, value) => vm.Id3Value = value);
      TypeDescriptor.MapProperty("MolarMass", vm => vm.MolarMass, (vm, value) => vm.MolarMass = value);
      TypeDescriptor.MapProperty("Purity", vm => vm.Purity, (vm, value) => vm.Purity = value);
      TypeDescriptor.MapProperty("Density", vm => vm.Density, (vm, value) => vm.Density = value);
      TypeDescriptor.MapProperty(
        "VerifyQuantityBeforeDosing", vm => vm.VerifyQuantityBeforeDosing, (vm, value) => vm.VerifyQuantityBeforeDosing = value);
      TypeDescriptor.MapProperty(
        "RemainingQuantity", vm => vm.RemainingQuantity, (vm, value) => vm.RemainingQuantity = value);
      TypeDescriptor.MapProperty("RemainingQuantitySuffix", vm => vm.RemainingQuantitySuffix);
      TypeDescriptor.MapProperty(
        "VerifyDoseLimitBeforeDosing", vm => vm.VerifyDoseLimitBeforeDosing, (vm, value) => vm.VerifyDoseLimitBeforeDosing = value);
      TypeDescriptor.MapProperty("DoseLimit", vm => vm.DoseLimit, (vm, value) => vm.DoseLimit = value);
      TypeDescriptor.MapProperty(
        "TappingDuringDosing", vm => vm.TappingDuringDosing, (vm, value) => vm.TappingDuringDosing = value);
      TypeDescriptor.MapProperty(
        "TappingBeforeDosing", vm => vm.TappingBeforeDosing, (vm, value) => vm.TappingBeforeDosing = value);
      TypeDescriptor.MapProperty("PumpPressure", vm => vm.PumpPressure, (vm, value) => vm.PumpPressure = value);

      TypeDescriptor.MapProperty("FillingDateCommand", vm => vm.FillingDateCommand);
      TypeDescriptor.MapProperty("ExpiryDateCommand", vm => vm.ExpiryDateCommand);
      TypeDescriptor.MapProperty("ErrorCancelCommand", vm => vm.ErrorCancelCommand);
      TypeDescriptor.MapProperty("NoCancelCommand", vm => vm.NoCancelCommand);
      TypeDescriptor.MapProperty("BackToManageViewCommand", vm => vm.BackToManageViewCommand);
      TypeDescriptor.MapProperty("CancelChangesCommand", vm => vm.CancelChangesCommand);
      TypeDescriptor.MapProperty("ApplyChangesCommand", vm => vm.ApplyChangesCommand);
    }

    /// <summary>
    /// Stores the services and creates the commands. It then registers a validator for each
    /// editable text box, keyed by box name. The validator object is only captured by those
    /// lambdas, not kept in a field.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Initialization code.")]
    public PopupEditDosingHeadDataViewModel(
        IContext context,
        INavigationRoot navigationRoot,
        IDosingHeadDataValidator dosingHeadDataValidator,
        IDosingHeadConfigurationService dosingHeadConfigurationService,
        IPickerService pickerService,
        ILocalizationManager localizationManager,
        IDateTimeMonitor dateTimeMonitor,
        IDateTimeAccess dateTimeAccess,
        IMessageBoxGuiService messageBoxGuiService,
        IKeyboardService keyboardService,
        IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
        Base.Localization.ILocalization localization,
        IWorker guiWorker)
      : base(TypeDescriptor, context, navigationRoot)
    {
      // ParameterHelper.ThrowIfNull hands back the value it checks, so each check and assignment
      // happens in one step.
      this._dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
      this._pickerService = ParameterHelper.ThrowIfNull(pickerService, "pickerService");
      this._localizationManager = ParameterHelper.ThrowIfNull(localizationManager, "localizationManager");
      this._dateTimeMonitor = ParameterHelper.ThrowIfNull(dateTimeMonitor, "dateTimeMonitor");
      this._dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
      this._messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      this._keyboardService = ParameterHelper.ThrowIfNull(keyboardService, "keyboardService");
      this._manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, "manageDosingHeadDataGuiService");
      this._localization = ParameterHelper.ThrowIfNull(localization, "localization");
      this._guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
      // The dates a tag can hold: its date field keeps the year since 2000 in six bits.
      this._minRfidDate = new DateTime(2000, 1, 1);
      // Six bits count 0 to 63, so the last storable year is 2000 + 63 = 2063 and the range ends
      // on its final day.
      this._maxRfidDate = new DateTime(2063, 12, 31);

      // Each command wraps one private Handle* method below.
      this.FillingDateCommand = new RelayCommand(this.HandleFillingDateCommand);
      this.ExpiryDateCommand = new RelayCommand(this.HandleExpiryDateCommand);
      this.ErrorCancelCommand = new RelayCommand(this.HandleErrorCancelCommand);
      this.NoCancelCommand = new RelayCommand(this.HandleNoCancelCommand);
      this.BackToManageViewCommand = new RelayCommand(this.HandleBackToManageViewCommand);
      this.CancelChangesCommand = new RelayCommand(this.HandleCancelChangesCommand);
      this.ApplyChangesCommand = new RelayCommand(this.HandleApplyChangesCommand);

      // Validations
      this.RegisterValidator("SubstanceTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateSubstanceName(text),
          intermediate));

      // Every validator forwards the typed text and the intermediate flag to
      // GuiValidationHelper.Validate, which runs the matching rule.
      this.RegisterValidator("LotIdTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateLotId(text),
          intermediate));

      // The three label boxes share ValidateIdLabel and the three value boxes share
      // ValidateIdValue, so all three ID pairs follow the same rules.
      this.RegisterValidator("Id1LabelTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdLabel(text),
          intermediate));

      this.RegisterValidator("Id1ValueTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdValue(text),
          intermediate));

      this.RegisterValidator("Id2LabelTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdLabel(text),
          intermediate));

      this.RegisterValidator("Id2ValueTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdValue(text),
          intermediate));

      this.RegisterValidator("Id3LabelTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdLabel(text),
          intermediate));

      this.RegisterValidator("Id3ValueTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateIdValue(text),
          intermediate));

      this.RegisterValidator("MolarMassTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateMolarMass(text),
          intermediate));

      this.RegisterValidator("PurityTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidatePurity(text),
          intermediate));

      this.RegisterValidator("DensityTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateDensity(text),
          intermediate));


      // Powder and liquid quantities are checked by separate rules; the view decides which box is
      // present.
      this.RegisterValidator("PowderQuantityTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateRemainingPowderQuantityXpr(text),
          intermediate));

      this.RegisterValidator("LiquidQuantityTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateRemainingLiquidQuantityXpr(text),
          intermediate));

      // The lambda reads _currentPowderSubstanceData each time it validates, not at construction.
      // Before a powder read, or while only liquid data was loaded, 0 dosages are passed; with 150
      // dosages, 150 is passed. The checked cast throws OverflowException when NumberOfDosages
      // exceeds int.MaxValue.
      this.RegisterValidator("DosingLimitTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidateDosingLimit(text, this._currentPowderSubstanceData == null ? 0 : checked((int)this._currentPowderSubstanceData.NumberOfDosages)),
          intermediate));

      this.RegisterValidator("PumpPressureTextBox", (text, intermediate) =>
        GuiValidationHelper.Validate(
          () => dosingHeadDataValidator.ValidatePumpPressure(text),
          intermediate));


      // Initial state
      this.SetViewState(ViewState.Initial);
    }


    // Buttons commands


    public ICommand FillingDateCommand { get; private set; }

    public ICommand ExpiryDateCommand { get; private set; }

    public ICommand ErrorCancelCommand { get; private set; }

    /// <summary>
    /// Returns from the cancel confirmation: to Editing while a head is prioritized, otherwise to
    /// the read/write error screen.
    /// </summary>
    public ICommand NoCancelCommand { get; private set; }

    public ICommand BackToManageViewCommand { get; private set; }

    public ICommand CancelChangesCommand { get; private set; }

    public ICommand ApplyChangesCommand { get; private set; }


    // View & state properties


    public bool IsPowderHead
    {
      // Computed on every get from the service's prioritized head, not from the data that was
      // read, so it changes as soon as the head does. A null head makes both IsPowderHead and
      // IsLiquidHead false. Having no setter, it is announced by the read-completion handlers.
      get
      {
        var prioritizedDosingHeadDescriptor = this._manageDosingHeadDataGuiService.PrioritizedDosingHead;
        return prioritizedDosingHeadDescriptor != null && prioritizedDosingHeadDescriptor.DosingHeadType == DosingHeadType.Powder;
      }
    }

    public bool IsLiquidHead
    {
      get
      {
        var prioritizedDosingHeadDescriptor = this._manageDosingHeadDataGuiService.PrioritizedDosingHead;
        return prioritizedDosingHeadDescriptor != null && prioritizedDosingHeadDescriptor.DosingHeadType == DosingHeadType.Liquid;
      }
    }

    private string _readWriteErrorText;
    /// <summary>
    /// Set only by ShowReadWriteError, always with a translated resource key.
    /// </summary>
    public string ReadWriteErrorText
    {
      get
      {
        return this._readWriteErrorText;
      }

      private set
      {
        if (this._readWriteErrorText != value)
        {
          this._readWriteErrorText = value;
          this.OnPropertyChanged("ReadWriteErrorText");
        }
      }
    }

    private string _busyIndicatorText;
    /// <summary>
    /// Set to the reading or writing label just before the matching state is entered.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Reviewed. Suppression is OK here.")]
    public string BusyIndicatorText
    {
      get
      {
        return this._busyIndicatorText;
      }

      private set
      {
        if (this._busyIndicatorText != value)
        {
          this._busyIndicatorText = value;
          this.OnPropertyChanged("BusyIndicatorText");
        }
      }
    }


    // Data properties

    private string _substanceName;
    /// <summary>
    /// Like the other data properties, it raises a change only when the new value differs by
    /// ordinal string equality, so assigning the same text twice notifies once.
    /// </summary>
    public string SubstanceName
    {
      get
      {
        return this._substanceName;
      }

      set
      {
        if (this._substanceName != value)
        {
          this._substanceName = value;
          this.OnPropertyChanged("SubstanceName");
        }
      }
    }

    private string _lotId;
    public string LotId
    {
      get
      {
        return this._lotId;
      }

      set
      {
        if (this._lotId != value)
        {
          this._lotId = value;
          this.OnPropertyChanged("LotId");
        }
      }
    }

    private bool _verifyExpiryDateBeforeDosing;
    /// <summary>
    /// Unchecking clears the shown date and stores DateTime.MinValue as the expiry date, which the
    /// load path reads as no date. Checking leaves the date empty until one is picked, and
    /// VerifyMandatoryFields then blocks Apply. With neither head type prioritized, unchecking
    /// throws InvalidOperationException.
    /// </summary>
    public bool VerifyExpiryDateBeforeDosing
    {
      get
      {
        return this._verifyExpiryDateBeforeDosing;
      }

      set
      {
        if (this._verifyExpiryDateBeforeDosing != value)
        {
          this._verifyExpiryDateBeforeDosing = value;

          if (!this._verifyExpiryDateBeforeDosing)
          {
            this.ExpiryDate = string.Empty;
            if (this.IsPowderHead)
            {
              // DateTime.MinValue is the no-date marker: UpdateViewModelFromDosingHeadData shows
              // it as empty text with the box unchecked, and the picker replaces it with today.
              this._currentPowderSubstanceData = this._currentPowderSubstanceData.ChangeExpiryDate(DateTime.MinValue);
            }
            else if (this.IsLiquidHead)
            {
              this._currentLiquidSubstanceData = this._currentLiquidSubstanceData.ChangeExpiryDate(DateTime.MinValue);
            }
            else
            {
              throw new InvalidOperationException("Dosing head type is not supported.");
            }
          }

          this.OnPropertyChanged("VerifyExpiryDateBeforeDosing");
        }
      }
    }

    private string _expiryDate;
    public string ExpiryDate
    {
      get
      {
        return this._expiryDate;
      }

      set
      {
        if (this._expiryDate != value)
        {
          this._expiryDate = value;
          this.OnPropertyChanged("ExpiryDate");
        }
      }
    }

    private bool _fillingDateEnabled;
    /// <summary>
    /// Mirrors VerifyExpiryDateBeforeDosing for the head filling date: unchecking clears the text
    /// and stores DateTime.MinValue; checking waits for a picked date.
    /// </summary>
    public bool FillingDateEnabled
    {
      get
      {
        return this._fillingDateEnabled;
      }

      set
      {
        if (this._fillingDateEnabled != value)
        {
          this._fillingDateEnabled = value;

          if (!this._fillingDateEnabled)
          {
            this.FillingDate = string.Empty;
            if (this.IsPowderHead)
            {
              this._currentPowderSubstanceData = this._currentPowderSubstanceData.ChangeHeadFillingDate(DateTime.MinValue);
            }
            else if (this.IsLiquidHead)
            {
              this._currentLiquidSubstanceData = this._currentLiquidSubstanceData.ChangeHeadFillingDate(DateTime.MinValue);
            }
            else
            {
              throw new InvalidOperationException("Dosing head type is not supported.");
            }
          }

          this.OnPropertyChanged("FillingDateEnabled");
        }
      }
    }

    private string _fillingDate;
    public string FillingDate
    {
      get
      {
        return this._fillingDate;
      }

      set
      {
        if (this._fillingDate != value)
        {
          this._fillingDate = value;
          this.OnPropertyChanged("FillingDate");
        }
      }
    }

    private string _id1Label;
    public string Id1Label
    {
      get
      {
        return this._id1Label;
      }

      set
      {
        if (this._id1Label != value)
        {
          this._id1Label = value;
          this.OnPropertyChanged("Id1Label");
        }
      }
    }

    private string _id1Value;
    public string Id1Value
    {
      get
      {
        return this._id1Value;
      }

      set
      {
        if (this._id1Value != value)
        {
          this._id1Value = value;
          this.OnPropertyChanged("Id1Value");
        }
      }
    }

    private string _id2Label;
    public string Id2Label
    {
      get
      {
        return this._id2Label;
      }

      set
      {
        if (this._id2Label != value)
        {
          this._id2Label = value;
          this.OnPropertyChanged("Id2Label");
        }
      }
    }

    private string _id2Value;
    public string Id2Value
    {
      get
      {
        return this._id2Value;
      }

      set
      {
        if (this._id2Value != value)
        {
          this._id2Value = value;
          this.OnPropertyChanged("Id2Value");
        }
      }
    }

    private string _id3Label;
    public string Id3Label
    {
      get
      {
        return this._id3Label;
      }

      set
      {
        if (this._id3Label != value)
        {
          this._id3Label = value;
          this.OnPropertyChanged("Id3Label");
        }
      }
    }

    private string _id3Value;
    public string Id3Value
    {
      get
      {
        return this._id3Value;
      }

      set
      {
        if (this._id3Value != value)
        {
          this._id3Value = value;
          this.OnPropertyChanged("Id3Value");
        }
      }
    }

    private string _molarMass;
    public string MolarMass
    {
      get
      {
        return this._molarMass;
      }

      set
      {
        if (this._molarMass != value)
        {
          this._molarMass = value;
          this.OnPropertyChanged("MolarMass");
        }
      }
    }

    private string _purity;
    public string Purity
    {
      get
      {
        return this._purity;
      }

      set
      {
        if (this._purity != value)
        {
          this._purity = value;
          this.OnPropertyChanged("Purity");
        }
      }
    }

    private string _density;
    public string Density
    {
      get
      {
        return this._density;
      }

      set
      {
        if (this._density != value)
        {
          this._density = value;
          this.OnPropertyChanged("Density");
        }
      }
    }

    private bool _verifyQuantityBeforeDosing;
    /// <summary>
    /// Either toggle first sets RemainingQuantity to null through the public setter. That marks the
    /// quantity as changed unless it was already null. For example, "12.5" unchecked leaves null
    /// with the flag set, and Apply then writes 0 for both remaining and filled-up quantity.
    /// </summary>
    public bool VerifyQuantityBeforeDosing
    {
      get
      {
        return this._verifyQuantityBeforeDosing;
      }

      set
      {
        if (this._verifyQuantityBeforeDosing != value)
        {
          this.RemainingQuantity = null;
          this.SetVerifyQuantityBeforeDosing(value);
        }
      }
    }

    /// <summary>
    /// Bypasses the clearing step so the load path can set the flag without wiping the quantity it
    /// just filled in.
    /// </summary>
    private void SetVerifyQuantityBeforeDosing(bool value)
    {
      this._verifyQuantityBeforeDosing = value;
      this.OnPropertyChanged("VerifyQuantityBeforeDosing");
    }

    private string _remainingQuantity;
    /// <summary>
    /// Any user change marks the quantity for rewriting, even a change back to the loaded text.
    /// </summary>
    public string RemainingQuantity
    {
      get
      {
        return this._remainingQuantity;
      }

      set
      {
        if (this._remainingQuantity != value)
        {
          this._remainingQuantityChanged = true;
          this.SetRemainingQuantity(value);
        }
      }
    }

    /// <summary>
    /// Changes the value without marking it as user-edited; the load path relies on this.
    /// </summary>
    private void SetRemainingQuantity(string value)
    {
      this._remainingQuantity = value;
      this.OnPropertyChanged("RemainingQuantity");
    }

    private string _remainingQuantitySuffix;
    public string RemainingQuantitySuffix
    {
      get
      {
        return this._remainingQuantitySuffix;
      }

      set
      {
        if (this._remainingQuantitySuffix != value)
        {
          this._remainingQuantitySuffix = value;
          this.OnPropertyChanged("RemainingQuantitySuffix");
        }
      }
    }

    private bool _verifyDoseLimitBeforeDosing;
    /// <summary>
    /// Unchecking sets DoseLimit to null. The write path turns a value that parses to nothing into
    /// limit 0, and a loaded limit of 0 shows as unchecked, so the choice survives a write and
    /// re-read.
    /// </summary>
    public bool VerifyDoseLimitBeforeDosing
    {
      get
      {
        return this._verifyDoseLimitBeforeDosing;
      }

      set
      {
        if (this._verifyDoseLimitBeforeDosing != value)
        {
          this._verifyDoseLimitBeforeDosing = value;

          if (!this._verifyDoseLimitBeforeDosing)
          {
            this.DoseLimit = null;
          }

          this.OnPropertyChanged("VerifyDoseLimitBeforeDosing");
        }
      }
    }

    private string _doseLimit;
    public string DoseLimit
    {
      get
      {
        return this._doseLimit;
      }

      set
      {
        if (this._doseLimit != value)
        {
          this._doseLimit = value;
          // Any change, including the clear from unchecking, hides a validation message that is
          // currently shown.
          GuiValidationHelper.HideValidationMessageIfShown();
          this.OnPropertyChanged("DoseLimit");
        }
      }
    }

    private bool _tappingDuringDosing;
    public bool TappingDuringDosing
    {
      get
      {
        return this._tappingDuringDosing;
      }

      set
      {
        if (this._tappingDuringDosing != value)
        {
          this._tappingDuringDosing = value;
          this.OnPropertyChanged("TappingDuringDosing");
        }
      }
    }

    private bool _tappingBeforeDosing;
    public bool TappingBeforeDosing
    {
      get
      {
        return this._tappingBeforeDosing;
      }

      set
      {
        if (this._tappingBeforeDosing != value)
        {
          this._tappingBeforeDosing = value;
          this.OnPropertyChanged("TappingBeforeDosing");
        }
      }
    }

    private string _pumpPressure;
    public string PumpPressure
    {
      get
      {
        return this._pumpPressure;
      }

      set
      {
        if (this._pumpPressure != value)
        {
          this._pumpPressure = value;
          this.OnPropertyChanged("PumpPressure");
        }
      }
    }

    private bool _isWaitForHeadState;
    /// <summary>
    /// Like the other seven Is...State flags, it is driven by SetViewState, which clears all eight
    /// and then sets at most one. ResetAllViewStateRelatedProperties clears them on leave.
    /// </summary>
    public bool IsWaitForHeadState
    {
      get
      {
        return this._isWaitForHeadState;
      }

      set
      {
        if (this._isWaitForHeadState != value)
        {
          this._isWaitForHeadState = value;
          this.OnPropertyChanged("IsWaitForHeadState");
        }
      }
    }

    private bool _isReadWriteErrorState;
    public bool IsReadWriteErrorState
    {
      get
      {
        return this._isReadWriteErrorState;
      }

      set
      {
        if (this._isReadWriteErrorState != value)
        {
          this._isReadWriteErrorState = value;
          this.OnPropertyChanged("IsReadWriteErrorState");
        }
      }
    }

    private bool _isCancelEditingState;
    public bool IsCancelEditingState
    {
      get
      {
        return this._isCancelEditingState;
      }

      set
      {
        if (this._isCancelEditingState != value)
        {
          this._isCancelEditingState = value;
          this.OnPropertyChanged("IsCancelEditingState");
        }
      }
    }

    private bool _isCancelWritingState;
    public bool IsCancelWritingState
    {
      get
      {
        return this._isCancelWritingState;
      }

      set
      {
        if (this._isCancelWritingState != value)
        {
          this._isCancelWritingState = value;
          this.OnPropertyChanged("IsCancelWritingState");
        }
      }
    }

    private bool _isReadingWritingState;
    public bool IsReadingWritingState
    {
      get
      {
        return this._isReadingWritingState;
      }

      set
      {
        if (this._isReadingWritingState != value)
        {
          this._isReadingWritingState = value;
          this.OnPropertyChanged("IsReadingWritingState");
        }
      }
    }

    private bool _isEditFinishedState;
    public bool IsEditFinishedState
    {
      get
      {
        return this._isEditFinishedState;
      }

      set
      {
        if (this._isEditFinishedState != value)
        {
          this._isEditFinishedState = value;
          this.OnPropertyChanged("IsEditFinishedState");
        }
      }
    }

    private bool _isEditingState;
    public bool IsEditingState
    {
      get
      {
        return this._isEditingState;
      }

      set
      {
        if (this._isEditingState != value)
        {
          this._isEditingState = value;
          this.OnPropertyChanged("IsEditingState");
        }
      }
    }

    private bool _isWrongHeadTypeState;
    public bool IsWrongHeadTypeState
    {
      get
      {
        return this._isWrongHeadTypeState;
      }

      set
      {
        if (this._isWrongHeadTypeState != value)
        {
          this._isWrongHeadTypeState = value;
          this.OnPropertyChanged("IsWrongHeadTypeState");
        }
      }
    }

    private bool _isDosingModuleUsed;
    /// <summary>
    /// Only SetDosingHeadAttachedProperties sets this, on entry; it stays unchanged when the head
    /// changes until the next entry.
    /// </summary>
    public bool IsDosingModuleUsed
    {
      get
      {
        return this._isDosingModuleUsed;
      }

      private set
      {
        if (this._isDosingModuleUsed != value)
        {
          this._isDosingModuleUsed = value;
          this.OnPropertyChanged("IsDosingModuleUsed");
        }
      }
    }

    private bool _isEasyScanUsed;
    public bool IsEasyScanUsed
    {
      get
      {
        return this._isEasyScanUsed;
      }

      private set
      {
        if (this._isEasyScanUsed != value)
        {
          this._isEasyScanUsed = value;
          this.OnPropertyChanged("IsEasyScanUsed");
        }
      }
    }


    /// <summary>
    /// Order matters here. The handler is subscribed before the read starts, so a head change
    /// during the read is still seen. The location flags are set before the view is shown. The read
    /// runs asynchronously, and its result arrives through OnFinishedReading* or
    /// HandleHeadDataReadError. A scope other than Dialog or LabXDialog shows no view.
    /// </summary>
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      // Clears a flag left over from an earlier visit, so that a stale edit cannot rewrite the
      // quantities.
      this._remainingQuantityChanged = false;
      this.SetKeyboardLanguageToEnglishForJapaneseChineseOrRussian();

      // Paired with the unsubscription in OnLeaveContext. Entering twice without leaving would add
      // the handler twice, and each head change would then be handled twice.
      this._manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged += this.OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;

      this.SetDosingHeadAttachedProperties();

      var dosingHead = this._manageDosingHeadDataGuiService.PrioritizedDosingHead;
      // With no head, the popup waits; the change event starts the read once a head is
      // prioritized.
      if (dosingHead == null)
      {
        this.SetViewState(ViewState.WaitForHead);
      }
      else if (dosingHead.DosingHeadType == DosingHeadType.Powder)
      {
        this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadReadingDataLabel}");
        this.SetViewState(ViewState.ReadingHeadData);

        this._editingHeadId = dosingHead.HeadId;
        // Completed results go to OnFinishedReadingPowderHeadData. Every other outcome goes to the
        // error handler, with the call name used for logging.
        this._dosingHeadConfigurationService.ReadPowderDosingHeadDataForEditing(
          this._editingHeadId,
          readPowderDosingHeadDataResult => readPowderDosingHeadDataResult.HandleWithNotCompleted(
            completedResult => this.OnFinishedReadingPowderHeadData(completedResult.Result),
            failedResult => this.HandleHeadDataReadError(failedResult, "ReadPowderDosingHeadDataForEditing")));
      }
      else if (dosingHead.DosingHeadType == DosingHeadType.Liquid)
      {
        this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadReadingDataLabel}");
        this.SetViewState(ViewState.ReadingHeadData);

        this._editingHeadId = dosingHead.HeadId;
        this._dosingHeadConfigurationService.ReadLiquidDosingHeadDataForEditing(
          this._editingHeadId,
          readLiquidDosingHeadDataResult => readLiquidDosingHeadDataResult.HandleWithNotCompleted(
            completedResult => this.OnFinishedReadingLiquidHeadData(completedResult.Result),
            failedResult => this.HandleHeadDataReadError(failedResult, "ReadLiquidDosingHeadDataForEditing")));
      }
      else
      {
        // A head of any other type is not read; only the wrong-type screen is shown.
        this.SetViewState(ViewState.WrongHeadTypeAttached);
      }

      // The same view model serves two scopes, each with its own view key.
      if (this.ScopeKey == ScopeKeys.Dialog)
      {
        this.ShowView(ViewKeys.PopupEditHeadData, navigationTicket);
      }
      else if (this.ScopeKey == ScopeKeys.LabXDialog)
      {
        this.ShowView(ViewKeys.LabXPopupEditHeadData, navigationTicket);
      }
    }

    /// <summary>
    /// Undoes OnEnterContext: restores the keyboard language, unsubscribes, then clears every flag
    /// directly. _viewState itself is not reset here and keeps the last state that was set.
    /// </summary>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      this.ResetKeyboardLanguage();

      this._manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged -= this.OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;

      this.ResetAllViewStateRelatedProperties();

      if (this.ScopeKey == ScopeKeys.Dialog)
      {
        this.HideView(ViewKeys.PopupEditHeadData, navigationTicket);
      }
      else if (this.ScopeKey == ScopeKeys.LabXDialog)
      {
        this.HideView(ViewKeys.LabXPopupEditHeadData, navigationTicket);
      }
    }

    /// <summary>
    /// Saves the active language first, so ResetKeyboardLanguage can restore it. If the active
    /// keyboard is Japanese, Chinese or Russian it is switched to English; any other language stays
    /// active.
    /// </summary>
    private void SetKeyboardLanguageToEnglishForJapaneseChineseOrRussian()
    {
      this._currentlyActiveKeyboardLanguage = this._keyboardService.ActiveKeyboardLanguage;

      if (this._currentlyActiveKeyboardLanguage.KeyboardLanguageIdentifier == this._keyboardService.GetJapaneseKeyboardIdentifier() ||
          this._currentlyActiveKeyboardLanguage.KeyboardLanguageIdentifier == this._keyboardService.GetChineseKeyboardIdentifier() ||
          this._currentlyActiveKeyboardLanguage.KeyboardLanguageIdentifier == this._keyboardService.GetRussianKeyboardIdentifier())
      {
        this._keyboardService.SetActiveKeyboardToEnglish();
      }
    }

    private void ResetKeyboardLanguage()
    {
      this._keyboardService.ActiveKeyboardLanguage = this._currentlyActiveKeyboardLanguage;
    }

    /// <summary>
    /// Runs the base cancel, then hides any validation message still shown.
    /// </summary>
    public override void OnCancelEdit()
    {
      base.OnCancelEdit();
      GuiValidationHelper.HideValidationMessageIfShown();
    }

    /// <summary>
    /// Opens the picker at the stored filling date. It uses today instead when the date is the
    /// no-date marker or lies before DateTimeErrorLimit. Today's value gets
    /// DateTimeKind.Unspecified before it is passed on. With neither head type prioritized, it
    /// throws before any picker opens.
    /// </summary>
    private void HandleFillingDateCommand()
    {
      DateTime fillingDate;
      if (this.IsPowderHead)
      {
        fillingDate = this._currentPowderSubstanceData.HeadFillingDate;
      }
      else if (this.IsLiquidHead)
      {
        fillingDate = this._currentLiquidSubstanceData.HeadFillingDate;
      }
      else
      {
        throw new InvalidOperationException("Dosing head type is not supported.");
      }

      if (fillingDate == DateTime.MinValue || fillingDate < this._dateTimeMonitor.DateTimeErrorLimit)
      {
        fillingDate = this._dateTimeAccess.Today.WithDateTimeKind(DateTimeKind.Unspecified);
      }

      this._pickerService.ShowDatePicker(fillingDate, this._localizationManager.Culture, this._localization.Translate("{EditDosingHeadFillingDateLabel}"), this.OnFillingDatePicked);
    }

    /// <summary>
    /// Returns false only after showing the invalid-input message for an accepted date outside the
    /// allowed range. A cancel or a missing date returns true and changes nothing. The allowed
    /// range is on or after DateTimeErrorLimit and from 2000-01-01 to 2063-12-31, so 2063-12-31 is
    /// kept and 2064-01-01 is refused.
    /// </summary>
    private bool OnFillingDatePicked(DateTime? date, bool isInputAccepted)
    {
      if (isInputAccepted && date.HasValue)
      {
        if (date < this._dateTimeMonitor.DateTimeErrorLimit || date < this._minRfidDate || date > this._maxRfidDate)
        {
          GuiValidationHelper.ShowValidationMessage(this._localization.Translate("{GlobalStatusInvalidInput}"));
          return false;
        }

        // The shown text and the stored data are updated together. Apply does not copy dates from
        // the text, so the stored data is what gets written.
        this.FillingDate = date.Value.ToDateString();

        if (this.IsPowderHead)
        {
          this._currentPowderSubstanceData = this._currentPowderSubstanceData.ChangeHeadFillingDate(date.Value);
        }
        else if (this.IsLiquidHead)
        {
          this._currentLiquidSubstanceData = this._currentLiquidSubstanceData.ChangeHeadFillingDate(date.Value);
        }
      }

      GuiValidationHelper.HideValidationMessageIfShown();
      return true;
    }

    /// <summary>
    /// Same start-date rule as the filling-date picker, applied to the stored expiry date.
    /// </summary>
    private void HandleExpiryDateCommand()
    {
      DateTime expiryDate;
      if (this.IsPowderHead)
      {
        expiryDate = this._currentPowderSubstanceData.ExpiryDate;
      }
      else if (this.IsLiquidHead)
      {
        expiryDate = this._currentLiquidSubstanceData.ExpiryDate;
      }
      else
      {
        throw new InvalidOperationException("Dosing head type is not supported.");
      }

      if (expiryDate == DateTime.MinValue || expiryDate < this._dateTimeMonitor.DateTimeErrorLimit)
      {
        expiryDate = this._dateTimeAccess.Today.WithDateTimeKind(DateTimeKind.Unspecified);
      }

      this._pickerService.ShowDatePicker(expiryDate, this._localizationManager.Culture, this._localization.Translate("{EditDosingHeadExpiryDateLabel}"), this.OnExpiryDatePicked);
    }

    /// <summary>
    /// Same range check and result as OnFillingDatePicked. Here an accepted date with neither head
    /// type prioritized throws instead of only updating the text.
    /// </summary>
    private bool OnExpiryDatePicked(DateTime? date, bool isInputAccepted)
    {
      if (isInputAccepted && date.HasValue)
      {
        if (date < this._dateTimeMonitor.DateTimeErrorLimit || date < this._minRfidDate || date > this._maxRfidDate)
        {
          GuiValidationHelper.ShowValidationMessage(this._localization.Translate("{GlobalStatusInvalidInput}"));
          return false;
        }

        this.ExpiryDate = date.Value.ToDateString();

        if (this.IsPowderHead)
        {
          this._currentPowderSubstanceData = this._currentPowderSubstanceData.ChangeExpiryDate(date.Value);
        }
        else if (this.IsLiquidHead)
        {
          this._currentLiquidSubstanceData = this._currentLiquidSubstanceData.ChangeExpiryDate(date.Value);
        }
        else
        {
          throw new InvalidOperationException("Dosing head type is not supported.");
        }
      }

      GuiValidationHelper.HideValidationMessageIfShown();
      return true;
    }

    /// <summary>
    /// An error screen's cancel leads to the same confirmation step as cancelling changes.
    /// </summary>
    private void HandleErrorCancelCommand()
    {
      this.SetViewState(ViewState.CancelEditing);
    }

    /// <summary>
    /// Falls back to ReadWriteError, not WaitForHead, when the head is gone. That keeps a pending
    /// write failure retryable on the next head change.
    /// </summary>
    private void HandleNoCancelCommand()
    {
      var currentPrioritizedHead = this._manageDosingHeadDataGuiService.PrioritizedDosingHead;
      var dosingHeadIsPresent = currentPrioritizedHead != null;

      if (dosingHeadIsPresent)
      {
        this.SetViewState(ViewState.Editing);
      }
      else
      {
        this.SetViewState(ViewState.ReadWriteError);
      }
    }

    /// <summary>
    /// Initial clears every state flag before the navigation to the view-head-data context in the
    /// same scope.
    /// </summary>
    private void HandleBackToManageViewCommand()
    {
      this.SetViewState(ViewState.Initial);

      this.NavigationRoot.NavigateToContext(
        this.ScopeKey,
        ContextKeys.PopupViewHeadData);
    }

    /// <summary>
    /// Only asks for confirmation; nothing is discarded until the user moves on.
    /// </summary>
    private void HandleCancelChangesCommand()
    {
      this.SetViewState(ViewState.CancelEditing);
    }

    /// <summary>
    /// Checks only that checked options have values, not their format, which the text box
    /// validators handle. Dose limit is required only for a powder head. For example, a checked
    /// expiry date and a checked quantity that are both empty produce the header line plus two
    /// lines in one warning box, and the method returns false.
    /// </summary>
    private bool VerifyMandatoryFields()
    {
      List<string> violations = new List<string>();

      if (this.VerifyExpiryDateBeforeDosing && string.IsNullOrEmpty(this.ExpiryDate))
      {
        violations.Add(this._localization.Translate("{PopupInvalidDataTextExpiryDate}"));
      }

      if (this.FillingDateEnabled && string.IsNullOrEmpty(this.FillingDate))
      {
        violations.Add(this._localization.Translate("{PopupInvalidDataTextFillingDate}"));
      }

      if (this.VerifyQuantityBeforeDosing && string.IsNullOrEmpty(this.RemainingQuantity))
      {
        violations.Add(this._localization.Translate("{PopupInvalidDataTextRemainingQuantity}"));
      }

      if (this.IsPowderHead && this.VerifyDoseLimitBeforeDosing && string.IsNullOrEmpty(this.DoseLimit))
      {
        violations.Add(this._localization.Translate("{PopupInvalidDataTextDoseLimit}"));
      }

      if (violations.Count > 0)
      {
        string undeclaredParametersWarning = this._localization.Translate("{PopupInvalidDataText}") + Environment.NewLine +
                                             string.Join<string>(Environment.NewLine, violations.ToArray());

        // The box offers only Close, and its callback does nothing; Apply simply does not proceed.
        this._messageBoxGuiService.ShowSmallMessageBox(
         this._localization.Translate("{PopupInvalidDataTitle}"),
         MessageBoxIcon.Warning,
         null,
         new[] { Workaction.Close },
         new[] { new TextArea(new TextElement(undeclaredParametersWarning, lines: 1, style: TextStyle.Normal)) },
         wa => { });

        return false;
      }

      return true;
    }

    /// <summary>
    /// After the mandatory check, folds the properties into the stored data and starts one
    /// asynchronous write for the prioritized head type. The result arrives in HandleWriteComplete
    /// or HandleHeadDataWriteError. With neither head type, no write is started and the write-error
    /// screen is shown.
    /// </summary>
    private void HandleApplyChangesCommand()
    {
      if (!this.VerifyMandatoryFields())
      {
        return;
      }

      this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadWritingDataLabel}");

      if (this.IsPowderHead)
      {
        this.SetViewState(ViewState.WritingHeadData);

        // The folded data is stored before writing so that RetryWriteDosingHead resends the same
        // edits. Folding also clears _remainingQuantityChanged.
        this._currentPowderSubstanceData = this.UpdatePowderHeadDataFromViewModel(this._currentPowderSubstanceData, this._currentPowderAlgoData);

        this._dosingHeadConfigurationService.WritePowderDosingHeadForEditing(
          this._editingHeadId,
          this._currentPowderSubstanceData,
          this._currentPowderAlgoData,
          writePowderDosingHeadDataResult => writePowderDosingHeadDataResult.HandleWithNotCompleted(
            completedResult => this.HandleWriteComplete(),
            notCompletedResult => this.HandleHeadDataWriteError(notCompletedResult, "WritePowderDosingHeadForEditing")));
        return;
      }

      if (this.IsLiquidHead)
      {
        this.SetViewState(ViewState.WritingHeadData);

        this._currentLiquidSubstanceData = this.UpdateLiquidHeadDataFromViewModel(this._currentLiquidSubstanceData, this._currentLiquidAlgoData);

        this._dosingHeadConfigurationService.WriteLiquidDosingHeadForEditing(
          this._editingHeadId,
          this._currentLiquidSubstanceData,
          this._currentLiquidAlgoData,
          writeLiquidDosingHeadDataResult => writeLiquidDosingHeadDataResult.HandleWithNotCompleted(
            completed => this.HandleWriteComplete(),
            notCompleted => this.HandleHeadDataWriteError(notCompleted, "WriteLiquidDosingHeadForEditing")));
        return;
      }

      this.ShowReadWriteError("{EditDosingHeadWriteErrorWarningLabel}");
    }

    /// <summary>
    /// Clearing the failure flag makes the next head change start a fresh read instead of a retry.
    /// </summary>
    private void HandleWriteComplete()
    {
      this._isWritingDosingHeadDataFailed = false;
      this.SetViewState(ViewState.EditingFinished);
    }

    /// <summary>
    /// ReadingHeadData and WritingHeadData share one view flag; Initial sets none.
    /// </summary>
    private enum ViewState
    {
      Initial,

      ReadingHeadData,
      WritingHeadData,

      WaitForHead,
      CancelEditing,
      CancelWriting,
      EditingFinished,
      Editing,
      ReadWriteError,
      WrongHeadTypeAttached,
    }

    /// <summary>
    /// Requests for WaitForHead are ignored while a read is running or an error is shown. Removing
    /// the head therefore cannot hide that state. After a failed write the head can be reattached
    /// from the error screen, and the retry then runs. Every other request replaces the state.
    /// </summary>
    private void SetViewState(ViewState viewState)
    {
      if (viewState == ViewState.WaitForHead)
      {
        if (this._viewState == ViewState.ReadingHeadData || this._viewState == ViewState.ReadWriteError)
        {
          return;
        }
      }

      // The field changes before DoTask runs the lambda. Checks of _viewState therefore see the
      // new state whenever the flags themselves are updated.
      this._viewState = viewState;

      this._guiWorker.DoTask(() =>
      {
        this.IsWaitForHeadState = false;
        this.IsEditingState = false;
        this.IsEditFinishedState = false;
        this.IsCancelEditingState = false;
        this.IsCancelWritingState = false;
        this.IsReadingWritingState = false;
        this.IsReadWriteErrorState = false;
        this.IsWrongHeadTypeState = false;

        // The switch uses the captured parameter, so a later call cannot change what this task
        // sets.
        switch (viewState)
        {
          case ViewState.ReadingHeadData:
          case ViewState.WritingHeadData:
            this.IsReadingWritingState = true;
            break;

          case ViewState.WaitForHead:
            this.IsWaitForHeadState = true;
            break;

          case ViewState.CancelEditing:
            this.IsCancelEditingState = true;
            break;

          case ViewState.CancelWriting:
            this.IsCancelWritingState = true;
            break;

          case ViewState.EditingFinished:
            this.IsEditFinishedState = true;
            break;

          case ViewState.Editing:
            this.IsEditingState = true;
            break;

          case ViewState.ReadWriteError:
            this.IsReadWriteErrorState = true;
            break;

          case ViewState.WrongHeadTypeAttached:
            this.IsWrongHeadTypeState = true;
            break;

          case ViewState.Initial:
            break;

          // Every enum member has a case, so only a cast value outside the enum reaches this.
          default:
            throw new InvalidOperationException("Unknown viewState: " + viewState);
        }
      });
    }

    /// <summary>
    /// Runs inside the GUI worker. The data fields are assigned before the properties are filled,
    /// because unchecking the expiry or filling date during the fill calls Change* on those fields;
    /// old or null data there would take the edit instead. The two head-type properties have no
    /// setter, so they are announced here.
    /// </summary>
    private void OnFinishedReadingPowderHeadData(PowderDosingHeadDataForEditingData powderDosingHeadData)
    {
      this._guiWorker.DoTask(() =>
      {
        this._currentPowderSubstanceData = powderDosingHeadData.SubstanceData;
        this._currentPowderAlgoData = powderDosingHeadData.AlgorithmParameterData;
        this._currentTagUid = powderDosingHeadData.TagUid;

        this.UpdateViewModelFromPowderHeadData(powderDosingHeadData.SubstanceData, powderDosingHeadData.AlgorithmParameterData);

        this.SetViewState(ViewState.Editing);

        this.OnPropertyChanged("IsPowderHead");
        this.OnPropertyChanged("IsLiquidHead");
      });
    }

    /// <summary>
    /// Liquid counterpart of OnFinishedReadingPowderHeadData, with the same field-before-fill
    /// order.
    /// </summary>
    private void OnFinishedReadingLiquidHeadData(LiquidDosingHeadDataForEditingData liquidDosingHeadData)
    {
      this._guiWorker.DoTask(() =>
      {
        this._currentLiquidSubstanceData = liquidDosingHeadData.SubstanceData;
        this._currentLiquidAlgoData = liquidDosingHeadData.AlgorithmParameterData;
        this._currentTagUid = liquidDosingHeadData.TagUid;

        this.UpdateViewModelFromLiquidHeadData(liquidDosingHeadData.SubstanceData, liquidDosingHeadData.AlgorithmParameterData);

        this.SetViewState(ViewState.Editing);

        this.OnPropertyChanged("IsPowderHead");
        this.OnPropertyChanged("IsLiquidHead");
      });
    }

    /// <summary>
    /// Leaves the write-failure flag unchanged, so after a read error a head change starts a new
    /// read.
    /// </summary>
    private void HandleHeadDataReadError(AsyncResult notCompletedResult, string failedCall)
    {
      this.HandleHeadDataReadWriteError(notCompletedResult, "{DosingHeadReadErrorWarningLabel}", failedCall);
    }

    /// <summary>
    /// The flag is set before the error state is shown, so a head change arriving in that state
    /// already triggers a retry.
    /// </summary>
    private void HandleHeadDataWriteError(AsyncResult notCompletedResult, string failedCall)
    {
      this._isWritingDosingHeadDataFailed = true;
      this.HandleHeadDataReadWriteError(notCompletedResult, "{EditDosingHeadWriteErrorWarningLabel}", failedCall);
    }

    /// <summary>
    /// Rethrows the stored failure so that it can be filtered by type. Only a SpectraException from
    /// RethrowException is handled; any other exception leaves this method. A cancellation is not
    /// logged but still shows the error screen.
    /// </summary>
    private void HandleHeadDataReadWriteError(AsyncResult notCompletedResult, string errorText, string failedCall)
    {
      try
      {
        notCompletedResult.RethrowException();
      }
      catch (SpectraException)
      {
        // The type check uses the result's Exception, not the caught instance.
        if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
        {
          Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
        }

        this._guiWorker.DoTask(() => this.ShowReadWriteError(errorText));
      }
    }

    private void ShowReadWriteError(string errorText)
    {
      this.ReadWriteErrorText = this._localization.Translate(errorText);
      this.SetViewState(ViewState.ReadWriteError);
    }

    /// <summary>
    /// Runs on the dispatcher thread. A call from any other thread is re-posted with the same
    /// arguments and handled when the recursive call passes CheckAccess. With a head present, it
    /// either retries a failed write or reads the new head. With no head, it closes open inputs and
    /// waits.
    /// </summary>
    private void OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged(object sender, PrioritizedDosingHeadChangedEventArgs args)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(new Action(() => this.OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged(sender, args)));
        return;
      }

      if (args.HeadType.HasValue)
      {
        // Both conditions are needed. A read error also shows ReadWriteError but leaves the flag
        // false, so that head is read again.
        if (this._viewState == ViewState.ReadWriteError && this._isWritingDosingHeadDataFailed)
        {
          this.RetryWriteDosingHead(args.HeadType.Value, args.HeadId);
        }
        else
        {
          switch (args.HeadType.Value)
          {
            case DosingHeadType.Powder:
              this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadReadingDataLabel}");
              this.SetViewState(ViewState.ReadingHeadData);

              // The new head replaces _editingHeadId. When its read completes, all shown
              // properties are overwritten, including edits not yet applied.
              this._editingHeadId = args.HeadId;
              this._dosingHeadConfigurationService.ReadPowderDosingHeadDataForEditing(
                this._editingHeadId,
                readPowderDosingHeadDataResult => readPowderDosingHeadDataResult.HandleWithNotCompleted(
                  completedResult => this.OnFinishedReadingPowderHeadData(completedResult.Result),
                  failedResult => this.HandleHeadDataReadError(failedResult, "ReadPowderDosingHeadDataForEditing")));
              break;

            case DosingHeadType.Liquid:
              this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadReadingDataLabel}");
              this.SetViewState(ViewState.ReadingHeadData);

              this._editingHeadId = args.HeadId;
              this._dosingHeadConfigurationService.ReadLiquidDosingHeadDataForEditing(
                this._editingHeadId,
                readLiquidDosingHeadDataResult => readLiquidDosingHeadDataResult.HandleWithNotCompleted(
                  completedResult => this.OnFinishedReadingLiquidHeadData(completedResult.Result),
                  failedResult => this.HandleHeadDataReadError(failedResult, "ReadLiquidDosingHeadDataForEditing")));
              break;

            default:
              // The keyboard is closed with confirmChanges false, so typed input is dropped before
              // the wrong-type screen appears.
              this._keyboardService.HideAnyKeyboard(confirmChanges: false);
              this.SetViewState(ViewState.WrongHeadTypeAttached);
              break;
          }
        }
      }
      else
      {
        // The keyboard, picker and message boxes are closed without accepting input, so nothing
        // pending is applied to a head that is gone.
        this._keyboardService.HideAnyKeyboard(confirmChanges: false);
        this._pickerService.HideAnyPicker(acceptInput: false);
        this._messageBoxGuiService.HideAllMessageBoxes();

        this.SetViewState(ViewState.WaitForHead);
      }
    }

    /// <summary>
    /// Clears the failure flag first, so that a new failure sets it again. It then resends the
    /// stored data, folded at the first Apply, with the tag UID from the last read and the id of
    /// the reattached head. _editingHeadId is left unchanged.
    /// </summary>
    private void RetryWriteDosingHead(DosingHeadType dosingHeadType, Guid headId)
    {
      this._isWritingDosingHeadDataFailed = false;

      this.BusyIndicatorText = this._localization.Translate("{EditDosingHeadWritingDataLabel}");
      this.SetViewState(ViewState.WritingHeadData);

      if (dosingHeadType == DosingHeadType.Powder)
      {
        // The logged call names match those of the first write, so retries and first attempts
        // share one log label.
        this._dosingHeadConfigurationService.RetryWritePowderDosingHead(
            this._currentTagUid,
            headId,
            this._currentPowderSubstanceData,
            this._currentPowderAlgoData,
            writePowderDosingHeadDataResult => writePowderDosingHeadDataResult.HandleWithNotCompleted(
              completedResult => this.HandleWriteComplete(),
              notCompletedResult => this.HandleHeadDataWriteError(notCompletedResult, "WritePowderDosingHeadForEditing")));
      }
      else if (dosingHeadType == DosingHeadType.Liquid)
      {
        this._dosingHeadConfigurationService.RetryWriteLiquidDosingHead(
            this._currentTagUid,
            headId,
            this._currentLiquidSubstanceData,
            this._currentLiquidAlgoData,
            writeLiquidDosingHeadDataResult => writeLiquidDosingHeadDataResult.HandleWithNotCompleted(
              completedResult => this.HandleWriteComplete(),
              notCompletedResult => this.HandleHeadDataWriteError(notCompletedResult, "WriteLiquidDosingHeadForEditing")));
      }
    }

    /// <summary>
    /// Fills the fields common to both head types. MinValue dates become empty text with their box
    /// unchecked. Molar mass and purity become text through ValueWithPrecision, or empty when they
    /// have no value. Quantity verification is on only when FilledUpQuantity &gt; 0, so 0 gives
    /// unchecked and 25.5 gives checked. The quantity suffix depends on the runtime type of the
    /// data.
    /// </summary>
    private void UpdateViewModelFromDosingHeadData(DosingHeadSubstanceData substanceData)
    {
      this.SubstanceName = substanceData.SubstanceName;
      this.LotId = substanceData.LotId;
      // Each date's text is set before its flag. A flag that becomes true then already shows the
      // date, and one that becomes false finds the text already empty.
      this.ExpiryDate = substanceData.ExpiryDate != DateTime.MinValue ? substanceData.ExpiryDate.ToDateString() : string.Empty;
      this.VerifyExpiryDateBeforeDosing = substanceData.ExpiryDate != DateTime.MinValue;
      this.FillingDate = substanceData.HeadFillingDate != DateTime.MinValue ? substanceData.HeadFillingDate.ToDateString() : string.Empty;
      this.FillingDateEnabled = substanceData.HeadFillingDate != DateTime.MinValue;
      this.Id1Label = substanceData.Id1Name;
      this.Id1Value = substanceData.Id1Value;
      this.Id2Label = substanceData.Id2Name;
      this.Id2Value = substanceData.Id2Value;
      this.Id3Label = substanceData.Id3Name;
      this.Id3Value = substanceData.Id3Value;
      this.MolarMass = substanceData.MolarMass.HasValue ? ValueWithPrecision.Create(substanceData.MolarMass).ToString() : string.Empty;
      this.Purity = substanceData.Purity.HasValue ? ValueWithPrecision.Create(substanceData.Purity).ToString() : string.Empty;

      // Set through the non-marking setter, so a value that was only loaded is never rewritten by
      // Apply.
      string remainingQuantity = substanceData.RemainingQuantityWithUnit.GetFormattedValueWithoutTrailingZeroes();
      this.SetRemainingQuantity(remainingQuantity);

      // The field is assigned directly and SetVerifyQuantityBeforeDosing then raises the change.
      // The public setter is bypassed, which would null the quantity just loaded and mark it
      // changed.
      bool verifyRemainingQuantity = this._verifyQuantityBeforeDosing = substanceData.FilledUpQuantity > 0.0m;
      this.SetVerifyQuantityBeforeDosing(verifyRemainingQuantity);

      if (substanceData is PowderDosingHeadSubstanceData)
      {
        this.RemainingQuantitySuffix = this._localization.Translate("{EditDosingHeadRemainingPowderQuantitySuffix}");
      }
      else
      {
        this.RemainingQuantitySuffix = this._localization.Translate("{EditDosingHeadRemainingLiquidQuantitySuffix}");
      }
    }

    private void UpdateViewModelFromPowderHeadData(PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData)
    {
      this.UpdateViewModelFromDosingHeadData(substanceData);
      // A limit of 0 means no limit: it shows as null with the box unchecked, while a positive
      // limit is shown through ValueWithPrecision. Setting the text before the flag lets a false
      // flag re-clear it without effect.
      this.DoseLimit = substanceData.DosingLimit > 0 ? ValueWithPrecision.Create((decimal)substanceData.DosingLimit).ToString() : null;
      this.VerifyDoseLimitBeforeDosing = substanceData.DosingLimit != 0u;

      this.TappingDuringDosing = algoData.AutoTapper;
      this.TappingBeforeDosing = algoData.TapBeforeDosing;
    }

    private void UpdateViewModelFromLiquidHeadData(LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algoData)
    {
      // Shared fields first, then density, which is empty when it has no value. Pump pressure is
      // always shown, without a value check.
      this.UpdateViewModelFromDosingHeadData(substanceData);
      this.Density = substanceData.Density.HasValue ? ValueWithPrecision.Create(substanceData.Density).ToString() : string.Empty;
      this.PumpPressure = ValueWithPrecision.Create(algoData.PumpPressure).ToString();
    }

    /// <summary>
    /// Chains Change* calls and keeps each returned value. Molar mass and purity are parsed as
    /// nullable decimals and passed on as parsed. Dates are not handled here, because the picker
    /// callbacks and the checkbox setters already stored them.
    /// </summary>
    private PowderDosingHeadSubstanceData UpdateHeadDataFromViewModel(PowderDosingHeadSubstanceData substanceData)
    {
      substanceData = substanceData.ChangeSubstanceName(this.SubstanceName);
      substanceData = substanceData.ChangeLotId(this.LotId);
      substanceData = substanceData.ChangeId1Name(this.Id1Label);
      substanceData = substanceData.ChangeId1Value(this.Id1Value);
      substanceData = substanceData.ChangeId2Name(this.Id2Label);
      substanceData = substanceData.ChangeId2Value(this.Id2Value);
      substanceData = substanceData.ChangeId3Name(this.Id3Label);
      substanceData = substanceData.ChangeId3Value(this.Id3Value);

      decimal? molarMass = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.MolarMass);
      substanceData = substanceData.ChangeMolarMass(molarMass);

      decimal? purity = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.Purity);
      substanceData = substanceData.ChangePurity(purity);

      substanceData = this.UpdateRemainingQuantity(substanceData);

      return substanceData;
    }

    /// <summary>
    /// Applies the text only after a user edit, and writes the same number as both remaining and
    /// filled-up quantity. Entering "40" stores 40 and 40, so the next read shows the quantity
    /// check on; entering "0" leaves it off. A text that parses to no value writes 0.
    /// </summary>
    private PowderDosingHeadSubstanceData UpdateRemainingQuantity(PowderDosingHeadSubstanceData substanceData)
    {
      if (this._remainingQuantityChanged)
      {
        decimal remainingQuantity = NumberHelper.ParseDecimal(this.RemainingQuantity) ?? 0m;
        substanceData = substanceData.ChangeRemainingQuantity(remainingQuantity);
        substanceData = substanceData.ChangeFilledUpQuantity(remainingQuantity);
        this._remainingQuantityChanged = false;
      }

      return substanceData;
    }

    /// <summary>
    /// Liquid twin of the powder overload, with the same steps in the same order.
    /// </summary>
    private LiquidDosingHeadSubstanceData UpdateHeadDataFromViewModel(LiquidDosingHeadSubstanceData substanceData)
    {
      substanceData = substanceData.ChangeSubstanceName(this.SubstanceName);
      substanceData = substanceData.ChangeLotId(this.LotId);
      substanceData = substanceData.ChangeId1Name(this.Id1Label);
      substanceData = substanceData.ChangeId1Value(this.Id1Value);
      substanceData = substanceData.ChangeId2Name(this.Id2Label);
      substanceData = substanceData.ChangeId2Value(this.Id2Value);
      substanceData = substanceData.ChangeId3Name(this.Id3Label);
      substanceData = substanceData.ChangeId3Value(this.Id3Value);

      decimal? molarMass = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.MolarMass);
      substanceData = substanceData.ChangeMolarMass(molarMass);

      decimal? purity = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.Purity);
      substanceData = substanceData.ChangePurity(purity);

      substanceData = this.UpdateRemainingQuantity(substanceData);

      return substanceData;
    }

    /// <summary>
    /// Liquid twin of the powder quantity update, with the same change-flag rule and the same 0
    /// fallback.
    /// </summary>
    private LiquidDosingHeadSubstanceData UpdateRemainingQuantity(LiquidDosingHeadSubstanceData substanceData)
    {
      if (this._remainingQuantityChanged)
      {
        decimal remainingQuantity = NumberHelper.ParseDecimal(this.RemainingQuantity) ?? 0m;
        substanceData = substanceData.ChangeRemainingQuantity(remainingQuantity);
        substanceData = substanceData.ChangeFilledUpQuantity(remainingQuantity);
        this._remainingQuantityChanged = false;
      }

      return substanceData;
    }

    /// <summary>
    /// A dose-limit text that parses to no value becomes limit 0, which the load path reads as no
    /// limit. The two tapping flags are written onto algoData rather than returned.
    /// </summary>
    private PowderDosingHeadSubstanceData UpdatePowderHeadDataFromViewModel(PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData)
    {
      substanceData = this.UpdateHeadDataFromViewModel(substanceData);
      uint dosingLimit = NumberHelper.ParseUInt(this.DoseLimit) ?? 0u;
      substanceData = substanceData.ChangeDosingLimit(dosingLimit);

      algoData.AutoTapper = this.TappingDuringDosing;
      algoData.TapBeforeDosing = this.TappingBeforeDosing;

      return substanceData;
    }

    private LiquidDosingHeadSubstanceData UpdateLiquidHeadDataFromViewModel(LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algoData)
    {
      substanceData = this.UpdateHeadDataFromViewModel(substanceData);

      // Density stays nullable; pump pressure falls back to 0 when its text yields no value.
      decimal? density = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.Density);
      substanceData = substanceData.ChangeDensity(density);

      algoData.PumpPressure = Base.Helpers.NumberHelper.ParseDecimalNormalized(this.PumpPressure) ?? 0m;

      return substanceData;
    }

    /// <summary>
    /// Maps the two known head locations to reader types. Any other location throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static RfidReaderType ToReaderType(DosingHeadLocation location)
    {
      switch (location)
      {
        case DosingHeadLocation.DosingModule:
          return RfidReaderType.Dosing;
        case DosingHeadLocation.EasyScan:
          return RfidReaderType.External;
        default:
          throw new ArgumentOutOfRangeException("location");
      }
    }

    /// <summary>
    /// Both flags are cleared first, so a location other than DosingModule or EasyScan leaves neither
    /// set.
    /// </summary>
    private void SetDosingHeadAttachedProperties()
    {
      this.IsDosingModuleUsed = false;
      this.IsEasyScanUsed = false;

      // The location is queried once per entry; a later head change does not update these flags.
      var dosingHeadLocation = this._manageDosingHeadDataGuiService.PrioritizedDosingHeadLocation();

      switch (dosingHeadLocation)
      {
        case DosingHeadLocation.DosingModule:
          this.IsDosingModuleUsed = true;
          break;

        case DosingHeadLocation.EasyScan:
          this.IsEasyScanUsed = true;
          break;
      }
    }

    /// <summary>
    /// Clears all ten flags directly on the calling thread, without DoTask, and leaves _viewState
    /// untouched.
    /// </summary>
    private void ResetAllViewStateRelatedProperties()
    {
      this.IsWaitForHeadState = false;
      this.IsEditingState = false;
      this.IsEditFinishedState = false;
      this.IsCancelEditingState = false;
      this.IsCancelWritingState = false;
      this.IsReadingWritingState = false;
      this.IsReadWriteErrorState = false;
      this.IsWrongHeadTypeState = false;
      this.IsDosingModuleUsed = false;
      this.IsEasyScanUsed = false;
    }
  }
}
