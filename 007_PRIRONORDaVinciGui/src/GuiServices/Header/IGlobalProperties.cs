//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
    /// <summary>
    /// Interface which is used for separating the time/date refreshing service from the other properties in the header-gui service
    /// </summary>
    public interface IGlobalProperties : IDisposable, INotifyPropertyChanged
    {
        /// <summary />
        string DateNow { get; }

        /// <summary />
        string TimeNow { get; }

        /// <summary />
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        string TimeNowWithoutAmPm { get; }

        /// <summary />
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        string AmPm { get; }

        /// <summary />
        void Update();
    }
} 
