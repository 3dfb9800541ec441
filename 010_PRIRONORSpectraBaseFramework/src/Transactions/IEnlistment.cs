/*
 * Declares an enlistment handle whose single operation, Done, reports completion.
 */
namespace PRIRONOR.Spectra.BaseFramework.Transactions
{
    public interface IEnlistment
    {
        void Done();
    }
}
