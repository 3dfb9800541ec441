namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Common base of the data container view models, whatever message type they take.
    /// </summary>
    public interface ILabXDataViewModel : ILabXBaseViewModel {
    }
}
