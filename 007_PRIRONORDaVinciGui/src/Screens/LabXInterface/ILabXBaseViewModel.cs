namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Basic part of the LabX Gui view model that is visible without being logged in.
    /// </summary>
    public interface ILabXBaseViewModel {
        void Clear();
    }
}
