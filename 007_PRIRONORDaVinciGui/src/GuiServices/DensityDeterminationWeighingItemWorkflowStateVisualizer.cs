/*
 * Turns the current state of a density determination weighing item workflow into what the GUI
 * shows for it: guidance image and texts, status bar content and cancel action, message boxes and
 * a state caption. Every property getter reads the workflow's State under the shared ServiceLock
 * and maps it through a switch or comparison; the switch-based getters throw
 * InvalidOperationException for a state they do not list. Many getters also branch on the
 * determination type captured in the constructor. The flag _taringErrorMessageClosed links the
 * tare-abort message box getter with that box's close callback, so the box appears once per
 * TaringAborted episode. ValidationFailed re-posts itself to the GUI worker before building its
 * error box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    /// <summary>
    /// Visualizes the states of a density determination weighing item workflow.
    /// </summary>
    public class DensityDeterminationWeighingItemWorkflowStateVisualizer : WeighingItemWorkflowStateVisualizer
    {
        #region fields

        /// <summary>
        /// Used for every text shown by this visualizer, including message box titles, instructions
        /// and status bar strings.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// Kept as the density-specific interface so State, DeterminationType, TareAbortReason and
        /// the last valid item can be read; the same object is also passed to the base class.
        /// </summary>
        private readonly IDensityDeterminationWeighingItemWorkflow _itemWorkflow;
        /// <summary>
        /// Copy of the workflow's determination type taken once at construction; the image,
        /// instruction and taring branches use this copy, while the tare-abort message box reads
        /// the live DeterminationType property instead.
        /// </summary>
        private readonly DensityDeterminationType _determinationType;
        /// <summary>
        /// True after the user closed the tare-abort message box during the current TaringAborted
        /// state; reset to false by the MessageBoxDefinition getter as soon as the state is
        /// anything else.
        /// </summary>
        private bool _taringErrorMessageClosed;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityDeterminationWeighingItemWorkflowStateVisualizer"/> class.
        /// </summary>
        /// <param name="itemWorkflow">The item workflow.</param>
        /// <param name="guiWorker">The GUI worker.</param>
        /// <param name="statusBarService">The status bar service.</param>
        /// <param name="messageBoxGuiService">The message box service.</param>
        /// <param name="localization">The localization.</param>
        public DensityDeterminationWeighingItemWorkflowStateVisualizer(
            IDensityDeterminationWeighingItemWorkflow itemWorkflow,
            ISyncWorker guiWorker,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            ILocalization localization)
            : base(itemWorkflow, guiWorker, statusBarService, messageBoxGuiService)
        {
            // Both checks throw for null before any field is set, so later getters can dereference
            // _localization and _itemWorkflow without checking.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _itemWorkflow = ParameterHelper.ThrowIfNull(itemWorkflow, "itemWorkflow");

            // Read here rather than on every access, so a later change of the workflow's
            // DeterminationType does not alter images or instructions chosen by this instance.
            _determinationType = _itemWorkflow.DeterminationType;
        }
        #endregion

        #region IWeighingItemWorkflowStateVisualizer implementation

        /// <inheritdoc/>
        public override bool ShowParametersForConfirmation
        {
            get
            {
                // The state is copied into a local so the lock is held only for the read and the
                // switch below runs without it.
                DensityDeterminationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }

                // Only the ItemParameters state asks the GUI to show parameters for confirmation;
                // every other listed state returns false, and a value added to the state enum
                // later but not listed here throws.
                switch (state)
                {
                    case DensityDeterminationWeighingItemWorkflowState.ItemParameters:
                        return true;

                    case DensityDeterminationWeighingItemWorkflowState.NewWorkflow:
                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Zero:
                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Tare:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing:
                    case DensityDeterminationWeighingItemWorkflowState.Weight:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAir:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAirAborted:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquid:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquidAborted:
                    case DensityDeterminationWeighingItemWorkflowState.Finished:
                        return false;

                    default:
                        // Reaching here means the enum has a member this switch does not handle,
                        // so the mismatch surfaces as an exception instead of a silent false.
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        /// <inheritdoc/>
        public override string GuidanceImagePath
        {
            get
            {
                // Same pattern as above: read the state under the lock, then choose the image
                // outside it.
                DensityDeterminationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }

                // The image depends on the step and, for taring and the final weighing steps, on
                // the determination type; for example PowderAsSinker in Taring gives the sinker_1
                // illustration and in Weight gives sinker_2.
                switch (state)
                {
                    case DensityDeterminationWeighingItemWorkflowState.NewWorkflow:
                    case DensityDeterminationWeighingItemWorkflowState.ItemParameters:
                        // No illustration is shown before zeroing starts; an empty string is
                        // returned rather than null.
                        return string.Empty;

                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Zero:
                        // Zeroing uses the same pycnometer illustration regardless of
                        // determination type.
                        return BuildIllustrationPath("illustration_density_pycnometer_1");

                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Tare:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                        // Only PowderInSolidLiquid gets the solid placement image; the pycnometer
                        // and sinker types both fall to the sinker image here.
                        var imageName = _determinationType == DensityDeterminationType.PowderInSolidLiquid ? "illustration_density_solid_1_place" : "illustration_density_sinker_1";
                        return BuildIllustrationPath(imageName);

                    case DensityDeterminationWeighingItemWorkflowState.WeightInAir:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAirAborted:
                        // The in-air step has a single solid image, since no type check is made in
                        // this branch.
                        return BuildIllustrationPath("illustration_density_solid_2_in_air");

                    case DensityDeterminationWeighingItemWorkflowState.Weighing:
                    case DensityDeterminationWeighingItemWorkflowState.Weight:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquid:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquidAborted:
                    case DensityDeterminationWeighingItemWorkflowState.Finished:
                        // Finished is grouped with the weighing states, so the last weighing image
                        // stays visible after the result is added.
                        switch (_determinationType)
                        {
                            case DensityDeterminationType.PowderPackedInPycnometer:
                                return BuildIllustrationPath("illustration_density_pycnometer_2");

                            case DensityDeterminationType.PowderAsSinker:
                                return BuildIllustrationPath("illustration_density_sinker_2");

                            case DensityDeterminationType.PowderInSolidLiquid:
                                return BuildIllustrationPath("illustration_density_solid_3_in_liquid");

                            default:
                                // Thrown for a determination type none of the three cases covers,
                                // which would also be the case for a value added to the enum
                                // later.
                                throw new InvalidOperationException(
                                    "Unknown determination type: " + _determinationType);
                        }

                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        /// <inheritdoc/>
        public override string GuidanceInstruction
        {
            get
            {
                // Unlike the other getters, the lock is held across the whole switch, so in
                // Finished the state and LastAddedItemIfDensityWasValid are read together under
                // one lock.
                using (new LockScope(ServiceLock.Instance))
                {
                    var state = _itemWorkflow.State;

                    switch (state)
                    {
                        case DensityDeterminationWeighingItemWorkflowState.NewWorkflow:
                        case DensityDeterminationWeighingItemWorkflowState.ItemParameters:
                            // Before zeroing there is no instruction, matching the empty image
                            // path for the same states.
                            return string.Empty;

                        case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                        case DensityDeterminationWeighingItemWorkflowState.Zero:
                            return _localization.Translate("{DensityWorkflowInstructionZeroing}");

                        case DensityDeterminationWeighingItemWorkflowState.Taring:
                        case DensityDeterminationWeighingItemWorkflowState.Tare:
                        case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                            // Same type split as the taring image: PowderInSolidLiquid gets the
                            // solid text, the pycnometer and sinker types both get the sinker
                            // text.
                            return _determinationType == DensityDeterminationType.PowderInSolidLiquid ?
                                _localization.Translate("{DensityWorkflowInstructionTaringSolid}") :
                                _localization.Translate("{DensityWorkflowInstructionTaringSinker}");

                        case DensityDeterminationWeighingItemWorkflowState.WeightInAir:
                        case DensityDeterminationWeighingItemWorkflowState.WeightInAirAborted:
                            return _localization.Translate("{DensityWorkflowInstructionWeighingSolidInAir}");

                        case DensityDeterminationWeighingItemWorkflowState.Weighing:
                        case DensityDeterminationWeighingItemWorkflowState.Weight:
                        case DensityDeterminationWeighingItemWorkflowState.WeightInLiquid:
                        case DensityDeterminationWeighingItemWorkflowState.WeightInLiquidAborted:
                            // The weighing instruction depends on how the powder is measured;
                            // Finished is handled separately below, unlike in the image getter.
                            switch (_determinationType)
                            {
                                case DensityDeterminationType.PowderPackedInPycnometer:
                                    return _localization.Translate("{DensityWorkflowInstructionWeighingPycnometer}");

                                case DensityDeterminationType.PowderAsSinker:
                                    return _localization.Translate("{DensityWorkflowInstructionWeighingSinker}");

                                case DensityDeterminationType.PowderInSolidLiquid:
                                    return _localization.Translate("{DensityWorkflowInstructionWeighingSolidInLiquid}");

                                default:
                                    throw new InvalidOperationException(
                                        "Unknown determination type: " + _determinationType);
                            }

                        case DensityDeterminationWeighingItemWorkflowState.Finished:
                            // Null here means no item with a valid density was added, and the
                            // instruction is then left empty.
                            var item = _itemWorkflow.LastAddedItemIfDensityWasValid;
                            if (item == null)
                            {
                                return string.Empty;
                            }

                            // The density is formatted by NumberHelper and the unit translated by
                            // MethodsValueTranslator, then both are inserted into the result
                            // template, for example density and unit as its two arguments in that
                            // order.
                            var density = NumberHelper.ToString(item.Density);
                            var valueType = MethodsValueTranslator.Translate(item.DensityUnit);
                            return _localization.Translate("{DensityWorkflowInstructionResultAdded}", density, valueType);

                        default:
                            throw new InvalidOperationException("Unknown state: " + state);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override string GuidanceInstructionComment
        {
            get
            {
                // The translated OK action label is prepared once and passed as a template
                // argument, so comments refer to the same word the GUI uses on its button.
                var ok = _localization.Translate("{GlobalWorkactionOk}");
                DensityDeterminationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    // The state is copied under the lock; translation happens outside it.
                    state = _itemWorkflow.State;
                }

                switch (state)
                {
                    case DensityDeterminationWeighingItemWorkflowState.NewWorkflow:
                    case DensityDeterminationWeighingItemWorkflowState.ItemParameters:
                        return string.Empty;

                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Zero:
                        // Zeroing and Zero share one comment text that includes the OK label.
                        return _localization.Translate("{DensityWorkflowInstructionCommentZeroing}", ok);

                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Tare:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                        return _localization.Translate("{DensityWorkflowInstructionCommentTaring}", ok);

                    case DensityDeterminationWeighingItemWorkflowState.Weighing:
                    case DensityDeterminationWeighingItemWorkflowState.Weight:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAir:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAirAborted:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquid:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquidAborted:
                        // All weighing steps, in air, in liquid, and their aborted variants, share
                        // one comment regardless of determination type.
                        return _localization.Translate("{DensityWorkflowInstructionCommentWeighing}", ok);

                    case DensityDeterminationWeighingItemWorkflowState.Finished:
                        // Finished is the only non-empty case that does not pass the OK label to
                        // its template.
                        return _localization.Translate("{DensityWorkflowInstructionCommentNextStepExecutedAutomatically}");

                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        /// <inheritdoc/>
        public override StatusBarMode StatusBarMode
        {
            get
            {
                // Returns Confirm (success) only in Finished. Every other state, aborted ones included,
                // shows Initial (normal).
                using (new LockScope(ServiceLock.Instance))
                {

                    // The state is read inside the lock so the comparison uses one consistent
                    // value.
                    return _itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Finished
                        ? StatusBarMode.Confirm
                        : StatusBarMode.Initial;
                }
            }
        }

        /// <inheritdoc/>
        public override string StatusBarMessage
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {

                    // Taring, Zeroing and Finished get status bar messages; every other state
                    // yields an empty string, not null.
                    if (_itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Taring)
                    {
                        return _localization.Translate("{GlobalStatusBarMessageTaring}");
                    }

                    // State is read up to three times within the same lock scope, once per
                    // comparison.
                    return _itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Zeroing
                        ? _localization.Translate("{GlobalStatusBarMessageZeroing}")
                        : _itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Finished
                            ? _localization.Translate("{GlobalStatusBarMessageResultAdded}")
                            : string.Empty;
                }
            }
        }

        /// <inheritdoc/>
        public override string StatusBarButtonText
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // The Cancel button text is only provided in the two in-progress hardware
                    // steps, Taring and Zeroing; null elsewhere means no button text.
                    if (_itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Taring ||
                        _itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Zeroing)
                    {
                        return _localization.Translate("{GlobalStatusBarButtonTextCancel}");
                    }

                    return null;
                }
            }
        }

        /// <inheritdoc/>
        public override Action StatusBarButtonCallback
        {
            get
            {
                Action callback = null;

                using (new LockScope(ServiceLock.Instance))
                {
                    // Same state condition as StatusBarButtonText, so a callback exists exactly
                    // when a button text is provided.
                    if (_itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Taring ||
                        _itemWorkflow.State == DensityDeterminationWeighingItemWorkflowState.Zeroing)
                    {
                        if (callback == null)
                        {
                            callback = () =>
                            {
                                // The returned task is not awaited, so the button press returns
                                // immediately and the workflow performs the cancel on its own.
                                _itemWorkflow.CancelCurrentStepAsync();
                            };
                        }
                        return callback;
                    }

                    // Outside Taring and Zeroing no callback is returned, matching the null button
                    // text.
                    return null;
                }
            }
        }

        /// <inheritdoc/>
        public override MessageBoxDefinition MessageBoxDefinition
        {
            get
            {
                // The flag is read and written under the same lock as the state check, so reset
                // and test act on one state value.
                using (new LockScope(ServiceLock.Instance))
                {
                    // Reset messagebox display
                    if (_itemWorkflow.State != DensityDeterminationWeighingItemWorkflowState.TaringAborted)
                    {
                        // Leaving TaringAborted clears the flag, so a later tare abort shows its
                        // message box again even if an earlier one was closed.
                        _taringErrorMessageClosed = false;
                        return null;
                    }

                    // Show messagebox only once
                    if (_taringErrorMessageClosed)
                    {
                        // The getter may be read many times while the state stays TaringAborted;
                        // once the user closed the box, null keeps it from reappearing.
                        return null;
                    }

                    var textAreas = new List<TextArea>();

                    // The abort reason chooses the message text; a reason not listed returns null,
                    // so no box is shown for it.
                    switch (_itemWorkflow.TareAbortReason)
                    {
                        case DensityDeterminationTareAbortReason.Unstable:
                            textAreas.Add(CreateTextArea("{GlobalMessageBoxMessageTareTimeoutUnstable}"));
                            break;

                        case DensityDeterminationTareAbortReason.Overload:
                            textAreas.Add(CreateTextArea("{GlobalMessageBoxMessageTareTimeoutOverload}"));
                            break;

                        case DensityDeterminationTareAbortReason.Underload:
                            textAreas.Add(CreateTextArea("{GlobalMessageBoxMessageTareTimeoutUnderload}"));
                            break;

                        case DensityDeterminationTareAbortReason.NegativeGrossWeight:
                            textAreas.Add(CreateTextArea("{DensityDeterminationTareTimeoutNegativeGrossWeightMessage}"));
                            // A negative gross weight gets a second text area with handling
                            // guidance, chosen by the live determination type: solid for
                            // PowderInSolidLiquid, sinker for the others.
                            var key = _itemWorkflow.DeterminationType == DensityDeterminationType.PowderInSolidLiquid
                                ? "{DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSolid}"
                                : "{DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSinker}";
                            textAreas.Add(CreateTextArea(key));
                            break;

                        default:
                            return null;
                    }

                    var title = _localization.Translate("{GlobalMessageBoxTitleTareTimeout}");
                    // The box offers only Close; its callback sets _taringErrorMessageClosed
                    // whichever action is reported, which suppresses the box until the state
                    // leaves TaringAborted.
                    var result = new MessageBoxDefinition(title, MessageBoxIcon.Critical, textAreas, null, new[] { Workaction.Close }, action =>
                    {
                        _taringErrorMessageClosed = true;
                    });
                    return result;
                }
            }
        }

        /// <summary>
        /// Wraps one translated text key in a single normal-style text element, used for each text
        /// area of the tare-abort box.
        /// </summary>
        private TextArea CreateTextArea(string textKey)
        {
            return new TextArea(new TextElement(_localization.Translate(textKey), 1, TextStyle.Normal));
        }

        /// <inheritdoc/>
        public override MessageBoxDefinition CancelConfirmationMessageBoxDefinition
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // A cancel confirmation is only needed in the WeightInLiquid step; every other
                    // state returns null.
                    if (_itemWorkflow.State != DensityDeterminationWeighingItemWorkflowState.WeightInLiquid)
                    {
                        return null;
                    }
                }
                // The texts are built after the lock is released, since only the state check needs
                // it.
                var textAreas = new[]
                {
                    new TextArea(new TextElement(_localization.Translate("{DensityWorkflowMessageBoxContentCancelWithResult}"), 1, TextStyle.Normal)),
                    new TextArea(new TextElement(_localization.Translate("{PopupTaskExcludeItemMessageWarning}"), 1, TextStyle.Emphasize))
                };
                // Only a Yes answer cancels the workflow; No, or any other action, does nothing.
                // The lock is taken again inside the callback because it runs later, when the user
                // answers.
                Action<Workaction> callback = workaction =>
                {
                    if (workaction == Workaction.Yes)
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            _itemWorkflow.CancelAsync();
                        }
                    }
                };
                // Yes is passed in the position where the tare-abort box passes null, and No is in
                // the action list; the callback above handles the answer.
                var messageBoxDefinition = new MessageBoxDefinition(_localization.Translate("{DensityWorkflowMessageBoxTitleCancelWithResult}"), MessageBoxIcon.Warning,
                    textAreas, Workaction.Yes, new[] { Workaction.No }, callback);
                return messageBoxDefinition;
            }
        }

        /// <inheritdoc/>
        public override string StateText
        {
            get
            {
                // Read under the lock, switched outside it, as in the other state-based getters.
                DensityDeterminationWeighingItemWorkflowState state;
                using (new LockScope(ServiceLock.Instance))
                {
                    state = _itemWorkflow.State;
                }

                switch (state)
                {
                    case DensityDeterminationWeighingItemWorkflowState.NewWorkflow:
                    case DensityDeterminationWeighingItemWorkflowState.ItemParameters:
                        // NewWorkflow and ItemParameters share the caption for a new measurement.
                        return _localization.Translate("{DensityWorkflowStateTextNew}");

                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Zero:
                        return _localization.Translate("{DensityWorkflowStateTextZero}");

                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Tare:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                        return _localization.Translate("{DensityWorkflowStateTextTare}");

                    case DensityDeterminationWeighingItemWorkflowState.WeightInAir:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInAirAborted:
                        return _localization.Translate("{DensityWorkflowStateTextWeightInAir}");

                    case DensityDeterminationWeighingItemWorkflowState.Weighing:
                    case DensityDeterminationWeighingItemWorkflowState.Weight:
                        return _localization.Translate("{DensityWorkflowStateTextWeight}");

                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquid:
                    case DensityDeterminationWeighingItemWorkflowState.WeightInLiquidAborted:
                        return _localization.Translate("{DensityWorkflowStateTextWeightInLiquid}");

                    case DensityDeterminationWeighingItemWorkflowState.Finished:
                        // Finished shows the same caption as a new workflow, not a result caption.
                        return _localization.Translate("{DensityWorkflowStateTextNew}");

                    default:
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        /// <inheritdoc/>
        public override void ValidationFailed(object validationErrors, Action startCallback, Action endCallback)
        {
            // A call arriving after disposal is ignored, including one re-posted to the GUI worker
            // after disposal happened.
            if (Disposed)
            {
                return;
            }

            // When called off the GUI thread, the same call is queued on the GUI worker and this
            // invocation returns at once; the queued call passes the checks again on the right
            // thread.
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => ValidationFailed(validationErrors, startCallback, endCallback));
                return;
            }

            // The object must be a boxed KeyValuePair of the failure kind and a list of
            // translation keys; any other type makes this cast throw.
            var validationErrorContainer = (KeyValuePair<DensityDeterminationWeighingItemWorkflowValidationFailed, IList<string>>)validationErrors;

            string title;
            string content;
            string coach;

            switch (validationErrorContainer.Key)
            {
                case DensityDeterminationWeighingItemWorkflowValidationFailed.ItemParameterValidationFailed:
                    title = _localization.Translate("{DensityWorkflowItemParametersValidationTitle}");

                    // Builds the content by appending each translated key on its own line after
                    // the header; for header H and keys a and b the result is H, then a line with
                    // the dash and the text for a, then one with the dash and the text for b. An
                    // empty list gives the header alone.
                    content = validationErrorContainer.Value.Aggregate(
                        _localization.Translate("{DensityWorkflowItemParametersValidationErrorMessageHeader}"),
                        (current, translationKey) => current + "\n - " + LocalizationHelper.Translate(translationKey));

                    coach = _localization.Translate("{DensityWorkflowItemParametersValidationCoachText}");
                    break;

                // Plausibility failures carry no detail list; their fixed message is used and the
                // Value of the pair is not read.
                case DensityDeterminationWeighingItemWorkflowValidationFailed.PlausibilityValidationFailed:
                    title = _localization.Translate("{DensityWorkflowPlausibilityValidationTitle}");
                    content = _localization.Translate("{DensityWorkflowPlausibilityValidationErrorMessage}");
                    coach = _localization.Translate("{DensityWorkflowPlausibilityValidationCoachText}");
                    break;

                default:
                    // An unknown failure kind shows no message box at all.
                    return;
            }

            // The small box has only Close and an empty callback; the content is shown in normal
            // style and the coach text emphasized below it.
            MessageBoxGuiService.ShowSmallMessageBox(title,
                   MessageBoxIcon.Critical,
                    null,
                    new List<Workaction> { Workaction.Close },
                    new List<TextArea>
                    {
                        new TextArea(new TextElement(content, 1, TextStyle.Normal)),
                        new TextArea(new TextElement(coach, 1, TextStyle.Emphasize))
                    },
                    workaction => { });
        }
        #endregion
    }
}
