namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX {
    /// <summary>
    /// Defines a Service for handling AddResult requests from LabX.
    /// </summary>
    public interface ILabXAddResultHandler {
        /// <summary>
        /// Synchronous: the bool result is available as soon as the call returns.
        /// </summary>
        bool Handle();
    }
}
