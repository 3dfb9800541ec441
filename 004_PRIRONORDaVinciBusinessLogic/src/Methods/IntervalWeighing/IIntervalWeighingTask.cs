using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// A task of an interval weighing method.
    /// </summary>
    public interface IIntervalWeighingTask : IWeighingTask
    {
        DateTime? ProcessStartTimestamp { get; set; }

        Boolean? InLevelAtStart { get; set; }

        ValueWithPrecision CalculatedActualIntervalBetweenWeights { get; }

        Int32 CurrentNumberOfMeasurements { get; }

        Int32 RequestedNumberOfMeasurements { get; set; }

        Boolean? InLevelAtEnd { get; set; }

        Int32 LoadcellStreamDownSamplingRatio { get; }

        ValueWithPrecision ApproximateIntervalBetweenWeights { get; set; }
    }
}
