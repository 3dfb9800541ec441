/*
 * Turns one density determination protocol item into display strings for a protocol details view.
 * The static constructor registers every bindable property on a shared type descriptor, which each
 * instance hands to its base class. When OnUpdateAllProperties runs, it reads the item and the
 * task's method and sets the three determination-type flags. It then fills only the property group
 * that matches the method's determination type; temperature, air density compensation and density
 * are filled for every type. Properties of the other groups are not cleared and keep whatever they
 * held before, and absent values are shown as "---".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.Gui {
  /// <summary>
  /// Every public property is read-only from outside and holds preformatted text or a flag, so a
  /// view can bind to it without converting anything.
  /// </summary>
  public class TaskProtocolDensityDeterminationItemEntryDetailsViewModel : TaskProtocolWeighingItemEntryDetailsViewModelBase {

    /// <summary>
    /// Built once in the static constructor and shared by all instances; the instance constructor
    /// passes it to the base class.
    /// </summary>
    private static readonly ITypeDescriptor<TaskProtocolDensityDeterminationItemEntryDetailsViewModel> TypeDescriptor;


    #region Creation and cleanup

    /// <summary>
    /// MapProperties runs before the mappings below are added. Each name string registered here
    /// matches the string that the corresponding setter passes to OnPropertyChanged, so renaming a
    /// property means changing both strings.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static TaskProtocolDensityDeterminationItemEntryDetailsViewModel() {
      TypeDescriptor = GetTypeDescriptor<TaskProtocolDensityDeterminationItemEntryDetailsViewModel>();

      MapProperties(TypeDescriptor);

      TypeDescriptor.MapProperty("IsDeterminationTypeSolid",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.IsDeterminationTypeSolid);

      TypeDescriptor.MapProperty("IsDeterminationTypeSinker",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.IsDeterminationTypeSinker);

      TypeDescriptor.MapProperty("IsDeterminationTypePycno",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.IsDeterminationTypePycno);

      TypeDescriptor.MapProperty("Density",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.Density);

      TypeDescriptor.MapProperty("WeightInAir",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.WeightInAir);

      TypeDescriptor.MapProperty("WeightInLiquid",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.WeightInLiquid);

      TypeDescriptor.MapProperty("SampleVolume",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.SampleVolume);

      TypeDescriptor.MapProperty("AuxiliaryLiquidName",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.AuxiliaryLiquidName);

      TypeDescriptor.MapProperty("AuxiliaryLiquidDensity",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.AuxiliaryLiquidDensity);

      TypeDescriptor.MapProperty("WeightOfDisplacedLiquid",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.WeightOfDisplacedLiquid);

      TypeDescriptor.MapProperty("SinkerVolume",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.SinkerVolume);

      TypeDescriptor.MapProperty("WeightOfContent",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.WeightOfContent);

      TypeDescriptor.MapProperty("PycnometerVolume",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.PycnometerVolume);

      TypeDescriptor.MapProperty("PycnometerWeight",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.PycnometerWeight);

      TypeDescriptor.MapProperty("Temperature",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.Temperature);

      TypeDescriptor.MapProperty("AirDensityCompensation",
        (TaskProtocolDensityDeterminationItemEntryDetailsViewModel vm) => vm.AirDensityCompensation);
    }


    /// <summary>
    /// C# runs the static constructor before any instance constructor, so TypeDescriptor is already
    /// populated when it is passed to the base.
    /// </summary>
    public TaskProtocolDensityDeterminationItemEntryDetailsViewModel()
      : base(TypeDescriptor) {
    }

    #endregion


    #region Properties

    /// <summary>
    /// The three flags are true only for the active determination type, so a view can show the
    /// section for solid, sinker or pycnometer data. Each setter returns early on an unchanged
    /// value, so no redundant change notification is raised.
    /// </summary>
    private bool _isDeterminationTypeSolid;
    public bool IsDeterminationTypeSolid {
      get { return _isDeterminationTypeSolid; }
      private set {
        if (_isDeterminationTypeSolid == value) { return; }
        _isDeterminationTypeSolid = value;
        OnPropertyChanged("IsDeterminationTypeSolid");
      }
    }


    private bool _isDeterminationTypeSinker;
    public bool IsDeterminationTypeSinker {
      get { return _isDeterminationTypeSinker; }
      private set {
        if (_isDeterminationTypeSinker == value) { return; }
        _isDeterminationTypeSinker = value;
        OnPropertyChanged("IsDeterminationTypeSinker");
      }
    }


    private bool _isDeterminationTypePycno;
    public bool IsDeterminationTypePycno {
      get { return _isDeterminationTypePycno; }
      private set {
        if (_isDeterminationTypePycno == value) { return; }
        _isDeterminationTypePycno = value;
        OnPropertyChanged("IsDeterminationTypePycno");
      }
    }


    /// <summary>
    /// The string properties hold text that is ready for display. String == compares contents, so
    /// assigning equal text again raises no notification.
    /// </summary>
    private string _density;
    public string Density {
      get { return _density; }
      private set {
        if (_density == value) { return; }
        _density = value;
        OnPropertyChanged("Density");
      }
    }


    private string _weightInAir;
    public string WeightInAir {
      get { return _weightInAir; }
      private set {
        if (_weightInAir == value) { return; }
        _weightInAir = value;
        OnPropertyChanged("WeightInAir");
      }
    }


    private string _weightInLiquid;
    public string WeightInLiquid {
      get { return _weightInLiquid; }
      private set {
        if (_weightInLiquid == value) { return; }
        _weightInLiquid = value;
        OnPropertyChanged("WeightInLiquid");
      }
    }


    private string _sampleVolume;
    public string SampleVolume {
      get { return _sampleVolume; }
      private set {
        if (_sampleVolume == value) { return; }
        _sampleVolume = value;
        OnPropertyChanged("SampleVolume");
      }
    }


    private string _auxiliaryLiquidName;
    public string AuxiliaryLiquidName {
      get { return _auxiliaryLiquidName; }
      private set {
        if (_auxiliaryLiquidName == value) { return; }
        _auxiliaryLiquidName = value;
        OnPropertyChanged("AuxiliaryLiquidName");
      }
    }


    private string _auxiliaryLiquidDensity;
    public string AuxiliaryLiquidDensity {
      get { return _auxiliaryLiquidDensity; }
      private set {
        if (_auxiliaryLiquidDensity == value) { return; }
        _auxiliaryLiquidDensity = value;
        OnPropertyChanged("AuxiliaryLiquidDensity");
      }
    }


    private string _weightOfDisplacedLiquid;
    public string WeightOfDisplacedLiquid {
      get { return _weightOfDisplacedLiquid; }
      private set {
        if (_weightOfDisplacedLiquid == value) { return; }
        _weightOfDisplacedLiquid = value;
        OnPropertyChanged("WeightOfDisplacedLiquid");
      }
    }


    private string _sinkerVolume;
    public string SinkerVolume {
      get { return _sinkerVolume; }
      private set {
        if (_sinkerVolume == value) { return; }
        _sinkerVolume = value;
        OnPropertyChanged("SinkerVolume");
      }
    }


    private string _weightOfContent;
    public string WeightOfContent {
      get { return _weightOfContent; }
      private set {
        if (_weightOfContent == value) { return; }
        _weightOfContent = value;
        OnPropertyChanged("WeightOfContent");
      }
    }


    private string _pycnometerVolume;
    public string PycnometerVolume {
      get { return _pycnometerVolume; }
      private set {
        if (_pycnometerVolume == value) { return; }
        _pycnometerVolume = value;
        OnPropertyChanged("PycnometerVolume");
      }
    }


    private string _pycnometerWeight;
    public string PycnometerWeight {
      get { return _pycnometerWeight; }
      private set {
        if (_pycnometerWeight == value) { return; }
        _pycnometerWeight = value;
        OnPropertyChanged("PycnometerWeight");
      }
    }


    private string _temperature;
    public string Temperature {
      get { return _temperature; }
      private set {
        if (_temperature == value) { return; }
        _temperature = value;
        OnPropertyChanged("Temperature");
      }
    }


    private string _airDensityCompensation;
    public string AirDensityCompensation {
      get { return _airDensityCompensation; }
      private set {
        if (_airDensityCompensation == value) { return; }
        _airDensityCompensation = value;
        OnPropertyChanged("AirDensityCompensation");
      }
    }

    #endregion


    #region Update content

    /// <summary>
    /// Item is cast to IDensityDeterminationItem without a check, so any other item type throws
    /// InvalidCastException here.
    /// </summary>
    protected override void OnUpdateAllProperties() {
      var item = (IDensityDeterminationItem) Item;
      UpdateDensityDeterminationProperties(item);
    }


    /// <summary>
    /// The task's method is cast the same way. Its DeterminationType selects both the flag values
    /// and the property group that gets filled.
    /// </summary>
    private void UpdateDensityDeterminationProperties(IDensityDeterminationItem item) {
      var method = (IDensityDeterminationMethod) Task.Method;

      // Copies the item's second-step requirement into the inherited property, whatever the
      // determination type is.
      IsSecondWeighingStepRequired = item.IsSecondWeighingStepRequired;

      // For the three known types exactly one flag ends up true. For any other value all three
      // become false, and then the switch throws.
      IsDeterminationTypeSolid = method.DeterminationType == DensityDeterminationType.Solid;
      IsDeterminationTypeSinker = method.DeterminationType == DensityDeterminationType.Sinker;
      IsDeterminationTypePycno = method.DeterminationType == DensityDeterminationType.Pycno;

      // Only the matching group is refreshed. For example, a Sinker method updates
      // WeightOfDisplacedLiquid and SinkerVolume, while WeightInAir and the pycnometer fields keep
      // their earlier text.
      switch(method.DeterminationType) {
        case DensityDeterminationType.Pycno:
          UpdateDeterminationWithPycnoProperties(item);
          break;

        case DensityDeterminationType.Sinker:
          UpdateDeterminationWithSinkerProperties(item);
          break;

        case DensityDeterminationType.Solid:
          UpdateDeterminationWithSolidProperties(item);
          break;

        default:
          // Because this throws, the shared fields below stay unchanged for an unknown type, even
          // though the flags above have already been reset.
          throw new InvalidOperationException("Unknown determination type: " + method.DeterminationType);
      }

      // The unit comes from the localization key, so its text depends on the current language. If
      // NumberHelper yields null or empty text, FormatValueWithUnit shows "---".
      Temperature = FormatValueWithUnit(NumberHelper.ToString(item.Temperature),
        LocalizationHelper.Translate("{GlobalTemperatureUnitCelsius}"));

      // This value comes from the method, not the item, and is rendered as localized yes/no text.
      AirDensityCompensation = ValueTranslator.TranslateYesNo(method.AirDensityCompensation);

      // Unlike the other values, the density unit is taken from the item itself, so it can differ
      // between items.
      Density = FormatValueWithUnit(NumberHelper.ToString(item.Density), MethodsValueTranslator.Translate(item.DensityUnit));
    }


    /// <summary>
    /// Fills the fields for the solid determination type. Both weights fall back to "---" through
    /// TryFormat, and the volume and liquid density get fixed localized units.
    /// </summary>
    private void UpdateDeterminationWithSolidProperties(IDensityDeterminationItem item) {
      WeightInAir = item.SolidInAirWeight.TryFormat("---");
      WeightInLiquid = item.SolidInLiquidWeight.TryFormat("---");

      SampleVolume = FormatValueWithUnit(NumberHelper.ToString(item.SolidVolume),
        LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}"));

      // Both a null name and an empty name are shown as "---".
      AuxiliaryLiquidName = string.IsNullOrEmpty(item.AuxiliaryLiquidName) ? "---" : item.AuxiliaryLiquidName;

      AuxiliaryLiquidDensity = FormatValueWithUnit(NumberHelper.ToString(item.AuxiliaryLiquidDensity),
        LocalizationHelper.Translate("{GlobalDensityUnitGramPerCubicCentimeter}"));
    }


    /// <summary>
    /// Fills the two fields for the sinker determination type.
    /// </summary>
    private void UpdateDeterminationWithSinkerProperties(IDensityDeterminationItem item) {
      WeightOfDisplacedLiquid = item.LiquidDisplacedBySinkerWeight.TryFormat("---");

      // A null volume shows "---". Otherwise the value's own ToString is used rather than
      // NumberHelper, so its number formatting can differ from the other numeric fields.
      SinkerVolume = item.SinkerVolume != null ? 
        FormatValueWithUnit(item.SinkerVolume.ToString(), LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}")) :
        "---";
    }


    /// <summary>
    /// Fills the three fields for the pycnometer determination type. The two weights use Format
    /// with "---" as the fallback argument, not TryFormat.
    /// </summary>
    private void UpdateDeterminationWithPycnoProperties(IDensityDeterminationItem item) {
      WeightOfContent = item.PycnometerContentWeight.Format("---");
      // A null volume is handled the same way as the sinker volume: "---", or ToString followed by
      // the cubic centimeter unit.
      PycnometerVolume = item.PycnometerVolume != null ? 
        FormatValueWithUnit(item.PycnometerVolume.ToString(), LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}")) :
        "---";

      PycnometerWeight = item.PycnometerWeight.Format("---");
    }


    /// <summary>
    /// Joins value and unit with one space; for example, "1.25" and "cm3" give "1.25 cm3". A null
    /// or empty value gives "---" whatever the unit is. The unit is not checked, so an empty unit
    /// still has the separating space before it.
    /// </summary>
    private static string FormatValueWithUnit(string value, string unit) {
      if(string.IsNullOrEmpty(value)) {
        return "---";
      }

      var formattedString = StringHelper.Format("{0} {1}", value, unit);
      return formattedString;
    }

    #endregion
  }
}
