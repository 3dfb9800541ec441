using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Base interface for a data container view model.
    /// </summary>
    /// <typeparam name="T">Message that the next Update call will receive.</typeparam>
    public interface ILabXDataViewModel<T> : ILabXDataViewModel {
        /// <summary>
        /// One view model can implement several T, as ILabXWeighingViewModel does.
        /// </summary>
        void Update(T message);
    }
}
