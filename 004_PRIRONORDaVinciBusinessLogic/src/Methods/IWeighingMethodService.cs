using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Services;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides methods for managing weighing methods.
  /// </summary>
  public interface IWeighingMethodService : INotifyPropertyChanged, IDisposable, IServiceModeActivatableService
  {
    // Gets the weighing methods.
    IEnumerable<IWeighingMethod> Methods { get; }

    // Indicates whether the maximal method count was reached.
    bool IsMethodLimitReached { get; }

    /// <summary>
    /// Starts the service; repeated calls do nothing.
    /// </summary>
    void Activate();

    /// <summary>
    /// Stops the service again.
    /// </summary>
    void Deactivate();

    // Gets the number of methods that can be created until limit is reached.
    int MethodLimit { get; }

    // Indicates whether the dynamic weighing support is available.
    bool IsDynamicWeighingAvailable { get; }

    // Gets the available weighing method types.
    IEnumerable<MethodType> AvailableMethodTypes { get; }

    // Returns whether the specified weighing method can be deleted.
    // method: The method to delete.
    // Returns: <c>True</c> if the method can be deleted, otherwise <c>false</c>.
    bool AllowDelete(IWeighingMethod method);
    
    // Commits the modified methods.
    // methods: The modified methods.
    void SaveChanges(params IWeighingMethod[] methods);

    // Deletes the specified weighing method.
    // method: The weighing method to remove.
    void Delete(IWeighingMethod method);

    // Starts the editing of the specified weighing method.
    // method: The weighing method to edit.
    // Returns: The editable weighing method.
    IWeighingMethod StartEdit(IWeighingMethod method);

    // Cancels the editing of the specified weighing method.
    // method: The weighing method to cancel.
    void CancelEdit(IWeighingMethod method);

    /// <summary>
    /// Checks if method management is possible in current application state.
    /// </summary>
    bool CanConfigureMethod { get; }
  }
}
