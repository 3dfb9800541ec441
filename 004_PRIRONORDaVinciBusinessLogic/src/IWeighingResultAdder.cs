using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents an object that can add a result;
    /// </summary>
    public interface IWeighingResultAdder : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value indicating whether an additional result can be added to a set of result items.
        /// </summary>
        bool AllowAddResult { get; }

        /// <summary>
        /// Starts the process of adding a weighing result;
        /// </summary>
        /// <param name="progress">Weighing process progress;</param>
        /// <param name="initiator">The initiator to seal a door afterwards.</param>
        void StartAddResult(IWeighingProcessProgress<AddToProtocolResult> progress, Initiator initiator);

        /// <summary>
        /// Starts the process of adding a main result;
        /// </summary>
        /// <param name="progress">Weighing process progress;</param>
        /// <param name="initiator">The initiator to seal a door afterwards.</param>
        /// <param name="keepDoorsClosedWhenFinished">True, if door should be locked after the weighing process is finished. This should only be set to true for net/gross addition when the second result will be added.</param>
        void StartAddMainResult(IWeighingProcessProgress<AddToProtocolResult> progress, Initiator initiator, bool keepDoorsClosedWhenFinished);

        /// <summary>
        /// Suspends the automatic result trigger.
        /// </summary>
        void SuspendAutomaticResultTrigger();

        /// <summary>
        /// Resumes the automatic result trigger.
        /// </summary>
        void ResumeAutomaticResultTrigger();

        /// <summary>
        /// Fires if a result has been added.
        /// </summary>
        event System.EventHandler<ResultAddedEventArgs> ResultAdded;

        /// <summary>
        /// Fires if a result has been discarded.
        /// </summary>
        event System.EventHandler<ResultDiscardedEventArgs> ResultDiscarded;
    }
}
