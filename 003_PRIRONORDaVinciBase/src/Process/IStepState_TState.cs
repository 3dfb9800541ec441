/*
 * Adds a strongly typed State next to the inherited Type-keyed state lookup.
 */
namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IStepState<TState> : IStepState
   {
      TState State { get; }
   }
}
