/*
 * View model for one entry in a test weight notification popup. It keeps the test weight and
 * builds a display text from its name, adding " / " and the weight id when the id is non-empty.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  public class PopupTestWeightNotificationEntryViewModel : NotifyPropertyChangedBase
  {
    #region Type descriptor
    /// <summary>
    /// Only Description is mapped; TestWeight is not registered for binding.
    /// </summary>
    private static readonly ITypeDescriptor<PopupTestWeightNotificationEntryViewModel> TypeDescriptor;

    static PopupTestWeightNotificationEntryViewModel()
    {
      TypeDescriptor = GetTypeDescriptor<PopupTestWeightNotificationEntryViewModel>();
      TypeDescriptor.MapProperty("Description", vm => vm.Description);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// A null testWeight throws NullReferenceException when Name is read. For example, name "W1"
    /// with id "A7" gives "W1 / A7", and a null or empty id gives just "W1".
    /// </summary>
    public PopupTestWeightNotificationEntryViewModel(IIndividualTestWeight testWeight) : base(TypeDescriptor)
    {
      TestWeight = testWeight;
      Description = testWeight.Name;
      if (string.IsNullOrEmpty(testWeight.WeightId))
        return;

      Description += " / " + testWeight.WeightId;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Exposed as ITestWeight even though the constructor takes an IIndividualTestWeight.
    /// </summary>
    public ITestWeight TestWeight { get; private set; }

    public string Description { get; private set; }
    #endregion
  }
}
