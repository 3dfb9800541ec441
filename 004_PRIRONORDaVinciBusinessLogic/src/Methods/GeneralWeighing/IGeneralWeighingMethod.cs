using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Interfaces;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// A general weighing method: weighs items against optional targets and tolerances and keeps task statistics.
    /// </summary>
    public interface IGeneralWeighingMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticResultTriggerConfigurationProvider, IAutomaticResultTriggerConfigurationDefaultsProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, ICaptureModeConfigurationProvider, ICaptureModeConfigurationDefaultsProvider, ITaskStatisticsConfigurationProvider, IAutomaticTaskCompletionConfigurationProvider, IAutomaticFeederConfigurationProvider, IAutomaticFeederConfigurationDefaultsProvider, IAutomaticTareAfterResultConfigurationProvider, IAutomaticTareAfterResultConfigurationDefaultsProvider, ISmartTracConfigurator
    {
        CustomUnitDefinition CustomUnit { get; set; }
    }
}
