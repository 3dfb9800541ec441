//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
    /// <summary>
    /// Interface which is used for separating the updating service from the other properties in the header-gui service
    /// </summary>
    public interface IGwpIconStatus : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Show icon or not
        /// </summary>
        bool IsShown { get; }

        /// <summary>
        /// Show icon normal or dimmed
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Controls if the "Results Lifted off" icon for GWP should be shown or hidden.
        /// </summary>
        bool IsBalanceInvalid { get; }

        /// <summary>
        /// Controls if the "Wrong method-balance configuration" or "Measuring to short" icon for GWP should be shown or hidden.
        /// </summary>
        bool IsWeightInvalid { get; }

        /// <summary>
        /// Controls if the "Measuring to short" icon for GWP should be shown or hidden
        /// </summary>
        bool IsWeightPotentiallyValid { get; }

    }
} 
