/*
 * Maps the current state of a titration weighing item workflow onto what the GUI shows. That
 * covers an error flag, a guidance illustration path, title, text, instruction and comment, a
 * status bar message, and message boxes for tag-type failures and for cancelling a write. Each
 * state-dependent getter first reads the workflow state inside a LockScope on ServiceLock.Instance
 * and then switches on it; most of them throw InvalidOperationException for states they do not
 * list. The tag-type failure message box can offer a format action when the FormatRfidTag
 * permission is granted; choosing it opens the RFID formatting dialog and subscribes to its
 * visibility event, so the visualizer refreshes once the dialog closes. ReleaseResources removes
 * that subscription and drops the RFID service reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    /// <summary>
    ///     Provides information about the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
    /// </summary>
    public class TitrationWeighingItemWorkflowStateVisualizer : WeighingItemWorkflowStateVisualizer
    {
        /// <summary>
        /// A single instance made in the constructor. MessageBoxDefinition adds this same object to
        /// the secondary actions, and the format handler compares the user's answer against it, so
        /// both must see the one field value.
        /// </summary>
        private readonly Workaction                   _formatRfidWorkaction;
        /// <summary>
        /// Typed as the titration interface so the getters can read State and RfidReaderType; the
        /// same object is also given to the base constructor and to CreateMessageBoxDefinition.
        /// </summary>
        private readonly ITitrationWeighingItemWorkflow _itemWorkflow;

        /// <summary>
        /// Not readonly because ReleaseResources sets it to null after detaching the dialog
        /// visibility handler.
        /// </summary>
        private IAccessRfidTagGuiService             _accessRfidGuiService;
        /// <summary>
        /// Queried every time a tag-type failure message box is built, so the result can differ
        /// between reads of MessageBoxDefinition.
        /// </summary>
        private readonly IPermissionService            _permissionService;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TitrationWeighingItemWorkflowStateVisualizer" /> class.
        /// </summary>
        /// <param name="itemWorkflow">The <see cref="ITitrationWeighingItemWorkflow" /> this state visualizer is for.</param>
        /// <param name="accessRfidGuiService">The <see cref="IAccessRfidTagGuiService" />.</param>
        /// <param name="guiWorker">The <see cref="ISyncWorker" />.</param>
        /// <param name="permissionService">The <see cref="IPermissionService" />.</param>
        /// <param name="statusBarService">The <see cref="IStatusBarService"/>.</param>
        /// <param name="messageBoxGuiService">The <see cref="IMessageBoxGuiService"/>.</param>
        public TitrationWeighingItemWorkflowStateVisualizer(ITitrationWeighingItemWorkflow itemWorkflow, IAccessRfidTagGuiService accessRfidGuiService, ISyncWorker guiWorker, IPermissionService permissionService, IStatusBarService statusBarService, IMessageBoxGuiService messageBoxGuiService)
            : base(itemWorkflow, guiWorker, statusBarService, messageBoxGuiService)
        {
            // Each dependency goes through ThrowIfNull before it is stored; the base constructor
            // has already received itemWorkflow by then.
            _itemWorkflow = itemWorkflow.ThrowIfNull("itemWorkflow");
            _accessRfidGuiService = accessRfidGuiService.ThrowIfNull("accessRfidGuiService");
            _permissionService = permissionService.ThrowIfNull("permissionService");

            // The format action is created here, once, rather than per message box, because the
            // answer handler matches the chosen action against this stored instance.
            _formatRfidWorkaction = CreateFormatRfidWorkaction();
        }

        /// <summary>
        /// Builds the extra message box action offered for formatting an RFID tag; the first
        /// argument is a key in the same braced form as the keys passed to
        /// LocalizationHelper.Translate elsewhere in this class.
        /// </summary>
        private static Workaction CreateFormatRfidWorkaction()
        {
            return new Workaction("{GlobalMessageBoxWorkactionFormatRfidTag}", true, "start_workaction_re", "placeholder_workaction_prim_re");
        }

        /// <summary>
        ///     Gets a value indicating whether the <see cref="ITitrationWeighingItemWorkflow" /> is currenty in error state.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the <see cref="ITitrationWeighingItemWorkflow" /> needs custodial operation; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override bool IsErrorState
        {
            get
            {
                TitrationWeighingItemWorkflowState state;
                // Only the State snapshot is taken under the lock; the switch below runs after the
                // lock scope is disposed, so the result reflects the state at the moment of the
                // read.
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }

                // Sorts every listed state into error or non-error. A value not listed reaches
                // default and throws, so adding a member to TitrationWeighingItemWorkflowState
                // means extending this switch and the other throwing switches in this class.
                switch (state)
                {
                    // A missing reader, unreadable or protected tags, and the write failures count
                    // as errors; for example, WrongTagForWriting returns true.
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                    case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                    case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                    case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                    case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                        return true;
                    // The four tag-type failures are not error states here; they are exactly the
                    // states for which MessageBoxDefinition builds a critical message box with the
                    // tag-type explanation.
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                        return false;
                    // Normal progress states, including the reading and writing states themselves,
                    // are not errors.
                    case TitrationWeighingItemWorkflowState.Idle:
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                    case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                    case TitrationWeighingItemWorkflowState.RemovingContainer:
                        return false;
                    default:
                        // The unknown value is included in the exception text.
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        /// <inheritdoc />
        public override bool ShowAntistaticActionsIfConfigured
        {
            get
            {
                TitrationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }
                // Antistatic actions are requested only while the weighing result is being
                // controlled; every other state, including Idle, yields false.
                return state == TitrationWeighingItemWorkflowState.ControllingWeighingResult;
            }
        }

        /// <summary>
        ///     Gets the guidance image path for the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
        /// </summary>
        /// <value>
        ///     The guidance image path.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GuidanceImagePath
        {
            get
            {
                string illustrationPath;
                TitrationWeighingItemWorkflowState state;
                string readerType;
                // readerType and state are read in the same lock scope, so both come from one
                // snapshot of the workflow.
                using (new LockScope(ServiceLock.Instance))
                {
                    // An internal reader yields "smart" and any other reader type yields "easy";
                    // this suffix is substituted into the path after the switch.
                    readerType = (_itemWorkflow.RfidReaderType == RfidReaderType.Internal ? "smart" : "easy");
                    state = _itemWorkflow.State;
                }
                // Groups states by illustration: reader not found, place container, container
                // placed, reading or writing, tag position error, tag type error, and remove
                // container. Idle and ControllingWeighingResult show no illustration.
                switch (state)
                {
                    // All reader-missing states, whether for reading or for writing, share the
                    // reader-not-found illustration.
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                    case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_not_found_{0}");
                        break;
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_place_container_{0}");
                        break;
                    case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_placed_container_{0}");
                        break;
                    // The tag-type failure states keep the read-write picture; their explanation
                    // comes from the critical message box built in MessageBoxDefinition.
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_read_write_container_{0}");
                        break;
                    // Read and write failures, a wrong tag for writing and missing write
                    // confirmations share the tag-position error picture.
                    case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                    case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                    case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_error_tag_position_container_{0}");
                        break;
                    // Protected tags and the wrong tag type for writing share the tag-type error
                    // picture instead.
                    case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_error_tag_type_container_{0}");
                        break;
                    case TitrationWeighingItemWorkflowState.RemovingContainer:
                        illustrationPath = BuildIllustrationPath("illustration_RFID_remove_container_{0}");
                        break;
                    case TitrationWeighingItemWorkflowState.Idle:
                    case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                        // An empty path skips the format step below and is returned unchanged.
                        illustrationPath = string.Empty;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }

                // The reader type is inserted with the invariant culture after
                // BuildIllustrationPath, filling any {0} the built path still contains. For
                // example, in RemovingContainer the "_{0}" end of the remove-container template
                // becomes "_smart" with an internal reader and "_easy" with any other.
                if (!string.IsNullOrEmpty(illustrationPath))
                {
                    illustrationPath = string.Format(CultureInfo.InvariantCulture, illustrationPath, readerType);
                }
                return illustrationPath;
            }
        }

        /// <summary>
        ///     Gets the guidance image title for the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
        /// </summary>
        /// <value>
        ///     The guidance image title.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GuidanceImageTitle
        {
            get
            {
                string titrationWorkflowImageTitle;
                TitrationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }
                // Only the place-new-container, new-container-placed and current-container groups
                // get a translated title. Reader-missing states, every failure except the four
                // tag-type ones, Idle and ControllingWeighingResult return an empty title.
                switch (state)
                {
                    // With no reader found the title stays empty, while GuidanceImageText shows
                    // the not-found text and the connect request.
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                        titrationWorkflowImageTitle = string.Empty;
                        break;
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                        titrationWorkflowImageTitle = LocalizationHelper.Translate("{TitrationWorkflowImageTitlePlaceNewContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                        titrationWorkflowImageTitle = LocalizationHelper.Translate("{TitrationWorkflowImageTitleNewContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                    // WaitingForRfidTagToWrite falls in the current-container group here, whereas
                    // WaitingForRfidTag shows the place-new-container title.
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                    case TitrationWeighingItemWorkflowState.RemovingContainer:
                        titrationWorkflowImageTitle = LocalizationHelper.Translate("{TitrationWorkflowImageTitleCurrentContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                    case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                    case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                    case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                    case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                        titrationWorkflowImageTitle = string.Empty;
                        break;
                    case TitrationWeighingItemWorkflowState.Idle:
                    case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                        titrationWorkflowImageTitle = string.Empty;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
                return titrationWorkflowImageTitle;
            }
        }

        /// <summary>
        ///     Gets the guidance image text for the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
        /// </summary>
        /// <value>
        ///     The guidance image text.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GuidanceImageText
        {
            get
            {
                string titrationWorkflowImageText;
                // Starts empty so that only the reader-missing states, which set it, get a second
                // line appended.
                var secondImageText = string.Empty;
                TitrationWeighingItemWorkflowState state;
                // Unlike the other getters, the whole switch stays inside the lock scope, because
                // the scan text also reads RfidReaderType from the workflow.
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                    switch (state)
                    {
                        case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                        case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                        case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                            // Reader-missing states set two texts, which are joined with a newline
                            // after the switch: the not-found message first, then the request to
                            // connect the reader.
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidReaderNotFound}");
                            secondImageText = LocalizationHelper.Translate("{AccessRfidTagRequestToConnectRfidReader}");
                            break;
                        case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                        case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                        case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                        case TitrationWeighingItemWorkflowState.ReadingRfidData:
                        case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                        case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                        case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                        case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                        case TitrationWeighingItemWorkflowState.RemovingContainer:
                            // All normal read, write and container states, and the tag-type
                            // failures, show scan guidance chosen by reader type: the internal
                            // reader gets the smart-scan text and any other reader the easy-scan
                            // text.
                            titrationWorkflowImageText = _itemWorkflow.RfidReaderType == RfidReaderType.Internal
                                            ? LocalizationHelper.Translate("{TitrationWorkflowImageTextRfidTagSmartScan}")
                                            : LocalizationHelper.Translate("{TitrationWorkflowImageTextRfidTagEasyScan}");
                            break;
                        case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                            // Each failure state gets its own single-line text; none of these
                            // cases sets secondImageText.
                            titrationWorkflowImageText = LocalizationHelper.Translate("{TitrationWorkflowImageTextRfidReadingFailed}");
                            break;
                        case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidProtectedRfidTagTypeUsed}");
                            break;
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                        case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidWritingFailed}");
                            break;
                        case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidWrongRfidTag}");
                            break;
                        // Losing the reader while writing shows only the not-found text with no
                        // second line; the connect request for this state comes from
                        // GuidanceInstruction instead.
                        case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidReaderNotFound}");
                            break;
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                            titrationWorkflowImageText = LocalizationHelper.Translate("{AccessRfidProtectedRfidTagTypeUsed}");
                            break;
                        case TitrationWeighingItemWorkflowState.Idle:
                        case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                            titrationWorkflowImageText = string.Empty;
                            break;
                        default:
                            throw new InvalidOperationException("Unknown state: " + state);
                    }
                }

                // The two texts are joined with a bare "\n", not Environment.NewLine.
                if (!string.IsNullOrEmpty(secondImageText))
                {
                    return titrationWorkflowImageText + "\n" + secondImageText;
                }
                return titrationWorkflowImageText;
            }
        }

        /// <summary>
        ///     Gets the guidance instruction for the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
        /// </summary>
        /// <value>
        ///     The guidance instruction.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GuidanceInstruction
        {
            get
            {
                string titrationWorkflowInstruction;
                TitrationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }
                // The NewContainer states give an empty instruction, whereas WaitingForRfidReader
                // and WaitingForRfidTag ask for a new container to be placed.
                switch (state)
                {
                    // Both waiting states for reading share the place-new-container instruction,
                    // so a missing reader and a missing tag give the same prompt.
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionPlaceNewContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionPlaceContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.RemovingContainer:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionRemoveContainer}");
                        break;
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                    // The reading tag-type failures keep the reading-in-progress instruction;
                    // their explanation comes from the MessageBoxDefinition message box.
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionReadingRfidData}");
                        break;
                    case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidRequestToUseAnotherTag}");
                        break;
                    case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionRequestToAdjustPositionOrUseAnotherTag}");
                        break;
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                    // Likewise, the writing tag-type failures keep the writing-in-progress
                    // instruction.
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionWritingToRfid}");
                        break;
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidRequestToUseAnotherTag}");
                        break;
                    case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidRequestToAdjustTagPosition}");
                        break;
                    case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidRequestToPlaceCorrectTag}");
                        break;
                    case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidTagRequestToConnectRfidReader}");
                        break;
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{AccessRfidRequestToPlaceTagAgain}");
                        break;
                    // While the weighing result is controlled, the instruction asks to weigh and
                    // GuidanceInstructionComment asks to accept the measurement.
                    case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                        titrationWorkflowInstruction = LocalizationHelper.Translate("{TitrationWorkflowInstructionWeigh}");
                        break;
                    // Idle and the three NewContainer states give no instruction.
                    case TitrationWeighingItemWorkflowState.Idle:
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                        titrationWorkflowInstruction = string.Empty;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
                return titrationWorkflowInstruction;
            }
        }

        /// <summary>
        ///     Gets the guidance instruction comment for the current state of a <see cref="ITitrationWeighingItemWorkflow" />.
        /// </summary>
        /// <value>
        ///     The guidance instruction comment.
        /// </value>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GuidanceInstructionComment
        {
            get
            {
                string titrationWorkflowInstructionComment;
                TitrationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }
                // States where the workflow proceeds on its own get the note that the next step
                // runs automatically; write failures warn that cancelling corrupts the tag;
                // ControllingWeighingResult asks to accept the measurement.
                switch (state)
                {
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                    case TitrationWeighingItemWorkflowState.ProtectedRfidTagUsed:
                    case TitrationWeighingItemWorkflowState.ReadingTagFailed:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidReaderToWrite:
                    case TitrationWeighingItemWorkflowState.WaitingForRfidTagToWrite:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                    case TitrationWeighingItemWorkflowState.RemovingContainer:
                        titrationWorkflowInstructionComment = LocalizationHelper.Translate("{TitrationWorkflowInstructionCommentNextStepExecutedAutomatically}");
                        break;
                    // These are the states covered by CancelConfirmationMessageBoxDefinition,
                    // except the two writing tag-type failures; those keep the automatic-next-step
                    // note here while still getting the cancel confirmation.
                    case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                    case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                    case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                    case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                        titrationWorkflowInstructionComment = LocalizationHelper.Translate("{AccessRfidWarningCancelingWillCorruptTag}");
                        break;
                    case TitrationWeighingItemWorkflowState.ControllingWeighingResult:
                        titrationWorkflowInstructionComment = LocalizationHelper.Translate("{TitrationWorkflowInstructionCommentAcceptMeasurement}");
                        break;
                    case TitrationWeighingItemWorkflowState.Idle:
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidReader:
                    case TitrationWeighingItemWorkflowState.NewContainerWaitingForRfidTag:
                    case TitrationWeighingItemWorkflowState.NewContainerPlaced:
                        titrationWorkflowInstructionComment = string.Empty;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
                return titrationWorkflowInstructionComment;
            }
        }

        /// <inheritdoc />
        public override StatusBarMode StatusBarMode
        {
            // Returns Progress regardless of state, without reading the workflow or taking the
            // lock.
            get { return StatusBarMode.Progress; }
        }

        /// <inheritdoc />
        public override string StatusBarMessage
        {
            get
            {
                TitrationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }

                // Only reading and the two writing states produce a message. Every other state,
                // including any unlisted value, falls to default and returns an empty string
                // instead of throwing.
                switch (state)
                {
                    case TitrationWeighingItemWorkflowState.ReadingRfidData:
                        return LocalizationHelper.Translate("{TitrationWorkflowStatusBarMessageReadingRfidTag}");
                    case TitrationWeighingItemWorkflowState.WritingToRfidTag:
                    case TitrationWeighingItemWorkflowState.WritingProductIdToRfidTag:
                        return LocalizationHelper.Translate("{TitrationWorkflowStatusBarMessageWritingToRfidTag}");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <inheritdoc />
        public override MessageBoxDefinition MessageBoxDefinition
        {
            get
            {
                // The reading title is shared by the pipette and unknown tag-type reading cases,
                // and the writing title by the two writing cases.
                const string titrationWorkflowMessageBoxTitleReadingRfidTagFailed = "{TitrationWorkflowMessageBoxTitleReadingRfidTagFailed}";
                const string titrationWorkflowMessageBoxTitleWritingToRfidTagFailed = "{TitrationWorkflowMessageBoxTitleWritingToRfidTagFailed}";
                string title;
                var textAreas = new List<TextArea>();
                var secondaryWorkactions = new List<Workaction>();
                // Starts as a no-op, so a state without a format action, or a user without the
                // permission, still passes a callable result callback.
                Action<Workaction> specificResultCallback = answer => { };

                using (new LockScope(ServiceLock.Instance))
                {
                    var state = _itemWorkflow.State;
                    // Each tag-type failure gets a critical box titled for reading or for writing,
                    // with a wrong-tag-type line followed by a pipette or unknown-type line. For
                    // example, WritingToRfidTagFailedUnknownTagType uses the writing title with
                    // the wrong-type and unknown-type lines.
                    switch (state)
                    {
                        case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedPipetteTagType:
                            title = LocalizationHelper.Translate(titrationWorkflowMessageBoxTitleReadingRfidTagFailed);
                            textAreas.Add(new TextArea(
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentWrongTagType}"), 1, TextStyle.Normal),
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentPipetteTagType}"), 1, TextStyle.Normal)));
                            // Swaps in the format handler only if the format action was added;
                            // otherwise the no-op callback comes back unchanged.
                            specificResultCallback = AddFormatRfidWorkactionAndHandlerIfPermitted(secondaryWorkactions, specificResultCallback);
                            break;
                        case TitrationWeighingItemWorkflowState.ReadingRfidTagFailedUnknownTagType:
                            title = LocalizationHelper.Translate(titrationWorkflowMessageBoxTitleReadingRfidTagFailed);
                            textAreas.Add(new TextArea(
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentWrongTagType}"), 1, TextStyle.Normal),
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentUnknownTagType}"), 1, TextStyle.Normal)));
                            specificResultCallback = AddFormatRfidWorkactionAndHandlerIfPermitted(secondaryWorkactions, specificResultCallback);
                            break;
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                            title = LocalizationHelper.Translate(titrationWorkflowMessageBoxTitleWritingToRfidTagFailed);
                            textAreas.Add(new TextArea(
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentWrongTagType}"), 1, TextStyle.Normal),
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentPipetteTagType}"), 1, TextStyle.Normal)));
                            specificResultCallback = AddFormatRfidWorkactionAndHandlerIfPermitted(secondaryWorkactions, specificResultCallback);
                            break;
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                            title = LocalizationHelper.Translate(titrationWorkflowMessageBoxTitleWritingToRfidTagFailed);
                            textAreas.Add(new TextArea(
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentWrongTagType}"), 1, TextStyle.Normal),
                                new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentUnknownTagType}"), 1, TextStyle.Normal)));
                            specificResultCallback = AddFormatRfidWorkactionAndHandlerIfPermitted(secondaryWorkactions, specificResultCallback);
                            break;
                        default:
                            // Any other state still produces a definition, with an empty title, no
                            // text areas, no secondary actions and the no-op callback.
                            title = string.Empty;
                            break;
                    }

                    // The definition is created before the lock scope ends, and the workflow
                    // itself is passed along with the title, lists and callback.
                    return CreateMessageBoxDefinition(title, MessageBoxIcon.Critical, textAreas, secondaryWorkactions, specificResultCallback, _itemWorkflow);
                }
            }
        }

        /// <inheritdoc />
        public override MessageBoxDefinition CancelConfirmationMessageBoxDefinition
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var state = _itemWorkflow.State;
                    // Only the seven write-failure states get a confirmation; reading, idle and
                    // every other state return null.
                    switch (state)
                    {
                        case TitrationWeighingItemWorkflowState.RfidReaderNotFoundWhileWriting:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailed:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedPipetteTagType:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagFailedUnknownTagType:
                        case TitrationWeighingItemWorkflowState.WritingToRfidTagWrongTagType:
                        case TitrationWeighingItemWorkflowState.WrongTagForWriting:
                        case TitrationWeighingItemWorkflowState.WriteConfirmationsMissing:
                            // Two text areas: the cancel question in normal style and the
                            // tag-corruption warning in destructive style.
                            var textAreas = new List<TextArea>
                            {
                                new TextArea(new TextElement(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxContentCancelWritingRfidTag}"), 1, TextStyle.Normal)),
                                new TextArea(new TextElement(LocalizationHelper.Translate("{AccessRfidWarningRfidTagWillBeCorrupted}"), 1, TextStyle.Destructive))
                            };
                                         
                            Action<Workaction> callback = workaction =>
                            {
                                // Only the DestructiveYes answer cancels the workflow; No or any
                                // other answer leaves it running.
                                if (workaction == Workaction.DestructiveYes)
                                {
                                    _itemWorkflow.CancelAsync();
                                }
                            };
                            // DestructiveYes is the primary action and No the only secondary one,
                            // shown under a warning icon.
                            var messageBoxDefinition = new MessageBoxDefinition(LocalizationHelper.Translate("{TitrationWorkflowMessageBoxTitleCancelWritingRfidTag}"), MessageBoxIcon.Warning, textAreas, Workaction.DestructiveYes, new List<Workaction> { Workaction.No }, callback);
                            return messageBoxDefinition;
                        default:
                            return null;
                    }
                }
            }
        }
        /// <summary>
        /// The override body is empty, so this class never invokes startCallback or endCallback.
        /// </summary>
        public override void ValidationFailed(object validationErrors, Action startCallback, Action endCallback)
        {
            // ignored for titration
        }

        /// <summary>
        /// Returns a result callback that reacts only to the stored format action; any other answer
        /// does nothing.
        /// </summary>
        private Action<Workaction> HandleRfidFormattingWorkactionIfRequested()
        {
            return answer =>
            {
                // The match uses ==, so it depends on Workaction equality between the answer and
                // the stored instance created in the constructor.
                if (answer == _formatRfidWorkaction)
                {
                    // The visibility handler is attached before the dialog is requested, so a
                    // visibility change raised while the dialog opens reaches the handler.
                    _accessRfidGuiService.DialogVisibilityChanged += OnAccessRfidGuiServiceDialogVisibilityChanged;
                    _accessRfidGuiService.FormatRfidTagFromItemWorkflow();
                }
            };
        }

        /// <summary>
        /// Runs on every visibility change but acts only once the dialog has closed.
        /// </summary>
        private void OnAccessRfidGuiServiceDialogVisibilityChanged(object sender, EventArgs e)
        {
            // After disposal the handler returns at once, before touching GuiWorker or the RFID
            // service.
            if (Disposed)
            {
                return;
            }

            // Calls from another thread are re-posted through GuiWorker.DoTask with the same
            // arguments, so the checks below and the refresh run where CheckAccess succeeds.
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnAccessRfidGuiServiceDialogVisibilityChanged(sender, e));
                return;
            }

            // While the dialog is still visible the subscription is kept, so the later hide event
            // is still received.
            if (_accessRfidGuiService.IsDialogVisible)
            {
                return;
            }

            // Detaching here makes the subscription last for one format dialog; then the base
            // UpdateProperties and FireRefreshRequired are called, in that order, so the view is
            // brought up to date after formatting.
            _accessRfidGuiService.DialogVisibilityChanged -= OnAccessRfidGuiServiceDialogVisibilityChanged;
            UpdateProperties();
            FireRefreshRequired();
        }

        /// <summary>
        /// Changes the caller's list and returns the callback to use. With the FormatRfidTag
        /// permission it adds the stored format action and returns the format handler; otherwise it
        /// adds nothing and returns specificResultCallback unchanged.
        /// </summary>
        private Action<Workaction> AddFormatRfidWorkactionAndHandlerIfPermitted(List<Workaction> secondaryWorkactions, Action<Workaction> specificResultCallback)
        {
            // The permission is checked on every call, that is, each time a tag-type failure box
            // is built.
            if (_permissionService.IsPermitted(Operation.FormatRfidTag))
            {
                secondaryWorkactions.Add(_formatRfidWorkaction);
                specificResultCallback = HandleRfidFormattingWorkactionIfRequested();
            }
            return specificResultCallback;
        }

        /// <inheritdoc />
        protected override void ReleaseResources()
        {
            // The base class releases its resources first; then the dialog handler is detached and
            // the service reference cleared.
            base.ReleaseResources();

            // The null check skips the detach when the reference has already been cleared by an
            // earlier call.
            if (_accessRfidGuiService != null)
            {
                _accessRfidGuiService.DialogVisibilityChanged -= OnAccessRfidGuiServiceDialogVisibilityChanged;
                _accessRfidGuiService = null;
            }
        }
    }
}
