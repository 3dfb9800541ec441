using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// A piece counting method: counts pieces from the weight and a reference piece weight.
    /// </summary>
    public interface IPieceCountingMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAutomaticResultTriggerConfigurationProvider, IAutomaticResultTriggerConfigurationDefaultsProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, IAutomaticTareAfterResultConfigurationProvider, IAutomaticTareAfterResultConfigurationDefaultsProvider, ITaskStatisticsConfigurationProvider, ISmartTracConfigurator
    {
    }
}
