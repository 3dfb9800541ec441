/*
 * Translates the outcome of a dosing lift sequence into the response argument string sent for
 * XM0058. Success becomes Processed and a sequence that didn't run becomes Ignored. Blockage,
 * overload and a missing vial become command-specific errors built by XM0058ErrorConverter.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal static class XM0058DosingLiftResultConverter
    {
        public static string GetResponseArguments(DosingLiftResult dosingLiftResult)
        {
            switch (dosingLiftResult)
            {
                case DosingLiftResult.SequenceSucceeded:
                    return SicsResponseArgument.Processed;

                case DosingLiftResult.SequenceNotExecuted:
                    return SicsResponseArgument.Ignored;

                case DosingLiftResult.BlockageError:
                    return XM0058ErrorConverter.CreateErrorResponseArguments(XM0058Error.DosingLiftBlocked);

                case DosingLiftResult.OverloadError:
                    return XM0058ErrorConverter.CreateErrorResponseArguments(XM0058Error.DosingLiftOverload);

                case DosingLiftResult.VialNotDetected:
                    return XM0058ErrorConverter.CreateErrorResponseArguments(XM0058Error.NoVialDetected);

                // Any other DosingLiftResult value throws NotSupportedException instead of
                // producing a response string.
                default:
                    var errorMessage = "{0}.{1} is not supported".FormatInvariant(
                        typeof(DosingLiftResult).Name, dosingLiftResult);
                    throw new NotSupportedException(errorMessage);

            }
        }
    }
}
