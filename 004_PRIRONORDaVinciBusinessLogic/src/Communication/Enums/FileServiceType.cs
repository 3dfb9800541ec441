/*
 * Storage targets for files. Default is fixed at 7, Invalid at 10, and MeConnect equals
 * FileServer, value 2.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Enums
{
    public enum FileServiceType
    {
        None,
        UsbDevice,
        FileServer,
        LocalFileSystem,
        Default = 7,
        MeConnect = FileServer,
        Invalid = 10,
    }
}
