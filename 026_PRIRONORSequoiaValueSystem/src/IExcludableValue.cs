/*
 * Exposes a read-only flag telling whether a value is marked as excluded.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    public interface IExcludableValue
    {
        bool IsExcluded { get; }
    }
}
