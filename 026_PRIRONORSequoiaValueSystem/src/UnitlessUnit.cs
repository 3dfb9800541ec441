/*
 * Provides a single member, None, whose value 0 is the enum's default.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    public enum UnitlessUnit
    {
        None,
    }
}
