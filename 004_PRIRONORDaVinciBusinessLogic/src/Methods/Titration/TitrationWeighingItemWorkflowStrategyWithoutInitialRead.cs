namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    using System;

    using log4net;

    using PRIRONOR.DaVinci.Base.Helpers;

    using PRIRONOR.Spectra.BaseFramework.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;

    /// <summary>
    /// Titration item workflow strategy that writes the tag after weighing without reading it before. 
    /// </summary>
    public class TitrationWeighingItemWorkflowStrategyWithoutInitialRead : TitrationWeighingItemWorkflowStrategy
    {
        #region Fields
        /// <summary>
        /// A Log4Net logger instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TitrationWeighingItemWorkflowStrategyWithoutInitialRead)); 
        #endregion

        #region InitialReadingRequired
        /// <summary>
        /// Gets a value indicating whether an initial tag reading before weighing is always required.
        /// </summary>
        public override bool InitialReadingRequired
        {
            // No tag is read before weighing, so the reference tag is only set in the write phase.
            get { return false; }
        }
        #endregion

        #region GetInitialState
        /// <summary>
        /// Returns the initial sub-state to use at the start of the first item workflow instance after "Start".
        /// </summary>
        /// <param name="rfidControllerSnapshot">
        /// The RFID controller snapshot.
        /// </param>
        /// <returns>
        /// The initial sub-state.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetInitialState(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // Start ignores the reader state and needs no tag.
            return TitrationWeighingItemWorkflowState.StartPendingAndNoTagRequired;
        }
        #endregion

        #region GetStateAfterCancelWorkflow
        /// <summary>
        /// Returns the sub-state to use after CancelWorkflow.
        /// </summary>
        /// <param name="rfidControllerSnapshot">
        /// The RFID controller snapshot.
        /// </param>
        /// <returns>
        /// The sub-state to use after CancelWorkflow.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetStateAfterCancelWorkflow(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // Cancelling never depends on the reader; the workflow returns straight to a start
            // that needs no tag.
            return TitrationWeighingItemWorkflowState.StartPendingAndNoTagRequired;
        }
        #endregion

        #region GetNextStateForWeighingOnWeighingComplete
        /// <summary>
        /// Returns the next sub-state for the sub-state Weighing after the last weighing even has completed.
        /// </summary>
        /// <param name="rfidControllerSnapshot">
        /// The RFID controller snapshot.
        /// </param>
        /// <returns>
        /// The next sub-state for the sub-state Weighing.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetNextStateForWeighingOnWeighingComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // Possible states to be found in RfidControllerSnapshot:
            // - ReaderDisconnected
            // - WaitingForTagToReadAndReaderConnected
            // - ReadingTag
            // - ReadingTagFailed
            // - TagRead
            // - NotSupportedTagTypeRecognized

            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.ReaderDisconnected:
                    return TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderDisconnected;
                case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                case TitrationRfidControllerState.ReadingTag:
                case TitrationRfidControllerState.ReadingTagFailed:
                    return TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderConnected;
                case TitrationRfidControllerState.TagRead:
                    // Unlike the read-first mode there is no reference UID to compare here, so
                    // only the tag type decides whether writing can start.
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.EmptyTag || 
                        rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                        return TitrationWeighingItemWorkflowState.WritingTag;
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.PipetteTag)
                        return TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedForWriting;
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.UnknownTag)
                        return TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedForWriting;
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    // An unsupported tag type goes straight to the unsupported-for-writing state,
                    // because there is no UID to compare.
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                default:
                    throw new ArgumentOutOfRangeException("rfidControllerSnapshot");
            }
        }
        #endregion

        #region GetNextStateForStartPendingAndTagDisconnected
        /// <summary>
        /// Returns the next sub-state for the sub-state StartPendingAndTagDisconnected.
        /// </summary>
        /// <returns>
        /// The next sub-state for the sub-state StartPendingAndTagDisconnected.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndTagDisconnected()
        {
            // this method should not be called in this workflow strategy
            Logger.Warn("State StartPendingAndNoTagRequired not expected for titration with RFID mode set to write only");
            // This state is only produced by the read-first strategy; if it is reached anyway, a
            // warning is logged and weighing starts without a tag.
            return TitrationWeighingItemWorkflowState.Weighing;
        }
        #endregion

        #region GetNextStateForStartPendingAndNoTagRequired
        /// <summary>
        /// Returns the next sub-state for the sub-state StartPendingAndNoTagRequired.
        /// </summary>
        /// <returns>
        /// The next sub-state for the sub-state StartPendingAndNoTagRequired.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndNoTagRequired()
        {
            return TitrationWeighingItemWorkflowState.Weighing;
        }
        #endregion

        #region GetNextStateForStartPendingAndTagConnected
        /// <summary>
        /// Returns the next sub-state for the sub-state StartPendingAndTagConnected.
        /// </summary>
        /// <returns>
        /// The next sub-state for the sub-state StartPendingAndTagConnected.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndTagConnected(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // this method should not be called in this workflow strategy
            throw new InvalidOperationException();
        }
        #endregion

        #region GetNextStateForWritingTagAndPreparingToWriteOnTagRead
        /// <summary>
        /// Returns the next sub-state for the sub-states WritingTag and PreparingToWriteOnTagRead
        /// when the tag is read with a SafeLAB supported tag type.
        /// </summary>
        /// <returns>
        /// The next sub-state for the sub-state WritingTag and PreparingToWriteOnTagRead.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetNextStateForWritingTagAndPreparingToWriteOnTagRead(
            TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.ReadingTagFailed:
                    return TitrationWeighingItemWorkflowState.WritingTagHasFailed;
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                case TitrationRfidControllerState.TagRead:
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.EmptyTag ||
                        rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                    {
                        // without an initial reading the first tag read here becomes the reference tag
                        if (this.InitialRfidTagData == null)
                        {
                            // The first supported tag seen in the write phase is stored, so a tag
                            // swapped in during a later write attempt is detected as the wrong
                            // tag.
                            this.InitialRfidTagData = rfidControllerSnapshot.DataCache;
                            return TitrationWeighingItemWorkflowState.WritingTag;
                        }
                        // After that, only the stored tag's UID is accepted for writing.
                        if (this.InitialRfidTagData.Uid.ArrayEquals(rfidControllerSnapshot.DataCache.Uid))
                        {
                            return TitrationWeighingItemWorkflowState.WritingTag;
                        }
                        return TitrationWeighingItemWorkflowState.WrongTagForWriting;
                    }

                    // The type checks for pipette, unknown and unsupported tags do not store a
                    // reference, so a wrong-type tag can be replaced by a supported one.
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.PipetteTag)
                    {
                        return TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedForWriting;
                    }

                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.UnknownTag)
                    {
                        return TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedForWriting;
                    }

                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                case TitrationRfidControllerState.WritingTag:
                    return TitrationWeighingItemWorkflowState.WritingTag;
                default:
                    throw new InvalidOperationException();
            }
        }
        #endregion

        #region GetStateAfterWorkflowEnded
        /// <summary>
        /// Gets the sub-state to use after the Workflow ended.
        /// </summary>
        /// <returns>
        /// The sub-state to use after the Workflow ended.
        /// </returns>
        public override TitrationWeighingItemWorkflowState GetStateAfterWorkflowEnded()
        {
            // After an item ends, the next one again needs no tag before weighing.
            return TitrationWeighingItemWorkflowState.StartPendingAndNoTagRequired;
        } 
        #endregion

        #region OnEntryToWeighing
        /// <summary>
        /// Code that should execute when entering the Weighing state.
        /// </summary>
        public override void OnEntryToWeighing()
        {
            this.UpdateTitrationItemUsedInCurrentWorkflow();
        }
        #endregion

        #region OnEntryToWeighingOnFormattingTagComplete
        /// <summary>
        /// Code that should execute when entering the Weighing state 
        /// for the workflow after formatting a tag for Titration.
        /// </summary>
        public override void OnEntryToWeighingOnFormattingTagComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // There is no tag data to copy in this mode, so formatting a tag only refreshes the
            // current item, like a normal entry to weighing.
            this.UpdateTitrationItemUsedInCurrentWorkflow();
        } 
        #endregion
    }
}
