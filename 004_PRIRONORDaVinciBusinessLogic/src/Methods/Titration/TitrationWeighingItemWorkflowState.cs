/*
 * Every state of the titration weighing item workflow. The states cover start-pending variants
 * that depend on reader and tag presence, tag reading and its results, weighing, tag writing with
 * its failure cases, and container handling while waiting for an RFID reader or tag.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// All possible states of the titration weighing item workflow
    /// </summary>
    public enum TitrationWeighingItemWorkflowState
    {
        /// <summary>
        /// First member, value 0, so a default-initialized workflow state is
        /// StartPendingAndNoTagRequired.
        /// </summary>
        StartPendingAndNoTagRequired,
        StartPendingAndReaderDisconnected,
        StartPendingAndTagDisconnected,
        StartPendingAndTagConnected,
        WaitingForTagToReadAndReaderDisconnected,
        WaitingForTagToReadAndReaderConnected,
        ReadingTag,
        PipetteTagTypeRecognizedAfterReading,
        UnknownTagTypeRecognizedAfterReading,
        NotSupportedTagTypeRecognizedAfterReading,
        ReadingTagFailed,
        Weighing,
        WaitingForTagToWriteAndReaderDisconnected,
        WaitingForTagToWriteAndReaderConnected,
        WritingTag,
        /// <summary>
        /// Declared after WritingTag, so numeric order does not follow the workflow order; do not
        /// compare states with less-than or greater-than.
        /// </summary>
        PreparingToWriteTag,
        ReaderRemovedWhileWritingTag,
        TagRemovedWhileWritingTag,
        PipetteTagTypeRecognizedForWriting,
        UnknownTagTypeRecognizedForWriting,
        NotSupportedTagTypeRecognizedForWriting,
        WrongTagForWriting,
        WritingTagHasFailed,
        WaitingUntilTagRemoved,
        WritingToRfidTagFailedPipetteTagType,
        WritingToRfidTagFailedUnknownTagType,
        ControllingWeighingResult,
        ReadingRfidData,
        ReadingRfidTagFailedPipetteTagType,
        ReadingRfidTagFailedUnknownTagType,
        RfidReaderNotFoundWhileWriting,
        WriteConfirmationsMissing,
        WritingProductIdToRfidTag,
        WritingToRfidTag,
        WritingToRfidTagFailed,
        WritingToRfidTagWrongTagType,
        Idle,
        NewContainerPlaced,
        NewContainerWaitingForRfidReader,
        NewContainerWaitingForRfidTag,
        ProtectedRfidTagUsed,
        RemovingContainer,
        WaitingForRfidReader,
        WaitingForRfidReaderToWrite,
        WaitingForRfidTag,
        WaitingForRfidTagToWrite,
    }
}
