using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Which task or batch statistics values are shown and how they are labelled.
    /// </summary>
    public interface IStatisticsConfiguration
    {
        bool IsSumAvailable { get; }

        bool AreLowerAndUpperToleranceAvailable { get; }

        bool IsRangeAvailable { get; }

        bool AreSecondLowerAndUpperToleranceAvailable { get; }

        string BelowLowerToleranceLabelKey { get; }

        string AboveUpperToleranceLabelKey { get; }

        string BelowUpperToleranceLabelKey { get; }

        string InToleranceLabelKey { get; }

        string AboveLowerToleranceLabelKey { get; }

        bool IsTaskInfoAvailable { get; }

        bool IsTaskCountAvailable { get; }

        bool IsDosingStatisticsAvailable { get; }
    }
}
