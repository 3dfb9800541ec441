/*
 * Maps each Readability enum member to the decimal multiplier its name carries, through one switch
 * in an extension method. Values with no case, such as an undefined integer cast to Readability,
 * throw instead of getting a fallback.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Timers;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.DdkWrapper;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    public static class ReadabilityExtensions
    {
        /// <summary>
        /// Returns decimal, so multiplying decimal values by it stays exact; for example
        /// Readability.Readability200d gives 200m.
        /// </summary>
        public static decimal GetFactor(this Readability readability)
        {
            switch (readability)
            {
                case Readability.Readability1d:
                    return 1m;
                case Readability.Readability2d:
                    return 2m;
                case Readability.Readability5d:
                    return 5m;
                case Readability.Readability10d:
                    return 10m;
                case Readability.Readability100d:
                    return 100m;
                case Readability.Readability1000d:
                    return 1000m;
                // The 20, 50, 200 and 500 cases come after 1000 instead of in numeric order.
                case Readability.Readability20d:
                    return 20m;
                case Readability.Readability50d:
                    return 50m;
                case Readability.Readability200d:
                    return 200m;
                case Readability.Readability500d:
                    return 500m;
                default:
                    // The message names the enum type and the unmatched value.
                    throw new NotSupportedException("{0}.{1} is not supported.".FormatInvariant(typeof(Readability).Name, readability));
            }
        }
    }
}
