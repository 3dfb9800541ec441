using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Base interface for a message specific window part view model.
    /// </summary>
    /// <typeparam name="T">Expects a message of the current LabX window that has been replaced by its view model.</typeparam>
    public interface ILabXWindowPartViewModel<T> : ILabXWindowPartViewModel {
        /// <summary>
        /// Unlike the data view model's Update, this one also receives the window id.
        /// </summary>
        void Update(string windowId, T message);
    }
}
