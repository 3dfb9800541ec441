//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.Gui.GuiServices.DataFilterConfigurationGuiService
{
    /// <summary />
    public interface IDataFilterConfigurationGuiService : INotifyPropertyChanged
    {
        /// <summary />
        void Show(string title, DataFilterConfigurationArgs dataFilterConfigurationArgs, Action<Workaction, DataFilterConfiguration> resultCallback);
        
        /// <summary />
        void Hide();

        /// <summary>
        /// Gets a Boolean value whether the filter configuration dialog is shown or not.
        /// </summary>
        bool IsShown { get; }
    }
} 
