/*
 * Enumerations for the titration RFID controller: its error codes, the RFID write modes, every
 * state the controller can be in, and the triggers that cause transitions between those states.
 * State and trigger together make up the vocabulary of a state machine, and the controller
 * interface exposes the current State and the StateTrigger. All members use implicit values in
 * declaration order, so inserting a member shifts every later value.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Possible errors
    /// </summary>
    public enum TitrationRfidControllerError
    {
        /// <summary>
        /// First member, value 0, so a default-initialized error field reads as NoError.
        /// </summary>
        NoError,
        NoDriverFound,
        NoTagConnected,
        ErrorInCommunicationWithTag,
        InvalidDataType,
        IsBusy,
        RfidTagReaderIsDisconnected,
        InvalidUid,
    }

    /// <summary>
    /// RFID write modes
    /// </summary>
    public enum TitrationRfidMode
    {
        /// <summary>
        /// First member, value 0, so an unset mode is Off.
        /// </summary>
        Off,
        OnlyWrite,
        ReadAndWrite,
        NotUsed,
        RecommendedForSingleMethod,
        RequiredForSingleMethod,
    }

    /// <summary>
    /// All possible states of the controller
    /// </summary>
    public enum TitrationRfidControllerState
    {
        /// <summary>
        /// First member, value 0, so a default-initialized controller state is ReaderDisconnected.
        /// </summary>
        ReaderDisconnected,
        WaitingForTagToReadAndReaderConnected,
        ReadingTag,
        ReadingTagFailed,
        TagRead,
        NotSupportedTagTypeRecognized,
        WritingTag,
        ReadingTagAfterWritingTagFailed,
        ReaderDisconnectedWhileWritingTag,
        WrongTagConnectedForWriting,
        WaitingForCorrectTagToWrite,
        ReadingTagAfterWrongTagConnectedForWriting,
        WritingTagFailed,
        WaitingForTagToWrite,
        FormattingTag,
        ReaderDisconnectedWhileFormattingTag,
        TagDisconnectedWhileFormattingAndWaitingForTagToFormat,
        FormattingTagFailed,
        WaitingForTagToFormat,
        ErrorByReadingTagData,
        ErrorByWritingTagData,
        InvalidRfidTagType,
        ReaderReconnected,
        TagRemovedBeforeModificationDone,
        WaitingForTag,
        WritingFinished,
    }

    /// <summary>
    /// All possible triggers which cause a transition from one state to another in the controller
    /// </summary>
    public enum TitrationRfidControllerStateTrigger
    {
        /// <summary>
        /// The attribute only silences a code-analysis spelling rule and has no effect at runtime;
        /// this member is value 0 and so is the default trigger.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        RfidTagReaderConnected,
        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        RfidTagReaderDisconnected,
        
        NoDriverFound,
        TagConnected,
        TagDisconnected,
        DifferentTagConnected,
        ErrorByInitialReading,
        ReadingTagComplete,
        TagHasNotSupportedFormat,
        StartWritingTag,
        WritingTagComplete,
        InternalWritingTagComplete,
        StartFormattingTag,
        FormattingTagComplete,
        ErrorByReadingOrWritingTag,
        Cancel,
        Retry,
        /// <summary>
        /// Suppresses a code-analysis design rule about type names in identifiers; it has no
        /// runtime effect.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames")]
        TagDataUpdated,
        InitialReadCompleted,
        LowLevelControllerReaderWriterReady,
        ReadingTagAfterFormattingCompleted,
    }
}
