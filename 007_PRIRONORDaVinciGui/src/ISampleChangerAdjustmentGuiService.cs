namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The GUI service that guides the user through the adjustment of the sample changer; it is
    /// registered under this interface and disposed with the GUI.
    /// </summary>
    public interface ISampleChangerAdjustmentGuiService
    {
    }
}
