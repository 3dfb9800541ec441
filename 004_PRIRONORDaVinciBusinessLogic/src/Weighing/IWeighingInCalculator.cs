/*
 * Tolerance check for weighing-in: holds a configuration and SmartTrac settings, raises
 * ConfigurationChanged, and answers whether a weight is within tolerance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public interface IWeighingInCalculator
    {
        event EventHandler<EventArgs> ConfigurationChanged;

        IWeighingInConfiguration Configuration { get; set; }

        SmartTracConfiguration SmartTracConfiguration { get; }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        bool? IsWeightInTolerance(decimal weight, WeightUnit unit);

        /// <summary>
        /// Overload without a unit; the nullable result leaves room for a third answer beside yes
        /// and no.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        bool? IsWeightInTolerance(decimal weight);
    }
}
