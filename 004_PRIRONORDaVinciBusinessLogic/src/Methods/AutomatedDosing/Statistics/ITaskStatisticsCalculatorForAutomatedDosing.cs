using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Statistics
{
    /// <summary>
    /// Calculates the task statistics of an automated dosing task.
    /// </summary>
    public interface ITaskStatisticsCalculatorForAutomatedDosing : ITaskStatisticsCalculator
    {
    }
}
