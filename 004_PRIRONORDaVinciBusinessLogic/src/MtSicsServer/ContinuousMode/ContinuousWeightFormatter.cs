/*
 * Turns a net weight sample into one line of continuous-mode text. Derived formatters only supply
 * the token strings and, if they need to, the layout. CreateResponse maps the sample's weight
 * status to an overload, underload or error token. For a valid or inexact reading it fills the
 * layout with a stability prefix, the value and a unit string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.Behaviours;
using PRIRONOR.DaVinci.Devices.Enums;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Interfaces;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PhysicalValues;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    public abstract class ContinuousWeightFormatter : IContinuousWeightFormatter
    {
        protected virtual string Format
        {
            // The layout is prefix, space, value right-aligned in ten characters, space, unit. For
            // example, prefix "S S", a value whose text is 12.5 and unit u give "S S       12.5
            // u".
            get { return "{0} {1,10} {2}"; }
        }

        protected abstract string Stable
        {
            get;
        }

        protected abstract string Unstable
        {
            get;
        }

        protected abstract string OverloadResponse
        {
            get;
        }

        protected abstract string UnderloadResponse
        {
            get;
        }

        public abstract string ErrorResponse
        {
            get;
        }

        public string CreateResponse(NetWeightSample weight, CustomUnitDefinition customUnitDefinition)
        {
            // A missing sample gives the error token instead of an exception.
            if (weight == null)
            {
                return ErrorResponse;
            }


            WeightStatus status = weight.NetValue.Status;
            switch (status)
            {
                case WeightStatus.Overload:
                case WeightStatus.TypeOver:
                    return OverloadResponse;

                case WeightStatus.Underload:
                case WeightStatus.TypeUnder:
                    return UnderloadResponse;

                // Only these two statuses produce a numeric line; any other status falls through
                // to the error token.
                case WeightStatus.Valid:
                case WeightStatus.Inexact:
                    // Uses the custom unit definition when one is given; otherwise it maps the
                    // sample's unit alone.
                    string uom = customUnitDefinition == null
                                     ? WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit)
                                     : WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit, customUnitDefinition);
                    // Invariant culture keeps the decimal separator the same whatever the thread's
                    // culture is, and the prefix follows the sample's stability flag.
                    string formattedWeight = string.Format(CultureInfo.InvariantCulture, Format, weight.Properties.Stable ? Stable : Unstable, weight.NetValue.Value, uom);
                    return formattedWeight;
                default:
                    return ErrorResponse;
            }
        }

    }
}
