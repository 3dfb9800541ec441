//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
	/// <summary />
	public interface ILabXFlyInNotifier 
	{	
		/// <summary />
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState", Justification="Fly in")]
		void OnFlyInStateChanged(FlyInHandle position, string viewState);
	}
}
