using System;

namespace PRIRONOR.DaVinci.BusinessLogic.LabXIntegration
{
  /// <summary>
  /// Provides functionality to access relevant data for the LabX integration.
  /// Controls the commands from LabX and triggers them for the SICS layer.
  /// </summary>
  public interface ILabXIntegrationService
  {
    /// <summary>
    /// Event to notify, if the display and info unit are set.
    /// </summary>
    event EventHandler<EventArgs> DisplayAndInfoUnitSet;

    /// <summary>
    /// The information unit is available, if a comport and an IP address are given
    /// </summary>
    /// <remarks>
    /// The unit is set always after restart (DisplayAndInfoUnitService)
    /// </remarks>
    bool IsInfoUnitAvailable { get; }

    /// <summary>
    /// Sets the display unit, if communication is available; otherwise the ExceptionProcessingService shows an error on the terminal (selecting the info unit was not possible).
    /// </summary>
    /// <param name="requestedUnit">The requested unit.</param>
    /// <remarks>
    /// The synchronous method is called from SamplePrep and Mt-Sics framework.
    /// </remarks>
    void SetDisplayAndInfoUnit(DisplayAndInfoUnit requestedUnit);
  }
}
