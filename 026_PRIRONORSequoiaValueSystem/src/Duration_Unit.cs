/*
 * Lists duration units; Days follows Custom, so Custom is 3 and Days is 4.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    public enum Duration_Unit
    {
        Seconds, 
        Minutes, 
        Hours, 
        Custom, 
        Days
    }
}
