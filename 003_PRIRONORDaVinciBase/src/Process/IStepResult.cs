/*
 * Exposes a step result looked up by a requested Type and returned as object.
 */
namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IStepResult
   {
      object GetResult(System.Type resultType);
   }
}
