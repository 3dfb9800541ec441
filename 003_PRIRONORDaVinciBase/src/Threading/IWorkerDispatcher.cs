/*
 * Hands an action off for a worker to run.
 */
namespace PRIRONOR.DaVinci.Base.Threading
{
   public interface IWorkerDispatcher
   {
      void DispatchToWorker(System.Action action);
   }
}
