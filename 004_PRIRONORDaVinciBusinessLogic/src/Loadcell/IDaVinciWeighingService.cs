using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Provides the top level abstraction of the weighing loadcell in the DaVinci information system.
  /// </summary>
  public interface IDaVinciWeighingService : IWeighingService
  {
    // Provides an event raised when the tolerance profile to be applied to the weight values has change.
    event EventHandler<CurrentToleranceProfileChangedEventArgs> CurrentToleranceProfileChanged;

    // Gets or sets the tolerance profile to be applied to the weight values.
    IToleranceProfile CurrentToleranceProfile { get; set; }

    // Provides an event raised when the state of the tare action has changed.
    event EventHandler<TareActionStateChangedEventArgs> TareActionStateChanged;

    // Provides an event raised when the state of the zero action has changed.
    event EventHandler<ZeroActionStateChangedEventArgs> ZeroActionStateChanged;

    // Provides an event raised when the state of the initial zero action has changed.
    event EventHandler<InitialZeroActionStateChangedEventArgs> InitialZeroActionStateChanged;

    /// <summary>
    /// Returns the blocks as a fresh sequence on each call, so it stays a method rather than a
    /// property. Callers should not assume two calls yield the same instances.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    IEnumerable<SignalProcessingBlock> GetSignalProcessingBlocks();

    // Suspends the weighing display.
    // Returns the identification value used to resume the weighing display.
    Guid SuspendWeighingDisplay();

    // Resumes the weighing display.
    void ResumeWeighingDisplay(Guid resumeId);
    
    // Enables secret weight.
    // Returns the identification value used to disable secret weight.
    Guid EnableSecretWeight();

    // Disables secret weight.
    void DisableSecretWeight(Guid disableId);

    // Indicates whether the secret weight functionality is enabled.
    bool IsSecretWeightEnabled { get; }
  }
}
