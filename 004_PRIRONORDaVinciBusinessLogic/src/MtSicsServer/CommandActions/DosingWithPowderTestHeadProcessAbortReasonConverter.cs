/*
 * Translates the reason a dosing process was aborted into the error code that the XM0059 command
 * reports back, so a failed powder dosing run can be answered with a command-specific error.
 * XM0059Action calls the single extension method when a process ends in an invalid controller
 * state and carries an abort reason. The resulting error is then given its reply text by
 * XM0059ErrorConverter. A reason without a mapping does not fall back to a generic error but
 * raises an exception.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using BusinessLogic.Dosing.DosingProcess;

    internal static class DosingWithPowderTestHeadProcessAbortReasonConverter
    {
        /// <summary>
        /// Maps each listed reason onto the error of the same name, except two that are renamed:
        /// HeadCouplingOperationError becomes DosingHeadCouplingOperationError and PowderFlowTooLow
        /// becomes SubstanceFlowTooLow. The errors that XM0059Action raises through its own checks
        /// before any process exists (no head, unsupported head, no ionizer) have no reason here.
        /// Any value of the enum that is not listed, including an integer cast to it, reaches the
        /// default branch.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple enum mapping")]
        public static XM0059Error ToXM0059Error(this DosingProcessAbortReason dosingProcessAbortReason)
        {
            switch (dosingProcessAbortReason)
            {
                case DosingProcessAbortReason.DosingLiftBlocked:
                {
                    return XM0059Error.DosingLiftBlocked;
                }
                case DosingProcessAbortReason.DosingLiftOverload:
                {
                    return XM0059Error.DosingLiftOverload;
                }
                case DosingProcessAbortReason.NoVialDetected:
                {
                    return XM0059Error.NoVialDetected;
                }
                case DosingProcessAbortReason.DosingPositionNotReachable:
                {
                    return XM0059Error.DosingPositionNotReachable;
                }
                case DosingProcessAbortReason.TareNegativeGrossWeight:
                {
                    return XM0059Error.TareNegativeGrossWeight;
                }
                case DosingProcessAbortReason.TareUnderload:
                {
                    return XM0059Error.TareUnderload;
                }
                case DosingProcessAbortReason.TareOverload:
                {
                    return XM0059Error.TareOverload;
                }
                case DosingProcessAbortReason.TareAborted:
                {
                    return XM0059Error.TareAborted;
                }
                case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
                {
                    return XM0059Error.TargetWeightPlusTareWeightExceedBalanceCapacity;
                }
                // One of the two renamed mappings: the reason name has no "Dosing" prefix, but the
                // error name does.
                case DosingProcessAbortReason.HeadCouplingOperationError:
                {
                    return XM0059Error.DosingHeadCouplingOperationError;
                }
                case DosingProcessAbortReason.RfidTagError:
                {
                    return XM0059Error.RfidTagError;
                }
                case DosingProcessAbortReason.PowderTooHard:
                {
                    return XM0059Error.PowderTooHard;
                }
                // The other renamed mapping, so the reply reports substance flow rather than
                // powder flow.
                case DosingProcessAbortReason.PowderFlowTooLow:
                {
                    return XM0059Error.SubstanceFlowTooLow;
                }
                case DosingProcessAbortReason.DosingUnderload:
                {
                    return XM0059Error.DosingUnderload;
                }
                case DosingProcessAbortReason.DosingOverload:
                {
                    return XM0059Error.DosingOverload;
                }
                case DosingProcessAbortReason.DosingError:
                {
                    return XM0059Error.DosingError;
                }
                case DosingProcessAbortReason.CaptureWeightNotStable:
                {
                    return XM0059Error.CaptureWeightNotStable;
                }
                case DosingProcessAbortReason.CaptureWeightOverload:
                {
                    return XM0059Error.CaptureWeightOverload;
                }
                case DosingProcessAbortReason.CaptureWeightUnderload:
                {
                    return XM0059Error.CaptureWeightUnderload;
                }
                case DosingProcessAbortReason.CaptureWeightFailed:
                {
                    return XM0059Error.CaptureWeightFailed;
                }
                case DosingProcessAbortReason.StaticDetectionFailed:
                {
                    return XM0059Error.StaticDetectionFailed;
                }
                case DosingProcessAbortReason.CaptureWeightAlibiError:
                {
                    return XM0059Error.CaptureWeightAlibiError;
                }
                case DosingProcessAbortReason.CaptureWeightAlibiBusy:
                {
                    return XM0059Error.CaptureWeightAlibiBusy;
                }
                case DosingProcessAbortReason.PersistingFailed:
                {
                    return XM0059Error.PersistingFailed;
                }
                // Unlisted reasons end here. In XM0059Action the NotSupportedException propagates
                // out of the process-finished handler, so that handler sends no reply for such a
                // reason.
                default:
                {
                    // The invariant culture keeps the message independent of regional settings.
                    // The enum is printed by name when the value is defined, otherwise as its
                    // number.
                    var errorMessage =
                        String.Format(
                            CultureInfo.InvariantCulture,
                            "Dosing process abort reason {0} is not supported.",
                            dosingProcessAbortReason);

                    throw new NotSupportedException(errorMessage);
                }
            }
        }
    }
}
