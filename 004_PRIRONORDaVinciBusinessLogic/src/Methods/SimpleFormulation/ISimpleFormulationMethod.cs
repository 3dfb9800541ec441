using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// A simple formulation method: weighs the components of a formulation to target concentrations.
    /// </summary>
    public interface ISimpleFormulationMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, IAutomaticTaskCompletionConfigurationProvider, IAutomaticTareAfterResultConfigurationProvider, IAutomaticTareAfterResultConfigurationDefaultsProvider, IProductExpiryConfigurationProvider, ISmartTracConfigurator
    {
        int FlaskVolume { get; set; }

        TargetWeightCalculationMode TargetWeightCalculationMode { get; set; }

        bool IsReferenceWeightMandatory { get; }

        ConcentrationUnit ConcentrationUnit { get; set; }

        bool IsMolarMassMandatory { get; }

        Weight ReferenceWeight { get; set; }

        bool IsPurityMandatory { get; }

        bool IsTargetConcentrationMandatory { get; }

        bool IsFlaskVolumeMandatory { get; }

        bool CalculateSubstanceAmount { get; set; }

        bool IsConcentrationUnitMandatory { get; }

        bool CalculateConcentrationPerComponent { get; set; }
    }
}
