/*
 * Declares a weight observer contract: settable integer upper and lower deflection limits, a
 * bool-returning analysis of a full weight sample with a custom unit, and a deflection event.
 */
using System;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using FWS = PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public interface IWeightObserver
   {
      event System.EventHandler WeightDeflection;

      int UpperDeflectionLimit { get; set; }
      int LowerDeflectionLimit { get; set; }
      bool AnalyzeWeightValue(FWS value, CustomUnitDefinition customUnit);
   }
}
