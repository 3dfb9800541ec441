namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.Base.Helpers;

    /// <summary>
    /// Titration item workflow strategy that reads the tag before weighing. 
    /// </summary>
    public class TitrationWeighingItemWorkflowStrategyWithInitialRead : TitrationWeighingItemWorkflowStrategy
    {
        #region Fields
        /// <summary>
        /// A Log4Net logger instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TitrationWeighingItemWorkflowStrategyWithInitialRead)); 
        #endregion

        #region InitialReadingRequired
        /// <summary>
        /// Gets a value indicating whether an initial tag reading before weighing is always required.
        /// </summary>
        public override bool InitialReadingRequired
        {
            get { return true; }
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
            // Only reader and read states are handled here; any other controller state, such as
            // writing, throws, so the workflow cannot start while the reader is busy.
            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.ReaderDisconnected:
                    return TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected;
                case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                    return TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected;
                // A tag that is present but not yet read, failed to read, or has an unsupported
                // type still counts as connected; the next step decides what to show.
                case TitrationRfidControllerState.ReadingTag:
                case TitrationRfidControllerState.ReadingTagFailed:
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    return TitrationWeighingItemWorkflowState.StartPendingAndTagConnected;
                case TitrationRfidControllerState.TagRead:
                    // The data read at start becomes the reference tag; later writes are only
                    // allowed to a tag with the same UID.
                    this.InitialRfidTagData = rfidControllerSnapshot.DataCache;
                    return TitrationWeighingItemWorkflowState.StartPendingAndTagConnected;
                default:
                    throw new InvalidOperationException("The RFID reader is busy.");
            }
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
            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.ReaderDisconnected:
                    return TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected;
                case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                // Cancelling while waiting for a tag to write, or while the wrong tag is present,
                // starts over as if no tag were connected, so a new read is required.
                case TitrationRfidControllerState.WrongTagConnectedForWriting:
                case TitrationRfidControllerState.WaitingForTagToWrite:
                    return TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected;
                // After a failed or interrupted write the tag may still be in the field, so the
                // snapshot's IsTagConnected picks between the two start states.
                case TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag:
                case TitrationRfidControllerState.WritingTagFailed:
                    return rfidControllerSnapshot.IsTagConnected
                               ? TitrationWeighingItemWorkflowState.StartPendingAndTagConnected
                               : TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected;
                case TitrationRfidControllerState.ReadingTag:
                case TitrationRfidControllerState.ReadingTagFailed:
                case TitrationRfidControllerState.TagRead:
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    return TitrationWeighingItemWorkflowState.StartPendingAndTagConnected;
                default:
                    throw new ArgumentOutOfRangeException("rfidControllerSnapshot");
            }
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
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails")]
        public override TitrationWeighingItemWorkflowState GetNextStateForWeighingOnWeighingComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            switch (rfidControllerSnapshot.State)
            {
                // If no tag has been read yet when weighing completes, the workflow waits for the
                // tag to write to, split by whether the reader is connected.
                case TitrationRfidControllerState.ReaderDisconnected:
                    return TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderDisconnected;
                case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                case TitrationRfidControllerState.ReadingTag:
                case TitrationRfidControllerState.ReadingTagFailed:
                    return TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderConnected;
                case TitrationRfidControllerState.TagRead:
                    // The tag present after weighing must have the same UID as the tag read before
                    // weighing; any other tag leads to WrongTagForWriting instead of writing.
                    return this.InitialRfidTagData.Uid.ArrayEquals(rfidControllerSnapshot.DataCache.Uid)
                           ? TitrationWeighingItemWorkflowState.WritingTag
                           : TitrationWeighingItemWorkflowState.WrongTagForWriting;
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    // An unsupported tag type is only reported as such when it is the same tag; a
                    // different tag is reported as the wrong tag first.
                    return this.InitialRfidTagData.Uid.ArrayEquals(rfidControllerSnapshot.DataCache.Uid)
                           ? TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting
                           : TitrationWeighingItemWorkflowState.WrongTagForWriting;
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
            // In this mode a start always begins by reading the tag.
            return TitrationWeighingItemWorkflowState.ReadingTag;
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
            // this method should not be called in this workflow strategy
            Logger.Warn("State StartPendingAndNoTagRequired not expected for titration with RFID mode set to read and write");
            // This state is only produced by the write-only strategy; if it is reached anyway, a
            // warning is logged and the workflow falls back to reading.
            return TitrationWeighingItemWorkflowState.ReadingTag;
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
            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.ReadingTagFailed:
                    return TitrationWeighingItemWorkflowState.ReadingTagFailed;
                case TitrationRfidControllerState.ReadingTag:
                    return TitrationWeighingItemWorkflowState.ReadingTag;
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedAfterReading;
                case TitrationRfidControllerState.TagRead:
                    this.InitialRfidTagData = rfidControllerSnapshot.DataCache;

                    // Undefined data is accepted along with titration data, so an empty or
                    // unformatted tag still lets weighing begin.
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.EmptyTag ||
                        rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                    {
                        return TitrationWeighingItemWorkflowState.Weighing;
                    }

                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.PipetteTag)
                    {
                        return TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedAfterReading;
                    }

                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.UnknownTag)
                    {
                        return TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedAfterReading;
                    }
                    
                    // Any tag data type not listed above is treated as unsupported.
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedAfterReading;
                default:
                    // Only reading and read states are expected while start is pending with a tag
                    // connected; any other state throws.
                    throw new InvalidOperationException();
            }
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
            // The UID check runs before the type check, so a different tag is always reported as
            // the wrong tag, whatever its type.
            if (rfidControllerSnapshot.State == TitrationRfidControllerState.TagRead ||
                rfidControllerSnapshot.State == TitrationRfidControllerState.NotSupportedTagTypeRecognized)
            {
                if (!this.InitialRfidTagData.Uid.ArrayEquals(rfidControllerSnapshot.DataCache.Uid))
                {
                    return TitrationWeighingItemWorkflowState.WrongTagForWriting;
                }
            }

            switch (rfidControllerSnapshot.State)
            {
                // A read failure during the write phase is reported as a failed write.
                case TitrationRfidControllerState.ReadingTagFailed:
                    return TitrationWeighingItemWorkflowState.WritingTagHasFailed;
                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                case TitrationRfidControllerState.TagRead:
                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.EmptyTag ||
                        rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                    {
                        return TitrationWeighingItemWorkflowState.WritingTag;
                    }

                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.PipetteTag)
                    {
                        return TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedForWriting;
                    }

                    if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.UnknownTag)
                    {
                        return TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedForWriting;
                    }

                    return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting;
                // A write already in progress keeps the WritingTag state.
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
            // Every new item starts by waiting for a tag, because each item needs its own initial
            // read.
            return TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected;
        } 
        #endregion

        #region OnEntryToWeighing
        /// <summary>
        /// Code that should execute when entering the Weighing state 
        /// for the default workflow and the workflow with initial reading.
        /// </summary>
        public override void OnEntryToWeighing()
        {
            this.UpdateCurrentTitrationItemFromRfidTagData();
        } 
        #endregion

        #region OnEntryToWeighingOnFormattingTagComplete
        /// <summary>
        /// Code that should execute when entering the Weighing state after formatting a tag.
        /// </summary>
        public override void OnEntryToWeighingOnFormattingTagComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // A freshly formatted tag replaces the reference data, so the later UID check and the
            // item values use the formatted tag.
            this.InitialRfidTagData = rfidControllerSnapshot.DataCache;
            this.UpdateCurrentTitrationItemFromRfidTagData();
        } 
        #endregion

        #region Local methods
        /// <summary>
        /// Updates UsedTitrationItemUsedByCurrentWorkflow (which is the item used in the current workflow) from RFID tag data.
        /// </summary>
        private void UpdateCurrentTitrationItemFromRfidTagData()
        {
            // update UsedTitrationItemUsedByCurrentWorkflow
            this.UpdateTitrationItemUsedInCurrentWorkflow();

            // update UsedTitrationItemUsedByCurrentWorkflow from tag data
            var titrationRfidData = this.InitialRfidTagData as TitrationRfidTagData;
            // Only titration tag data carries the values; any other data type, or null, leaves the
            // item as UpdateTitrationItemUsedInCurrentWorkflow set it.
            if (titrationRfidData != null)
            {
                // Result IDs from the tag are only applied when the method defines one ID for all
                // items; otherwise the item keeps its own value.
                if (this.TitrationItemUsedByCurrentWorkflow.ItemTemplate.Method.ResultIdMode1 ==
                    Fundamentals.IdentifierSuffix.FromRfidTag)
                {
                    this.TitrationItemUsedByCurrentWorkflow.ResultIdValue1 = titrationRfidData.Id1;
                }

                if (this.TitrationItemUsedByCurrentWorkflow.ItemTemplate.Method.ResultIdMode2 ==
                    Fundamentals.IdentifierSuffix.FromRfidTag)
                {
                    this.TitrationItemUsedByCurrentWorkflow.ResultIdValue2 = titrationRfidData.Id2;
                }

                // Density and correction factor are always taken from the tag when titration data
                // is present.
                this.TitrationItemUsedByCurrentWorkflow.Density = titrationRfidData.Density;
                this.TitrationItemUsedByCurrentWorkflow.Factor = titrationRfidData.CorrectionFactor;
            }
        } 
        #endregion
    }
}
