/*
 * Decides which weighing-item workflow state a titration item moves to, based on RFID controller
 * snapshots, and builds the titration tag data to write once weighing is done. Derived strategies
 * supply most transitions, while this base handles the read and write-retry outcomes and keeps
 * three pieces of shared state. CurrentTitrationItem follows whatever item UpdateCurrentItem last
 * received, and TitrationItemUsedByCurrentWorkflow is a copy of it taken at Start or after a tag
 * is read. InitialRfidTagData holds the tag contents accepted by the last read. UpdateCurrentItem
 * should therefore run before Start, or the captured item stays null and OnEntryToWritingTag
 * fails.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    public abstract class TitrationWeighingItemWorkflowStrategy : IDisposable
    {
        public bool IsAutomaticProceedAllowed
        {
            get;
            set;
        }

        public abstract bool InitialReadingRequired
        {
            get;
        }

        protected RfidTagData InitialRfidTagData
        {
            get;
            set;
        }

        /// <summary>
        /// The item this workflow run works on, kept apart from CurrentTitrationItem so a later
        /// UpdateCurrentItem call does not change the item whose result gets written to the tag.
        /// </summary>
        protected ITitrationItem TitrationItemUsedByCurrentWorkflow
        {
            get;
            set;
        }

        /// <summary>
        /// The latest item supplied by UpdateCurrentItem; it is null when that item is not a
        /// titration item.
        /// </summary>
        protected ITitrationItem CurrentTitrationItem
        {
            get;
            set;
        }

        public abstract TitrationWeighingItemWorkflowState GetInitialState(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        public abstract TitrationWeighingItemWorkflowState GetStateAfterCancelWorkflow(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        public abstract TitrationWeighingItemWorkflowState GetNextStateForWeighingOnWeighingComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be abstract")]
        public abstract TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndTagDisconnected();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be abstract")]
        public abstract TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndNoTagRequired();

        public abstract TitrationWeighingItemWorkflowState GetNextStateForStartPendingAndTagConnected(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        public abstract TitrationWeighingItemWorkflowState GetNextStateForWritingTagAndPreparingToWriteOnTagRead(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public abstract TitrationWeighingItemWorkflowState GetStateAfterWorkflowEnded();

        public abstract void OnEntryToWeighing();

        public abstract void OnEntryToWeighingOnFormattingTagComplete(TitrationRfidControllerSnapshot rfidControllerSnapshot);

        public virtual void UpdateCurrentItem(IWeighingItem weighingItem)
        {
            // The as cast gives null for a null item or one that does not implement
            // ITitrationItem, so callers must expect CurrentTitrationItem to be null.
            CurrentTitrationItem = weighingItem as ITitrationItem;
        }

        public virtual void Start()
        {
            // Freezes the current item for the rest of this run.
            UpdateTitrationItemUsedInCurrentWorkflow();
        }

        /// <summary>
        /// Maps the controller state after a failed write and its retry: a still-running write
        /// stays in WritingTag, a re-read moves back to PreparingToWriteTag, and a controller
        /// waiting for a tag means the tag was removed.
        /// </summary>
        public TitrationWeighingItemWorkflowState GetNextStateForWritingAndFailedOnRetry(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            switch (rfidControllerSnapshot.State)
            {
                case TitrationRfidControllerState.WritingTag:
                    {
                        return TitrationWeighingItemWorkflowState.WritingTag;
                    }

                case TitrationRfidControllerState.ReadingTagAfterWritingTagFailed:
                    {
                        return TitrationWeighingItemWorkflowState.PreparingToWriteTag;
                    }

                case TitrationRfidControllerState.WaitingForTagToWrite:
                    {
                        return TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag;
                    }

                default:
                    {
                        // Any other controller state is not expected at this point in the workflow
                        // and is treated as a programming error.
                        throw new InvalidOperationException();
                    }
            }
        }

        public virtual TitrationWeighingItemWorkflowState GetNextStateForReadingTag(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            TitrationRfidControllerState state = rfidControllerSnapshot.State;
            // Only ReadingTagFailed, NotSupportedTagTypeRecognized and TagRead are valid here; any
            // other state throws.
            switch (state)
            {
                case TitrationRfidControllerState.ReadingTagFailed:
                    {
                        return TitrationWeighingItemWorkflowState.ReadingTagFailed;
                    }

                case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                    {
                        return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedAfterReading;
                    }

                case TitrationRfidControllerState.TagRead:
                    {
                        // Empty tags and titration tags can both receive a result, so their read
                        // data is kept as the initial data and weighing starts.
                        if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.EmptyTag || rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                        {
                            InitialRfidTagData = rfidControllerSnapshot.DataCache;

                            return TitrationWeighingItemWorkflowState.Weighing;
                        }
                        else if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.PipetteTag)
                        {
                            // Every rejected tag type clears the initial data, so data from an
                            // earlier tag cannot be carried into the state that reports the
                            // problem.
                            InitialRfidTagData = null;

                            return TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedAfterReading;
                        }
                        else if (rfidControllerSnapshot.DataCache.RfidTagDataType == RfidTagDataType.UnknownTag)
                        {
                            InitialRfidTagData = null;

                            return TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedAfterReading;
                        }
                        else
                        {
                            InitialRfidTagData = null;

                            return TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedAfterReading;
                        }
                    }

                default:
                    {
                        throw new InvalidOperationException(StringHelper.Format("TitrationWeighingItemWorkflowState not supported ({0}).", rfidControllerSnapshot.State));
                    }
            }
        }

        public virtual void OnEnterStartPending()
        {
            // Drops the captured item so the next Start or tag read takes a fresh copy.
            TitrationItemUsedByCurrentWorkflow = null;
        }

        public virtual void ResetTagData()
        {
            InitialRfidTagData = null;
        }

        public virtual void OnEntryToWritingTag(ITitrationRfidController titrationRfidController)
        {
            // Precondition: the captured item and its Result must be non-null, or this throws a
            // NullReferenceException.
            var weight = TitrationItemUsedByCurrentWorkflow.Result.NetWeight;
            // The tag stores the sample size in grams, so the net weight is converted from
            // whatever unit it was weighed in, including a custom unit.
            var convertedToInternalWeight = weight.Unit.ConvertTo(Devices.MtRpc.Weighing.WeightUnit.Gram, weight.Value, weight.CustomUnit, true);
            // A missing factor or density is written as 0.0, so a reader of the tag cannot tell an
            // absent value from a real zero.
            RfidTagData tagToWrite = new TitrationRfidTagData
            {
                Id1 = TitrationItemUsedByCurrentWorkflow.ResultIdValue1,
                Id2 = TitrationItemUsedByCurrentWorkflow.ResultIdValue2,
                SampleSize = convertedToInternalWeight,
                CorrectionFactor = TitrationItemUsedByCurrentWorkflow.Factor.HasValue ? TitrationItemUsedByCurrentWorkflow.Factor.Value : 0.0M,
                Density = TitrationItemUsedByCurrentWorkflow.Density.HasValue ? TitrationItemUsedByCurrentWorkflow.Density.Value : 0.0M
            };

            // The write runs through the controller, and its outcome comes back as later snapshots
            // that GetNextStateForWritingAndFailedOnRetry handles.
            titrationRfidController.Write(tagToWrite);
        }

        public virtual void OnEntryFromTagReadToStartPendingAndTagConnected(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            // The item is cleared first and then captured again, so the workflow takes the item
            // that is current at the moment this tag is read, together with that tag's data.
            TitrationItemUsedByCurrentWorkflow = null;
            InitialRfidTagData = rfidControllerSnapshot.DataCache;
            UpdateTitrationItemUsedInCurrentWorkflow();
        }

        public virtual void OnEntryToWaitingForTagToReadAndReaderConnected()
        {
            // No tag is present in either waiting state, so earlier tag data is discarded.
            InitialRfidTagData = null;
        }

        public virtual void OnEntryToWaitingForTagToReadAndReaderDisconnected()
        {
            InitialRfidTagData = null;
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCurrent")]
        protected void UpdateTitrationItemUsedInCurrentWorkflow()
        {
            TitrationItemUsedByCurrentWorkflow = CurrentTitrationItem;
        }

        #region Dispose

        /// <summary>
        /// Guards against releasing resources twice; a second Dispose call does nothing.
        /// </summary>
        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize is called even though this class declares no finalizer, which keeps
            // the standard dispose pattern for derived types.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Only the managed path does any work, because releasing resources here just clears
            // item references.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
            // Clearing both item references lets the items be collected while the strategy itself
            // is still referenced.
            CurrentTitrationItem = null;
            TitrationItemUsedByCurrentWorkflow = null;
        }

        #endregion
    }
}
