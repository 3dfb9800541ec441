//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
    /// <summary>
    /// Internal service that also carries the IHeaderGuiServiceProperties members. Configure is
    /// meant to receive the HeaderGuiServiceConfiguration before Start, and the service must be
    /// disposed when the header is torn down.
    /// </summary>
    internal interface IHeaderGuiService : IHeaderGuiServiceProperties, INotifyPropertyChanged, IDisposable
	{
        /// <summary />
        void Configure(HeaderGuiServiceConfiguration configuration);

        /// <summary />
        void Start();

        /// <summary />
        void ShowSystemMessages();

        /// <summary />
        void ShowDateOverlay();

        /// <summary />
        void ShowInclinometerWizard();
	}
}
