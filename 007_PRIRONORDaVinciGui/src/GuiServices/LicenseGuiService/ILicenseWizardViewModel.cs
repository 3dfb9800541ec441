//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LicenseGuiService
{
    /// <summary>
    /// ILicenseWizardViewModel.
    /// </summary>
    public interface ILicenseWizardViewModel
    {
        /// <summary />
        event EventHandler<WorkactionEventArgs> WorkactionTapped;

        /// <summary />
        event EventHandler<EventArgs> Leaved;

        /// <summary />
        string Title { get; set; }

        /// <summary />
        string LicenseInstructionText { get; set; }

        /// <summary />
        string ActivationStatus { get; set; }

        /// <summary />
        string LicenseRegistrationInformation { get; set; }

        /// <summary />
        string ShortActivationCode { get; set; }

        /// <summary />
        void SetInitialView(string view);

        /// <summary />
        void ShowView(string viewKey, NavigationTicket navigationTicket);
    }
} 
