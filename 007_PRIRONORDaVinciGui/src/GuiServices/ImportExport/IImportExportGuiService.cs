//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.ImportExport
{
    /// <summary />
    public interface IImportExportGuiService : INotifyPropertyChanged, IDisposable
    {     
        /// <summary />
        void ShowImportExportWizard();

        /// <summary />
        ImportExportState State { get; }

        /// <summary />
        bool IsExecuting { get; }

    }
} 
