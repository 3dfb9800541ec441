using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// An interval weighing method: records the weight in intervals over a duration.
    /// </summary>
    public interface IIntervalWeighingMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider
    {
        ValueWithPrecision ApproximateIntervalBetweenWeights { get; set; }

        Int32 NumberOfMeasurements { get; set; }

        Int32 EffectiveDuration { get; }
    }
}
