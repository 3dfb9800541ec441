using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  /// <summary>
  /// The step instruction for the routine test.
  /// </summary>
  [MultilineDescription ("The step instruction for the routine test.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum RoutineTestStepInstruction
  {
    /// <summary>
    /// Remove the weight from the weighing pan.
    /// </summary>
    [MultilineDescription ("Remove the weight from the weighing pan.")]
    RemoveWeight = 0,

    /// <summary>
    /// Place the tare container on the weighing pan.
    /// </summary>
    [MultilineDescription ("Place the tare container on the weighing pan.")]
    PlaceTareContainer = 1,

    /// <summary>
    /// Place the weight on the weighing pan.
    /// </summary>
    [MultilineDescription ("Place the weight on the weighing pan.")]
    PlaceWeight = 2,

    /// <summary>
    /// The test is finished.
    /// </summary>
    [MultilineDescription ("The test is finished.")]
    Finished = 3,

    [MultilineDescription("Empty the weighing pan.")]
    PlaceEmptyWeighPan = 4,

    [MultilineDescription("Tare the balance.")]
    Tare = 5,

  }
}
