using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   /// <summary>
   /// Represents the possible states of the current balance weight relative to the signaling tolerance and the over/underload tolerance
   /// </summary>
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum BalanceWeightState : ushort
   {
      InTolerance = 3,
      AboveTolerance = 2,
      BelowTolerance = 1,
      Undefined = 0,
      // values read by 004 BusinessLogic
      MeanValueStableWaiting = 4,
      LoadDecrementTResumed = 5,
      LoadIncrementTResumed = 6,
      UnderZero = 7,
      StableAtZero = 8,
      Plus = 9,
      OverZero = 10,
      Minus = 11,
      AtZero = 12,
      None = Undefined,
      Unset = Undefined,
      Unknown = Undefined,
   }
}
