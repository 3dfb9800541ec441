/*
 * Names the two rollover modes an INumber can report: Cap and SoftStop.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public enum RolloverBehavior
    {
        Cap,

        SoftStop
    }
}
