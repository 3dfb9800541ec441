namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary>
    /// Represents a flyin handle which is used to to manage the flyin state 
    /// </summary>
    public interface IFlyInHandle
    {
        /// <summary>
        /// Sets the Handle label
        /// </summary>
        void UpdateHandle(string label, string iconPath, IconAnimation animation);
    }
} 
