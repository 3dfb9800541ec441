using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.Hoovering
{
  /// <summary>
  /// This class is responsible for processing commands for hoovering experiments.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hoovering")]
  public interface IHooveringService : IDisposable
  {
    /// <summary>
    /// Starts the writing device data to the client port.
    /// </summary>
    /// <param name="clientPort">The client port.</param>
    /// <returns><c>True</c> if the writing device data to the client port could be started; otherwise <c>False</c>.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hoovering")]
    bool StartHoovering(IWritableSicsPort clientPort);

    /// <summary>
    /// Stops the writing device data to the client port.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hoovering")]
    void StopHoovering();

    /// <summary>
    /// Sends the command.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns><c>True</c> if the command could be sent; otherwise <c>False</c>.</returns>
    bool SendCommand(SicsCommand command);
  }
}
