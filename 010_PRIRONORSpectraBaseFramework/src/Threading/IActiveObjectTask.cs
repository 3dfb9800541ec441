/*
 * Declares a task unit with an execution step and a completion signal.
 */
namespace PRIRONOR.Spectra.BaseFramework.Threading
{
    public interface IActiveObjectTask
    {
        void Execute();

        void SignalDone();
    }
}
