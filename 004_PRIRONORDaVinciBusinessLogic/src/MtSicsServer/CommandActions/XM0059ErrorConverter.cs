/*
 * Supplies the human-readable text for each XM0059 error, which XM0059Action sends together with
 * the error code in a command-specific error reply. The texts cover errors the command raises
 * through its own head and ionizer checks as well as errors that
 * DosingWithPowderTestHeadProcessAbortReasonConverter produces from abort reasons. An error
 * without a text cannot be answered, because the default branch throws instead of returning
 * fallback text.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    internal static class XM0059ErrorConverter
    {
        /// <summary>
        /// The texts are fixed English strings, so they stay the same whatever the host culture.
        /// Most repeat the enum name in words. A few differ: DosingError reads "Generic dosing
        /// error", the two alibi errors say that the weight capture was aborted, and the capacity
        /// error shortens the name.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple enum mapping")]
        public static String ToDescription(this XM0059Error error)
        {
            switch (error)
            {
                // NoDosingHeadAttached, DosingHeadNotSupported and NoIonizerConnected come from
                // XM0059Action's own checks before a process is created. Most of the other errors
                // listed here are reached through an abort reason.
                case XM0059Error.NoDosingHeadAttached:
                {
                    return "No dosing head attached";
                }
                case XM0059Error.DosingHeadNotSupported:
                {
                    return "Dosing head not supported";
                }
                case XM0059Error.DosingLimitReached:
                {
                    return "Dosing limit reached";
                }
                case XM0059Error.NoIonizerConnected:
                {
                    return "No ionizer connected";
                }
                case XM0059Error.DosingLiftBlocked:
                {
                    return "Dosing lift blocked";
                }
                case XM0059Error.DosingLiftOverload:
                {
                    return "Dosing lift overload";
                }
                case XM0059Error.NoVialDetected:
                {
                    return "No vial detected";
                }
                case XM0059Error.TareNegativeGrossWeight:
                {
                    return "Tare negative gross weight";
                }
                case XM0059Error.TareUnderload:
                {
                    return "Tare underload";
                }
                case XM0059Error.TareOverload:
                {
                    return "Tare overload";
                }
                case XM0059Error.TareAborted:
                {
                    return "Tare aborted";
                }
                case XM0059Error.TargetWeightPlusTareWeightExceedBalanceCapacity:
                {
                    return "Target plus tare weight exceed balance capacity";
                }
                case XM0059Error.RfidTagError:
                {
                    return "RFID tag error";
                }
                // Reached from the HeadCouplingOperationError abort reason, whose name lacks the
                // "Dosing" prefix.
                case XM0059Error.DosingHeadCouplingOperationError:
                {
                    return "Dosing head coupling operation error";
                }
                case XM0059Error.PowderTooHard:
                {
                    return "Powder too hard";
                }
                // Reached from the PowderFlowTooLow abort reason, so the reply text speaks of
                // substance rather than powder.
                case XM0059Error.SubstanceFlowTooLow:
                {
                    return "Substance flow too low";
                }
                case XM0059Error.DosingUnderload:
                {
                    return "Dosing underload";
                }
                case XM0059Error.DosingOverload:
                {
                    return "Dosing overload";
                }
                case XM0059Error.DosingError:
                {
                    // This is the only text that adds a word not found in its enum name.
                    return "Generic dosing error";
                }
                case XM0059Error.CaptureWeightNotStable:
                {
                    return "Capture weight not stable";
                }
                case XM0059Error.CaptureWeightOverload:
                {
                    return "Capture weight overload";
                }
                case XM0059Error.CaptureWeightUnderload:
                {
                    return "Capture weight underload";
                }
                case XM0059Error.CaptureWeightFailed:
                {
                    return "Capture weight failed";
                }
                case XM0059Error.DosingPositionNotReachable:
                {
                    return "Dosing position not reachable";
                }
                case XM0059Error.StaticDetectionFailed:
                {
                    return "Static detection failed";
                }
                case XM0059Error.CaptureWeightAlibiError:
                {
                    return "Capture weight aborted with an alibi error";
                }
                case XM0059Error.CaptureWeightAlibiBusy:
                {
                    return "Capture weight aborted with an alibi busy";
                }
                case XM0059Error.PersistingFailed:
                {
                    return "Persisting has failed";
                }
                // Any other value throws NotSupportedException. In XM0059Action this leaves the
                // method that builds the reply, and no reply is sent.
                default:
                {
                    // The invariant culture keeps the message the same on every host.
                    var errorMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "XM0059 error {0} is not supported.",
                        error);

                    throw new NotSupportedException(errorMessage);
                }
            }
        }
    }
}
