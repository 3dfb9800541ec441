/*
 * Receives progress reports naming the current step.
 */
namespace PRIRONOR.DaVinci.Base.Progress
{
   public interface IProgress<TStep>
   {
      void NotifyProgress(TStep currentStep);
   }
}
