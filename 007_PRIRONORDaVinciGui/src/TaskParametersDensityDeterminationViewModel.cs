/*
 * Shows the parameters of a density determination item on the task work screen and writes the
 * user's edits back to that item. The current method's determination type (solid, sinker or
 * pycnometer) selects which group of fields is loaded, compared and saved, so the same three-way
 * choice appears in the update, change-evaluation and save overrides. Reads and writes of the
 * facade's current item or task run inside a LockScope on ServiceLock.Instance. The free-text
 * density and volume setters validate their input, and on rejection keep the old value and queue a
 * fresh PropertyChanged. Nested view models are built in OnCreateNestedViewModels and disposed in
 * ReleaseResources.
 */
namespace PRIRONOR.DaVinci.Gui
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;

  using PRIRONOR.DaVinci.Base.Helpers;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Methods;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
  using PRIRONOR.DaVinci.Devices.Helpers;
  using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
  using PRIRONOR.DaVinci.Devices.Utilities;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
  using PRIRONOR.Spectra.XamlBridge.Framework.Input;
  using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;

  public class TaskParametersDensityDeterminationViewModel : TaskParametersViewModel
  {
    /// <summary>
    /// One descriptor is shared by every instance: the static constructor fills it, and each
    /// constructor call passes it to the base class.
    /// </summary>
    private static readonly ITypeDescriptor<TaskParametersDensityDeterminationViewModel> TypeDescriptor;

    private bool _isLocked;

    private bool _isEnabled;

    private bool _isAuxiliaryLiquidDensityEnabled;

    private string _determinationType;

    private string _auxiliaryLiquid;

    private string _auxiliaryLiquidDensity;

    private string _auxiliaryLiquidDensityUnit;

    /// <summary>
    /// Maps the translated display name of each AuxiliaryLiquid value back to that value. It is
    /// filled once in the constructor, its keys are the choices offered by
    /// HandleAuxiliaryLiquidCommand, and the AuxiliaryLiquid string property holds one of these
    /// keys.
    /// </summary>
    private readonly Dictionary<string, AuxiliaryLiquid> _auxiliaryLiquidsWithTranslation;

    private bool _isDensityDeterminationWithSolid;

    private bool _isDensityDeterminationWithPycno;

    private bool _isDensityDeterminationWithSinker;

    private string _pycnometerVolume;

    private string _sinkerVolume;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static TaskParametersDensityDeterminationViewModel()
    {
      // MapProperties is called with this descriptor before the names below are added to it.
      TypeDescriptor = GetTypeDescriptor<TaskParametersDensityDeterminationViewModel>();
      MapProperties(TypeDescriptor);

      TypeDescriptor.MapProperty(
        "IsLocked",
        vm => vm.IsLocked);

      TypeDescriptor.MapProperty(
        "IsEnabled",
        vm => vm.IsEnabled);

      TypeDescriptor.MapProperty(
        "AvailablePycnometerWeightUnits",
        vm => vm.AvailablePycnometerWeightUnits);

      TypeDescriptor.MapProperty(
        "DeterminationType",
        vm => vm.DeterminationType);

      TypeDescriptor.MapProperty(
        "IsAuxiliaryLiquidDensityEnabled",
        vm => vm.IsAuxiliaryLiquidDensityEnabled);

      TypeDescriptor.MapProperty(
        "IsDensityDeterminationWithSolid",
        vm => vm.IsDensityDeterminationWithSolid);

      TypeDescriptor.MapProperty(
        "IsDensityDeterminationWithSinker",
        vm => vm.IsDensityDeterminationWithSinker);

      TypeDescriptor.MapProperty(
        "IsDensityDeterminationWithPycno",
        vm => vm.IsDensityDeterminationWithPycno);

      TypeDescriptor.MapProperty(
        "AuxiliaryLiquid",
        vm => vm.AuxiliaryLiquid);

      TypeDescriptor.MapProperty(
        "AuxiliaryLiquidName",
        vm => vm.AuxiliaryLiquidName);

      TypeDescriptor.MapProperty(
        "AuxiliaryLiquidDensityUnit",
        vm => vm.AuxiliaryLiquidDensityUnit);

      TypeDescriptor.MapProperty(
        "PycnometerWeightViewModel",
        vm => vm.PycnometerWeightViewModel);

      TypeDescriptor.MapProperty(
        "Temperature",
        vm => vm.Temperature);

      // Only AuxiliaryLiquidDensity, SinkerVolume and PycnometerVolume are mapped with a setter,
      // so these three are the only properties of this class writable through the descriptor.
      TypeDescriptor.MapProperty(
        "AuxiliaryLiquidDensity",
        vm => vm.AuxiliaryLiquidDensity,
        (vm, value) => vm.AuxiliaryLiquidDensity = value);

      TypeDescriptor.MapProperty(
        "SinkerVolume",
        vm => vm.SinkerVolume,
        (vm, value) => vm.SinkerVolume = value);

      TypeDescriptor.MapProperty(
        "PycnometerVolume",
        vm => vm.PycnometerVolume,
        (vm, value) => vm.PycnometerVolume = value);

      TypeDescriptor.MapProperty(
        "AuxiliaryLiquidCommand",
        vm => vm.AuxiliaryLiquidCommand);
    }

    public TaskParametersDensityDeterminationViewModel(
      IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
      ILocalization localization)
      : base(weighingTaskApplicationFacade, localization, TypeDescriptor)
    {
      // Validators are registered by control name. The sinker-volume validator is registered for
      // two names, SinkerVolumeTextBox and PycnometerSinkerTextBox.
      RegisterValidator("TemperatureTextBox", GuiValidationHelper.ValidateDensityDeterminationTemperature);
      RegisterValidator("SinkerVolumeTextBox", GuiValidationHelper.ValidateDensityDeterminationSinkerVolume);
      RegisterValidator("AuxiliaryLiquidNameTextBox", GuiValidationHelper.ValidateDensityDeterminationAuxiliaryLiquidName);
      RegisterValidator("AuxiliaryLiquidDensityTextBox", GuiValidationHelper.ValidateDensityDeterminationAuxiliaryLiquidDensity);
      RegisterValidator("PycnometerSinkerTextBox", GuiValidationHelper.ValidateDensityDeterminationSinkerVolume);
      RegisterValidator("PycnometerVolumeTextBox", GuiValidationHelper.ValidateDensityDeterminationPycnometerVolume);
      // The lambda reads PycnometerWeightViewModel.WeightUnit each time it runs, so the weight is
      // checked against the unit selected at that moment. The nested view model is null until
      // OnCreateNestedViewModels has run.
      RegisterValidator("PycnometerWeightTextBox", (pycnometerWeight, intermediate) => GuiValidationHelper.ValidateDensityDeterminationPycnometerWeight(pycnometerWeight, PycnometerWeightViewModel.WeightUnit, intermediate));

      // Dictionary.Add throws ArgumentException on a duplicate key, so construction fails if two
      // AuxiliaryLiquid values translate to the same text.
      var auxiliaryLiquids = EnumHelper.GetValues<AuxiliaryLiquid>();

      _auxiliaryLiquidsWithTranslation = new Dictionary<string, AuxiliaryLiquid>();

      foreach (var auxiliaryLiquid in auxiliaryLiquids)
      {
        var nameTranslation = MethodsValueTranslator.Translate(auxiliaryLiquid);
        _auxiliaryLiquidsWithTranslation.Add(nameTranslation, auxiliaryLiquid);
      }

      AuxiliaryLiquidCommand = new RelayCommand(HandleAuxiliaryLiquidCommand);
    }

    /// <summary>
    /// Null until UpdateAvailableUnits first runs, and set back to null by ReleaseResources.
    /// </summary>
    public ObservableCollection<GridSelectorItemViewModel> AvailablePycnometerWeightUnits { get; private set; }

    /// <summary>
    /// Like the other notifying properties here, the setter returns early on an equal value, so
    /// PropertyChanged is raised only on a real change.
    /// </summary>
    public bool IsLocked
    {
      get
      {
        return this._isLocked;
      }

      private set
      {
        if (value == this._isLocked)
        {
          return;
        }

        this._isLocked = value;
        this.OnPropertyChanged("IsLocked");
      }
    }

    public bool IsEnabled
    {
      get
      {
        return this._isEnabled;
      }

      private set
      {
        if (value == this._isEnabled)
        {
          return;
        }

        this._isEnabled = value;
        this.OnPropertyChanged("IsEnabled");
      }
    }

    /// <summary>
    /// After OnUpdateCurrentTaskParameterValues, at most one of the three IsDensityDetermination
    /// flags is true, chosen by the method's DeterminationType.
    /// </summary>
    public bool IsDensityDeterminationWithSolid
    {
      get
      {
        return this._isDensityDeterminationWithSolid;
      }

      private set
      {
        if (value == this._isDensityDeterminationWithSolid)
        {
          return;
        }

        this._isDensityDeterminationWithSolid = value;
        this.OnPropertyChanged("IsDensityDeterminationWithSolid");
      }
    }

    public bool IsDensityDeterminationWithSinker
    {
      get
      {
        return this._isDensityDeterminationWithSinker;
      }

      private set
      {
        if (value == this._isDensityDeterminationWithSinker)
        {
          return;
        }

        this._isDensityDeterminationWithSinker = value;
        this.OnPropertyChanged("IsDensityDeterminationWithSinker");
      }
    }

    public bool IsDensityDeterminationWithPycno
    {
      get
      {
        return this._isDensityDeterminationWithPycno;
      }

      private set
      {
        if (value == this._isDensityDeterminationWithPycno)
        {
          return;
        }

        this._isDensityDeterminationWithPycno = value;
        this.OnPropertyChanged("IsDensityDeterminationWithPycno");
      }
    }

    public bool IsAuxiliaryLiquidDensityEnabled
    {
      get
      {
        return this._isAuxiliaryLiquidDensityEnabled;
      }

      private set
      {
        if (value == this._isAuxiliaryLiquidDensityEnabled)
        {
          return;
        }

        this._isAuxiliaryLiquidDensityEnabled = value;
        this.OnPropertyChanged("IsAuxiliaryLiquidDensityEnabled");
      }
    }

    public string DeterminationType
    {
      get
      {
        return this._determinationType;
      }

      private set
      {
        if (value == this._determinationType)
        {
          return;
        }

        this._determinationType = value;
        this.OnPropertyChanged("DeterminationType");
      }
    }

    /// <summary>
    /// Holds the translated display name, not the enum value. The save and compare code turn it
    /// back into an AuxiliaryLiquid through _auxiliaryLiquidsWithTranslation.
    /// </summary>
    public string AuxiliaryLiquid
    {
      get
      {
        return this._auxiliaryLiquid;
      }

      private set
      {
        if (value == this._auxiliaryLiquid)
        {
          return;
        }

        this._auxiliaryLiquid = value;
        this.OnPropertyChanged("AuxiliaryLiquid");
      }
    }

    public TaskParameterViewModel AuxiliaryLiquidName { get; private set; }

    /// <summary>
    /// Every assignment, including the "---" placeholder from UpdateAuxiliaryLiquidDensity, is
    /// stored only if MethodsValidation returns null or empty text for it.
    /// </summary>
    public string AuxiliaryLiquidDensity
    {
      get
      {
        return this._auxiliaryLiquidDensity;
      }

      set
      {
        if (value == this._auxiliaryLiquidDensity)
        {
          return;
        }

        // A non-empty result is an error message. The field keeps its old value, and the
        // notification is queued on the dispatcher rather than raised at once, so it arrives after
        // the current assignment has finished. The binding then reads the unchanged old value
        // back.
        if (!string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidDensity(value)))
        {
          Application.Current.Dispatcher.BeginInvoke(
              () =>
              {
                 // The queued callback may run after ReleaseResources, so it raises nothing once
                 // the view model is disposed.
                 if (!this.IsDisposed)
                 {
                   this.OnPropertyChanged("AuxiliaryLiquidDensity");
                 }
              });
          return;
        }

        this._auxiliaryLiquidDensity = value;
        this.OnPropertyChanged("AuxiliaryLiquidDensity");
      }
    }

    public string AuxiliaryLiquidDensityUnit
    {
      get
      {
        return this._auxiliaryLiquidDensityUnit;
      }

      private set
      {
        if (value == this._auxiliaryLiquidDensityUnit)
        {
          return;
        }

        this._auxiliaryLiquidDensityUnit = value;
        this.OnPropertyChanged("AuxiliaryLiquidDensityUnit");
      }
    }

    /// <summary>
    /// Same validate-or-revert pattern as AuxiliaryLiquidDensity, using the pycnometer volume
    /// validator.
    /// </summary>
    public string PycnometerVolume
    {
      get
      {
        return this._pycnometerVolume;
      }

      set
      {
        if (value == this._pycnometerVolume)
        {
          return;
        }

        if (!string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationPycnometerVolume(value)))
        {
          Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!this.IsDisposed)
              {
                this.OnPropertyChanged("PycnometerVolume");
              }
            });
          return;
        }

        this._pycnometerVolume = value;
        this.OnPropertyChanged("PycnometerVolume");
      }
    }

    /// <summary>
    /// Same validate-or-revert pattern, using the sinker volume validator.
    /// </summary>
    public string SinkerVolume
    {
      get
      {
        return this._sinkerVolume;
      }

      set
      {
        if (value == this._sinkerVolume)
        {
          return;
        }

        if (!string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationSinkerVolume(value)))
        {
          Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!this.IsDisposed)
              {
                this.OnPropertyChanged("SinkerVolume");
              }
            });
          return;
        }

        this._sinkerVolume = value;
        this.OnPropertyChanged("SinkerVolume");
      }
    }

    /// <summary>
    /// Created in OnCreateNestedViewModels. A change to its weight calls Save directly, through the
    /// callback passed there.
    /// </summary>
    public WeightInputViewModel PycnometerWeightViewModel { get; private set; }

    public TaskParameterViewModel Temperature { get; private set; }

    public ICommand AuxiliaryLiquidCommand { get; private set; }

    /// <summary>
    /// Opens a selection list of all translated liquid names with the current one preselected. The
    /// item is saved only when the user accepts a non-empty name that differs from the current one
    /// and is a key of the map. Cancelling, reselecting the same liquid or returning an unknown
    /// text changes nothing.
    /// </summary>
    private void HandleAuxiliaryLiquidCommand()
    {
      SelectValue(
        this.Localization.Translate("{TaskWorkScreenParametersAuxiliaryLiquid}"),
        _auxiliaryLiquidsWithTranslation.Keys,
        this.AuxiliaryLiquid,
        selectedKey =>
        {
          if (string.IsNullOrEmpty(selectedKey) || selectedKey == this.AuxiliaryLiquid)
          {
            return;
          }

          var isSelectedKeyValid = _auxiliaryLiquidsWithTranslation.ContainsKey(selectedKey);

          if (!isSelectedKeyValid)
          {
            return;
          }

          this.AuxiliaryLiquid = selectedKey;
          this.Save();
        });
    }

    /// <summary>
    /// The ISelectionService is resolved from ServiceLocator.Default on every call. The callback
    /// runs only when isInputAccepted is true, so a cancelled selection never reaches it.
    /// </summary>
    private static void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
    {
      var selectionService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<ISelectionService>();
      selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) =>
      {
        if (isInputAccepted)
        {
          callback(selection);
        }
      });
    }

    /// <summary>
    /// Must run before UpdateAvailableUnits and the update overrides, which dereference the nested
    /// view models created here.
    /// </summary>
    protected override void OnCreateNestedViewModels()
    {
      // The converter starts with no custom unit. UpdateDeterminationWithPycnoParameters replaces
      // it with one built from the method's CurrentCustomUnitDefinition.
      var weightUnitStringConverter = new DefaultWeightUnitStringConverter(null);

      // The first argument reports validity, true when MethodsValidation returns no message. The
      // second is the GUI validator for the same field.
      this.AuxiliaryLiquidName = new TaskParameterViewModel(
        value => string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidName(value)),
        GuiValidationHelper.ValidateDensityDeterminationAuxiliaryLiquidName);

      this.PycnometerWeightViewModel = new WeightInputViewModel(
        (weight, unit) => string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationPycnometerWeight(weight, unit)),
        weight => this.Save(),
        weightUnitStringConverter);

      // AvailablePycnometerWeightUnits may still be null here. UpdateAvailableUnits assigns the
      // collection again after filling it.
      this.PycnometerWeightViewModel.AvailableUnits = this.AvailablePycnometerWeightUnits;

      this.Temperature = new TaskParameterViewModel(
        value => string.IsNullOrEmpty(MethodsValidation.ValidateDensityDeterminationTemperature(value)),
        GuiValidationHelper.ValidateDensityDeterminationTemperature);
    }

    /// <summary>
    /// Nothing is saved at task level. All density parameters belong to the item.
    /// </summary>
    protected override void OnSaveToTask()
    {
    }

    /// <summary>
    /// Writes only the parameter group of the active determination type, then always writes the
    /// temperature. The direct casts throw InvalidCastException if the current item or method is
    /// not a density determination one.
    /// </summary>
    protected override void OnSaveItemProperties()
    {
      using (new LockScope(ServiceLock.Instance))
      {
        var densityDeterminationItem = (IDensityDeterminationItem)this.WeighingTaskApplicationFacade.CurrentItem;
        var densityDeterminationMethod = (IDensityDeterminationMethod)this.CurrentMethod;
        var determinationType = densityDeterminationMethod.DeterminationType;

        switch (determinationType)
        {
          case DensityDeterminationType.Solid:
            this.SaveDeterminationOfSolidParameters(densityDeterminationItem);
            break;

          case DensityDeterminationType.Sinker:
            this.SaveDeterminationWithSinkerParameters(densityDeterminationItem);
            break;

          case DensityDeterminationType.Pycno:
            this.SaveDeterminationWithPycnometerParameters(densityDeterminationItem);
            break;

          default:
            // A DeterminationType outside the three handled cases aborts the save before the
            // temperature is written.
            throw new ArgumentOutOfRangeException("Unknown density determination type:" + determinationType);
        }

        densityDeterminationItem.Temperature = NumberHelper.ParseDecimal(this.Temperature.ValueText);
      }
    }

    /// <summary>
    /// Each Evaluate helper returns false unless its type is the active one, so the result reflects
    /// the active group plus the temperature. Inactive groups never report a change.
    /// </summary>
    protected override bool OnEvaluateCurrentItemParameterChanges()
    {
      using (new LockScope(ServiceLock.Instance))
      {
        var densityDeterminationItem = (IDensityDeterminationItem)this.WeighingTaskApplicationFacade.CurrentItem;

        var temperature = densityDeterminationItem.Temperature;
        var temperatureSet = NumberHelper.ParseDecimal(this.Temperature.ValueText);

        // evaluate parameter changes
        var solidParametersChanged = this.EvaluateDeterminationWithSolidParameterChanges(densityDeterminationItem);
        var pycnoParametersChanged = this.EvaluateDeterminationWithPycnoParameterChanges(densityDeterminationItem);
        var sinkerParametersChanged = this.EvaluateDeterminationWithSinkerParameterChanges(densityDeterminationItem);

        var hasParameterChanges = solidParametersChanged || pycnoParametersChanged || sinkerParametersChanged ||
                                  !Equals(temperature, temperatureSet);

        return hasParameterChanges;
      }
    }

    protected override void OnUpdateAllParameterLabelTexts()
    {
    }

    protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState)
    {
    }

    /// <summary>
    /// Locked sets IsLocked only, Editable sets IsEnabled only, and any other state clears both.
    /// </summary>
    protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState)
    {
      this.IsLocked = globalItemParameterState == ParameterState.Locked;
      this.IsEnabled = globalItemParameterState == ParameterState.Editable;

      using (new LockScope(ServiceLock.Instance))
      {
        var densityDeterminationItem = (IDensityDeterminationItem)this.WeighingTaskApplicationFacade.CurrentItem;

        // Check if aux liquid = outsider
        var hasAuxiliaryLiquidTypeOutsider = densityDeterminationItem.AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.Outsider;

        // only if aux liquid is outsider, it can be edited
        var auxLiquidNameState = hasAuxiliaryLiquidTypeOutsider ? globalItemParameterState : ParameterState.NotAvailable;
        // For any liquid other than Outsider the name field is NotAvailable, whatever the global
        // state. For Outsider it follows the global state.
        this.AuxiliaryLiquidName.UpdateState(auxLiquidNameState);
        // The density field is editable only when both conditions hold. For example, an Outsider
        // liquid in a Locked item stays disabled.
        this.IsAuxiliaryLiquidDensityEnabled = hasAuxiliaryLiquidTypeOutsider && globalItemParameterState == ParameterState.Editable;
      }

      // Temperature always follows the global item state, whatever the liquid.
      this.Temperature.UpdateState(globalItemParameterState);
    }

    /// <summary>
    /// The unit list is refreshed first. Then the translated type text and the three type flags are
    /// set from the current method.
    /// </summary>
    protected override void OnUpdateCurrentTaskParameterValues()
    {
      this.UpdateAvailableUnits();

      // update determination type
      var densityDeterminationMethod = (IDensityDeterminationMethod)this.CurrentMethod;
      this.DeterminationType = MethodsValueTranslator.Translate(densityDeterminationMethod.DeterminationType);
      this.IsDensityDeterminationWithSolid = densityDeterminationMethod.DeterminationType == DensityDeterminationType.Solid;
      this.IsDensityDeterminationWithSinker = densityDeterminationMethod.DeterminationType == DensityDeterminationType.Sinker;
      this.IsDensityDeterminationWithPycno = densityDeterminationMethod.DeterminationType == DensityDeterminationType.Pycno;
    }

    /// <summary>
    /// Loads only the active type's group, then always the temperature. Unlike
    /// OnSaveItemProperties, an unhandled type loads no group and does not throw.
    /// </summary>
    protected override void OnUpdateCurrentItemParameterValues()
    {
      using (new LockScope(ServiceLock.Instance))
      {
        var densityDeterminationItem = (IDensityDeterminationItem)this.WeighingTaskApplicationFacade.CurrentItem;
        var densityDeterminationMethod = (IDensityDeterminationMethod)this.CurrentMethod;

        if (densityDeterminationMethod.DeterminationType == DensityDeterminationType.Solid)
        {
          this.UpdateDeterminationOfSolidParameters(densityDeterminationItem);
        }
        else if (densityDeterminationMethod.DeterminationType == DensityDeterminationType.Sinker)
        {
          this.UpdateDeterminationWithSinkerParameters(densityDeterminationItem);
        }
        else if (densityDeterminationMethod.DeterminationType == DensityDeterminationType.Pycno)
        {
          this.UpdateDeterminationWithPycnoParameters(densityDeterminationItem, densityDeterminationMethod.CurrentCustomUnitDefinition);
        }

        // temperature
        this.Temperature.ValueText = NumberHelper.ToString(densityDeterminationItem.Temperature);
      }
    }

    /// <summary>
    /// More parameters are reported only when the ID parameter count is strictly greater than the
    /// maximum visible task parameter count. Equal counts report none.
    /// </summary>
    protected override bool OnEvaluateAreMoreParametersAvailable()
    {
      var idParametersCount = this.EvaluateIdParametersCount();
      return idParametersCount > this.EvaluateMaxVisibleTaskParameterCount();
    }

    /// <summary>
    /// Only the ID parameters count toward the small-display figure.
    /// </summary>
    protected override int OnEvaluateImportantParametersCountForSmallDisplay()
    {
      // consider minimum additional parameters
      return this.EvaluateIdParametersCount();
    }

    /// <summary>
    /// Always returns an empty collection, so this view model contributes no extra important
    /// parameters.
    /// </summary>
    protected override System.Collections.ObjectModel.Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
    {
      var importantParameters = new System.Collections.ObjectModel.Collection<TaskParameterViewModel>();

      return importantParameters;
    }

    /// <summary>
    /// The item's previous liquid is read before it is overwritten, because the comparison below
    /// needs it.
    /// </summary>
    private void SaveDeterminationOfSolidParameters(IDensityDeterminationItem densityDeterminationItem)
    {
      // save aux. liquid and name parameters only when solid determination is selected
      var formerAuxiliaryLiquid = densityDeterminationItem.AuxiliaryLiquid;
      AuxiliaryLiquid auxLiquid;
      // A null display name is replaced by an empty string, since a null key makes
      // Dictionary.TryGetValue throw. For text that is not a key, auxLiquid stays at the enum's
      // default value, and that value is written.
      this._auxiliaryLiquidsWithTranslation.TryGetValue(this.AuxiliaryLiquid ?? string.Empty, out auxLiquid);
      densityDeterminationItem.AuxiliaryLiquid = auxLiquid;

      // Name and density are written only when the liquid kind is unchanged and was set before.
      // For example, switching from one liquid to Outsider saves just the new kind in this pass,
      // and the item keeps its old name and density.
      if (formerAuxiliaryLiquid == auxLiquid && formerAuxiliaryLiquid != null)
      {
        densityDeterminationItem.AuxiliaryLiquidName = this.AuxiliaryLiquidName.ValueText;
        densityDeterminationItem.AuxiliaryLiquidDensity = NumberHelper.ParseDecimal(this.AuxiliaryLiquidDensity);
      }
    }

    /// <summary>
    /// The value and its precision are both derived from the same text, so the stored
    /// ValueWithPrecision keeps how the number was typed.
    /// </summary>
    private void SaveDeterminationWithSinkerParameters(IDensityDeterminationItem densityDeterminationItem)
    {
      // save sinker volume parameter only when sinker determination is selected
      var volume = NumberHelper.ParseDecimal(this.SinkerVolume);
      var precision = NumberHelper.GetPrecision(this.SinkerVolume);
      densityDeterminationItem.SinkerVolume = ValueWithPrecision.Create(volume, precision);
    }

    /// <summary>
    /// The volume is stored with the precision of its text. The weight is taken as it stands from
    /// the nested weight input view model.
    /// </summary>
    private void SaveDeterminationWithPycnometerParameters(IDensityDeterminationItem densityDeterminationItem)
    {
      // save pycnometer weight parameters only when pycnometer determination is selected
      var volume = NumberHelper.ParseDecimal(this.PycnometerVolume);
      var precision = NumberHelper.GetPrecision(this.PycnometerVolume);
      densityDeterminationItem.PycnometerVolume = ValueWithPrecision.Create(volume, precision);
      densityDeterminationItem.PycnometerWeight = this.PycnometerWeightViewModel.Weight;
    }

    /// <summary>
    /// Returns false when the current method is not a density determination method (the as-cast
    /// yields null) or its type is not Solid.
    /// </summary>
    private bool EvaluateDeterminationWithSolidParameterChanges(IDensityDeterminationItem densityDeterminationItem)
    {
      var method = this.CurrentMethod as IDensityDeterminationMethod;

      if (method == null ||
          method.DeterminationType != DensityDeterminationType.Solid)
      {
        return false;
      }

      var auxiliaryLiquid = densityDeterminationItem.AuxiliaryLiquid;
      var auxiliaryLiquidName = densityDeterminationItem.AuxiliaryLiquidName;
      var auxiliaryLiquidDensity = densityDeterminationItem.AuxiliaryLiquidDensity;

      AuxiliaryLiquid auxiliaryLiquidSet;
      // Resolves the display name the same way SaveDeterminationOfSolidParameters does, so an
      // unknown name compares as the enum's default value.
      this._auxiliaryLiquidsWithTranslation.TryGetValue(this.AuxiliaryLiquid ?? string.Empty, out auxiliaryLiquidSet);
      var auxiliaryLiquidNameSet = this.AuxiliaryLiquidName.ValueText;
      var auxiliaryLiquidDensitySet = NumberHelper.ParseDecimal(this.AuxiliaryLiquidDensity);

      // The name is compared with object.Equals, so a null stored name and an empty text field
      // count as a change.
      var parametersChanged = !Equals(auxiliaryLiquid, auxiliaryLiquidSet)
                              || !Equals(auxiliaryLiquidName, auxiliaryLiquidNameSet)
                              || !Equals(auxiliaryLiquidDensity, auxiliaryLiquidDensitySet);

      return parametersChanged;
    }

    /// <summary>
    /// Builds the ValueWithPrecision the same way SaveDeterminationWithSinkerParameters does, so
    /// the comparison matches what a save would write.
    /// </summary>
    private bool EvaluateDeterminationWithSinkerParameterChanges(IDensityDeterminationItem densityDeterminationItem)
    {
      var method = this.CurrentMethod as IDensityDeterminationMethod;

      if (method == null ||
          method.DeterminationType != DensityDeterminationType.Sinker)
      {
        return false;
      }

      var sinkerVolume = densityDeterminationItem.SinkerVolume;
      var sinkerVolumeSet = NumberHelper.ParseDecimal(this.SinkerVolume);
      var sinkerPrecisionSet = NumberHelper.GetPrecision(this.SinkerVolume);
      var sinkerVolumeParsed = ValueWithPrecision.Create(sinkerVolumeSet, sinkerPrecisionSet);

      var parametersChanged = !Equals(sinkerVolume, sinkerVolumeParsed);

      return parametersChanged;
    }

    /// <summary>
    /// Compares the volume, built as SaveDeterminationWithPycnometerParameters builds it, and the
    /// weight. A difference in either one counts as a change.
    /// </summary>
    private bool EvaluateDeterminationWithPycnoParameterChanges(IDensityDeterminationItem densityDeterminationItem)
    {
      var method = this.CurrentMethod as IDensityDeterminationMethod;

      if (method == null ||
          method.DeterminationType != DensityDeterminationType.Pycno)
      {
        return false;
      }

      var pycnometerVolume = densityDeterminationItem.PycnometerVolume;
      var pycnometerWeight = densityDeterminationItem.PycnometerWeight;

      var pycnometerVolumeSet = NumberHelper.ParseDecimal(this.PycnometerVolume);
      var precisionSinkerSet = NumberHelper.GetPrecision(this.PycnometerVolume);
      var pycnoVolumeParsed = ValueWithPrecision.Create(pycnometerVolumeSet, precisionSinkerSet);

      var pycnometerWeightSet = this.PycnometerWeightViewModel.Weight;

      var parametersChanged =
        !Equals(pycnometerVolume, pycnoVolumeParsed)
        || !Equals(pycnometerWeight, pycnometerWeightSet);

      return parametersChanged;
    }

    /// <summary>
    /// The liquid text is updated only when the item has a liquid. When it is null, the previously
    /// shown name stays in AuxiliaryLiquid.
    /// </summary>
    private void UpdateDeterminationOfSolidParameters(IDensityDeterminationItem densityDeterminationItem)
    {
      this.AuxiliaryLiquidName.ValueText = densityDeterminationItem.AuxiliaryLiquidName;
      this.UpdateAuxiliaryLiquidDensity(densityDeterminationItem);

      var auxLiquid = densityDeterminationItem.AuxiliaryLiquid;

      if (auxLiquid != null)
      {
        this.AuxiliaryLiquid = MethodsValueTranslator.Translate(auxLiquid.Value);
      }
    }

    /// <summary>
    /// A null stored volume is shown as an empty string. The assignment still goes through the
    /// validating setter.
    /// </summary>
    private void UpdateDeterminationWithSinkerParameters(IDensityDeterminationItem densityDeterminationItem)
    {
      this.SinkerVolume = densityDeterminationItem.SinkerVolume != null
                             ? NumberHelper.ToString(densityDeterminationItem.SinkerVolume.Value)
                             : string.Empty;
    }

    /// <summary>
    /// The converter is replaced before Weight is assigned, so the weight is handled with the
    /// method's custom unit definition.
    /// </summary>
    private void UpdateDeterminationWithPycnoParameters(IDensityDeterminationItem densityDeterminationItem, CustomUnitDefinition customUnit)
    {
      this.PycnometerVolume = densityDeterminationItem.PycnometerVolume != null
                                ? NumberHelper.ToString(densityDeterminationItem.PycnometerVolume.Value)
                                : string.Empty;

      this.PycnometerWeightViewModel.SetWeightUnitStringConverter(new DefaultWeightUnitStringConverter(customUnit));
      this.PycnometerWeightViewModel.Weight = densityDeterminationItem.PycnometerWeight;

      // init view model
      if (this.PycnometerWeightViewModel.Weight == null)
      {
        this.PycnometerWeightViewModel.InitInputViewModel(densityDeterminationItem.DisplayUnit);
      }
    }

    /// <summary>
    /// The "---" placeholder with an empty unit appears only when the kind is None and no density
    /// is stored. A None kind that has a stored density still shows the number with the translated
    /// unit.
    /// </summary>
    private void UpdateAuxiliaryLiquidDensity(IDensityDeterminationItem densityDeterminationItem)
    {
      if ((densityDeterminationItem.AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.None)
          && (densityDeterminationItem.AuxiliaryLiquidDensity == null))
      {
        this.AuxiliaryLiquidDensity = "---";
        this.AuxiliaryLiquidDensityUnit = string.Empty;
        return;
      }

      this.AuxiliaryLiquidDensity = NumberHelper.ToString(densityDeterminationItem.AuxiliaryLiquidDensity);
      this.AuxiliaryLiquidDensityUnit = this.Localization.Translate("{TaskWorkScreenParametersAuxiliaryLiquidDensityUnit}");
    }

    /// <summary>
    /// An existing collection is cleared and refilled rather than replaced, so anything already
    /// holding that instance sees the new items.
    /// </summary>
    private void UpdateAvailableUnits()
    {
      // update unit selector
      if (this.AvailablePycnometerWeightUnits == null)
      {
        this.AvailablePycnometerWeightUnits = new ObservableCollection<GridSelectorItemViewModel>();
      }
      else
      {
        this.AvailablePycnometerWeightUnits.Clear();
      }

      var availableWeightUnits = new List<WeightUnit>();

      using (new LockScope(ServiceLock.Instance))
      {
        // The available units are read under the service lock and sorted with OrderBy, which
        // orders enum values by their underlying numbers.
        availableWeightUnits.AddRange((this.WeighingTaskApplicationFacade.CurrentTask.AvailableDisplayUnits).OrderBy(unit => unit));
      }

      foreach (var weightUnit in availableWeightUnits)
      {
        // Each unit becomes one enabled grid item labelled with WeightUnitStringMapper's text.
        var item = new GridSelectorItemViewModel
        {
          ItemContent = WeightUnitStringMapper.GetStringValue(weightUnit),
          IsEnabled = true
        };

        this.AvailablePycnometerWeightUnits.Add(item);
      }

      // Dereferences PycnometerWeightViewModel, so this runs only after OnCreateNestedViewModels.
      PycnometerWeightViewModel.AvailableUnits = this.AvailablePycnometerWeightUnits;
    }

    /// <summary>
    /// The base class releases its resources first. Each owned object is then disposed and its
    /// property set to null, so a second call skips all four blocks.
    /// </summary>
    protected override void ReleaseResources()
    {
      base.ReleaseResources();

      // Unit Updater
      if (this.AvailablePycnometerWeightUnits != null)
      {
        // The collection is cleared with the true argument before it is disposed and dropped.
        this.AvailablePycnometerWeightUnits.Clear(true);
        this.AvailablePycnometerWeightUnits.Dispose();
        this.AvailablePycnometerWeightUnits = null;
      }

      // Nested view models
      if (this.AuxiliaryLiquidName != null)
      {
        this.AuxiliaryLiquidName.Dispose();
        this.AuxiliaryLiquidName = null;
      }

      if (this.PycnometerWeightViewModel != null)
      {
        this.PycnometerWeightViewModel.Dispose();
        this.PycnometerWeightViewModel = null;
      }

      if (this.Temperature != null)
      {
        this.Temperature.Dispose();
        this.Temperature = null;
      }
    }
  }
}
