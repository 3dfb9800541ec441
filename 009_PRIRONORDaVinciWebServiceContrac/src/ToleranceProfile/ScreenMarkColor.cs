using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The available screen mark color.
  /// </summary>
  [MultilineDescription ("The available screen mark color.")]
  public enum ScreenMarkColor
  {
    /// <summary>
    /// No color.
    /// </summary>
    [MultilineDescription("No color.")]
    None = 0,

    /// <summary>
    /// Neutral color.
    /// </summary>
    [MultilineDescription("Neutral color.")]
    Neutral = 1,

    /// <summary>
    /// White color.
    /// </summary>
    [MultilineDescription("White color.")]
    White = 2,

    /// <summary>
    /// Yellow color.
    /// </summary>
    [MultilineDescription("Yellow color.")]
    Yellow = 3,

    /// <summary>
    /// Red color.
    /// </summary>
    [MultilineDescription("Red color.")]
    Red = 4,

    /// <summary>
    /// Blue color.
    /// </summary>
    [MultilineDescription("Blue color.")]
    Blue = 5,

    /// <summary>
    /// Green color.
    /// </summary>
    [MultilineDescription("Green color.")]
    Green = 6,

    /// <summary>
    /// Black color.
    /// </summary>
    [MultilineDescription("Black color.")]
    Black = 7
  }
}
