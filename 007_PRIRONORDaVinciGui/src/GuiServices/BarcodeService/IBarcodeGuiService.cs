//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BarcodeService
{
    /// <summary />
    public interface IBarcodeGuiService
    {
        /// <summary />
        event EventHandler<ProcessBarcodeEventArgs> ProcessBarcode;

        /// <summary />
        void SetUnprocessedBarcodeHandler(Action<ProcessBarcodeEventArgs> handler);
    }
}
