/*
 * Holds the outcome of a powder dosing run for a routine test: the dosing process result, which
 * may be null, and an optional abort reason expressed in PowderDosingTestProcessAbortReason. One
 * constructor takes the dosing process's own abort reason and converts it through
 * MapDosingProcessAbortReason, the other stores the test's reason as given. Most reasons map by
 * identical name, but pump and persisting errors and any unlisted value throw, so building a
 * result from those fails at construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public class DosePowderTestResult
    {
        /// <summary>
        /// The abort reason is converted before the other constructor runs, so an unmappable reason
        /// throws and no object is created.
        /// </summary>
        public DosePowderTestResult(DosingProcessResult dosingProcessResult, DosingProcessAbortReason? abortReason)
            : this(dosingProcessResult, MapDosingProcessAbortReason(abortReason))
        {
        }

        public DosePowderTestResult(DosingProcessResult dosingProcessResult, PowderDosingTestProcessAbortReason? abortReason)
        {
            DosingProcessResult = dosingProcessResult;
            AbortReason = abortReason;
        }

        public DosingProcessResult DosingProcessResult { get; private set; }

        /// <summary>
        /// Independent of AbortReason, so a result may carry both a dosing result and an abort
        /// reason, or neither.
        /// </summary>
        public bool HasDosingProcessResult
        {
            get { return DosingProcessResult != null; }
        }

        public PowderDosingTestProcessAbortReason? AbortReason { get; private set; }

        /// <summary>
        /// CA1502 is the code-analysis rule against high cyclomatic complexity, which the long
        /// one-case-per-reason switch triggers.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
        private static PowderDosingTestProcessAbortReason? MapDosingProcessAbortReason(DosingProcessAbortReason? abortReason)
        {
            // No abort reason in means no abort reason out.
            if (!abortReason.HasValue)
            {
                return null;
            }

            switch (abortReason.Value)
            {
                // Each case returns the member of the same name in the test enum.
                case DosingProcessAbortReason.DosingLiftBlocked:
                    return PowderDosingTestProcessAbortReason.DosingLiftBlocked;
                case DosingProcessAbortReason.DosingLiftOverload:
                    return PowderDosingTestProcessAbortReason.DosingLiftOverload;
                case DosingProcessAbortReason.NoVialDetected:
                    return PowderDosingTestProcessAbortReason.NoVialDetected;
                case DosingProcessAbortReason.DosingPositionNotReachable:
                    return PowderDosingTestProcessAbortReason.DosingPositionNotReachable;
                case DosingProcessAbortReason.StaticDetectionFailed:
                    return PowderDosingTestProcessAbortReason.StaticDetectionFailed;
                case DosingProcessAbortReason.TareNegativeGrossWeight:
                    return PowderDosingTestProcessAbortReason.TareNegativeGrossWeight;
                case DosingProcessAbortReason.TareUnderload:
                    return PowderDosingTestProcessAbortReason.TareUnderload;
                case DosingProcessAbortReason.TareOverload:
                    return PowderDosingTestProcessAbortReason.TareOverload;
                case DosingProcessAbortReason.TareAborted:
                    return PowderDosingTestProcessAbortReason.TareAborted;
                case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
                    return PowderDosingTestProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity;
                case DosingProcessAbortReason.RfidTagError:
                    return PowderDosingTestProcessAbortReason.RfidTagError;
                case DosingProcessAbortReason.HeadCouplingOperationError:
                    return PowderDosingTestProcessAbortReason.HeadCouplingOperationError;
                case DosingProcessAbortReason.PowderTooHard:
                    return PowderDosingTestProcessAbortReason.PowderTooHard;
                case DosingProcessAbortReason.PowderFlowTooLow:
                    return PowderDosingTestProcessAbortReason.PowderFlowTooLow;
                case DosingProcessAbortReason.DosingUnderload:
                    return PowderDosingTestProcessAbortReason.DosingUnderload;
                case DosingProcessAbortReason.DosingOverload:
                    return PowderDosingTestProcessAbortReason.DosingOverload;
                case DosingProcessAbortReason.DosingError:
                    return PowderDosingTestProcessAbortReason.DosingError;
                case DosingProcessAbortReason.CaptureWeightNotStable:
                    return PowderDosingTestProcessAbortReason.CaptureWeightNotStable;
                case DosingProcessAbortReason.CaptureWeightOverload:
                    return PowderDosingTestProcessAbortReason.CaptureWeightOverload;
                case DosingProcessAbortReason.CaptureWeightUnderload:
                    return PowderDosingTestProcessAbortReason.CaptureWeightUnderload;
                case DosingProcessAbortReason.CaptureWeightAlibiError:
                    return PowderDosingTestProcessAbortReason.CaptureWeightAlibiError;
                case DosingProcessAbortReason.CaptureWeightAlibiBusy:
                    return PowderDosingTestProcessAbortReason.CaptureWeightAlibiBusy;
                case DosingProcessAbortReason.CaptureWeightFailed:
                    return PowderDosingTestProcessAbortReason.CaptureWeightFailed;
                case DosingProcessAbortReason.PumpError:
                    // PumpError and PersistingFailed are thrown as InvalidOperationException
                    // rather than mapped.
                    throw new InvalidOperationException("Pump error is not expected.");
                case DosingProcessAbortReason.PersistingFailed:
                    throw new InvalidOperationException("Persisting failed is not expected.");
                default:
                    // Any other value throws ArgumentOutOfRangeException whose message names the
                    // enum type and the value.
                    throw new ArgumentOutOfRangeException("abortReason", "Enum {0}.{1} is not supported.".FormatInvariant(typeof(DosingProcessAbortReason).Name, abortReason));
            }
        }
    }
}
