/*
 * Immutable snapshot of everything that must hold before a dosing workflow may run: head-type
 * connection, a sequence of validation errors, and flags for dosing, measuring, workflow end and
 * sample-changer readiness. Each Change method returns a new copy with one value replaced, so
 * callers update state by swapping instances. Query properties derive answers from the stored
 * values, mostly by checking whether a given validation error is present, and
 * AreAllPreconditionsFulfilled combines every value into one go/no-go answer.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    public class DosingWorkflowPreconditionState
    {
        /// <summary>
        /// Has no getter of its own and is read only through IsProcessingPossible and
        /// AreAllPreconditionsFulfilled.
        /// </summary>
        private readonly bool _isDosingPossible;
        private readonly bool _isMeasuringAllowed;
        /// <summary>
        /// When true, this blocks both IsProcessingPossible and AreAllPreconditionsFulfilled; it
        /// has no public getter.
        /// </summary>
        private readonly bool _hasWorkflowBeenFinishedOrInterrupted;

        /// <summary>
        /// The error sequence is kept as the passed reference and enumerated anew on each query;
        /// null is allowed and counts as no errors.
        /// </summary>
        public DosingWorkflowPreconditionState(bool isRequiredHeadTypeConnected, IEnumerable<DosingWorkflowValidationError> validationErrors, bool isDosingPossible, bool isMeasuringAllowed, bool hasWorkflowBeenFinishedOrInterrupted, bool isSampleChangerReady)
        {
            IsRequiredHeadTypeConnected = isRequiredHeadTypeConnected;
            ValidationErrors = validationErrors;
            _isDosingPossible = isDosingPossible;
            _isMeasuringAllowed = isMeasuringAllowed;
            _hasWorkflowBeenFinishedOrInterrupted = hasWorkflowBeenFinishedOrInterrupted;
            IsSampleChangerReady = isSampleChangerReady;
        }

        /// <summary>
        /// Each Change method forwards every other current value unchanged to the constructor and
        /// leaves this instance untouched.
        /// </summary>
        public DosingWorkflowPreconditionState ChangeIsRequiredHeadTypeConnected(bool isRequiredHeadTypeConnected)
        {
            return new DosingWorkflowPreconditionState(isRequiredHeadTypeConnected, ValidationErrors, _isDosingPossible, _isMeasuringAllowed, _hasWorkflowBeenFinishedOrInterrupted, IsSampleChangerReady);
        }

        public DosingWorkflowPreconditionState ChangeValidationErrors(IEnumerable<DosingWorkflowValidationError> validationErrors)
        {
            return new DosingWorkflowPreconditionState(IsRequiredHeadTypeConnected, validationErrors, _isDosingPossible, _isMeasuringAllowed, _hasWorkflowBeenFinishedOrInterrupted, IsSampleChangerReady);
        }

        public DosingWorkflowPreconditionState ChangeIsDosingPossible(bool isDosingPossible)
        {
            return new DosingWorkflowPreconditionState(IsRequiredHeadTypeConnected, ValidationErrors, isDosingPossible, _isMeasuringAllowed, _hasWorkflowBeenFinishedOrInterrupted, IsSampleChangerReady);
        }

        public DosingWorkflowPreconditionState ChangeIsMeasuringAllowed(bool isMeasuringAllowed)
        {
            return new DosingWorkflowPreconditionState(IsRequiredHeadTypeConnected, ValidationErrors, _isDosingPossible, isMeasuringAllowed, _hasWorkflowBeenFinishedOrInterrupted, IsSampleChangerReady);
        }

        public DosingWorkflowPreconditionState ChangeHasWorkflowBeenFinishedOrInterrupted(bool hasWorkflowBeenFinishedOrInterrupted)
        {
            return new DosingWorkflowPreconditionState(IsRequiredHeadTypeConnected, ValidationErrors, _isDosingPossible, _isMeasuringAllowed, hasWorkflowBeenFinishedOrInterrupted, IsSampleChangerReady);
        }
        
        public DosingWorkflowPreconditionState ChangeIsSampleChangerReady(bool isSampleChangerReady)
        {
            return new DosingWorkflowPreconditionState(IsRequiredHeadTypeConnected, ValidationErrors, _isDosingPossible, _isMeasuringAllowed, _hasWorkflowBeenFinishedOrInterrupted, isSampleChangerReady);
        }

        public bool IsRequiredHeadTypeConnected { get; private set; }
        public IEnumerable<DosingWorkflowValidationError> ValidationErrors { get; private set; }

        /// <summary>
        /// Covers nine head-related checks but not the dosing-position or vial-detect ones, so a
        /// state whose only error is DosingPositionUndefined is head-valid yet fails
        /// AreAllPreconditionsFulfilled.
        /// </summary>
        public bool IsDosingHeadValid
        {
            get
            {
                return
                    IsDosingLimitValid &&
                    IsExpiryDateValid && 
                    IsRemainingQuantityValid && 
                    IsSubstanceNameValid && 
                    IsMolarMassValid && 
                    IsDensityValid && 
                    IsDosingHeadDataValid && 
                    !IsDosingHeadDataCorrupt && 
                    IsDataVersionCompatible;
            }
        }

        public bool IsSubstanceNameValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.SubstanceDoesNotMatch)); }
        }

        public bool IsRemainingQuantityValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.InsufficientSubstanceQuantity)); }
        }

        public bool IsExpiryDateValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.SubstanceExpired)); }
        }

        public bool IsDosingLimitValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.DosingLimitExceeded)); }
        }

        public bool IsDosingHeadDataValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.InvalidDosingHeadData)); }
        }

        public bool IsDataVersionCompatible
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.IncompatibleDataVersion)); }
        }

        /// <summary>
        /// Reversed sense from its neighbours: true when the error is present, and false for a null
        /// sequence.
        /// </summary>
        public bool IsDosingHeadDataCorrupt
        {
            get { return ValidationErrors != null && ValidationErrors.Contains(DosingWorkflowValidationError.CorruptDosingHeadData); }
        }

        public bool IsMolarMassValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.MolarMassOnRfidUndefined)); }
        }

        public bool IsDensityValid
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.DensityOnRfidUndefined)); }
        }

        public bool IsDosingPositionDefined
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.DosingPositionUndefined)); }
        }

        public bool IsVialDetectPositionDefined
        {
            get { return (VerifyThatValidationErrorsDoesNotContain(DosingWorkflowValidationError.VialDetectPositionUndefined)); }
        }

        /// <summary>
        /// Looks only at the three process flags; head connection, validation errors and
        /// sample-changer readiness are ignored here.
        /// </summary>
        public bool IsProcessingPossible
        {
            get { return (_isDosingPossible && _isMeasuringAllowed && !_hasWorkflowBeenFinishedOrInterrupted); }
        }

        public bool IsMeasuringAllowed
        {
            get { return (_isMeasuringAllowed); }
        }

        public bool IsSampleChangerReady { get; private set; }

        /// <summary>
        /// Returns true when the sequence is null or contains none of the given errors; with no
        /// arguments it returns true. Example: errors {SubstanceExpired} and argument
        /// SubstanceExpired give false.
        /// </summary>
        public bool VerifyThatValidationErrorsDoesNotContain(params DosingWorkflowValidationError[] error)
        {
            var errorFree = true;
            // Any stops at the first match, and Contains re-enumerates the stored sequence for
            // each requested error.
            if (ValidationErrors != null && error.Any(validationError => ValidationErrors.Contains(validationError)))
            {
                errorFree = false;
            }
            return errorFree;
        }

        /// <summary>
        /// Stricter than IsDosingHeadValid: any error in the sequence blocks, and all six inputs
        /// must be favourable; an empty or null sequence counts as error-free.
        /// </summary>
        public bool AreAllPreconditionsFulfilled
        {
            get { return (IsRequiredHeadTypeConnected && (ValidationErrors == null || !ValidationErrors.Any()) && _isDosingPossible && _isMeasuringAllowed
                            && !_hasWorkflowBeenFinishedOrInterrupted && IsSampleChangerReady); }
        }
    }
}
