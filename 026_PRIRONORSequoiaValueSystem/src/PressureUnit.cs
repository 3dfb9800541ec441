/*
 * Lists pressure units with implicit values: Pascal 0, HectoPascal 1, Custom 2.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    public enum PressureUnit
    {
        Pascal,
        HectoPascal,
        Custom
    }
}
