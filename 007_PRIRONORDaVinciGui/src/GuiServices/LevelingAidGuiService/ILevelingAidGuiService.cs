using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LevelingAidGuiService
{
    /// <summary />
    public interface ILevelingAidGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Shows leveling aid.
        /// </summary>
        void ShowLevelingAid();

        /// <summary>
        /// Hides leveling aid.
        /// </summary>
        void HideLevelingAid();

        /// <summary />
        bool IsLevelingAidShown { get; }
    }
} 
