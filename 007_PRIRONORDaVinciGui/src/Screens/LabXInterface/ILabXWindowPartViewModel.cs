namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Common base of the window part view models, whatever message type they take.
    /// </summary>
    public interface ILabXWindowPartViewModel : ILabXBaseViewModel {
    }
}
