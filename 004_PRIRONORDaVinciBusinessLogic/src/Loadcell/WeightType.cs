namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Indicates what type of weight is being returned by the weight value calculation of one of the implementing
  ///   classe
  /// </summary>
  public enum WeightType
  {
    // The net weight is used
    Net,

    // The gross weight is used
    Gross
  }
}
