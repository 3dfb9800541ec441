//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
    /// <summary />
	public interface ILabXInputViewModel : ILabXWindowViewModel<ShowInputScreenRequest>
	{
        /// <summary />
		bool IsMessagePopupNeeded( ShowInputScreenRequest message );
    }
} 
