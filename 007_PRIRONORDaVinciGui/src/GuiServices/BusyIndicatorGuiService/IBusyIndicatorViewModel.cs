//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService
{
    /// <summary />
    public interface IBusyIndicatorViewModel
    {
        /// <summary />
        void Show(string message, bool isAnimated, bool isInvisible);

        /// <summary />
        void Hide();
    }
} 
