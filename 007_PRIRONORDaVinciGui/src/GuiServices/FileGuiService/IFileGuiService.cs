//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Security;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary />
    public interface IFileGuiService
    {
        /// <summary />
        void ShowFileServiceOptionSelection(string title, string icon, Action<Workaction, FileServiceType> resultCallback, bool hasPreviousStep, bool hasNextStep, bool isBackDirection);

        /// <summary />
        event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceChanged;

        /// <summary />
        IEnumerable<UsbDeviceChangedEventArgs> ConnectedUsbDevices { get; }

        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowUsbDiskSearch(string title, string icon, Action<Workaction, string> resultCallback, ulong requiredDiskSpace, bool hasPreviousStep, bool hasNextStep);

        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GetFileServerCredential(string title, string icon, Action<Workaction, FileServiceType, NetworkCredential> resultCallback, NetworkCredential credentials, bool hasPreviousStep, bool hasNextStep);

        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void TestFileServerAccess(string progressTitle, string progressIcon, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, Action<Workaction, FileServiceType, NetworkCredential> testCallback, string networkName, string directory, NetworkCredential credential, ConnectionUse connectionUse, bool hasPreviousStep, bool hasNextStep);

        /// <summary />
        void HideUsbDiskSearch();

        /// <summary />
        bool ShowFileSearch(string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, FileServiceType fileServiceType, NetworkCredential credential, bool hasPreviousStep);

        /// <summary />
        void HideFileSearch();

        /// <summary />
        NetworkCredential LoadFileServerCredential(FileServiceType fileServiceType);
    }
} 
