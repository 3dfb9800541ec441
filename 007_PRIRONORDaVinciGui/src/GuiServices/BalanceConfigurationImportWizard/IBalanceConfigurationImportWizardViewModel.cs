//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BalanceConfigurationImportWizard
{
    /// <summary />
    public interface IBalanceConfigurationImportWizardViewModel
    {
        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void EnterConfigurationAreaSelectionStep(IEnumerable<ConfigurationArea> importableAreas, Action<Workaction, IEnumerable<ConfigurationArea>> hideCallback);

        /// <summary />
        void EnterMethodImportStrategySelectionStep(Action<Workaction, bool> hideCallback);

        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void EnterMethodSelectionStep(IEnumerable<MethodInfo> availableMethods, Action<Workaction, IEnumerable<MethodInfo>> hideCallback);

        /// <summary />
        BalanceConfigurationImportWizardStep CurrentStep { get; }

        /// <summary />
        void Leave();
    }
} 
