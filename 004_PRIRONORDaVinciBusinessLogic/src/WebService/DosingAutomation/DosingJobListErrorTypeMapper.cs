/*
 * Translates internal dosing-job error records into the enum values of the web-service contract.
 * GetJobListError chooses a job-list error from the job's error state and hands go-to-home
 * failures to GetWebServiceDosingJobListError. GetDosingError chooses a detailed dosing error,
 * preferring the dosing-process abort reason over the go-to-home reason. GetWebServiceActionReason
 * derives the action reason. The GetWebServiceError overloads translate value by value and throw
 * ArgumentOutOfRangeException for any value they do not list, so a new internal enum member needs
 * a matching case here. The class holds no state, so its methods can be called in any order.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using DosingJobError = PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList.DosingJobError;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    internal static class DosingJobListErrorTypeMapper
    {
        /// <summary>
        /// Returns null for states that carry no job-list error: AdjustmentPending,
        /// SubProcessCancelled, and DosingHeadInvalid without a read error. AdjustmentPending is
        /// reported through GetWebServiceActionReason instead. The argument is dereferenced without
        /// a null check, so callers must pass a non-null record. Any state not listed throws.
        /// </summary>
        internal static DosingJobListError? GetJobListError(DosingJobError dosingJobError)
        {
            switch (dosingJobError.DosingJobErrorState)
            {
                case DosingJobErrorState.DosingError:
                    return DosingJobListError.DosingError;

                case DosingJobErrorState.GoToHomeError:
                    // Never null for this state, because a missing abort reason becomes
                    // UnexpectedError inside the helper.
                    return GetWebServiceDosingJobListError(dosingJobError.GoToHomeProcessAbortReason);

                case DosingJobErrorState.AdjustmentFailed:
                    return DosingJobListError.AdjustmentFailed;

                case DosingJobErrorState.DoorOpeningError:
                    return DosingJobListError.DoorOpeningError;

                case DosingJobErrorState.DoorClosingError:
                    return DosingJobListError.DoorClosingError;

                case DosingJobErrorState.PlacedVialInvalid:
                    return DosingJobListError.PlacedVialInvalid;

                case DosingJobErrorState.DosingHeadInvalid:
                    // A set ReadDosingHeadErrorState means the head itself failed, which gives
                    // DosingHeadError. Without it the head was rejected during validation, and no
                    // list error is produced. GetWebServiceActionReason reports that case as
                    // ValidationErrors when DosingWorkflowValidationError is set.
                    if (dosingJobError.ReadDosingHeadErrorState.HasValue)
                    {
                        return DosingJobListError.DosingHeadError;
                    }
                    else
                    {
                        return null;
                    }

                case DosingJobErrorState.AdjustmentPending:
                    return null;

                // A cancelled sub-process is treated as no error, so the job list shows nothing
                // for it.
                case DosingJobErrorState.SubProcessCancelled:
                    return null;

                case DosingJobErrorState.AbortedDueToRefusedInteraction:
                    return DosingJobListError.AbortedDueToRefusedInteraction;

                default:
                    // Any state missing from the cases above ends here, so adding a
                    // DosingJobErrorState member without a case makes this mapping throw at
                    // runtime.
                    throw new ArgumentOutOfRangeException("dosingJobError");
            }
        }

        /// <summary>
        /// The same internal reason maps differently here than in
        /// GetWebServiceError(GoToHomeProcessAbortReason). LiftMovementError gives
        /// LiftMovementError here but DosingLiftBlocked there. DecouplingError gives
        /// HeadCouplingOperationError in both.
        /// </summary>
        internal static DosingJobListError GetWebServiceDosingJobListError(GoToHomeProcessAbortReason? goToHomeProcessAbortReason)
        {
            if (goToHomeProcessAbortReason.HasValue)
            {
                switch (goToHomeProcessAbortReason.Value)
                {
                    case GoToHomeProcessAbortReason.LiftMovementError:
                        return DosingJobListError.LiftMovementError;

                    case GoToHomeProcessAbortReason.DecouplingError:
                        return DosingJobListError.HeadCouplingOperationError;

                    default:
                        throw new ArgumentOutOfRangeException("goToHomeProcessAbortReason");
                }
            }
            else
            {
                return DosingJobListError.UnexpectedError;
            }
        }

        /// <summary>
        /// The dosing-process reason takes precedence. If both reasons are set, for example
        /// NoVialDetected and DecouplingError, the result is NoVialDetected and the go-to-home
        /// reason is ignored. Null is returned only when neither reason is set, because both
        /// overloads return non-null values or throw.
        /// </summary>
        internal static DosingError? GetDosingError(DosingJobError dosingJobError)
        {
            if (dosingJobError.DosingProcessAbortReason != null)
            {
                return GetWebServiceError(dosingJobError.DosingProcessAbortReason.Value);
            }
            if (dosingJobError.GoToHomeProcessAbortReason != null)
            {
                return GetWebServiceError(dosingJobError.GoToHomeProcessAbortReason.Value);
            }
            return null;
        }

        /// <summary>
        /// The checks run in order and the first match wins. A null record gives None, which
        /// differs from the null result that means no matching reason. For example, state
        /// DosingError with abort reason NoVialDetected gives EmptyVialPosition here. For that same
        /// record, GetJobListError returns DosingError and GetDosingError returns NoVialDetected.
        /// </summary>
        internal static DosingJobActionReason? GetWebServiceActionReason(DosingJobError dosingJobError)
        {
            if (dosingJobError == null)
            {
                return DosingJobActionReason.None;
            }

            // Checked before the abort reason, so a pending adjustment is reported as
            // AdjustmentPending even if an abort reason is also recorded.
            if (dosingJobError.DosingJobErrorState == DosingJobErrorState.AdjustmentPending)
            {
                return DosingJobActionReason.AdjustmentPending;
            }

            // Only NoVialDetected produces an action reason. Every other abort reason falls
            // through to the remaining checks.
            if (dosingJobError.DosingProcessAbortReason != null)
            {
                if (dosingJobError.DosingProcessAbortReason.Value == DosingProcessAbortReason.NoVialDetected)
                {
                    return DosingJobActionReason.EmptyVialPosition;
                }
            }

            // Both conditions are needed. A DosingHeadInvalid state without a validation error
            // gives no action reason here, and GetJobListError covers it instead.
            if (dosingJobError.DosingJobErrorState == DosingJobErrorState.DosingHeadInvalid
                && dosingJobError.DosingWorkflowValidationError != null)
            {
                return DosingJobActionReason.ValidationErrors;
            }

            return null;
        }

        /// <summary>
        /// Converts workflow validation results into DosingHeadError values. Many values have no
        /// counterpart and give null, so callers must treat null as no head error rather than as
        /// success.
        /// </summary>
        internal static DosingHeadError? GetWebServiceError(DosingWorkflowValidationError dosingWorkflowValidationError)
        {
            switch (dosingWorkflowValidationError)
            {
                case DosingWorkflowValidationError.SubstanceDoesNotMatch:
                    return DosingHeadError.SubstanceDoesNotMatch;

                case DosingWorkflowValidationError.SubstanceExpired:
                    return DosingHeadError.SubstanceExpired;

                case DosingWorkflowValidationError.InsufficientSubstanceQuantity:
                    return DosingHeadError.InsufficientSubstanceQuantity;

                case DosingWorkflowValidationError.DosingLimitExceeded:
                    return DosingHeadError.DosingLimitExceeded;
                
                // Both values collapse into CorruptDosingHeadData, so the contract value cannot
                // tell which of the two occurred.
                case DosingWorkflowValidationError.InvalidDosingHeadData:
                case DosingWorkflowValidationError.CorruptDosingHeadData:
                    return DosingHeadError.CorruptDosingHeadData;
                
                case DosingWorkflowValidationError.IncompatibleDataVersion:
                    return DosingHeadError.IncompatibleDataVersion;

                // C# ignores the textual position of default. It still catches only values that no
                // case lists, including the cases written after it.
                default:
                    throw new ArgumentOutOfRangeException("dosingWorkflowValidationError");

                // These values have no DosingHeadError counterpart and deliberately return null
                // instead of throwing.
                case DosingWorkflowValidationError.TargetWeightUndefined:
                case DosingWorkflowValidationError.DosingPositionUndefined:
                case DosingWorkflowValidationError.VialDetectPositionUndefined:
                case DosingWorkflowValidationError.LiquidToleranceProfileMissing:
                case DosingWorkflowValidationError.TargetWeightSolutionUndefined:
                case DosingWorkflowValidationError.TargetConcentrationUndefined:
                case DosingWorkflowValidationError.DilutionFactorUndefined:
                case DosingWorkflowValidationError.TargetWeightSoluteTooLow:
                case DosingWorkflowValidationError.MolarMassUndefined:
                case DosingWorkflowValidationError.InitialSolutionConcentrationUndefined:
                case DosingWorkflowValidationError.MolarMassOnRfidUndefined:
                case DosingWorkflowValidationError.DensityOnRfidUndefined:
                case DosingWorkflowValidationError.PumpNotFound:
                case DosingWorkflowValidationError.InvalidCalculatedConcentration:
                case DosingWorkflowValidationError.TargetVolumeSolutionUndefined:
                case DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity:
                case DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue:

                    return null;
            }
        }

        /// <summary>
        /// Unlike GetWebServiceDosingJobListError, this overload takes a non-nullable reason and
        /// never returns an UnexpectedError fallback. Any value other than the two listed throws.
        /// </summary>
        internal static DosingError GetWebServiceError(GoToHomeProcessAbortReason goToHomeProcessAbortReason)
        {
            switch (goToHomeProcessAbortReason)
            {
                case GoToHomeProcessAbortReason.LiftMovementError:
                    return DosingError.DosingLiftBlocked;

                case GoToHomeProcessAbortReason.DecouplingError:
                    return DosingError.HeadCouplingOperationError;

                default:
                    throw new ArgumentOutOfRangeException("goToHomeProcessAbortReason");
            }
        }

        /// <summary>
        /// The suppression exists because the one-case-per-value switch below exceeds the
        /// complexity threshold of that analysis rule.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal static DosingError GetWebServiceError(DosingProcessAbortReason dosingProcessAbortReason)
        {
            switch (dosingProcessAbortReason)
            {
                case DosingProcessAbortReason.DosingLiftBlocked:
                    return DosingError.DosingLiftBlocked;

                case DosingProcessAbortReason.DosingLiftOverload:
                    return DosingError.DosingLiftOverload;

                case DosingProcessAbortReason.NoVialDetected:
                    return DosingError.NoVialDetected;

                case DosingProcessAbortReason.DosingPositionNotReachable:
                    return DosingError.DosingPositionNotReachable;

                case DosingProcessAbortReason.StaticDetectionFailed:
                    return DosingError.StaticDetectionFailed;

                case DosingProcessAbortReason.TareNegativeGrossWeight:
                    return DosingError.TareNegativeGrossWeight;

                case DosingProcessAbortReason.TareUnderload:
                    return DosingError.TareUnderload;

                case DosingProcessAbortReason.TareOverload:
                    return DosingError.TareOverload;

                case DosingProcessAbortReason.TareAborted:
                    return DosingError.TareAborted;

                case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
                    return DosingError.TargetWeightPlusTareWeightExceedBalanceCapacity;

                case DosingProcessAbortReason.RfidTagError:
                    return DosingError.RfidTagError;

                case DosingProcessAbortReason.HeadCouplingOperationError:
                    return DosingError.HeadCouplingOperationError;
                
                case DosingProcessAbortReason.PowderTooHard:
                    return DosingError.PowderTooHard;
                
                // Powder and liquid flow failures both become SubstanceFlowTooLow, so the
                // substance type is lost in the contract value.
                case DosingProcessAbortReason.PowderFlowTooLow:
                case DosingProcessAbortReason.LiquidFlowTooLow:
                    return DosingError.SubstanceFlowTooLow;
                
                case DosingProcessAbortReason.DosingUnderload:
                    return DosingError.DosingUnderload;
                
                case DosingProcessAbortReason.DosingOverload:
                    return DosingError.DosingOverload;
                
                case DosingProcessAbortReason.DosingError:
                    return DosingError.DosingError;
                
                case DosingProcessAbortReason.CaptureWeightNotStable:
                    return DosingError.CaptureWeightNotStable;
                
                case DosingProcessAbortReason.CaptureWeightOverload:
                    return DosingError.CaptureWeightOverload;
                
                case DosingProcessAbortReason.CaptureWeightUnderload:
                    return DosingError.CaptureWeightUnderload;
                
                case DosingProcessAbortReason.CaptureWeightAlibiError:
                    return DosingError.CaptureWeightAlibiError;
                
                case DosingProcessAbortReason.CaptureWeightAlibiBusy:
                    return DosingError.CaptureWeightAlibiBusy;
                
                case DosingProcessAbortReason.CaptureWeightFailed:
                    return DosingError.CaptureWeightFailed;
                
                case DosingProcessAbortReason.PumpError:
                    return DosingError.PumpError;
                
                case DosingProcessAbortReason.PersistingFailed:
                    return DosingError.PersistingFailed;

                // Any reason not listed, including newly added members, throws here.
                // GetDosingError propagates that exception to its caller.
                default:
                    throw new ArgumentOutOfRangeException("dosingProcessAbortReason");
            }
        }
    }
}
