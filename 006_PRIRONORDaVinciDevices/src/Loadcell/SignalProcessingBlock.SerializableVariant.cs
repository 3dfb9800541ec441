using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   [Serializable]
   public class SignalProcessingBlock
   {
      public string BlockName { get; set; }
      public ushort BlockId { get; set; }
      public byte HelpId { get; set; }
      [field: OptionalField(VersionAdded = 1)]
      public SignalProcessingBlockState State { get; set; }
      [field: OptionalField(VersionAdded = 1)]
      public float InputOffset { get; set; }
      [field: OptionalField(VersionAdded = 1)]
      public float InputGain { get; set; }

      public override string ToString()
      {
         return $"{{ BlockName:\"{BlockName}\", BlockId:{BlockId}, HelpId:{HelpId} }}";
      }
   }
}
