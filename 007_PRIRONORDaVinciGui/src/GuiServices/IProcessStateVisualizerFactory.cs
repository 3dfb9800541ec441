using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    /// <summary>
    /// Defines an interface to create <see cref="IDosingProcessStateSampleChangerVisualizer"/> instances.
    /// </summary>
    public interface IProcessStateVisualizerFactory {
        /// <summary>
        /// Returns only IDisposable, so the caller's sole handle on the visualizer is disposal.
        /// </summary>
        IDisposable Create(IDosingProcessStateProvider dosingProcessStateProvider, Action cancelProcess, Action continueWithStaticCharge, Action cancelAfterStaticCharge);
    }
}
