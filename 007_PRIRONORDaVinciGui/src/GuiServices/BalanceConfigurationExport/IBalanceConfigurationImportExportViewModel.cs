//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;


namespace PRIRONOR.DaVinci.Gui.GuiServices.BalanceConfigurationExport
{
    /// <summary />
    public interface IBalanceConfigurationImportExportViewModel
    {
        /// <summary />
        void ShowMessageBox(Action<Workaction, bool> hideCallback, bool isImportDisabled);

        /// <summary />
        void HideMessageBox();
    }
} 
