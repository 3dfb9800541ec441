/*
 * Serializable ushort-backed states of a signal processing block, with explicit values 0 to 3, so
 * NotAdjusted is the default.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   [Serializable]
   [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
   public enum SignalProcessingBlockState : ushort
   {
      NotAdjusted = 0,
      Adjusted = 1,
      Invalid = 2,
      NotAvailable = 3
   }
}
