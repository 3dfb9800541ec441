using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing
{
    /// <summary>
    ///     The event args for when the prioritized dosing head has changed.
    /// </summary>
    public class PrioritizedDosingHeadChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     The HeadId of the changed head.
        /// </summary>
        public Guid HeadId { get; private set; }

        /// <summary>
        ///     The dosing head type; null if the head was disconnected.
        /// </summary>
        public DosingHeadType? HeadType { get; private set; }

        /// <summary>
        ///     The head location of the changed head
        /// </summary>
        public DosingHeadLocation? Location { get; private set; }

        #endregion

        /// <summary>
        ///     Create an event arg that means the head was connected
        /// </summary>
        /// <param name="headId"> The head ID </param>
        /// <param name="headType"> The dosing head type </param>
        /// <returns></returns>
        public static PrioritizedDosingHeadChangedEventArgs CreateConnected(Guid headId, DosingHeadType headType)
        {
            // No location is known here, so Location stays null; handlers must not read a null
            // Location as disconnected, only a null HeadType.
            var args = new PrioritizedDosingHeadChangedEventArgs(headId, headType, null);
            return args;
        }

        /// <summary>
        ///     Create an event arg that means the head was disconnected
        /// </summary>
        /// <param name="headId"> The disconnected head ID </param>
        /// <returns></returns>
        public static PrioritizedDosingHeadChangedEventArgs CreateDisconnected(Guid headId)
        {
            // Both optional fields are null: null HeadType marks the disconnect and null Location
            // means the location was not given.
            var args = new PrioritizedDosingHeadChangedEventArgs(headId, null, null);
            return args;
        }

        /// <summary>
        ///     Create an event arg that means the head at the location was connected
        /// </summary>
        /// <param name="headId"> The head ID </param>
        /// <param name="headType"> The dosing head type </param>
        /// <param name="location"> The head location </param>
        /// <returns></returns>
        public static PrioritizedDosingHeadChangedEventArgs CreateConnected(Guid headId, DosingHeadType headType, DosingHeadLocation location)
        {
            var args = new PrioritizedDosingHeadChangedEventArgs(headId, headType, location);
            return args;
        }

        /// <summary>
        ///     Create an event arg that means the head at the location was disconnected
        /// </summary>
        /// <param name="headId"> The disconnected head ID </param>
        /// <param name="location"> The head location </param>
        /// <returns></returns>
        public static PrioritizedDosingHeadChangedEventArgs CreateDisconnected(Guid headId, DosingHeadLocation location)
        {
            // HeadType is null even though the head had a type, because a null HeadType is what
            // tells handlers the head was disconnected.
            var args = new PrioritizedDosingHeadChangedEventArgs(headId, null, location);
            return args;
        }

        /// <summary>
        /// The constructor is private so every instance comes from a factory, which keeps the
        /// encoding fixed: HeadType set means connected, HeadType null means disconnected. Location
        /// is null whenever the caller did not supply one, for either kind.
        /// </summary>
        private PrioritizedDosingHeadChangedEventArgs(Guid headId, DosingHeadType? headType, DosingHeadLocation? location)
        {
            HeadId = headId;
            HeadType = headType;
            Location = location;
        }
    }

    /// <summary>
    ///     The event args for when an operation has failed.
    /// </summary>
    public class StepOperationFailedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     The step that failed.
        /// </summary>
        public SampleChangerAdjustmentWorkflowStep Step { get; private set; }

        /// <summary>
        ///     The exception that caused the failure.
        /// </summary>
        public SpectraException Exception { get; private set; }

        #endregion

        public StepOperationFailedEventArgs(SampleChangerAdjustmentWorkflowStep step, SpectraException exception)
        {
            // Step is an enum value and is stored as given, with no range check.
            Step = step;
            // The exception is required, so handlers may read Exception without a null check;
            // construction fails on null before any event is raised.
            Exception = ParameterHelper.ThrowIfNull(exception, "exception");
        }
    }
}
