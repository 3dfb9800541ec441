using System;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary>
    /// The file dialogs as called by the service mode workflows (backup, restore, log
    /// configuration import ...). Their option flags are not supported by
    /// <see cref="IFileGuiService"/>: they are accepted and ignored. The dialogs are shown as a
    /// wizard step that has a next step and no previous step (the option selection is the first
    /// step; the later steps can go back to it).
    /// </summary>
    public static class ServiceFileGuiServiceExtensions
    {
        public static void ShowFileServiceOptionSelection(this IFileGuiService fileGuiService, string title, string icon, Action<Workaction, FileServiceType> resultCallback, bool mustHaveRecipeHandlingArea, bool mustHaveEnoughTimeInBackup, bool mustHaveEnoughTimeInRestore)
        {
            fileGuiService.ShowFileServiceOptionSelection(title, icon, resultCallback, false, true, false);
        }

        public static void ShowUsbDiskSearch(this IFileGuiService fileGuiService, string title, string icon, Action<Workaction, string> resultCallback, ulong requiredDiskSpace, bool freeSpaceNeeded, bool isMustHaveEnoughTimeInRestore)
        {
            fileGuiService.ShowUsbDiskSearch(title, icon, resultCallback, freeSpaceNeeded ? requiredDiskSpace : 0UL, true, true);
        }

        public static bool ShowFileSearch(this IFileGuiService fileGuiService, string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, FileServiceType fileServiceType, NetworkCredential credential, bool isOnlyFileSelectable)
        {
            return fileGuiService.ShowFileSearch(title, icon, path, fileEnding, resultCallback, fileServiceType, credential, true);
        }
    }

    /// <summary>
    /// The file dialogs as called by the import/export workflow, mapped onto
    /// <see cref="IFileGuiService"/>: back navigation becomes hasPreviousStep; the supported
    /// service types, the writing flag and the credential display flag are not supported by the
    /// service and ignored.
    /// </summary>
    public static class ImportExportFileGuiServiceExtensions
    {
        public static void ShowFileServiceOptionSelection(this IFileGuiService fileGuiService, string title, string icon, Action<Workaction, FileServiceType> resultCallback, bool supportUsb, bool supportFileServer, bool disableBackNavigation)
        {
            fileGuiService.ShowFileServiceOptionSelection(title, icon, resultCallback, false, true, disableBackNavigation);
        }

        public static void ShowUsbDiskSearch(this IFileGuiService fileGuiService, string title, string icon, Action<Workaction, string> resultCallback, ulong requiredDiskSpace, bool enableBackNavigation, bool isWriting)
        {
            fileGuiService.ShowUsbDiskSearch(title, icon, resultCallback, requiredDiskSpace, enableBackNavigation, true);
        }

        public static void TestFileServerAccess(this IFileGuiService fileGuiService, string progressTitle, string progressIcon, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, Action<Workaction, FileServiceType, NetworkCredential> testCallback, string networkName, string directory, NetworkCredential credential, ConnectionUse connectionUse, bool enableBackNavigation, bool supportCredentialDisplay)
        {
            fileGuiService.TestFileServerAccess(progressTitle, progressIcon, resultCallback, testCallback, networkName, directory, credential, connectionUse, enableBackNavigation, true);
        }

        public static bool ShowFileSearch(this IFileGuiService fileGuiService, string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> resultCallback, FileServiceType fileServiceType, NetworkCredential credential, bool enableBackNavigation)
        {
            return fileGuiService.ShowFileSearch(title, icon, path, fileEnding, resultCallback, fileServiceType, credential, enableBackNavigation);
        }
    }
}
