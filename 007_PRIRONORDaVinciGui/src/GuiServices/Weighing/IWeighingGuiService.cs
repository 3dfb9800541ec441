using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Weighing {


    /// <summary>
    /// Defines a Service for managing Commands requested by Header (Tare and Zero).
    /// </summary>
    public interface IWeighingGuiService {
        /// <summary>
        /// Query this before offering InitialZero to the user.
        /// </summary>
        bool IsInitialZeroAvailable { get;}

        /// <summary>
        /// Asynchronous: success or failure arrives as the callback's bool, not as a return value.
        /// </summary>
        void Tare(Action<bool> resultCallback);
        void Zero(Action<bool> resultCallback);

        void InitialZero(Action<bool> resultCallback);

        /// <summary>
        /// Shows the status window for weighing actions (Tare, Zero, etc.)
        /// </summary>
        /// <returns>Subscriber Id</returns>
        Guid ShowStatus();

        /// <summary>
        /// Hides the status window for weighing actions (Tare, Zero, etc.) by given subscriber.
        /// </summary>
        /// <param name="subscriberId">Subscriber unique key.</param>
        void HideStatus(Guid subscriberId);
    }
}
