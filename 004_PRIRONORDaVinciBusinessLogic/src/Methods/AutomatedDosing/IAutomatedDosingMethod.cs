using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    /// <summary>
    /// An automated dosing method: doses substances with dosing heads to target weights.
    /// </summary>
    public interface IAutomatedDosingMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IDosingToleranceProfileConfigurationProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticTaskCompletionConfigurationProvider, IDosingPositionConfigurationProvider, IDosingPositionConfigurationDefaultsProvider, ISampleChangerSettings, IRfidTagFieldConfigurationProvider, ITaskStatisticsConfigurationProvider
    {
    }
}
