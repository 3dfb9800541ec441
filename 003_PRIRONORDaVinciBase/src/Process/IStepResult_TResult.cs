/*
 * Adds a strongly typed Result next to the Type-keyed lookup inherited from IStepResult.
 */
namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IStepResult<TResult> : IStepResult
   {
      TResult Result { get; }
   }
}
