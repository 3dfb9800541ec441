using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary />
    internal interface IFlyInController : INotifyPropertyChanged
    {
        /// <summary>
        /// Standalone or LabX usage
        /// </summary>
        FlyInLayer FlyInLayer { get; set; }

        /// <summary>
        /// Start the FlyInController
        /// </summary>
        void Start();

        /// <summary>
        /// Closes all fly-ins.
        /// </summary>
        void ResetFlyIns();
    }
} 
