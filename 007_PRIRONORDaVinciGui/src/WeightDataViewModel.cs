/*
 * Wraps one test weight for display, turning its values into text: weights with their units, a
 * translated class and certificate and calibration data. Each value is worked out from the weight
 * every time it is read, and the Is… flags tell the view which parts to show. Certificate and
 * calibration details come only from individual weights, and the weight set id never shows for
 * combined weights. A static constructor registers the exposed properties by name with one type
 * descriptor, which every instance hands to its base class.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// The Weight Data ViewModel represents a test weight data with all the relevant fields for display.
  /// </summary>
  public class WeightDataViewModel : BaseViewModel
  {
    #region Static

    /// <summary>
    /// Built once for the type and shared by every instance through the base constructor.
    /// </summary>
    private static readonly ITypeDescriptor<WeightDataViewModel> TypeDescriptor;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static WeightDataViewModel()
    {
      TypeDescriptor = GetTypeDescriptor<WeightDataViewModel>();

      // Each string is paired with its getter; the string is the key the mapping uses, so renaming
      // a property here does not change it.
      TypeDescriptor.MapProperty("IsWeightClassVisible", vm => vm.IsWeightClassVisible);
      TypeDescriptor.MapProperty("TestWeight", vm => vm.TestWeight);
      TypeDescriptor.MapProperty("IsCombinedWeight", vm => vm.IsCombinedWeight);
      TypeDescriptor.MapProperty("NominalWeight", vm => vm.NominalWeight);
      TypeDescriptor.MapProperty("WeightClass", vm => vm.WeightClass);
      TypeDescriptor.MapProperty("IsActualWeightSet", vm => vm.IsActualWeightSet);
      TypeDescriptor.MapProperty("ActualWeight", vm => vm.ActualWeight);
      TypeDescriptor.MapProperty("IsWeightIdSet", vm => vm.IsWeightIdSet);
      TypeDescriptor.MapProperty("WeightId", vm => vm.WeightId);
      TypeDescriptor.MapProperty("IsCertificateAvailable", vm => vm.IsCertificateAvailable);
      TypeDescriptor.MapProperty("CertificateId", vm => vm.CertificateId);
      TypeDescriptor.MapProperty("CertificateDate", vm => vm.CertificateDate);
      TypeDescriptor.MapProperty("IsNextCalibrationDateSet", vm => vm.IsNextCalibrationDateSet);
      TypeDescriptor.MapProperty("NextCalibrationDate", vm => vm.NextCalibrationDate);
      TypeDescriptor.MapProperty("IsWeightSetIdSet", vm => vm.IsWeightSetIdSet);
      TypeDescriptor.MapProperty("WeightSetId", vm => vm.WeightSetId);
    }

    #endregion


    #region Fields

    private readonly ITestWeight _testWeight;

    private readonly bool _isCombinedWeightIdVisible;

    #endregion


    #region Constructors

    /// <summary>
    /// The weight is not checked for null, and several properties read its members directly, so
    /// they need a non-null weight.
    /// </summary>
    public WeightDataViewModel(ITestWeight testWeight, bool isWeightClassVisible, bool isCombinedWeightIdVisible)
      : base(TypeDescriptor)
    {
      _testWeight = testWeight;
      _isCombinedWeightIdVisible = isCombinedWeightIdVisible;

      IsWeightClassVisible = isWeightClassVisible;
    }

    #endregion


    #region Properties

    public bool IsWeightClassVisible { get; private set; }

    public ITestWeight TestWeight
    {
      get { return _testWeight; }
    }

    /// <summary>
    /// Null for combined or other non-individual weights; the certificate and calibration
    /// properties below fall back to false or an empty string in that case.
    /// </summary>
    public IIndividualTestWeight IndividualTestWeight
    {
      get { return _testWeight as IIndividualTestWeight; }
    }

    public bool IsCombinedWeight
    {
      get { return _testWeight is ICombinedTestWeight; }
    }

    public string NominalWeight
    {
      get { return WeightHelper.GetFormattedWeight(_testWeight.NominalWeight) + " " + WeightUnitStringMapper.GetStringValue(_testWeight.NominalWeightUnit); }
    }

    public string WeightClass
    {
      get { return WeightClassStringMapper.GetTranslation(_testWeight.WeightClass); }
    }

    public bool IsActualWeightSet
    {
      get { return _testWeight.ActualWeight != null; }
    }

    /// <summary>
    /// Returns null when no actual weight is set. Otherwise it uses the actual weight's own unit,
    /// which can differ from the nominal unit.
    /// </summary>
    public string ActualWeight
    {
      get
      {
        if(_testWeight.ActualWeight == null)
          return null;

        return WeightHelper.GetFormattedWeight(_testWeight.ActualWeight) + " " + WeightUnitStringMapper.GetStringValue(_testWeight.ActualWeightUnit);
      }
    }

    public bool IsWeightIdSet
    {
      // An individual weight shows any non-empty id; a combined weight shows it only when
      // isCombinedWeightIdVisible was true at construction.
      get { return !string.IsNullOrEmpty(_testWeight.WeightId) && (!IsCombinedWeight || _isCombinedWeightIdVisible); }
    }

    public string WeightId
    {
      get { return _testWeight.WeightId; }
    }

    public bool IsCertificateAvailable
    {
      get { return IndividualTestWeight != null && !string.IsNullOrEmpty(IndividualTestWeight.CertificateId); }
    }

    public string CertificateId
    {
      get { return IndividualTestWeight == null ? string.Empty : IndividualTestWeight.CertificateId; }
    }

    public string CertificateDate
    {
      // Empty for non-individual weights and for weights without a certificate date; otherwise the
      // date is formatted with ToDateString.
      get { return IndividualTestWeight == null || IndividualTestWeight.CertificateDate == null ? string.Empty : IndividualTestWeight.CertificateDate.Value.ToDateString(); }
    }

    public bool IsNextCalibrationDateSet
    {
      get { return IndividualTestWeight != null && IndividualTestWeight.NextCalibrationDate != null; }
    }

    public string NextCalibrationDate
    {
      get { return IndividualTestWeight == null || IndividualTestWeight.NextCalibrationDate == null ? string.Empty : IndividualTestWeight.NextCalibrationDate.Value.ToDateString(); }
    }

    public bool IsWeightSetIdSet
    {
      // Combined weights never show a weight set id, even when one is stored.
      get { return !IsCombinedWeight && !string.IsNullOrEmpty(_testWeight.WeightSetId); }
    }

    public string WeightSetId
    {
      get { return _testWeight.WeightSetId; }
    }

    #endregion
  }
}
