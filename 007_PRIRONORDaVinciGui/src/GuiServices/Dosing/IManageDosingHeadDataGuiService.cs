/*
 * Disposable GUI service that tracks the prioritized dosing head, raises an event when it changes,
 * exposes its nullable location, and shows dosing head data in standard or LabX views.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing {
    public interface IManageDosingHeadDataGuiService : IDisposable {
        event EventHandler<PrioritizedDosingHeadChangedEventArgs> PrioritizedDosingHeadChanged;

        DosingHeadDescriptor PrioritizedDosingHead { get; }
        
        void ShowViewDosingHeadData();
        
        void ShowLabXViewDosingHeadData();

        DosingHeadLocation? PrioritizedDosingHeadLocation();
    }
}
