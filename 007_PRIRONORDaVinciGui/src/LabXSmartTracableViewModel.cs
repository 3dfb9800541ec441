/*
 * Presents an optional weighing-in configuration as display strings for binding. Every displayed
 * property is computed on demand from the single field, so setting SmartTrac raises change
 * notifications for all of them. A null configuration gives empty strings and IsEnabled false.
 * Numbers are formatted with the localization culture fetched from the service locator on each
 * read. Units go through WeightUnitStringMapper, and Custom1 is resolved with the loadcell's
 * custom unit definition. Dispose drops the reference once.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui
{
  public class LabXSmartTracableViewModel : NotifyPropertyChangedBase
  {
    private static readonly ITypeDescriptor<LabXSmartTracableViewModel> TypeDescriptor = GetTypeDescriptor<LabXSmartTracableViewModel>();
    /// <summary>
    /// Null means no configuration; every getter checks for it before reading the target weight or
    /// tolerances.
    /// </summary>
    private IWeighingInConfiguration _smartTrac;
    private bool _disposed;

    static LabXSmartTracableViewModel()
    {
      TypeDescriptor.MapProperty<Boolean>("IsEnabled", model => model.IsEnabled);
      TypeDescriptor.MapProperty<String>("TargetWeight", model => model.TargetWeight);
      TypeDescriptor.MapProperty<String>("TargetWeightUnit", model => model.TargetWeightUnit);
      TypeDescriptor.MapProperty<String>("NegativeSign", model => model.NegativeSign);
      TypeDescriptor.MapProperty<String>("LowerTargetTolerance", model => model.LowerTargetTolerance);
      TypeDescriptor.MapProperty<String>("LowerTargetToleranceUnit", model => model.LowerTargetToleranceUnit);
      TypeDescriptor.MapProperty<String>("PositiveSign", model => model.PositiveSign);
      TypeDescriptor.MapProperty<String>("UpperTargetTolerance", model => model.UpperTargetTolerance);
      TypeDescriptor.MapProperty<String>("UpperTargetToleranceUnit", model => model.UpperTargetToleranceUnit);
    }

    public LabXSmartTracableViewModel() : base(TypeDescriptor)
    {
    }

    public Boolean IsEnabled
    {
      get { return null != _smartTrac; }
    }

    private static CultureInfo CurrentCulture
    {
      // Resolved on every access, so a culture change shows up the next time a property is read,
      // but no notification is raised for it.
      get { return ServiceLocator.Default.GetInstance<ILocalization>().Culture; }
    }

    public IWeighingInConfiguration SmartTrac
    {
      get { return _smartTrac; }
      set
      {
        // The comparison is by reference, so assigning the same instance again raises nothing even
        // if its values changed.
        if (_smartTrac != value)
        {
          _smartTrac = value;
          OnPropertyChanged("SmartTrac");
          OnPropertyChanged("IsEnabled");
          OnPropertyChanged("TargetWeight");
          OnPropertyChanged("TargetWeightUnit");
          OnPropertyChanged("NegativeSign");
          OnPropertyChanged("LowerTargetTolerance");
          OnPropertyChanged("LowerTargetToleranceUnit");
          OnPropertyChanged("PositiveSign");
          OnPropertyChanged("UpperTargetTolerance");
          OnPropertyChanged("UpperTargetToleranceUnit");
        }
      }
    }

    public String TargetWeight
    {
      // A missing configuration and a missing target weight both give an empty string.
      get { return (null != _smartTrac && _smartTrac.TargetWeight != null) ? ToString(_smartTrac.TargetWeight.Value) : string.Empty; }
    }

    public String TargetWeightUnit
    {
      get { return (null != _smartTrac && _smartTrac.TargetWeight != null)? ToString(_smartTrac.TargetWeight.Unit) : string.Empty; }
    }

    public String NegativeSign
    {
      // The sign follows the formatted tolerance text: a tolerance shown as "0.5" gives "-", and
      // an absent one gives an empty string, so sign and value appear or vanish together.
      get { return !String.IsNullOrEmpty(LowerTargetTolerance) ? "-" : string.Empty; }
    }

    public String LowerTargetTolerance
    {
      get { return (null != _smartTrac && _smartTrac.LowerTargetTolerance != null) ? ToString(_smartTrac.LowerTargetTolerance.Value) : string.Empty; }
    }

    public String LowerTargetToleranceUnit
    {
      get { return (null != _smartTrac && _smartTrac.LowerTargetTolerance != null) ? ToString(_smartTrac.LowerTargetTolerance.Unit) : string.Empty; }
    }

    public String PositiveSign
    {
      // Same rule as NegativeSign, applied to the upper tolerance with "+".
      get { return !String.IsNullOrEmpty(UpperTargetTolerance) ? "+" : string.Empty; }
    }

    public String UpperTargetTolerance
    {
      get { return (null != _smartTrac && _smartTrac.UpperTargetTolerance != null) ? ToString(_smartTrac.UpperTargetTolerance.Value) : string.Empty; }
    }

    public String UpperTargetToleranceUnit
    {
      get { return (null != _smartTrac && _smartTrac.UpperTargetTolerance != null) ? ToString(_smartTrac.UpperTargetTolerance.Unit) : string.Empty; }
    }

    private static String ToString(Decimal? value)
    {
       // Formats with the current culture, so 1.5 shows as "1,5" under a culture that uses a comma
       // decimal separator; null gives an empty string.
       return value != null ? value.Value.ToString(CurrentCulture) : string.Empty;
    }

    private static String ToString(WeightUnit? value)
    {
      if (value != null)
      {
        // Only Custom1 needs the loadcell's custom unit definition to build its text; every other
        // unit maps directly.
        if (value.Value == WeightUnit.Custom1)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var customUnitDefinition = loadcellSettings.GetCustomUnit(CustomUnit.CustomUnit1);
          return WeightUnitStringMapper.GetStringValue(value.Value, customUnitDefinition);
        }
        return WeightUnitStringMapper.GetStringValue(value.Value);
      }
      return string.Empty;
    }

    protected override void Dispose(bool disposing)
    {
      // Dropping the reference makes IsEnabled false, but no change notification is raised for it.
      base.Dispose(disposing);
      if (disposing && !_disposed)
      {
        _smartTrac = null;
        _disposed = true;
      }
    }
  }
}
