using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Provide common fields for all TaskInfo classes.
  /// </summary>
  public abstract class TaskInfoViewModel : NotifyPropertyChangedBase
  {
    #region constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="typeDescriptor">
    /// The type descriptor.
    /// </param>
    protected TaskInfoViewModel(ITypeDescriptor typeDescriptor)
      : base(typeDescriptor)
    {
    }
    #endregion constructors
  }
}
