using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// Creates the plausibility checker of a general weighing task.
    /// </summary>
    public interface IGeneralWeighingPlausibilityCheckerFactory
    {
        IAutomaticFeederPlausibilityChecker Create(IAutomaticFeederConfigurationProvider configurationProvider);
    }
}
