using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
  /// <summary>
  /// Represents a notification message for test weights.
  /// </summary>
  public class TestWeightSystemMessage : SystemMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TestWeightSystemMessage"/> class with the
    /// specified parameters.
    /// </summary>
    /// <param name="nextCalibrationDate">Date of the next calibration.</param>
    /// <param name="testWeights">A List of test weights containing the entries of the 
    /// certificates the next calibration date was calculated from.</param>
    public TestWeightSystemMessage(
      DateTime nextCalibrationDate,
      IEnumerable<IIndividualTestWeight> testWeights)
    {
      NextCalibrationDate = nextCalibrationDate;
      // The weights are copied into a new list, so later changes to the caller's sequence do not
      // change this message.
      TestWeights = new List<IIndividualTestWeight>(testWeights);
    }

    /// <summary>
    /// Gets the date of the next calibration.
    /// </summary>
    public DateTime NextCalibrationDate { get; private set; }

    /// <summary>
    /// Gets a list of test weights containing the entries of the certificates the next
    /// calibration date was calculated from.
    /// </summary>
    public IEnumerable<IIndividualTestWeight> TestWeights { get; private set; }

    /// <summary>
    /// Since loss of PW certificate is not related to weighing situation, this is allways set to
    /// false.
    /// </summary>
    public override bool IsInterruptive
    {
      // This message is never interruptive, so it always goes to the notification view rather than
      // the blocking view.
      get { return false; }
    }

    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <value>The description.</value>
    public override string Description
    {
      get
      {
        // The description is the fixed title text and does not include the calibration date or the
        // weight entries.
        return LocalizationHelper.Translate("{SystemMessageTitleTestWeight}");
      }
    }
  }
}
