/*
 * Exposes step state by a requested Type, with a StateChanged notification event.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IStepState
   {
      event EventHandler StateChanged;

      object GetState(Type stateType);
   }
}
