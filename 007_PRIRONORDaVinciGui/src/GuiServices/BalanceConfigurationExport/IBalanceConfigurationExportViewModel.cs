//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BalanceConfigurationExport
{
    /// <summary />
    public interface IBalanceConfigurationExportViewModel
    {
        /// <summary>
        /// Shows the import export dialog.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowMessageBox(Action<Workaction, IEnumerable<ConfigurationArea>> hideCallback);

        /// <summary>
        /// Hides the import export dialog.
        /// </summary>
        void HideMessageBox();
    }
} 
